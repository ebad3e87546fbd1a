/*
 * Holds static session state that any page can read and overwrite: the current user and message,
 * login fields and display flags. The values stay until code replaces them.
 */
using sApp.Models;

namespace sApp.Favorite
{
    public static class AppUserInfo
    {
        public static sHome_T_User CurUser = null;
        public static sHome_T_Message CurMessage = null;
        public static string DBRunOn = "Azure";
        /// <summary>
        /// Copied once from sStoreAppUserInfo when this class initializes, so later changes made
        /// there do not reach this field.
        /// </summary>
        public static string AppName = sStoreAppUserInfo.AppName;
        public static string ApiURL = sStoreAppUserInfo.ApiURL;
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
        public static bool IsAppLoaded = false;
    }
}
