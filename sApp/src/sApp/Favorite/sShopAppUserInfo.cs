/*
 * Static session state for another app variant. It adds a current shop, login state, customer name
 * and current role to the common user, branch and display fields.
 */
using sApp.Models;

namespace sApp.Favorite
{
    public static class sShopAppUserInfo
    {
        /// <summary>
        /// CurUser and CurShop both start null and stay null until code assigns them.
        /// </summary>
        public static sShop_T_User CurUser = null;
        public static sShop_T_Shop CurShop = null;
        public static string DBRunOn = "Azure";
        public static string AppName = "OBMEZASchoolMessage";
        public static string ApiURL = "https://school-message.example";
        /// <summary>
        /// Starts empty, and nothing here sets it.
        /// </summary>
        public static string LoginState = "";
        public static string IdUser = "";
        public static string IdStaff = "";
        public static string Tag = "";
        public static string CustomerName = "";
        public static string UserName = "";
        public static string Password = "";
        public static string UserGroup = "";
        public static string IdBranch = "";
        public static string Branch = "";
        public static bool IsDisplayDriver = false;
        public static bool IsDisplaySecurity = false;
        public static bool IsDisplayKCS = false;
        public static string CurRole = "";
    }
}
