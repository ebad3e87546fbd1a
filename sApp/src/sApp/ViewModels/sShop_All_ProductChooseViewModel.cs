/*
 * Runs a product-picking screen: it loads products from a data store, filters them by name,
 * adjusts quantities, and copies the ticked products into the cart or product list of a sale-order
 * or purchase-order view model. The class registers itself with DependencyService, and its
 * constructor resolves the order view models from it, so changes here go straight into those
 * shared instances. LoadCommand fills Items and keeps a full sorted copy in CurItems, which the
 * SearchText setter filters back into Items. The caller sets Command before SaveCommand runs,
 * because its text picks the target collection; SaveCommand then merges the ticked products and
 * pops the page.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using sApp.Azures;
using sApp.Favorite;
using sApp.Models;
using sApp.Views;
using Xamarin.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sShop_All_ProductChooseViewModel))]

namespace sApp.ViewModels
{
    /// <summary>
    /// Every property setter below calls SetProperty and, when it reports a change, raises
    /// PropertyChanged again for the same name, so bound views refresh only when the stored value
    /// actually differs.
    /// </summary>
    public class sShop_All_ProductChooseViewModel : ViewModelBase
    {
        private bool _isFirstLoad;
        /// <summary>
        /// Starts as an empty string rather than null, so SaveCommand's Contains and Equals tests
        /// can run before any caller assigns Command. In that case no branch matches and
        /// SaveCommand only pops the page.
        /// </summary>
        private string _command = "";
        private string _pageTitle;
        private sShop_T_Product _item;
        private sShop_T_Product _selectedItem;
        /// <summary>
        /// Holds the list the page shows. LoadCommand rebuilds it as a name-sorted list, and the
        /// SearchText setter replaces it with a filtered subset of _curItems.
        /// </summary>
        private ObservableCollection<sShop_T_Product> _items;
        /// <summary>
        /// Holds the full sorted product list from the last load, which searching always filters
        /// from so that clearing the search text brings every product back. It is a separate
        /// collection object but shares its product instances with _items.
        /// </summary>
        private ObservableCollection<sShop_T_Product> _curItems;
        private string _searchText;
        private string _totalQuantity;
        private string _addCartQuantity;
        /// <summary>
        /// AddProduct2CartCommand walks this collection to recolour the tapped product. In the
        /// shown code it is only created empty, in the constructor.
        /// </summary>
        private ObservableCollection<sShop_T_Product> _itemProducts;

        /// <summary>
        /// The four order view models below are filled from DependencyService in the constructor.
        /// Their collections receive the products this screen picks.
        /// </summary>
        public sShop_All_TransTabbedPageViewModel VmsShop_TransTabbedPageViewModel { get; set; }
        public sShop_Shop_SaleOrderViewModel VmsShop_Shop_SaleOrderViewModel { get; set; }
        public sShop_Client_SaleOrderViewModel VmsShop_Client_SaleOrderViewModel { get; set; }
        public sShop_Shop_PurchaseOrderViewModel VmsShop_PurchaseOrderViewModel { get; set; }
        /// <summary>
        /// Resolves the store on each access. When no implementation is registered with
        /// DependencyService, it falls back to a fresh sShop_ProductDataStore each time.
        /// </summary>
        public sShop_IDataStore<sShop_T_Product> DataStore => DependencyService.Get<sShop_IDataStore<sShop_T_Product>>() ?? new sShop_ProductDataStore();

        public bool IsFirstLoad
        {
            get { return _isFirstLoad; }
            set { if (SetProperty(ref _isFirstLoad, value)) RaisePropertyChanged(nameof(IsFirstLoad)); }
        }

        public string PageTitle
        {
            get { return _pageTitle; }
            set { if (SetProperty(ref _pageTitle, value)) RaisePropertyChanged(nameof(PageTitle)); }
        }

        /// <summary>
        /// Chooses the target for SaveCommand. The first four branches match on substrings with
        /// Contains, and the last two need the exact text, so "Shop_SaleOrder" and "PurchaseOrder"
        /// must be set verbatim.
        /// </summary>
        public string Command
        {
            get { return _command; }
            set { if (SetProperty(ref _command, value)) RaisePropertyChanged(nameof(Command)); }
        }
        /// <summary>
        /// Holds the number of products currently in Items, formatted with ConvertToVNNumber. Both
        /// LoadCommand and each search update it, so after a search it counts matches rather than
        /// all products.
        /// </summary>
        public string TotalQuantity
        {
            get { return _totalQuantity; }
            set { if (SetProperty(ref _totalQuantity, value)) RaisePropertyChanged(nameof(TotalQuantity)); }
        }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                // Filtering runs only when the text really changes, because SetProperty returns
                // false for an equal value.
                if (SetProperty(ref _searchText, value))
                {
                    RaisePropertyChanged(nameof(SearchText));
                    try
                    {
                        // Matches case-insensitively by upper-casing both sides and testing for a
                        // substring. For example, "ca" becomes "CA", which is contained in "CAFE"
                        // from "Cafe". An empty string is contained in every name, so "" restores
                        // all of CurItems. A null search text or a product with a null Name throws
                        // here, and the empty catch below then leaves Items as it was.
                        Items = new ObservableCollection<sShop_T_Product>((from x in CurItems
                                                                          where x.Name.ToUpper().Contains(_searchText.ToUpper())
                                                                          select x
                                                                            ).ToList());

                        // The count follows the filtered Items, so with 3 matches out of 40
                        // products it shows 3.
                        TotalQuantity = (Items.Count()).ToString().ConvertToVNNumber(0);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        public sShop_T_Product Item
        {
            get { return _item; }
            set { if (SetProperty(ref _item, value)) RaisePropertyChanged(nameof(Item)); }
        }

        public sShop_T_Product SelectedItem
        {
            get { return _selectedItem; }
            set { if (SetProperty(ref _selectedItem, value)) RaisePropertyChanged(nameof(SelectedItem)); }
        }

        /// <summary>
        /// Holds the total number of units rather than the number of distinct products. It is set
        /// from the cart in AddProduct2CartCommand and from the loaded quantities in LoadCommand.
        /// </summary>
        public string AddCartQuantity
        {
            get { return _addCartQuantity; }
            set { if (SetProperty(ref _addCartQuantity, value)) RaisePropertyChanged(nameof(AddCartQuantity)); }
        }

        /// <summary>
        /// Because whole new collections are assigned here on load and on every search, views must
        /// bind to the property and not keep a reference to an older collection.
        /// </summary>
        public ObservableCollection<sShop_T_Product> Items
        {
            get { return _items; }
            set { if (SetProperty(ref _items, value)) RaisePropertyChanged(nameof(Items)); }
        }

        /// <summary>
        /// Filled only by LoadCommand, after sorting, so a search before the first load filters an
        /// empty list and yields no items.
        /// </summary>
        public ObservableCollection<sShop_T_Product> CurItems
        {
            get { return _curItems; }
            set { if (SetProperty(ref _curItems, value)) RaisePropertyChanged(nameof(CurItems)); }
        }

        public ObservableCollection<sShop_T_Product> ItemProducts
        {
            get { return _itemProducts; }
            set { if (SetProperty(ref _itemProducts, value)) RaisePropertyChanged(nameof(ItemProducts)); }
        }

        /// <summary>
        /// Adds one unit of the tapped product straight into the shop sale order's cart, without
        /// going through SaveCommand. It then refreshes that view model's unit count and total
        /// amount and highlights the tapped product.
        /// </summary>
        public ICommand AddProduct2CartCommand => new Command(async (e) =>
                                                              {
                                                                  // The command parameter is expected to be the tapped
                                                                  // product. Any other type becomes null, and the Id
                                                                  // lookups below would then throw.
                                                                  var item = e as sShop_T_Product;
                                                                  // Marks the shop sale order as being in add mode
                                                                  // before its cart is changed.
                                                                  VmsShop_Shop_SaleOrderViewModel.Command = "Shop_AddSaleOrder";
                                                                  // Matches cart lines by Id, not by reference,
                                                                  // because the cart can hold copies made by
                                                                  // SaveCommand as well as instances added here.
                                                                  if (!VmsShop_Shop_SaleOrderViewModel.CartProducts.Where(s => s.Id == item.Id).Any())
                                                                  {
                                                                      // A new cart line starts at one unit, and the tapped
                                                                      // instance itself is what gets added to the cart.
                                                                      item.Quantity = 1;
                                                                      VmsShop_Shop_SaleOrderViewModel.CartProducts.Add(item);
                                                                  }
                                                                  else
                                                                  {
                                                                      // For an existing line, the new quantity is the cart
                                                                      // line's quantity plus one. For example, a line at 2
                                                                      // becomes 3, and the tapped item and the cart line
                                                                      // both end up holding 3.
                                                                      item.Quantity = VmsShop_Shop_SaleOrderViewModel.CartProducts.Where(x => x.Id == item.Id).FirstOrDefault().Quantity + 1;
                                                                      item.QuantityEx = item.Quantity.ToString().ConvertToVNNumber(0);
                                                                      VmsShop_Shop_SaleOrderViewModel.CartProducts.Where(x => x.Id == item.Id).FirstOrDefault().Quantity = item.Quantity;
                                                                  }
                                                                  // Sums units over the whole cart, not just this
                                                                  // product. Lines of 3 and 1 give "4".
                                                                  AddCartQuantity = VmsShop_Shop_SaleOrderViewModel.CartProducts.Sum(x => x.Quantity).ToString().ConvertToVNNumber(0);

                                                                  VmsShop_Shop_SaleOrderViewModel.AddCartQuantity = AddCartQuantity;
                                                                  // Computes the total as the sum of price times
                                                                  // quantity per line. For example, 10,000 × 3 plus
                                                                  // 5,000 × 1 gives 35,000, which is then formatted.
                                                                  VmsShop_Shop_SaleOrderViewModel.TotalAmount = VmsShop_Shop_SaleOrderViewModel.CartProducts.Sum(x => x.PriceOut * x.Quantity).ToString().ConvertToVNNumber(0);

                                                                  // All is used only to visit every element: the
                                                                  // lambda always returns true, so no product is
                                                                  // skipped. The tapped product gets the highlight
                                                                  // colour and every other product is reset to white.
                                                                  ItemProducts.All(c =>
                                                                                  {
                                                                                      if (c.Id == item.Id)
                                                                                          c.ChosenColor = "LightSalmon";
                                                                                      else
                                                                                          c.ChosenColor = "White";
                                                                                      return true;
                                                                                  }
                                                                                  );
                                                              }
                                                             );
        /// <summary>
        /// Lowers the quantity of the product passed as the parameter, but never below 1.
        /// </summary>
        public ICommand DecreaseCommand => new Command((e) =>
                                                       {
                                                           var c = e as sShop_T_Product;
                                                           // The floor works like this: a quantity of 3 becomes
                                                           // 2, while 1 stays at 1. A product that LoadCommand
                                                           // reset to 0 also stays at 0, because it never
                                                           // passes this test.
                                                           if (c.Quantity >= 2)
                                                           {
                                                               c.Quantity = c.Quantity - 1;
                                                           }
                                                       }
                                                      );

        /// <summary>
        /// Has no upper bound, so each tap adds one unit to the passed product.
        /// </summary>
        public ICommand IncreaseCommand => new Command((e) =>
                                                       {
                                                           var c = e as sShop_T_Product;
                                                           c.Quantity = c.Quantity + 1;
                                                       }
                                                      );

        /// <summary>
        /// Loads the catalogue, resets every product's display state, restores quantities already
        /// in the relevant cart, and rebuilds Items and CurItems.
        /// </summary>
        public ICommand LoadCommand => new Command(async (e) =>
                                                   {
                                                       // The IsBusy guard drops a second load while one is
                                                       // running. This works only because IsBusy is set
                                                       // before the first await.
                                                       if (IsBusy)
                                                           return;
                                                       IsBusy = true;

                                                       try
                                                       {
                                                           // Clearing here empties the visible list at once,
                                                           // while the fetch is still in progress.
                                                           Items.Clear();
                                                           var items = await DataStore.GetItemsAsync();
                                                           IsBusy = false;
                                                           foreach (var item in items)
                                                           {
                                                               // Products without an image get a fixed placeholder
                                                               // image address.
                                                               if (string.IsNullOrEmpty(item.ImageURI))
                                                                   item.ImageURI = "https://vignette.wikia.nocookie.net/tu-chan-lieu-thien-quan/images/1/12/No-image-news.png/revision/latest?cb=20191022055835&path-prefix=vi";
                                                               // Each product gets its formatted price strings and
                                                               // a quantity of 0, so products that are not in the
                                                               // cart start empty.
                                                               item.PriceInEx = item.PriceIn.ToString().ConvertToVNNumber(0);
                                                               item.PriceOutEx = item.PriceOut.ToString().ConvertToVNNumber(0);
                                                               item.Quantity = 0;

                                                               // Reading PriceOutOld.Value throws when the old
                                                               // price is null. The catch then stops the load,
                                                               // leaving Items with only the products added so far,
                                                               // unsorted, and CurItems and the totals unchanged.
                                                               item.PriceOutOldEx = "Giá bán cũ: " + item.PriceOutOld.Value.ToString().ConvertToVNNumber(0);
                                                               item.PriceOutEx = "Giá bán mới: " + item.PriceOut.Value.ToString().ConvertToVNNumber(0);
                                                               // Resets the selection state of each product: an
                                                               // unticked checkbox icon, a white background, and
                                                               // IsDisplayExtra set to false. IsDisplayExtra is the
                                                               // flag SaveCommand uses to decide which products are
                                                               // picked.
                                                               item.ChosenCaption = IconFont.CheckboxBlankOutline;
                                                               item.ChosenColor = "White";
                                                               item.IsDisplayExtra = false;
                                                               // The current user's group decides which cart is
                                                               // consulted. When the group equals the literal
                                                               // string, the client sale order's cart is used;
                                                               // otherwise the shop sale order's cart is used.
                                                               if (sShopAppUserInfo.CurUser.UserGroup.Equals("Khách hàng") ? VmsShop_Client_SaleOrderViewModel.CartProducts.Where(x => x.Id == item.Id).Any() : VmsShop_Shop_SaleOrderViewModel.CartProducts.Where(x => x.Id == item.Id).Any())
                                                               {
                                                                   if (sShopAppUserInfo.CurUser.UserGroup.Equals("Khách hàng"))
                                                                   {
                                                                       // A product already in the cart gets that cart's
                                                                       // quantity. For example, a cart line at 4 shows as 4
                                                                       // here instead of 0.
                                                                       item.Quantity = VmsShop_Client_SaleOrderViewModel.CartProducts.Where(x => x.Id == item.Id).FirstOrDefault().Quantity;
                                                                   }
                                                                   else
                                                                   {
                                                                       item.Quantity = VmsShop_Shop_SaleOrderViewModel.CartProducts.Where(x => x.Id == item.Id).FirstOrDefault().Quantity;
                                                                   }
                                                               }
                                                               Items.Add(item);
                                                           }
                                                           // Sorting by Name builds a new collection instead of
                                                           // sorting in place. Assigning the new collection
                                                           // raises a property change for Items.
                                                           Items = new ObservableCollection<sShop_T_Product>((from s in Items
                                                                                                             orderby s.Name
                                                                                                             select s
                                                                                                            ).ToList());
                                                           // Keeps an unfiltered copy of the sorted list for
                                                           // the SearchText setter to filter from later.
                                                           CurItems = new ObservableCollection<sShop_T_Product>(Items);
                                                           TotalQuantity = (Items.Count()).ToString().ConvertToVNNumber(0);
                                                           // Adds up the quantities restored from the cart, so
                                                           // with cart lines of 4 and 2 the count reads "6".
                                                           AddCartQuantity = Items.Sum(x => x.Quantity).ToString().ConvertToVNNumber(0);

                                                           IsBusy = false;
                                                       }
                                                       catch (Exception ex)
                                                       {
                                                           IsBusy = false;
                                                       }
                                                       finally { IsBusy = false; }
                                                   }
                                                  );

        /// <summary>
        /// Merges every ticked product, meaning those with IsDisplayExtra true, into the collection
        /// that Command selects. It then recomputes that view model's totals and pops the current
        /// page.
        /// </summary>
        public ICommand SaveCommand => new Command(async (e) =>
                                                   {
                                                       if (IsBusy)
                                                           return;
                                                       IsBusy = true;

                                                       try
                                                       {
                                                           // The branches are tested in order and only the
                                                           // first match runs. Each branch merges into its own
                                                           // view model and collection and updates its own
                                                           // counters.
                                                           if (Command.Contains("Client_AddCartProduct"))
                                                           {
                                                               // Reading IsDisplayExtra.Value requires the flag to
                                                               // be non-null, which LoadCommand guarantees by
                                                               // setting it to false. ToList takes a snapshot of
                                                               // the ticked products before any target collection
                                                               // is changed.
                                                               foreach (sShop_T_Product item in Items.Where(s => s.IsDisplayExtra.Value).ToList())
                                                               {
                                                                   // When the target has no line with this Id, a new
                                                                   // product object is created instead of adding the
                                                                   // displayed instance. This keeps the cart line
                                                                   // separate from the list item, which the user may
                                                                   // keep editing.
                                                                   if (!VmsShop_Client_SaleOrderViewModel.CartProducts.Where(s => s.Id == item.Id).Any())
                                                                   {
                                                                       // The copy takes the ids, prices, quantity, code,
                                                                       // name, image and MixTime, and is marked unticked
                                                                       // and white so it shows unselected in the cart.
                                                                       sShop_T_Product pro = new sShop_T_Product();
                                                                       pro.Id = item.Id;
                                                                       pro.PriceIn = item.PriceIn;
                                                                       pro.PriceInEx = item.PriceIn.ToString().ConvertToVNNumber(0);
                                                                       pro.PriceOut = item.PriceOut;
                                                                       pro.PriceOutEx = item.PriceOut.ToString().ConvertToVNNumber(0);
                                                                       pro.Quantity = item.Quantity;
                                                                       pro.QuantityEx = item.Quantity.ToString().ConvertToVNNumber(0);

                                                                       pro.Code = item.Code;
                                                                       pro.Name = item.Name;
                                                                       pro.ImageURI = item.ImageURI;
                                                                       pro.MixTime = item.MixTime;
                                                                       pro.IsDisplayExtra = false;
                                                                       pro.ChosenCaption = IconFont.CheckboxBlankOutline;
                                                                       pro.ChosenColor = "White";

                                                                       VmsShop_Client_SaleOrderViewModel.CartProducts.Add(pro);
                                                                   }
                                                                   else
                                                                   {
                                                                       // FirstOrDefault with a predicate is used for its
                                                                       // side effect. The predicate runs on the first line
                                                                       // with a matching Id and returns true, so only that
                                                                       // line is updated. The quantities add up: for
                                                                       // example, 2 in the cart plus 3 chosen gives 5.
                                                                       VmsShop_Client_SaleOrderViewModel.CartProducts.Where(s => s.Id == item.Id).FirstOrDefault(c =>
                                                                                                                                                                       {
                                                                                                                                                                           c.IsDisplayExtra = false;
                                                                                                                                                                           c.ChosenCaption = IconFont.CheckboxBlankOutline;
                                                                                                                                                                           c.ChosenColor = "White";
                                                                                                                                                                           c.Quantity = item.Quantity + c.Quantity;
                                                                                                                                                                           c.QuantityEx = item.Quantity.ToString().ConvertToVNNumber(0);
                                                                                                                                                                           return true;
                                                                                                                                                                       }
                                                                                                                                                                      );
                                                                   }
                                                               }

                                                               // Recomputes the client cart total from every line.
                                                               // For example, 5 × 20,000 plus 1 × 15,000 gives
                                                               // 115,000.
                                                               VmsShop_Client_SaleOrderViewModel.TotalAmount = VmsShop_Client_SaleOrderViewModel.CartProducts.Sum(x => x.PriceOut * x.Quantity).ToString().ConvertToVNNumber(0);
                                                               // Updates the client cart's unit count to the sum
                                                               // over all lines, so 5 and 1 give "6".
                                                               VmsShop_Client_SaleOrderViewModel.AddCartQuantity = VmsShop_Client_SaleOrderViewModel.CartProducts.Sum(x => x.Quantity).ToString().ConvertToVNNumber(0);
                                                           }
                                                           else if (Command.Contains("Client_AddEditProduct"))
                                                           {
                                                               // Runs the same merge as the client cart branch, but
                                                               // the target is the client sale order's Products
                                                               // collection.
                                                               foreach (sShop_T_Product item in Items.Where(s => s.IsDisplayExtra.Value).ToList())
                                                               {
                                                                   // Matching is by Id within Products. A product that
                                                                   // is already in CartProducts still gets a separate
                                                                   // line here.
                                                                   if (!VmsShop_Client_SaleOrderViewModel.Products.Where(s => s.Id == item.Id).Any())
                                                                   {
                                                                       sShop_T_Product pro = new sShop_T_Product();
                                                                       pro.Id = item.Id;
                                                                       pro.PriceIn = item.PriceIn;
                                                                       pro.PriceInEx = item.PriceIn.ToString().ConvertToVNNumber(0);
                                                                       pro.PriceOut = item.PriceOut;
                                                                       pro.PriceOutEx = item.PriceOut.ToString().ConvertToVNNumber(0);
                                                                       pro.Quantity = item.Quantity;
                                                                       pro.QuantityEx = item.Quantity.ToString().ConvertToVNNumber(0);

                                                                       pro.Code = item.Code;
                                                                       pro.Name = item.Name;
                                                                       pro.ImageURI = item.ImageURI;
                                                                       pro.MixTime = item.MixTime;
                                                                       pro.IsDisplayExtra = false;
                                                                       pro.ChosenCaption = IconFont.CheckboxBlankOutline;
                                                                       pro.ChosenColor = "White";

                                                                       // Adds the copy to the Products list, which feeds
                                                                       // the edit-mode totals computed after the loop.
                                                                       VmsShop_Client_SaleOrderViewModel.Products.Add(pro);
                                                                   }
                                                                   else
                                                                   {
                                                                       // Updates only the first matching line in place,
                                                                       // adding the chosen quantity to the quantity already
                                                                       // there.
                                                                       VmsShop_Client_SaleOrderViewModel.Products.Where(s => s.Id == item.Id).FirstOrDefault(c =>
                                                                                                                                                                    {
                                                                                                                                                                        c.IsDisplayExtra = false;
                                                                                                                                                                        c.ChosenCaption = IconFont.CheckboxBlankOutline;
                                                                                                                                                                        c.ChosenColor = "White";
                                                                                                                                                                        c.Quantity = item.Quantity + c.Quantity;
                                                                                                                                                                        c.QuantityEx = item.Quantity.ToString().ConvertToVNNumber(0);
                                                                                                                                                                        return true;
                                                                                                                                                                    }
                                                                                                                                                                   );
                                                                   }
                                                               }

                                                               // In edit mode, the total and the unit count come
                                                               // from Products, and the count goes to
                                                               // EditCartQuantity rather than AddCartQuantity.
                                                               VmsShop_Client_SaleOrderViewModel.TotalAmount = VmsShop_Client_SaleOrderViewModel.Products.Sum(x => x.PriceOut * x.Quantity).ToString().ConvertToVNNumber(0);
                                                               VmsShop_Client_SaleOrderViewModel.EditCartQuantity = VmsShop_Client_SaleOrderViewModel.Products.Sum(x => x.Quantity).ToString().ConvertToVNNumber(0);
                                                           }
                                                           else if (Command.Contains("Shop_AddCartProduct"))
                                                           {
                                                               // Runs the same merge as the client cart branch, but
                                                               // against the shop sale order's CartProducts. This
                                                               // is the same cart that AddProduct2CartCommand fills
                                                               // one unit at a time.
                                                               foreach (sShop_T_Product item in Items.Where(s => s.IsDisplayExtra.Value).ToList())
                                                               {
                                                                   // An Id match here also catches lines that
                                                                   // AddProduct2CartCommand added, so their quantities
                                                                   // are combined rather than duplicated.
                                                                   if (!VmsShop_Shop_SaleOrderViewModel.CartProducts.Where(s => s.Id == item.Id).Any())
                                                                   {
                                                                       sShop_T_Product pro = new sShop_T_Product();
                                                                       pro.Id = item.Id;
                                                                       pro.PriceIn = item.PriceIn;
                                                                       pro.PriceInEx = item.PriceIn.ToString().ConvertToVNNumber(0);
                                                                       pro.PriceOut = item.PriceOut;
                                                                       pro.PriceOutEx = item.PriceOut.ToString().ConvertToVNNumber(0);
                                                                       pro.Quantity = item.Quantity;
                                                                       pro.QuantityEx = item.Quantity.ToString().ConvertToVNNumber(0);

                                                                       pro.Code = item.Code;
                                                                       pro.Name = item.Name;
                                                                       pro.ImageURI = item.ImageURI;
                                                                       pro.MixTime = item.MixTime;
                                                                       pro.IsDisplayExtra = false;
                                                                       pro.ChosenCaption = IconFont.CheckboxBlankOutline;
                                                                       pro.ChosenColor = "White";

                                                                       // Adds the new copy to the shop sale order's cart.
                                                                       VmsShop_Shop_SaleOrderViewModel.CartProducts.Add(pro);
                                                                   }
                                                                   else
                                                                   {
                                                                       // Merges into the first matching cart line, so a
                                                                       // line at 1 with 4 chosen ends at 5.
                                                                       VmsShop_Shop_SaleOrderViewModel.CartProducts.Where(s => s.Id == item.Id).FirstOrDefault(c =>
                                                                                                                                                                    {
                                                                                                                                                                        c.IsDisplayExtra = false;
                                                                                                                                                                        c.ChosenCaption = IconFont.CheckboxBlankOutline;
                                                                                                                                                                        c.ChosenColor = "White";
                                                                                                                                                                        c.Quantity = item.Quantity + c.Quantity;
                                                                                                                                                                        c.QuantityEx = item.Quantity.ToString().ConvertToVNNumber(0);
                                                                                                                                                                        return true;
                                                                                                                                                                    }
                                                                                                                                                                   );
                                                                   }
                                                               }

                                                               // After the loop, the shop cart's total amount and
                                                               // unit count are recalculated over all of its lines.
                                                               VmsShop_Shop_SaleOrderViewModel.TotalAmount = VmsShop_Shop_SaleOrderViewModel.CartProducts.Sum(x => x.PriceOut * x.Quantity).ToString().ConvertToVNNumber(0);
                                                               VmsShop_Shop_SaleOrderViewModel.AddCartQuantity = VmsShop_Shop_SaleOrderViewModel.CartProducts.Sum(x => x.Quantity).ToString().ConvertToVNNumber(0);
                                                           }
                                                           else if (Command.Contains("Shop_AddEditProduct"))
                                                           {
                                                               // Runs the same merge as the shop cart branch, but
                                                               // into the shop sale order's Products list, with
                                                               // EditCartQuantity updated afterwards.
                                                               foreach (sShop_T_Product item in Items.Where(s => s.IsDisplayExtra.Value).ToList())
                                                               {
                                                                   if (!VmsShop_Shop_SaleOrderViewModel.Products.Where(s => s.Id == item.Id).Any())
                                                                   {
                                                                       sShop_T_Product pro = new sShop_T_Product();
                                                                       pro.Id = item.Id;
                                                                       pro.PriceIn = item.PriceIn;
                                                                       pro.PriceInEx = item.PriceIn.ToString().ConvertToVNNumber(0);
                                                                       pro.PriceOut = item.PriceOut;
                                                                       pro.PriceOutEx = item.PriceOut.ToString().ConvertToVNNumber(0);
                                                                       pro.Quantity = item.Quantity;
                                                                       pro.QuantityEx = item.Quantity.ToString().ConvertToVNNumber(0);

                                                                       pro.Code = item.Code;
                                                                       pro.Name = item.Name;
                                                                       pro.ImageURI = item.ImageURI;
                                                                       pro.MixTime = item.MixTime;
                                                                       pro.IsDisplayExtra = false;
                                                                       pro.ChosenCaption = IconFont.CheckboxBlankOutline;
                                                                       pro.ChosenColor = "White";

                                                                       // Adds the new copy to the shop sale order's
                                                                       // Products list.
                                                                       VmsShop_Shop_SaleOrderViewModel.Products.Add(pro);
                                                                   }
                                                                   else
                                                                   {
                                                                       // Merges into the first matching line of Products,
                                                                       // adding the chosen quantity to it.
                                                                       VmsShop_Shop_SaleOrderViewModel.Products.Where(s => s.Id == item.Id).FirstOrDefault(c =>
                                                                                                                                                                   {
                                                                                                                                                                       c.IsDisplayExtra = false;
                                                                                                                                                                       c.ChosenCaption = IconFont.CheckboxBlankOutline;
                                                                                                                                                                       c.ChosenColor = "White";
                                                                                                                                                                       c.Quantity = item.Quantity + c.Quantity;
                                                                                                                                                                       c.QuantityEx = item.Quantity.ToString().ConvertToVNNumber(0);
                                                                                                                                                                       return true;
                                                                                                                                                                   }
                                                                                                                                                                  );
                                                                   }
                                                               }

                                                               // The edit-mode totals for the shop sale order are
                                                               // recalculated over the whole Products list.
                                                               VmsShop_Shop_SaleOrderViewModel.TotalAmount = VmsShop_Shop_SaleOrderViewModel.Products.Sum(x => x.PriceOut * x.Quantity).ToString().ConvertToVNNumber(0);
                                                               VmsShop_Shop_SaleOrderViewModel.EditCartQuantity = VmsShop_Shop_SaleOrderViewModel.Products.Sum(x => x.Quantity).ToString().ConvertToVNNumber(0);
                                                           }
                                                           else if (Command.Equals("Shop_SaleOrder"))
                                                           {
                                                               foreach (sShop_T_Product item in Items.Where(s => s.IsDisplayExtra.Value).ToList())
                                                               {
                                                                   // Testing for a null FirstOrDefault result has the
                                                                   // same effect as the negated Any checks in the other
                                                                   // branches.
                                                                   if (VmsShop_Shop_SaleOrderViewModel.Products.Where(s => s.Id == item.Id).FirstOrDefault() == null)
                                                                   {
                                                                       sShop_T_Product pro = new sShop_T_Product();
                                                                       pro.Id = item.Id;
                                                                       pro.PriceIn = item.PriceIn;
                                                                       pro.PriceInEx = item.PriceIn.ToString().ConvertToVNNumber(0);
                                                                       pro.PriceOut = item.PriceOut;
                                                                       pro.PriceOutEx = item.PriceOut.ToString().ConvertToVNNumber(0);
                                                                       pro.Quantity = item.Quantity;
                                                                       pro.QuantityEx = item.Quantity.ToString().ConvertToVNNumber(0);
                                                                       pro.Code = item.Code;
                                                                       pro.Name = item.Name;
                                                                       pro.ImageURI = item.ImageURI;
                                                                       pro.MixTime = item.MixTime;
                                                                       pro.IsDisplayExtra = false;
                                                                       pro.ChosenCaption = IconFont.CheckboxBlankOutline;
                                                                       pro.ChosenColor = "White";

                                                                       VmsShop_Shop_SaleOrderViewModel.Products.Add(pro);
                                                                   }
                                                                   else
                                                                   {
                                                                       // Merges into the first matching line of Products,
                                                                       // adding the chosen quantity.
                                                                       VmsShop_Shop_SaleOrderViewModel.Products.Where(s => s.Id == item.Id).FirstOrDefault(c =>
                                                                                                                                                                  {
                                                                                                                                                                      c.IsDisplayExtra = false;
                                                                                                                                                                      c.ChosenCaption = IconFont.CheckboxBlankOutline;
                                                                                                                                                                      c.ChosenColor = "White";
                                                                                                                                                                      c.Quantity = item.Quantity + c.Quantity;
                                                                                                                                                                      c.QuantityEx = item.Quantity.ToString().ConvertToVNNumber(0);
                                                                                                                                                                      return true;
                                                                                                                                                                  }
                                                                                                                                                                 );
                                                                   }
                                                               }
                                                               // This branch updates only TotalAmount and leaves
                                                               // the unit counters as they were.
                                                               VmsShop_Shop_SaleOrderViewModel.TotalAmount = VmsShop_Shop_SaleOrderViewModel.Products.Sum(x => x.PriceOut * x.Quantity).ToString().ConvertToVNNumber(0);
                                                           }
                                                           else if (Command.Equals("PurchaseOrder"))
                                                           {
                                                               // The purchase order branch stores lines of type
                                                               // sShop_T_ProductOrder, so each new line is built as
                                                               // that type rather than as sShop_T_Product.
                                                               foreach (var item in Items.Where(s => s.IsDisplayExtra.Value).ToList())
                                                               {
                                                                   // A product whose Id is not yet in the purchase
                                                                   // order's Products gets a new line; otherwise its
                                                                   // quantity is added to the existing line.
                                                                   if (!VmsShop_PurchaseOrderViewModel.Products.Where(s => s.Id == item.Id).Any())
                                                                   {
                                                                       sShop_T_ProductOrder pro = new sShop_T_ProductOrder();
                                                                       pro.Id = item.Id;
                                                                       pro.PriceIn = item.PriceIn;
                                                                       pro.PriceInEx = item.PriceIn.ToString().ConvertToVNNumber(0);
                                                                       pro.PriceOut = item.PriceOut;
                                                                       pro.PriceOutEx = item.PriceOut.ToString().ConvertToVNNumber(0);
                                                                       pro.Quantity = item.Quantity;
                                                                       pro.QuantityEx = item.Quantity.ToString().ConvertToVNNumber(0);

                                                                       pro.Code = item.Code;
                                                                       pro.Name = item.Name;
                                                                       pro.ImageURI = item.ImageURI;
                                                                       pro.MixTime = item.MixTime;
                                                                       pro.IsDisplayExtra = false;
                                                                       pro.ChosenCaption = IconFont.CheckboxBlankOutline;
                                                                       pro.ChosenColor = "White";
                                                                       VmsShop_PurchaseOrderViewModel.Products.Add(pro);
                                                                   }
                                                                   else
                                                                   {
                                                                       // Merges into the first matching purchase order
                                                                       // line, adding the chosen quantity.
                                                                       VmsShop_PurchaseOrderViewModel.Products.Where(s => s.Id == item.Id).FirstOrDefault(c =>
                                                                                                                                                                {
                                                                                                                                                                    c.IsDisplayExtra = false;
                                                                                                                                                                    c.ChosenCaption = IconFont.CheckboxBlankOutline;
                                                                                                                                                                    c.ChosenColor = "White";
                                                                                                                                                                    c.Quantity = item.Quantity + c.Quantity;
                                                                                                                                                                    c.QuantityEx = item.Quantity.ToString().ConvertToVNNumber(0);
                                                                                                                                                                    return true;
                                                                                                                                                                }
                                                                                                                                                               );
                                                                   }
                                                               }
                                                               // The purchase order total is price times quantity,
                                                               // summed over all of its lines.
                                                               VmsShop_PurchaseOrderViewModel.TotalAmount = VmsShop_PurchaseOrderViewModel.Products.Sum(x => x.PriceOut * x.Quantity).ToString().ConvertToVNNumber(0);
                                                           }

                                                           // The page is popped even when no branch matched or
                                                           // nothing was ticked. If an exception occurs
                                                           // earlier, this line is skipped and the page stays
                                                           // open.
                                                           await Application.Current.MainPage.Navigation.PopAsync();
                                                           IsBusy = false;
                                                       }
                                                       catch (Exception ex)
                                                       {
                                                           // A failure during the merge ends the command
                                                           // quietly. Target collections may already hold the
                                                           // lines merged before the failure.
                                                           IsBusy = false;
                                                           return;
                                                       }
                                                       finally
                                                       {
                                                           // The finally block clears IsBusy on every path, so
                                                           // a later load or save is not blocked.
                                                           IsBusy = false;
                                                       }
                                                   }
                                                  );

        /// <summary>
        /// Creates the collections and placeholder items up front, so LoadCommand's Clear and Add
        /// and the search filter do not start from null.
        /// </summary>
        public sShop_All_ProductChooseViewModel()
        {
            Item = new sShop_T_Product();
            SelectedItem = new sShop_T_Product();
            Items = new ObservableCollection<sShop_T_Product>();
            ItemProducts = new ObservableCollection<sShop_T_Product>();
            CurItems = new ObservableCollection<sShop_T_Product>();
            // Resolves the order view models from DependencyService. Get's default returns a
            // shared instance, so every later cart or product change in this class updates the
            // same objects that other code obtains from that service.
            VmsShop_PurchaseOrderViewModel = DependencyService.Get<sShop_Shop_PurchaseOrderViewModel>();
            VmsShop_Shop_SaleOrderViewModel = DependencyService.Get<sShop_Shop_SaleOrderViewModel>();
            VmsShop_Client_SaleOrderViewModel = DependencyService.Get<sShop_Client_SaleOrderViewModel>();
            VmsShop_TransTabbedPageViewModel = DependencyService.Get<sShop_All_TransTabbedPageViewModel>();
        }
    }
}
