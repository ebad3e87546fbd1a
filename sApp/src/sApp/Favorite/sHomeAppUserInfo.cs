/*
 * Static session state for one app variant: its current user, login and branch fields, and three
 * display flags, shared by any code that reads these fields.
 */
using sApp.Models;

namespace sApp.Favorite
{
    public static class sHomeAppUserInfo
    {
        /// <summary>
        /// Null until code assigns a signed-in user, so readers must check for null.
        /// </summary>
        public static sHome_T_User CurUser = null;
        public static string DBRunOn = "Azure";
        public static string AppName = "sHome";
        public static string ApiURL = "https://laundry-api.example";
        public static string IdUser = "";
        public static string IdStaff = "";
        public static string Tag = "";
        public static string UserName = "";
        public static string Password = "";
        public static string UserGroup = "";
        public static string IdBranch = "";
        public static string Branch = "";
        public static bool IsDisplayDriver = false;
        public static bool IsDisplaySecurity = false;
        public static bool IsDisplayKCS = false;
    }
}
