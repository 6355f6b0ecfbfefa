namespace VelbeNo.Client.Models
{
    /// <summary>
    /// Package name, license name, link and full text for one license entry.
    /// </summary>
    public class License
    {

        public string PackageName { get; set; }
        public string LicenseName { get; set; }
        public string LicenseUrl { get; set; }
        public string LicenseText { get; set; }

        /// <summary>
        /// One entry per package: licences of the same package are equal.
        /// </summary>
        public override bool Equals(object obj) => obj is License other && other.PackageName == PackageName;

        public override int GetHashCode() => PackageName?.GetHashCode() ?? 0;
    }
}
