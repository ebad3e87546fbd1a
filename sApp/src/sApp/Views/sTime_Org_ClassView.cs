using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.TabView;
using sApp.Favorite;
using sApp.Models;
using sApp.ViewModels;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sTime_Org_ClassView : ContentPage
    {
        private sTime_Org_ClassViewModel abc;
        private SfDataGrid dataGrid;
        private SfDataGrid dataGrid2;

        public sTime_Org_ClassView()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            abc = new sTime_Org_ClassViewModel();

            Resources = new ResourceDictionary();
            Resources.Add("cellStyleConverter", new CellStyleConverter());

            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            SetBinding(IsBusyProperty, new Binding("IsBusy"));
            Title = "sApp - Điểm danh";

            Corcav.Behaviors.EventToCommand loadOnAppearing = new Corcav.Behaviors.EventToCommand();
            loadOnAppearing.SetValue(Corcav.Behaviors.EventToCommand.EventNameProperty, "Appearing");
            loadOnAppearing.SetBinding(Corcav.Behaviors.EventToCommand.CommandProperty, new Binding("LoadCommand"));
            Corcav.Behaviors.BehaviorCollection behaviors = new Corcav.Behaviors.BehaviorCollection();
            behaviors.Add(loadOnAppearing);
            SetValue(Corcav.Behaviors.Interaction.BehaviorsProperty, behaviors);

            BindingContext = abc;

            Grid rootGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };

            StackLayout headerBar = new StackLayout
            {
                BackgroundColor = GetAppResource<Color>("PrimaryColor")
            };
            Grid.SetRow(headerBar, 0);

            Grid headerGrid = new Grid
            {
                Margin = new Thickness(3),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };

            Label classCaption = CreateHeaderLabel(0, LayoutOptions.StartAndExpand, TextAlignment.Start);
            classCaption.Text = "Lớp ";
            headerGrid.Children.Add(classCaption);

            Label className = CreateHeaderLabel(1, LayoutOptions.StartAndExpand, TextAlignment.Start);
            className.SetBinding(Label.TextProperty, new Binding("ClassTeacher.ClassName"));
            headerGrid.Children.Add(className);

            Label currentDate = CreateHeaderLabel(2, LayoutOptions.CenterAndExpand, TextAlignment.Center);
            currentDate.SetBinding(Label.TextProperty, new Binding("CurrentDateEx"));
            headerGrid.Children.Add(currentDate);

            Frame exportFrame = new Frame
            {
                Style = GetAppResource<Style>("FrameCardViewStyle")
            };
            Grid.SetColumn(exportFrame, 3);
            TapGestureRecognizer exportTap = new TapGestureRecognizer();
            exportTap.Tapped += ExportToExcel_Clicked;
            exportFrame.GestureRecognizers.Add(exportTap);

            StackLayout exportLayout = new StackLayout
            {
                Style = GetAppResource<Style>("itemsCardViewStackLayoutStyle"),
                Orientation = StackOrientation.Horizontal
            };
            Label exportIcon = new Label
            {
                Style = GetAppResource<Style>("IconLabel"),
                TextColor = Color.Green,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            exportIcon.SetBinding(Label.TextProperty, new Binding(".", source: IconFont.FileExport));
            exportLayout.Children.Add(exportIcon);
            exportLayout.Children.Add(new Label
            {
                Text = "Excel",
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.Green
            });
            exportFrame.Content = exportLayout;
            headerGrid.Children.Add(exportFrame);

            headerBar.Children.Add(headerGrid);
            rootGrid.Children.Add(headerBar);

            SfTabView tabView = new SfTabView
            {
                EnableSwiping = true,
                VisibleHeaderCount = -1,
                DisplayMode = TabDisplayMode.Text
            };
            Grid.SetRow(tabView, 1);

            dataGrid = CreateAttendanceGrid("MorningStatus");
            tabView.Items.Add(CreateSessionTab("Sáng", new Thickness(8, 0, 0, 0), "TotalAbsent", "TotalLate", "TotalOnTime", dataGrid));

            dataGrid2 = CreateAttendanceGrid("AfternoonStatus");
            tabView.Items.Add(CreateSessionTab("Chiều", new Thickness(0), "TotalAbsent2", "TotalLate2", "TotalOnTime2", dataGrid2));

            rootGrid.Children.Add(tabView);

            Content = rootGrid;
        }

        private static T GetAppResource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        private static Label CreateHeaderLabel(int column, LayoutOptions horizontalOptions, TextAlignment textAlignment)
        {
            Label label = new Label
            {
                Style = GetAppResource<Style>("LargeLabelStyle"),
                TextColor = GetAppResource<Color>("SecondaryTextColor"),
                HorizontalOptions = horizontalOptions,
                HorizontalTextAlignment = textAlignment,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(label, column);
            return label;
        }

        private static Frame CreateCountFrame(int column, string caption, string countPath, Color color)
        {
            Frame frame = new Frame
            {
                Style = GetAppResource<Style>("FrameCardViewStyle")
            };
            Grid.SetColumn(frame, column);

            StackLayout layout = new StackLayout
            {
                Style = GetAppResource<Style>("itemsCardViewStackLayoutStyle"),
                Orientation = StackOrientation.Horizontal
            };
            layout.Children.Add(new Label
            {
                Text = caption,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = color
            });

            Label countLabel = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = color
            };
            countLabel.SetBinding(Label.TextProperty, new Binding(countPath));
            layout.Children.Add(countLabel);

            frame.Content = layout;
            return frame;
        }

        private SfTabItem CreateSessionTab(string title, Thickness margin, string absentPath, string latePath, string onTimePath, SfDataGrid grid)
        {
            Grid content = new Grid
            {
                Margin = margin,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            Grid.SetRow(content, 1);

            Grid counters = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            Grid.SetRow(counters, 0);
            counters.Children.Add(CreateCountFrame(2, "Vắng", absentPath, Color.Red));
            counters.Children.Add(CreateCountFrame(1, "Trễ", latePath, Color.DarkGoldenrod));
            counters.Children.Add(CreateCountFrame(0, "Đúng giờ", onTimePath, Color.Green));

            content.Children.Add(counters);
            content.Children.Add(grid);

            return new SfTabItem
            {
                Title = title,
                TitleFontSize = 19,
                Content = content
            };
        }

        private SfDataGrid CreateAttendanceGrid(string statusPath)
        {
            SfDataGrid grid = new SfDataGrid
            {
                AllowGroupExpandCollapse = true,
                AllowDraggingColumn = true,
                AllowSorting = true,
                SelectionMode = Syncfusion.SfDataGrid.XForms.SelectionMode.None,
                ColumnSizer = ColumnSizer.Star,
                AutoGenerateColumns = false
            };
            Grid.SetRow(grid, 1);
            grid.SetBinding(SfDataGrid.ItemsSourceProperty, new Binding("Items"));

            grid.Columns.Add(new GridTextColumn
            {
                HeaderText = "Tên",
                MappingName = "Name",
                TextAlignment = TextAlignment.Start,
                ColumnSizer = ColumnSizer.Star
            });
            grid.Columns.Add(new GridTextColumn
            {
                HeaderText = "Thẻ học sinh",
                MappingName = "Tag",
                ColumnSizer = ColumnSizer.SizeToHeader
            });

            Style statusCellStyle = new Style(typeof(GridCell));
            statusCellStyle.Setters.Add(new Setter
            {
                Property = GridCell.ForegroundProperty,
                Value = new Binding(statusPath, converter: (IValueConverter)Resources["cellStyleConverter"])
            });
            grid.Columns.Add(new GridTextColumn
            {
                HeaderText = "Trạng thái",
                MappingName = statusPath,
                ColumnSizer = ColumnSizer.SizeToHeader,
                CellStyle = statusCellStyle
            });

            return grid;
        }

        private async void ExportToExcel_Clicked(object sender, EventArgs e)
        {
            try
            {
                DataGridExcelEngineViewModel vm = new DataGridExcelEngineViewModel();
                ExcelModel result = vm.CreateDataGridForClass(10, this.dataGrid);
                if (result != null)
                {
                    string root = "";

#if __ANDROID__
                    root = System.Environment.GetFolderPath(Environment.SpecialFolder.ExternalStorageDirectory);
#elif __IOS__
                    root = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
#endif
                    string path = System.IO.Path.Combine(root,result.FileName);
                    System.IO.File.WriteAllBytes(path, result.Stream.ToArray());
                    await Launcher.OpenAsync(new OpenFileRequest()
                    {
                        File = new ReadOnlyFile(path)
                    });
                }
                else
                {
                    Acr.UserDialogs.UserDialogs.Instance.Alert(result.Message);
                }
            }
            catch (Exception ex)
            {
                Acr.UserDialogs.UserDialogs.Instance.Alert("Có lỗi xảy ra Xin hãy kiểm tra Có đủ Dung lượng trống trong máy\r\n"+ex.Message);
            }
        }
    }
}
