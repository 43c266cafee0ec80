/*
 * Selectable town item deserialized from JSON, whose property sets raise change notifications for
 * bindings.
 */
using Newtonsoft.Json;
using PropertyChanged;
namespace TelreRen.Models
{
    [AddINotifyPropertyChangedInterface]
    public class Town: IGeneralItem
    {
        public Town()
        {
        }
        [JsonProperty("Name")]
        public string Name { get; set; }
        /// <summary>
        /// Code is filled from the JSON Id key.
        /// </summary>
        [JsonProperty("Id")]
        public string Code { get; set; }
        public bool IsSelected { get; set; }
    }
}
