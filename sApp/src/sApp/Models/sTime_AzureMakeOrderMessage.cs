using Microsoft.WindowsAzure.Storage.Table;
using Newtonsoft.Json;
using System;


namespace sApp.Models
{
    /// <summary>
    /// Plain order notification for JSON exchange. It raises no change notifications.
    /// </summary>
    public class sTime_AzureMakeOrderMessage 
    {
        #region Region public properties
        public Guid IdOrder { get; set; }
        public Guid IdVendor { get; set; }
        public Guid IdCustomer { get; set; }
        public Guid IdTable { get; set; }
        public string PartnerName { get; set; }
        public string TagArray { get; set; }
        public string Action { get; set; }
        public DateTimeOffset Timestamp { get; set; }
        /// <summary>
        /// MetaData is computed and excluded from JSON. "HH" is a 24-hour clock, so an action at
        /// 14:05 shows "14:05" and one at 02:05 shows "02:05".
        /// </summary>
        [JsonIgnore]
        public string MetaData => $"{Action} sent at {Timestamp.ToString("HH:mm dd.MM.yyyy")}";
        #endregion public properties
    }
}
