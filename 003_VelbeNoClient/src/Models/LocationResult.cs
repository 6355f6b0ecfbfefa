/*
 * Holds a resolved location as four free-text fields: country, city, zip code and area.
 */
namespace VelbeNo.Client.Models
{
    public class LocationResult
    {
        public string Country { get; set; }
        public string City { get; set; }
        public string ZipCode { get; set; }
        public string Area { get; set; }
    }
}
