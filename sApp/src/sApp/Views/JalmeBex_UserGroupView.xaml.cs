/*
 * Builds a page that shows user groups as cards, each with its code, name and note, plus a panel
 * of permission, edit and delete actions. The constructor gets the view model from
 * DependencyService, builds the XAML-declared elements and makes the view model the page's
 * BindingContext. It then gives ContentROOT a ControlTemplate made in code. Each instance of that
 * template binds its card fields to the inherited BindingContext. Its action buttons instead take
 * commands from ItemsListView's BindingContext, and taps, long presses and double taps go to
 * GesturesContentView_GestureRecognized.
 */
using Xamarin.Forms;
using Xamarin.Forms.Markup;
using Xamarin.Forms.Xaml;

using XLabs.Forms.Behaviors;


namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class JalmeBex_UserGroupView : ContentPage
    {
        object objectWorking;
        /// <summary>
        /// The order of steps matters. The view model must be resolved before it becomes the
        /// BindingContext. InitializeComponent must run before LoadDataTemplate so that ContentROOT
        /// and ItemsListView exist when the template is attached and later used.
        /// </summary>
        public JalmeBex_UserGroupView ()
		{
            // Resolves the view model through Xamarin.Forms DependencyService, so the page uses
            // whatever instance the service returns for JalmeBex_UserGroupViewModel rather than
            // constructing one itself.
            VmJalmeBex_UserGroupViewModel = DependencyService.Get<JalmeBex_UserGroupViewModel>();
			// Creates the elements declared in the companion XAML, including ContentROOT and
			// ItemsListView, which the later steps and the template lambda read.
			InitializeComponent ();
            // Makes the view model the source for every binding on the page that has no explicit
            // source, which includes the content built from the template unless an inner element
            // sets its own context.
            BindingContext = VmJalmeBex_UserGroupViewModel;
            // Replaces ContentROOT's template with the one built in code, so what ContentROOT
            // shows is decided entirely by LoadDataTemplate.
            ContentROOT.ControlTemplate = LoadDataTemplate();
        }

        #region METHOD
        /// <summary>
        /// Returns a ControlTemplate whose factory lambda runs each time the template is applied.
        /// Each call builds a fresh element tree, gesture collection and event subscription, so no
        /// state is shared between instances except the page's handler and ItemsListView.
        /// </summary>
        private Xamarin.Forms.ControlTemplate LoadDataTemplate()
        {
            // The lambda captures this page. Its references to ItemsListView and the gesture
            // handler are resolved when the template is applied, not when LoadDataTemplate runs.
            Xamarin.Forms.ControlTemplate dataTemplate = new Xamarin.Forms.ControlTemplate(() =>
            {
                // Three gesture interests, for single tap, long press and double tap, go into one
                // GestureCollection. That collection is attached to the root view, so
                // GestureRecognized fires for any of those three kinds.
                GestureInterest fcewbi_img = new GestureInterest();
                fcewbi_img.GestureType = XLabs.Forms.Controls.GestureType.SingleTap;
                GestureCollection gestures = new GestureCollection();
                gestures.Add(fcewbi_img);
                GestureInterest fcewbi_img1 = new GestureInterest();
                fcewbi_img1.GestureType = XLabs.Forms.Controls.GestureType.LongPress;
                gestures.Add(fcewbi_img1);
                GestureInterest fcewbi_img2 = new GestureInterest();
                fcewbi_img2.GestureType = XLabs.Forms.Controls.GestureType.DoubleTap;
                gestures.Add(fcewbi_img2);
                // Grid with two rows. Row 0 is a star row holding the data card. Row 1 is an Auto
                // row holding the action panel, so when the panel is hidden that row takes no
                // height and only the card shows.
                Grid grid_0 = new Grid()
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    },
                    Children =
                    {
                        new Frame()
                        {
                            // The style keys used in this template are looked up in the
                            // application's resource dictionary each time the template is applied.
                            // A missing key makes the indexer throw, and a resource of another
                            // type makes the Style cast throw. The ChosenColor binding added after
                            // the Frame is built supplies its BackgroundColor, and a bound value
                            // outranks a style setter.
                            Style = (Style)Xamarin.Forms.Application.Current.Resources["FrameCardViewStyleNoColor"],
                            Content = new StackLayout()
                            {
                                Children =
                                {
                                    // CardView
                                    new StackLayout()
                                    {
                                        // Card body: a vertical stack made of a hidden Id label,
                                        // then three caption-and-value rows for Code, Name and
                                        // Note.
                                        Style = (Xamarin.Forms.Style)Xamarin.Forms.Application.Current.Resources["CardViewStackLayoutStyle"],
                                        Children =
                                        {
                                            new Label()
                                            {
                                                // The Id label is bound but never shown. Id stays in
                                                // the tree without taking space, since invisible
                                                // children are left out of layout.
                                                Style = (Xamarin.Forms.Style)Xamarin.Forms.Application.Current.Resources["MediumLabelStyle"],
                                                IsVisible = false
                                            }
                                            .Bind(Label.TextProperty, "Id"),

                                            new Grid()
                                            {
                                                ColumnDefinitions =
                                                {
                                                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                                                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                                },
                                                Children =
                                                {
                                                    new Label()
                                                    {
                                                        // Row for the group code. Column 0 is Auto-sized for
                                                        // the fixed caption, and column 1 takes the
                                                        // remaining width with the Code value pushed to the
                                                        // end. A long caption therefore narrows the value
                                                        // column rather than being cut.
                                                        Style = (Xamarin.Forms.Style)Xamarin.Forms.Application.Current.Resources["MediumGrayLabelStyle"],
                                                        Text = "Mã nhóm người dùng",
                                                        HorizontalOptions = LayoutOptions.Start,
                                                        HorizontalTextAlignment = TextAlignment.Start,
                                                        VerticalOptions = LayoutOptions.End
                                                    }.Column(0),
                                                    new Label()
                                                    {
                                                        Style = (Style)Xamarin.Forms.Application.Current.Resources["MediumBlackLabelStyle"],
                                                        HorizontalOptions = LayoutOptions.EndAndExpand,
                                                        HorizontalTextAlignment = TextAlignment.End,
                                                        VerticalOptions = LayoutOptions.End
                                                    }.Column(1)
                                                    .Bind(Label.TextProperty, "Code")
                                                },
                                                Margin = 3
                                            },

                                            new Grid()
                                            {
                                                ColumnDefinitions =
                                                {
                                                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                                                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                                },
                                                Children =
                                                {
                                                    new Label()
                                                    {
                                                        // Same caption-and-value layout, here showing the
                                                        // bound Name value under a fixed caption.
                                                        Style = (Xamarin.Forms.Style)Xamarin.Forms.Application.Current.Resources["MediumGrayLabelStyle"],
                                                        Text = "Tên nhóm người dùng",
                                                        HorizontalOptions = LayoutOptions.Start,
                                                        HorizontalTextAlignment = TextAlignment.Start,
                                                        VerticalOptions = LayoutOptions.End
                                                    }.Column(0),
                                                    new Label()
                                                    {
                                                        Style = (Style)Xamarin.Forms.Application.Current.Resources["MediumBlackLabelStyle"],
                                                        HorizontalOptions = LayoutOptions.EndAndExpand,
                                                        HorizontalTextAlignment = TextAlignment.End,
                                                        VerticalOptions = LayoutOptions.End
                                                    }.Column(1)
                                                    .Bind(Label.TextProperty, "Name")
                                                },
                                                Margin = 3
                                            },

                                            new Grid()
                                            {
                                                ColumnDefinitions =
                                                {
                                                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                                                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                                },
                                                Children =
                                                {
                                                    new Label()
                                                    {
                                                        // Same layout for the Note value. Each row's Margin
                                                        // of 3 spaces the three rows evenly inside the card.
                                                        Style = (Xamarin.Forms.Style)Xamarin.Forms.Application.Current.Resources["MediumGrayLabelStyle"],
                                                        Text = "Ghi chú",
                                                        HorizontalOptions = LayoutOptions.Start,
                                                        HorizontalTextAlignment = TextAlignment.Start,
                                                        VerticalOptions = LayoutOptions.End
                                                    }.Column(0),
                                                    new Label()
                                                    {
                                                        Style = (Style)Xamarin.Forms.Application.Current.Resources["MediumBlackLabelStyle"],
                                                        HorizontalOptions = LayoutOptions.EndAndExpand,
                                                        HorizontalTextAlignment = TextAlignment.End,
                                                        VerticalOptions = LayoutOptions.End
                                                    }.Column(1)
                                                    .Bind(Label.TextProperty, "Note")
                                                },
                                                Margin = 3
                                            },
                                        }
                                    } // End-CardView
                                }
                            }
                        }.Row(0)
                        .Bind(Frame.BackgroundColorProperty, "ChosenColor"),
                        new Grid()
                        {
                            RowDefinitions =
                            {
                                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                            },
                            BackgroundColor = Xamarin.Forms.Color.Transparent,
                            Children =
                            {
                                new Frame()
                                {
                                        // Permission action. Its tap binding uses ItemsListView as
                                        // an explicit source with the path
                                        // BindingContext.SetPriviledgeCommand. The command
                                        // therefore comes from the list's context, not from the
                                        // card's item context, where that property path would not
                                        // resolve against item fields like Code or Name.
                                        Style = (Style)Xamarin.Forms.Application.Current.Resources["FrameCardViewStyleNoColor"],
                                        Margin = new Thickness(3),
                                        GestureRecognizers =
                                        {
                                            new TapGestureRecognizer()
                                            .Bind(TapGestureRecognizer.CommandProperty, "BindingContext.SetPriviledgeCommand", source: ItemsListView)
                                        },
                                        Content = new StackLayout()
                                        {
                                            Children =
                                            {
                                                // CardView
                                                new StackLayout()
                                                {
                                                    // Horizontal stack so the icon glyph sits to the
                                                    // left of its caption, both centred vertically. The
                                                    // same structure repeats for all three action
                                                    // frames.
                                                    Style = (Xamarin.Forms.Style)Xamarin.Forms.Application.Current.Resources["CardViewStackLayoutStyle"],
                                                    Orientation = StackOrientation.Horizontal,
                                                    Children =
                                                    {
                                                        new Label()
                                                        {
                                                            // Icon glyph text from sApp.Favorite.IconFont, drawn
                                                            // with the IconLabel14 style so the glyph renders
                                                            // from the icon font rather than as plain text.
                                                            Text = sApp.Favorite.IconFont.Key,
                                                            Style = (Style)Xamarin.Forms.Application.Current.Resources["IconLabel14"],
                                                            HorizontalOptions = LayoutOptions.Center,
                                                            VerticalOptions = LayoutOptions.Center
                                                        },
                                                        new Label()
                                                        {
                                                            Style = (Style)Xamarin.Forms.Application.Current.Resources["MediumGrayLabelStyle"],
                                                            Text = "Phân quyền",
                                                            HorizontalOptions = LayoutOptions.Start,
                                                            HorizontalTextAlignment = TextAlignment.Start,
                                                            VerticalOptions = LayoutOptions.Center
                                                        }
                                                    }
                                                }
                                                // CardView
                                            }
                                        }
                                }.Row(0),
                                
                                new Frame()
                                {
                                        Style = (Style)Xamarin.Forms.Application.Current.Resources["FrameCardViewStyleNoColor"],
                                        Margin = new Thickness(3),
                                        GestureRecognizers =
                                        {
                                            new TapGestureRecognizer()
                                            .Bind(TapGestureRecognizer.CommandProperty, "BindingContext.EditCommand", source: ItemsListView)
                                        },
                                        Content = new StackLayout()
                                        {
                                            Children =
                                            {
                                                // CardView
                                                new StackLayout()
                                                {
                                                    // Edit action, in row 1 of the action panel. It has
                                                    // the same structure as the permission frame, but
                                                    // its tap is bound to BindingContext.EditCommand on
                                                    // ItemsListView.
                                                    Style = (Xamarin.Forms.Style)Xamarin.Forms.Application.Current.Resources["CardViewStackLayoutStyle"],
                                                    Orientation = StackOrientation.Horizontal,
                                                    Children =
                                                    {
                                                        new Label()
                                                        {
                                                            // Pen glyph shown beside the edit caption, using the
                                                            // same icon style as the other actions.
                                                            Text = sApp.Favorite.IconFont.Pen,
                                                            Style = (Style)Xamarin.Forms.Application.Current.Resources["IconLabel14"],
                                                            HorizontalOptions = LayoutOptions.Center,
                                                            VerticalOptions = LayoutOptions.Center
                                                        },
                                                        new Label()
                                                        {
                                                            Style = (Style)Xamarin.Forms.Application.Current.Resources["MediumGrayLabelStyle"],
                                                            Text = "Chỉnh sửa",
                                                            HorizontalOptions = LayoutOptions.Start,
                                                            HorizontalTextAlignment = TextAlignment.Start,
                                                            VerticalOptions = LayoutOptions.Center
                                                        }
                                                    }
                                                }
                                                // CardView
                                            }
                                        }
                                }.Row(1),

                                new Frame()
                                {
                                        Style = (Style)Xamarin.Forms.Application.Current.Resources["FrameCardViewStyleNoColor"],
                                        Margin = new Thickness(3),
                                        GestureRecognizers =
                                        {
                                            new TapGestureRecognizer()
                                            .Bind(TapGestureRecognizer.CommandProperty, "BindingContext.DeleteCommand", source: ItemsListView)
                                        },
                                        Content = new StackLayout()
                                        {
                                            Children =
                                            {
                                                // CardView
                                                new StackLayout()
                                                {
                                                    // Delete action, in row 2 of the action panel. Its
                                                    // tap goes to BindingContext.DeleteCommand on
                                                    // ItemsListView, in the same way as the other two
                                                    // actions.
                                                    Style = (Xamarin.Forms.Style)Xamarin.Forms.Application.Current.Resources["CardViewStackLayoutStyle"],
                                                    Orientation = StackOrientation.Horizontal,
                                                    Children =
                                                    {
                                                        new Label()
                                                        {
                                                            // The delete glyph alone sets TextColor to red,
                                                            // overriding whatever colour IconLabel14 gives the
                                                            // other two icons.
                                                            Text = sApp.Favorite.IconFont.Delete,
                                                            Style = (Style)Xamarin.Forms.Application.Current.Resources["IconLabel14"],
                                                            TextColor = Xamarin.Forms.Color.Red,
                                                            HorizontalOptions = LayoutOptions.Center,
                                                            VerticalOptions = LayoutOptions.Center
                                                        },
                                                        new Label()
                                                        {
                                                            Style = (Style)Xamarin.Forms.Application.Current.Resources["MediumGrayLabelStyle"],
                                                            Text = "Xóa",
                                                            HorizontalOptions = LayoutOptions.Start,
                                                            HorizontalTextAlignment = TextAlignment.Start,
                                                            VerticalOptions = LayoutOptions.Center
                                                        }
                                                    }
                                                }
                                                // CardView
                                            }
                                        }
                                }.Row(2)
                            }
                        }.Row(1)
                        .Bind(Grid.IsVisibleProperty, "IsDisplayExtra")
                    }
                };
                // Root element of each template instance: a GesturesContentView wrapping the card
                // grid plus a 1-unit light-gray BoxView. The BoxView acts as a separator line,
                // offset 3 units from the left, between consecutive instances.
                XLabs.Forms.Controls.GesturesContentView gesturesContentView = new XLabs.Forms.Controls.GesturesContentView()
                {
                    ExcludeChildren = false,
                    Content = new StackLayout()
                    {
                        Children =
                                  {
                                      grid_0,
                                      new BoxView()
                                      {
                                          HeightRequest = 1,
                                          BackgroundColor = Xamarin.Forms.Color.LightGray,
                                          Margin = new Thickness(3, 0, 0, 0)
                                      }
                                  }
                    }
                };
                // Every template instance adds its own subscription to the page's handler. All
                // instances report to the same method, which has to tell them apart from the event
                // data or sender.
                gesturesContentView.GestureRecognized += GesturesContentView_GestureRecognized;
                // Attaches the three-gesture collection through the Gestures.InterestsProperty
                // attached property, which tells the gesture view which kinds of gesture to report
                // for this instance.
                gesturesContentView.SetValue(Gestures.InterestsProperty, gestures);
                // The lambda returns the gesture wrapper, not grid_0, so the gesture view sits
                // outside the card and the action panel.
                return gesturesContentView;
            });
            // Returns the template unapplied. Nothing inside the lambda has run yet, and each
            // application of the template runs it again.
            return dataTemplate;
        }

        /// <summary>
        /// Adds nothing beyond the base ContentPage behavior when the page appears.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
        #endregion METHOD
    }
}
