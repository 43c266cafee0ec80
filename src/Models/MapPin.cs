using Xamarin.Forms.Maps;

namespace TelreRen.Models
{
    /// <summary>
    /// A map marker: where it goes and the texts shown on it.
    /// </summary>
    public class MapPin
    {
        public Position Position { get; set; }
        public string Address { get; set; }
        public string Description { get; set; }
    }
}
