/*
 * Describes one product as a sqlite-net table row together with pricing, tax and stock figures. Id
 * is the auto-increment key, and the extra constructors fill only the code, barcode and name.
 * Money and stock amounts are decimal, while Barcode, Quantity, Discount and Tong_tien_ck are int,
 * so those four hold whole numbers only. sqlite-net maps each public property with a getter and a
 * setter to a column, so adding a property here adds a column to the table mapping.
 */
using SQLite;
using Xamarin.Essentials;

namespace sApp.Model
{
    public class Product : BaseModel
    {
        /// <summary>
        /// sqlite-net needs a public parameterless constructor so that it can create an instance
        /// for each row it reads.
        /// </summary>
        public Product()
        {

        }

        /// <summary>
        /// Leaves Id at 0, so the database assigns the key on insert. Code and every other property
        /// keep their defaults.
        /// </summary>
        public Product(int barcode, string name)
        {
            Barcode = barcode;
            Name = name;

        }
        

        public Product(string code, int barcode, string name)
        {
            Code = code;
            Barcode = barcode;
            Name = name;


        }
        /// <summary>
        /// With AutoIncrement, an insert of a Product whose Id is 0 gets the next key, and
        /// sqlite-net writes that key back into Id.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string Code { get; set; }

        public string ma_nh { get; set; }
         
        /// <summary>
        /// As an int, Barcode holds at most 2,147,483,647 and drops leading zeros. A 13-digit code
        /// such as 8934567890123 does not fit.
        /// </summary>
        public int Barcode { get; set; }

        public string Image { get; set; }

        public string Images { get; set; }

        public string Name { get; set; }

        public string ma_dvt_ban { get; set; }

        public string ten_dvt_ban { get; set; }

        public string ma_dvt { get; set; }//donvitinh

        public string ten_dvt { get; set; }

        public string Color { get; set; }

        public string Size { get; set; }

        public string Unit { get; set; }

        public decimal Price { get; set; }

        public decimal gia_nt2 { get; set; }

        public decimal gia_nt21 { get; set; }

        public decimal gia_nt22 { get; set; }

        public decimal gia_ban { get; set; }

        public decimal gia_ban_nt { get; set; }
        public string Weight { get; set; }
        public string Gsm { get; set; }
        public string Afloat { get; set; }

        public bool thu_kho { get; set; }//quyền thu kho
        public decimal Price_n { get; set; }
        /// <summary>
        /// Quantity is a whole number, but So_luong is decimal and can hold fractions such as 1.5.
        /// </summary>
        public int Quantity { get; set; }

        public decimal So_luong { get; set; }

        public decimal tien_hang { get; set; }

        /// <summary>
        /// Discount is an int, so a value like 7.5 cannot be stored here; it must be 7 or 8.
        /// </summary>
        public int Discount { get; set; }

        public decimal Vat_rate { get; set; }

        public decimal Vat { get; set; }

        public decimal tien_vat { get; set; }

        public decimal tien_vat_nt { get; set; }

        public int Tong_tien_ck { get; set; }

        public decimal tien_tt { get; set; }
        public string Note { get; set; }
        public string Note2 { get; set; }
        public string Note3 { get; set; }

        public decimal ton { get; set; }


        public decimal stock1 { get; set; }
        public decimal stock2 { get; set; }
        public decimal stock2Transfer { get; set; }//stock chuyển kho
        public decimal stock3 { get; set; }
        public decimal stock_bhkk { get; set; }

        public decimal stock_delivery { get; set; }

        public decimal stock_in { get; set; }

        public decimal on_shelf { get; set; }

        public decimal instock { get; set; }

        public decimal exstock { get; set; }

        //tồn hàng hoá

        public decimal so_luong_ton { get; set; }

        public decimal so_luong_ton_chon { get; set; } 

        public decimal stock { get; set; }

        public decimal stock_tam_chinh { get; set; }

        public decimal stock_gui { get; set; }

        public decimal stock_du_an { get; set; }

        public decimal stock_giu { get; set; }

        public decimal ton_trao_doi { get; set; }

        public decimal stockNotShow { get; set; }

        public decimal SOH { get; set; }

        /// <summary>
        /// tồn kho
        /// </summary>
        public decimal stock_rate { get; set; }

        public decimal thue_nk { get; set; }




    }
}
