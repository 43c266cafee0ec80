using Newtonsoft.Json;
using PropertyChanged;

namespace TelreRen.Models
{
    /// <summary>
    /// A hospital from the hospitals API. Distance, DistanceShow and AddressShow are filled in the
    /// app, never sent by the server.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class Hospital
    {
        public string Name { get; set; }
        public string Phone { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string ZipCode { get; set; }
        public string Municipality { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }

        /// <summary>
        /// Miles from the device, set by HospitalsExtension.AddingDistance.
        /// </summary>
        [JsonIgnore]
        public double Distance { get; set; }

        [JsonIgnore]
        public string DistanceShow => $"{Distance:0.0} mi";

        [JsonIgnore]
        public string AddressShow => Helpers.Extensions.StringExtension.FormatAddress(AddressLine1, AddressLine2, City, ZipCode);
    }
}
