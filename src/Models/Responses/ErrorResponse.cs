/*
 * Maps the error, error_description and Message fields of a JSON error body.
 */
using Newtonsoft.Json;

namespace TelreRen.Models.Responses
{
    public class ErrorResponse
    {
        [JsonProperty("error")]
        public string Error { get; set; }
        [JsonProperty("error_description")]
        public string Description { get; set; }
        [JsonProperty("Message")]
        public string Message { get; set; }

        /// <summary>
        /// Prefers Description and falls back to Message when Description is null or empty;
        /// JsonIgnore keeps it out of JSON.
        /// </summary>
        [JsonIgnore]public string ShowMessage { get { return !string.IsNullOrEmpty(Description) ? Description : Message; } }
    }
}
