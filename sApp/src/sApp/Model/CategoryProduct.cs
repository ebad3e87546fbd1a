/*
 * Property bag derived from BaseModel with no logic of its own. Every member is an auto-property,
 * so each string is null and so_tt is 0 until something assigns them.
 */
namespace sApp.Model
{
    public class CategoryProduct : BaseModel
    {
        public string ma_kh { get; set; }

        public string ma_ddmh { get; set; }

        public string ten_ddmh { get; set; }

        /// <summary>
        /// so_tt is the only non-string property here, so it can never be null.
        /// </summary>
        public int so_tt { get; set; }

        public string ten_hthd { get; set; }

        public string ma_kho { get; set; }

        public string ten_kho { get; set; }

        public string dien_giai1 { get; set; }

        public string dien_giai2 { get; set; }

        public string dien_giai3 { get; set; }

        public string ma_kho_n { get; set; }

        public string ten_kho_n { get; set; }

        public string dien_giai4 { get; set; }

        public string dien_giai5 { get; set; }

        public string dien_giai6 { get; set; }

    }
}
