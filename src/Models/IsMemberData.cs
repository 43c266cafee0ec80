/*
 * Carries a person's group, contract, name, birth date, initial and gender as plain strings,
 * filled either through the setters or the seven-argument constructor.
 */
namespace TelreRen.Models
{
    /// <summary>
    /// Personal data checked against the roster before registration; Register extends it with
    /// the credentials.
    /// </summary>
    public class IsMemberData
    {
        /// <summary>
        /// Register declares no constructor, so it is built through this parameterless one.
        /// </summary>
        public IsMemberData()
        {
        }

        public IsMemberData(string groupNumber, string contractNumber, string firstName, string lastName, string birthDate, string initial, string gender)
        {
            GroupNumber = groupNumber;
            ContractNumber = contractNumber;
            // firstName is stored in Name; there is no FirstName property.
            Name = firstName;
            LastName = lastName;
            BirthDate = birthDate;
            Initial = initial;
            UserGender = gender;
        }

        public string GroupNumber { get; set; }
        public string ContractNumber { get; set; }
        public string Name { get; set; }
        public string LastName { get; set; }
        public string BirthDate { get; set; }
        public string Initial { get; set; }
        public string UserGender { get; set; }
    }
}
