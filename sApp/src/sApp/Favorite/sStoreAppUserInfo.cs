/*
 * Static session state for the store variant: current message, user and client objects, plus
 * login, branch, role and display fields. AppUserInfo copies its AppName and ApiURL when it
 * initializes.
 */
using sApp.Models;

namespace sApp.Favorite
{
    public static class sStoreAppUserInfo
    {
        /// <summary>
        /// All three object fields start null, and code that reads them must handle that.
        /// </summary>
        public static sStore_T_Message CurMessage = null;
        public static sStore_T_User CurUser = null;
        public static sStore_T_Customer CurClient = null;
        public static string DBRunOn = "Azure";
        /// <summary>
        /// Reassigning this after AppUserInfo has initialized leaves AppUserInfo.AppName unchanged.
        /// </summary>
        public static string AppName = "sLaundry Client";
        public static string ApiURL = "https://client-api.example";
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
