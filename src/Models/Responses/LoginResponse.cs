/*
 * Deserializes the login token response: the access token, its type and lifetime, plus the
 * username and contract details.
 */
using Newtonsoft.Json;

namespace TelreRen.Models.Responses
{
    public class LoginResponse
    {
        [JsonProperty("access_token")]
        public string Access_token { get; set; }
        [JsonProperty("token_type")]
        public string Token_type { get; set; }
        [JsonProperty("expires_in")]
        public int Expires_in { get; set; }
        [JsonProperty("username")]
        public string Username { get; set; }
        [JsonProperty("contracts")]
        public string Contracts { get; set; }
        [JsonProperty("ContractsType")]
        public string ContractsType { get; set; }
        /// <summary>
        /// These JSON keys begin with a dot, so they need explicit names; the issue and expiry
        /// times stay as unparsed strings.
        /// </summary>
        [JsonProperty(".issued")]
        public string Issued { get; set; }
        [JsonProperty(".expires")]
        public string Expires { get; set; }
    }
}
