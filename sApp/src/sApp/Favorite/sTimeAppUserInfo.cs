/*
 * Static session state for the school-time variant: the signed-in user, the current staff view, a
 * current student held as CurClient, and the organization. It also keeps the shared login, branch,
 * role and display fields.
 */
using sApp.Models;

namespace sApp.Favorite
{
    public static class sTimeAppUserInfo
    {
        /// <summary>
        /// All four object fields start null.
        /// </summary>
        public static sTime_T_User CurUser = null;
        public static sTime_V_Staff CurStaff = null;
        /// <summary>
        /// Typed as sTime_T_Student, though named CurClient. Null until assigned.
        /// </summary>
        public static sTime_T_Student CurClient = null;
        public static sTime_T_Org CurOrg = null;
        public static string DBRunOn = "Azure";
        public static string AppName = "iSchool";
        public static string ApiURL = "https://school-api.example";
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
