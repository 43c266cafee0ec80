/*
 * Network type entry whose JSON keys NetworkType and NetworkTypeCode fill Name and Code.
 */
using System.ComponentModel;
using Newtonsoft.Json;

namespace TelreRen.Models
{
    public class NetworkType : IGeneralItem, INotifyPropertyChanged
    {
        [JsonProperty("NetworkType")]
        public string Name { get; set; }

        [JsonProperty("NetworkTypeCode")]
        public string Code { get; set; }

        /// <summary>
        /// Not JSON-ignored, so it is serialized along with the rest.
        /// </summary>
        public bool IsSelected { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
