/*
 * Builds a vCard 3.0 contact from name, job, phone and work address fields, writes it to the app
 * cache directory and returns the file path. Each line ends with CRLF.
 */
using System.Text;
using System.IO;
using Xamarin.Essentials;

namespace TelreRen.Helpers
{
    public static class VcfFileHelper
    {
        private const string NewLine = "\r\n";
        private const string Separator = ";";
        private const string Header = "BEGIN:VCARD" + NewLine + "VERSION:3.0";
        private const string Footer = "END:VCARD";
        private const string Name = "N:";
        private const string FormattedName = "FN:";
        private const string OrganizationName = "ORG:";
        private const string TitlePrefix = "TITLE:";
        private const string PhonePrefix = "TEL;type=WORK;type=VOICE;type=pref:";
        /// <summary>
        /// The leading semicolon leaves the post office box empty; the second address line goes in
        /// the extended address component, before the street.
        /// </summary>
        private const string AddressPrefix = "ADR;type=WORK;type=pref:;";

        public static string CreateFile(string firstName, string lastName, string title, string formattedName, string organizationName, string telephone, string firstAddressLine = "", string secondAddressLine = "", string city = "", string state = "", string zipCode = "")
        {
            StringBuilder vCardBuilder = new StringBuilder();
            vCardBuilder.Append(Header + NewLine);
            // N holds family name then given name, e.g. "N:Doe;Jane;".
            vCardBuilder.Append(Name + lastName + Separator + firstName + Separator + NewLine);
            vCardBuilder.Append(FormattedName + formattedName + NewLine);
            vCardBuilder.Append(TitlePrefix + title + NewLine);
            // The trailing separator leaves the organizational unit component empty.
            vCardBuilder.Append(OrganizationName + organizationName + Separator + NewLine);
            vCardBuilder.Append(PhonePrefix + telephone + NewLine);
            // For example second line "Suite 5", first line "1 Main St", city "Springfield", state
            // "IL" and zip "62701" give "ADR;type=WORK;type=pref:;Suite 5;1 Main
            // St;Springfield;IL;62701;"; omitted parts leave empty components.
            vCardBuilder.Append(AddressPrefix + secondAddressLine + Separator + firstAddressLine + Separator + city + Separator + state + Separator + zipCode + Separator + NewLine);
            vCardBuilder.Append(Footer);

            // The file is named after formattedName, so a later card with the same name overwrites
            // it.
            var localFilePath = Path.Combine(FileSystem.CacheDirectory, formattedName + ".vcf");
            File.WriteAllText(localFilePath, vCardBuilder.ToString());
            return localFilePath;
        }
    }
}
