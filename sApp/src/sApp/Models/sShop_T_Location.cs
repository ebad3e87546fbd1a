/*
 * Plain data: an id with whole-number Lontittude and latitude values, and no change notifications.
 */
using System;
using sApp.Mvvm;

namespace sApp.Models
{
    public class sShop_T_Location: BindableBase
    {
        public Guid Id { get; set; }
        public int Lontittude { get; set; }
        public int latitude { get; set; }
    }
}
