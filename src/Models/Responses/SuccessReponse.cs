/*
 * Binds a Success flag and a Message from JSON; the attributes repeat the property names.
 */
using Newtonsoft.Json;

namespace TelreRen.Models.Responses
{
    public class SuccessReponse
    {
        [JsonProperty("Success")] public bool Success { get; set; }
        [JsonProperty("Message")] public string Message { get; set; }
    }
}
