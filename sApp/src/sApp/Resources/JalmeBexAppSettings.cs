namespace sApp.Resources
{
    /// <summary>
    /// JalmeBex settings the dashboards read.
    /// </summary>
    public static class JalmeBexAppSettings
    {
        /// <summary>
        /// A tag's CurrentStatus: 2 once it is taken into stock, 3 once it has left it.
        /// </summary>
        public enum TagType
        {
            InStocking = 2,
            Sold = 3,
        }
    }
}
