/*
 * Holds one member's card data as read from JSON. The member number is exposed as Code for
 * IGeneralItem, and two fields used only on screen are kept out of serialization.
 */
using System.ComponentModel;
using Newtonsoft.Json;

namespace TelreRen.Models
{
    public class MemberCard : IGeneralItem, INotifyPropertyChanged
    {
        /// <summary>
        /// also descripe as memberid
        /// </summary>
        [JsonProperty("MemberNumber")]
        public string Code { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string ContractNumber { get; set; }

        public string GroupNumber { get; set; }

        /// <summary>
        /// Kept as text, so no date parsing or format check happens when it is read.
        /// </summary>
        public string EffectiveDate { get; set; }

        public string PlanName { get; set; }

        public string Coverage { get; set; }

        public string Status { get; set; }

        public string Gender { get; set; }

        public string GroupDescription { get; set; }

        public string Name { get; set; }

        public string Base64CardImage { get; set; }

        /// <summary>
        /// JSON ignores this in both directions, so selection state is never read from or written
        /// to the payload.
        /// </summary>
        [JsonIgnore]
        public bool IsSelected { get; set; }

        /// <summary>
        /// Unlike Base64CardImage, this is never filled from JSON and must be set in code.
        /// </summary>
        [JsonIgnore]
        public string Base64BackImage { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
