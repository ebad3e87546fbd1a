/*
 * Builds the materials page in code: it creates its own view model as binding context, runs
 * LoadDataCommand on Appearing, and binds a header and two tabs of lists and buttons to view-model
 * commands and collections.
 */
using Corcav.Behaviors;
using sApp.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_ProductMaterialView : ContentPage
    {
        private JalmeBex_ProductMaterialViewModel productMaterialVM;
        private Grid grdAll;
        private CollectionView ProductMaterialListView;
        private CollectionView ProductKindListView;
        private CollectionView ProductMaterialOnKindListView;

        private void InitializeComponent()
        {
            this.SetDynamicResource(VisualElement.BackgroundColorProperty, "PageBackgroundColor");
            this.SetBinding(Page.IsBusyProperty, new Binding("IsBusy"));
            Title = "Nguyên liệu";
            Resources.Add("FontFamilyName", new OnPlatform<string> { Android = "Arial.ttf", iOS = "Samantha.ttf" });
            Resources.Add("TabSizeOnPlatForm", new OnPlatform<double> { Android = 14, iOS = 12 });
            Resources.Add("TabSizeOnDevice", new OnIdiom<double> { Phone = 14, Tablet = 24 });
            Resources.Add("TitleSizeOnDevice", new OnIdiom<double> { Phone = 39, Tablet = 68 });
            Resources.Add("AppTitleHeightSizeOnDevice", new OnIdiom<double> { Phone = 78, Tablet = 86 });
            Resources.Add("GridFontSizeOnPlatForm", new OnPlatform<double> { Android = 14, iOS = 12 });
            Resources.Add("GridFontSizeOnDevice", new OnIdiom<double> { Phone = 14, Tablet = 24 });
            Resources.Add(new ResourceDictionary { { "BoolInverse", new BoolToInverseConverter() } });
            productMaterialVM = new JalmeBex_ProductMaterialViewModel();
            BindingContext = productMaterialVM;
            var appearingCommand = new EventToCommand { EventName = "Appearing" };
            appearingCommand.SetBinding(EventToCommand.CommandProperty, new Binding("LoadDataCommand"));
            SetValue(Interaction.BehaviorsProperty, new BehaviorCollection { appearingCommand });
            Content = grdAll = new Grid()
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                },
                Children =
                {
                    {
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"],
                        Children =
                        {
                            Bind(new Button
                            {
                                Text = Favorite.IconFont.ArrowLeft,
                                Style = (Style)Application.Current.Resources["IconButtonPrimary24"],
                                TextColor = Color.White,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                            }, (Button.CommandProperty, new Binding("CloseCommand"))),
                            new  Label{
                                Text = "Nguyên liệu",
                                Style = (Style)Application.Current.Resources["LargeLabelStyle2"],
                                HorizontalOptions = LayoutOptions.StartAndExpand,
                                HorizontalTextAlignment = TextAlignment.Center,//.· "Start" "Center" "End"
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                VerticalTextAlignment = TextAlignment.Center//.· "Start" "Center" "End"
                            },
                        },
                    }, 0, 0
                    },
                    {
                    new Syncfusion.XForms.TabView.SfTabView()
                    {
                      EnableSwiping = false,
                      VisibleHeaderCount =-1,
                      DisplayMode = Syncfusion.XForms.TabView.TabDisplayMode.Image,//ImageWithText|Image|Text
                      SelectionIndicatorSettings = new Syncfusion.XForms.TabView.SelectionIndicatorSettings
                      {
                          Color = (Color)Application.Current.Resources["PrimaryColor"],
                          Position = Syncfusion.XForms.TabView.SelectionIndicatorPosition.Bottom,
                          StrokeThickness = 2,
                      },
                      Items =
                      {
                          new Syncfusion.XForms.TabView.SfTabItem
                          {
                              Title="Danh mục gốc",
                              TitleFontSize =  (OnIdiom<double>)Resources["TabSizeOnDevice"],
                              SelectionColor = (Color)Application.Current.Resources["PrimaryColor"],
                              TitleFontColor = (Color)Application.Current.Resources["GrayColor"],
                              Content= new Grid()
                              {
                                  RowDefinitions =
                                {
                                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                                },
                                  Children =
                                  {
                                      {
                                      new Grid
                                      {
                              Margin=new Thickness(9,9,9,9),
                              ColumnDefinitions =
                              {
                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                              },
                              Children =
                              {
                                  {
                                  new Frame
                                  {
                                      Style = (Style)Application.Current.Resources["FrameCardViewStyle2"],
                                      VerticalOptions = LayoutOptions.Center,
                                      GestureRecognizers = {
                                          Bind(new TapGestureRecognizer(), (TapGestureRecognizer.CommandProperty, new Binding("AddCommand"))),
                                },
                                      Content=new StackLayout
                                      {
                                          Style = (Style)Application.Current.Resources["CardViewStackLayoutStyle2"],
                                          Orientation = StackOrientation.Horizontal,
                                          VerticalOptions = LayoutOptions.Center,
                                          Children =
                                          {
                                              new Label
                                              {
                                                  Style = (Style)Application.Current.Resources["IconLabel19"],
                                                  Text = Favorite.IconFont.PlusBox,
                                                  FontAttributes= FontAttributes.Bold,
                                                  HorizontalOptions = LayoutOptions.Center,
                                                  VerticalOptions = LayoutOptions.Center
                                              },
                                              new Label
                                              {
                                                  Style = (Style)Application.Current.Resources["MediumLabelStyle"],
                                                  Text = "Thêm",
                                                  HorizontalOptions = LayoutOptions.StartAndExpand,
                                                  HorizontalTextAlignment = TextAlignment.Start,//.· "Start" "Center" "End"
                                                  VerticalOptions = LayoutOptions.Center,
                                                  VerticalTextAlignment = TextAlignment.Center//.· "Start" "Center" "End"
                                              },
                                          }
                                      },
                                  }, 3, 0
                                  },
                              }
                          }, 0, 1
                                      },
                                      {
                                          Bind(new RefreshView
                                          {
                                              Content = ProductMaterialListView = Bind(new CollectionView {
                                                  ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical) { Span = 1 },
                                                  ItemTemplate = new DataTemplate(() =>
                                                  {
                                                      return CreateDataTemplateListView_HubSalesView();
                                                  }),
                                              }, (ItemsView.ItemsSourceProperty, new Binding("Items", BindingMode.OneWay))),
                                          }, (RefreshView.CommandProperty, new Binding("LoadDataCommand")),
                                             (RefreshView.IsRefreshingProperty, new Binding("IsBusy",BindingMode.OneWay))), 0, 0
                                      },
                                  }
                            },
                        },
                        new Syncfusion.XForms.TabView.SfTabItem
                        {
                            Title="Theo chủng loại",
                              TitleFontSize =  (OnIdiom<double>)Resources["TabSizeOnDevice"],
                              SelectionColor = (Color)Application.Current.Resources["PrimaryColor"],
                              TitleFontColor = (Color)Application.Current.Resources["GrayColor"],
                              Content= new Grid()
                              {
                                  RowDefinitions =
                                {
                                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                                },
                                  Children =
                                  {
                                      new StackLayout {
                                        VerticalOptions= LayoutOptions.Center,//StartAndExpand|Center|End|CenterAndExpand
                                        Margin=new Thickness(9,9,9,9),
                                        Orientation =StackOrientation.Vertical,
                                        Children = {
                                          new StackLayout {
                                                 Style = (Style)Application.Current.Resources["CarouselStack39"],
                                                 VerticalOptions= LayoutOptions.Center,//StartAndExpand|Center|End|CenterAndExpand
                                                 BackgroundColor=Color.Transparent,
                                                 Orientation =StackOrientation.Horizontal,
                                                 Children={
                                                     Bind(new RefreshView
                                                     {
                                                         Content = ProductKindListView = Bind(new CollectionView()
                                                         {
                                                          HorizontalOptions= LayoutOptions.FillAndExpand,//StartAndExpand|Center|End|CenterAndExpand
                                                          VerticalOptions= LayoutOptions.Center,
                                                          ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Horizontal) { Span = 1 },
                                                          ItemTemplate = new DataTemplate(() =>
                                                          {
                                                              return CreateDataTemplateListView_CategoryOfAssetView();
                                                          }),
                                                         }, (ItemsView.ItemsSourceProperty, new Binding("ProductKindItems"))),
                                                     }, (RefreshView.CommandProperty, new Binding("LoadProductKindDataCommand")),
                                                        (RefreshView.IsRefreshingProperty, new Binding("IsBusy",BindingMode.OneWay)))
                                                 }
                                          }
                                        }
                                      },
                                      {
                                      new Grid
                                      {
                              Margin=new Thickness(9,9,9,9),
                              ColumnDefinitions =
                              {
                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                              },
                              Children =
                              {
                                  {
                                  new Frame
                                  {
                                      Style = (Style)Application.Current.Resources["FrameCardViewStyle2"],
                                      VerticalOptions = LayoutOptions.Center,
                                      GestureRecognizers = {
                                          Bind(new TapGestureRecognizer(), (TapGestureRecognizer.CommandProperty, new Binding("ViewProductMaterialsCommand"))),
                                },
                                      Content=new StackLayout
                                      {
                                          Style = (Style)Application.Current.Resources["CardViewStackLayoutStyle2"],
                                          Orientation = StackOrientation.Horizontal,
                                      VerticalOptions= LayoutOptions.Center,
                                          Children =
                                          {
                                              new Label
                                              {
                                                  Style = (Style)Application.Current.Resources["IconLabel19"],
                                                  Text = Favorite.IconFont.PlusBox,
                                                  FontAttributes= FontAttributes.Bold,
                                                  HorizontalOptions = LayoutOptions.Center,
                                                  VerticalOptions = LayoutOptions.Center
                                              },
                                              new Label
                                              {
                                                  Style = (Style)Application.Current.Resources["MediumLabelStyle"],
                                                  Text = "Thêm",
                                                  HorizontalOptions = LayoutOptions.StartAndExpand,
                                                  HorizontalTextAlignment = TextAlignment.Start,//.· "Start" "Center" "End"
                                                  VerticalOptions = LayoutOptions.Center,
                                                  VerticalTextAlignment = TextAlignment.Center//.· "Start" "Center" "End"
                                              },
                                          }
                                      },
                                  }, 3, 0
                                  },
                              }
                          }, 0, 2
                                      },
                                      {
                                          Bind(new RefreshView
                                          {
                                              Content = ProductMaterialOnKindListView = Bind(new CollectionView {
                                                  ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical) { Span = 1 },
                                                  ItemTemplate = new DataTemplate(() =>
                                                  {
                                                      return CreateDataTemplateListView_ProductMaterialOnCategoryOfAssetView();
                                                  }),
                                              }, (ItemsView.ItemsSourceProperty, new Binding("ProductMaterialOnKindItems"))),
                                              Margin=new Thickness(9,9,9,9),
                                          }, (RefreshView.CommandProperty, new Binding("LoadProductKindDataCommand")),
                                             (RefreshView.IsRefreshingProperty, new Binding("IsBusy",BindingMode.OneWay))), 0, 1
                                      },
                                  }
                            },
                        },
                      }
                    }, 0, 1
                    },
                }
            };
            Xamarin.Forms.Internals.INameScope nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("ProductMaterialListView", ProductMaterialListView);
            nameScope.RegisterName("ProductMaterialOnKindListView", ProductMaterialOnKindListView);
        }

        /// <summary>
        /// Sets each property-binding pair on the target, then returns the same object so bindings
        /// can be attached inline within initializers.
        /// </summary>
        private static T Bind<T>(T target, params (BindableProperty Property, BindingBase Binding)[] bindings) where T : BindableObject
        {
            foreach (var binding in bindings)
            {
                target.SetBinding(binding.Property, binding.Binding);
            }
            return target;
        }
    }
}
