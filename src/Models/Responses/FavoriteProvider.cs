/*
 * Describes one favorite provider as deserialized by Json.NET. Several properties bind to
 * differently named JSON keys: ProviderName fills FullName, and ProviderPueblo fills Municipality.
 */
using Newtonsoft.Json;

namespace TelreRen.Models.Responses
{
    public class FavoriteProvider
    {
        /// <summary>
        /// Typed as object, so these accept any JSON token, whether string, number, object or null,
        /// with no fixed shape.
        /// </summary>
        public object MensajeESP { get; set; }
        public object MensajeENG { get; set; }
        [JsonProperty("ProviderName")]public string FullName { get; set; }
        public int ProviderNumber { get; set; }
        public int Id { get; set; }
        public string Language { get; set; }
        [JsonProperty("ProviderPueblo")]public string Municipality { get; set; }
        [JsonProperty("ProviderSpecialty")]public string Specialty { get; set; }
        [JsonProperty("Category")]public string Category { get; set; }
        public string Phone { get; set; }
        public object AcepPacientes { get; set; }
        public object OfficeHours { get; set; }
        public string ProviderAddressId { get; set; }
        public string PhysicalAddressLine1 { get; set; }
        public string PhysicalAddressLine2 { get; set; }
        /// <summary>
        /// This is a separate field from the two address lines, and nothing here combines them.
        /// </summary>
        [JsonProperty("PhysicalAddress")]public string PhysicalAddress{ get; set; }
        public string NPI { get; set; }
    }
}
