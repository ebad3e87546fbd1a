namespace sApp
{
    public static class AppConstants
    {
        /// <summary>
        /// Keys of the subscription tags of a subscriber; App sizes it at start.
        /// </summary>
        public static string[] SubscriptionTags { get; set; }
    }
}
