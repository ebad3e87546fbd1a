using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using sApp.Models;

namespace sApp.Favorite
{
    /// <summary>
    /// Session state for the JalmeBex apps: the store, user and client signed in, the product kind
    /// tables loaded at login, and the blob storage that holds their pictures.
    /// </summary>
    public static class JalmeBexAppUserInfo
    {
        public static JalmeBex_T_Shop CurStore = null;
        public static JalmeBex_T_User CurUser = null;
        public static JalmeBex_T_Customer CurClient = null;
        public static JalmeBex_T_Message CurMessage = null;
        /// <summary>
        /// Storage connection string, from the SAPP_STORAGE_CONNECTION setting.
        /// </summary>
        public static string StorageKey = Environment.GetEnvironmentVariable("SAPP_STORAGE_CONNECTION") ?? "UseDevelopmentStorage=true";
        public static string StorageContainer = "jalmebexblob";
        public static Dictionary<string, JalmeBex_T_ProductKind> ProductKind = new Dictionary<string, JalmeBex_T_ProductKind>();
        public static ObservableCollection<JalmeBex_T_ProductPartOnKind> ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
        public static ObservableCollection<JalmeBex_T_ProductMaterialOnKind> ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();
        public static string ScanPage = "";
        public static string StoreName = "";
        public static string StoreAddress = "";
        public static string StorePhone = "";
        public static string Business = "";
        public static bool IsSpecificCustomer = false;
        public static bool IsLoadServiceTable = false;
        public static bool IsLogout = false;
        public static bool IsReadyForRFID = false;
    }
}
