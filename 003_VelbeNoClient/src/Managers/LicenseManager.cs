/*
 * Holds a static list of third-party packages with their license names and URLs. InitLicences
 * replaces the list with a fresh one and fills it through AddLicense, which skips entries the list
 * already contains. Because the list starts null, InitLicences must run before AddLicense or any
 * reader of Licenses.
 */
using System.Collections.Generic;
using VelbeNo.Client.Models;

namespace VelbeNo.Client.Managers
{
    public static class LicenseManager
    {
        public static List<License> Licenses { get; set; }

        public static void InitLicences()
        {
            // A new list on each call, so entries added after an earlier call are dropped when it
            // runs again.
            Licenses = new List<License>();

            //External Libraries
            AddLicense(new License
            {
                PackageName = "Xamarin.Forms",
                LicenseName = "MIT",
                LicenseUrl = "https://licenses.nuget.org/MIT"
            });
            AddLicense(new License
            {
                PackageName = "Xamarin.Essentials",
                LicenseName = "MIT",
                LicenseUrl = "https://www.nuget.org/packages/Xamarin.Essentials/1.6.1/license"
            });
            AddLicense(new License
            {
                PackageName = "Xamarin.FFImageLoading.Forms",
                LicenseName = "MIT",
                LicenseUrl = "https://raw.githubusercontent.com/luberda-molinet/FFImageLoading/master/LICENSE.md"
            });
            AddLicense(new License
            {
                PackageName = "Portable.Ninject",
                LicenseName = "Apache-2.0",
                LicenseUrl = "https://raw.githubusercontent.com/clairernovotny/ninject/master/LICENSE.txt"
            });
            AddLicense(new License
            {
                PackageName = "Newtonsoft.Json",
                LicenseName = "MIT",
                LicenseUrl = "https://licenses.nuget.org/MIT"
            });
            AddLicense(new License
            {
                PackageName = "NETStandard.Library",
                LicenseName = "MIT",
                LicenseUrl = "https://github.com/dotnet/standard/blob/master/LICENSE.TXT"
            });
            AddLicense(new License
            {
                PackageName = "IdentityModel",
                LicenseName = "Apache-2.0",
                LicenseUrl = "https://licenses.nuget.org/Apache-2.0"
            });
        }

        public static void AddLicense(License license)
        {
            // Duplicates are skipped only as far as License equality treats them as equal;
            // distinct objects with the same fields count as different unless License overrides
            // Equals.
            if (!Licenses.Contains(license))
                Licenses.Add(license);
        }
    }
}
