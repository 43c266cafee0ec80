/*
 * Selectable specialty item deserialized from JSON, whose keys differ from the property names.
 */
using Newtonsoft.Json;
using PropertyChanged;
namespace TelreRen.Models
{
    [AddINotifyPropertyChangedInterface]
    public class Specialty: IGeneralItem
    {
        public Specialty()
        {
        }
        /// <summary>
        /// Read from the JSON key spelled Speciality, not Specialty.
        /// </summary>
        [JsonProperty("Speciality")]
        public string Name { get; set; }
        [JsonProperty("SpecialityCode")]
        public string Code { get; set; }
        public   bool IsSelected { get; set; }
    }
}
