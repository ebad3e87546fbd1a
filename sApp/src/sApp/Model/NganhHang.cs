/*
 * Three string properties on a BaseModel subclass, each null until set.
 */
namespace sApp.Model
{
  public  class NganhHang :BaseModel
    {
        public string ma_kh { get; set; }
        public string ma_nh { get; set; }
        public string ten_nh { get; set; }
    }
}
