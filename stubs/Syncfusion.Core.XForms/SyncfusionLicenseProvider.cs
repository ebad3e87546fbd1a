// Stand-in for Syncfusion.Licensing.SyncfusionLicenseProvider (assembly Syncfusion.Licensing, put here in
// Syncfusion.Core.XForms). It keeps the key the app registers, as given; it checks nothing and unlocks nothing.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        /// <summary>The key last passed to RegisterLicense, unchanged (null until then).</summary>
        public static string LicenseKey { get; private set; }

        public static void RegisterLicense(string licenseKey)
        {
            LicenseKey = licenseKey;
        }
    }
}
