/*
 * Holds one sample print record for data binding: ids for the print person, evaluator, customer,
 * product kind, model and product, each with code and name strings, plus print details such as
 * date, images, content, font size, speed and evaluation. Each setter stores its value through
 * SetProperty and calls RaisePropertyChanged only when SetProperty returns true. Each id and its
 * code and name strings are separate fields, so nothing here keeps a name in step with its id, and
 * callers must set both. The shop, branch, org and IsDisplayExtra setters drop null, so those
 * values can be filled in but never cleared through the property.
 */
using System;

namespace sApp.Models
{
    #region Model Table JalmeBex_T_SamplePrint
    public class JalmeBex_T_SamplePrint : Mvvm.BindableBase
    {
        /// <summary>
        /// Id is a non-nullable Guid, so a new instance reads Guid.Empty until it is assigned.
        /// </summary>
        public Guid Id { get { return _id; } set { if (SetProperty(ref _id, value)) RaisePropertyChanged("Id"); } }
        /// <summary>
        /// These six nullable ids accept null, unlike IdShop, IdBranch and IdOrg further down, so
        /// they can be cleared.
        /// </summary>
        public Guid? IdPrintPerson { get { return _idprintperson; } set { if (SetProperty(ref _idprintperson, value)) RaisePropertyChanged("IdPrintPerson"); } }
        public Guid? IdCustomer { get { return _idcustomer; } set { if (SetProperty(ref _idcustomer, value)) RaisePropertyChanged("IdCustomer"); } }
        public Guid? IdEvaluatePerson { get { return _idevaluateperson; } set { if (SetProperty(ref _idevaluateperson, value)) RaisePropertyChanged("IdEvaluatePerson"); } }
        public Guid? IdProductKind { get { return _idproductkind; } set { if (SetProperty(ref _idproductkind, value)) RaisePropertyChanged("IdProductKind"); } }
        public Guid? IdProductModel { get { return _idproductmodel; } set { if (SetProperty(ref _idproductmodel, value)) RaisePropertyChanged("IdProductModel"); } }
        public Guid? IdProduct { get { return _idproduct; } set { if (SetProperty(ref _idproduct, value)) RaisePropertyChanged("IdProduct"); } }

        public string PrintPersonCode { get { return _printpersoncode; } set { if (SetProperty(ref _printpersoncode, value)) RaisePropertyChanged("PrintPersonCode"); } }
        public string PrintPersonName { get { return _printpersonname; } set { if (SetProperty(ref _printpersonname, value)) RaisePropertyChanged("PrintPersonName"); } }

        public string EvaluatePersonCode { get { return _evaluatepersoncode; } set { if (SetProperty(ref _evaluatepersoncode, value)) RaisePropertyChanged("EvaluatePersonCode"); } }
        public string EvaluatePersonName { get { return _evaluatepersonname; } set { if (SetProperty(ref _evaluatepersonname, value)) RaisePropertyChanged("EvaluatePersonName"); } }

        public string CustomerCode { get { return _customercode; } set { if (SetProperty(ref _customercode, value)) RaisePropertyChanged("CustomerCode"); } }
        public string CustomerName { get { return _customername; } set { if (SetProperty(ref _customername, value)) RaisePropertyChanged("CustomerName"); } }

        public string ProductKindCode { get { return _productkindcode; } set { if (SetProperty(ref _productkindcode, value)) RaisePropertyChanged("ProductKindCode"); } }
        public string ProductKindName { get { return _productkindname; } set { if (SetProperty(ref _productkindname, value)) RaisePropertyChanged("ProductKindName"); } }

        public string ProductModelCode { get { return _productmodelcode; } set { if (SetProperty(ref _productmodelcode, value)) RaisePropertyChanged("ProductModelCode"); } }
        public string ProductModelName { get { return _productmodelname; } set { if (SetProperty(ref _productmodelname, value)) RaisePropertyChanged("ProductModelName"); } }

        public string ProductCode { get { return _productcode; } set { if (SetProperty(ref _productcode, value)) RaisePropertyChanged("ProductCode"); } }
        public string ProductName { get { return _productname; } set { if (SetProperty(ref _productname, value)) RaisePropertyChanged("ProductName"); } }
        /// <summary>
        /// ProductImage starts as "nopicture.png" from its field initializer, so bindings see that
        /// file name rather than null until a real image is set.
        /// </summary>
        public string ProductImage { get { return _productimage; } set { if (SetProperty(ref _productimage, value)) RaisePropertyChanged("ProductImage"); } }

        /// <summary>
        /// PrintDate and PrintDateEx are stored independently: setting the DateTime does not fill
        /// the string, so a formatted date must be assigned separately.
        /// </summary>
        public DateTime? PrintDate { get { return _printdate; } set { if (SetProperty(ref _printdate, value)) RaisePropertyChanged("PrintDate"); } }
        public string PrintDateEx { get { return _printdateex; } set { if (SetProperty(ref _printdateex, value)) RaisePropertyChanged("PrintDateEx"); } }

        /// <summary>
        /// PrintImage also defaults to "nopicture.png", but assigning null replaces it, because
        /// only the id and flag setters filter null.
        /// </summary>
        public string PrintImage { get { return _printimage; } set { if (SetProperty(ref _printimage, value)) RaisePropertyChanged("PrintImage"); } }
        public string PrintContent { get { return _printcontent; } set { if (SetProperty(ref _printcontent, value)) RaisePropertyChanged("PrintContent"); } }
        /// <summary>
        /// FontSize and Speed are kept as strings, so any conversion to numbers happens outside
        /// this class.
        /// </summary>
        public string FontSize { get { return _fontsize; } set { if (SetProperty(ref _fontsize, value)) RaisePropertyChanged("FontSize"); } }
        public string Speed { get { return _speed; } set { if (SetProperty(ref _speed, value)) RaisePropertyChanged("Speed"); } }
        public string Evaluation { get { return _evaluation; } set { if (SetProperty(ref _evaluation, value)) RaisePropertyChanged("Evaluation"); } }
        public string Note { get { return _note; } set { if (SetProperty(ref _note, value)) RaisePropertyChanged("Note"); } }

        /// <summary>
        /// The null check runs before SetProperty, so a null assignment does nothing. For example,
        /// IdShop = X followed by IdShop = null leaves X stored and raises no notification.
        /// </summary>
        public Guid? IdShop { get { return _idShop; } set { if (value != null && SetProperty(ref _idShop, value)) RaisePropertyChanged("IdShop"); } }
        public Guid? IdBranch { get { return _idBranch; } set { if (value != null && SetProperty(ref _idBranch, value)) RaisePropertyChanged("IdBranch"); } }
        public Guid? IdOrg { get { return _idOrg; } set { if (value != null && SetProperty(ref _idOrg, value)) RaisePropertyChanged("IdOrg"); } }
        /// <summary>
        /// ChosenCaption and ChosenColor have no initial values and accept null.
        /// </summary>
        public string ChosenCaption { get { return _chosenCaption; } set { if (SetProperty(ref _chosenCaption, value)) RaisePropertyChanged("ChosenCaption"); } }
        public string ChosenColor { get { return _chosenColor; } set { if (SetProperty(ref _chosenColor, value)) RaisePropertyChanged("ChosenColor"); } }
        /// <summary>
        /// Writing these backing fields directly skips SetProperty and RaisePropertyChanged, so
        /// bound views would not be told of the change.
        /// </summary>
        private Guid _id;
        private Guid? _idprintperson;
        private Guid? _idcustomer;
        private Guid? _idevaluateperson;
        private Guid? _idproductkind;
        private Guid? _idproductmodel;
        private Guid? _idproduct;

        private DateTime? _printdate;
        private string _printdateex;

        private string _printcontent;
        private string _printpersoncode;
        private string _printpersonname;
        private string _evaluatepersoncode;
        private string _evaluatepersonname;
        private string _customercode;
        private string _customername;
        private string _productkindcode;
        private string _productkindname;
        private string _productmodelcode;
        private string _productmodelname;
        private string _productcode;
        private string _productname;


        private string _fontsize;
        private string _speed;
        private string _evaluation;
        private string _note;

        /// <summary>
        /// The field starts as false and the setter rejects null, so IsDisplayExtra never reads
        /// null despite its bool? type; it only switches between true and false.
        /// </summary>
        public bool? IsDisplayExtra { get { return _isDisplayExtra; } set { if (value != null && SetProperty(ref _isDisplayExtra, value)) RaisePropertyChanged("IsDisplayExtra"); } }
        private bool? _isDisplayExtra = false;

        private Guid? _idShop;
        private Guid? _idBranch;
        private Guid? _idOrg;

        private string _chosenCaption;
        private string _chosenColor;
        /// <summary>
        /// Default file names shown until the print and product images are assigned.
        /// </summary>
        private string _printimage = "nopicture.png";
        private string _productimage = "nopicture.png";
    }
    #endregion
}
