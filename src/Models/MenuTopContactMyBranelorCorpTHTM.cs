/*
 * Flat holder for contact menu texts in one language. Each of three services has its own Title,
 * SubTitle, Phone, Text1 and welcome text.
 */
using System.ComponentModel;

namespace TelreRen.Models
{
    public class MenuTopContactMyBranelorCorpTHTM : INotifyPropertyChanged
    {
        public string ID { get; set; }

        /// <summary>
        /// A single flag, so one instance carries the texts for one language only.
        /// </summary>
        public bool English { get; set; }

        public string Title { get; set; }

        public string Medilinea_Title { get; set; }

        public string Medilinea_SubTitle { get; set; }

        /// <summary>
        /// Phone numbers are plain strings, so any formatting stays as supplied.
        /// </summary>
        public string Medilinea_Phone { get; set; }

        public string Medilinea_Text1 { get; set; }

        public string MedilineaMD_Title { get; set; }

        public string MedilineaMD_SubTitle { get; set; }

        public string MedilineaMD_Phone { get; set; }

        public string MedilineaMD_Text1 { get; set; }

        public string Telecare_Title { get; set; }

        public string Telecare_SubTitle { get; set; }

        public string Telecare_Phone { get; set; }

        public string Telecare_Text1 { get; set; }

        public string Medilinea_WelcomeText { get; set; }

        public string MedilineaMD_Welcome { get; set; }

        public string Telecare_WelcomeText { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
