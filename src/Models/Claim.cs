using System;
using PropertyChanged;

namespace TelreRen.Models
{
    /// <summary>
    /// One claim of the medical services history. TypeService ("Medical", "Dental", "Pharmacy") is
    /// the key the result list is grouped on.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class Claim
    {
        public string Description { get; set; }
        public string Provider { get; set; }
        public string TypeService { get; set; }
        public DateTime Date { get; set; }
        public double Invoices { get; set; }
        public double Rate { get; set; }
        public double Deductible { get; set; }
        public double Coinsurance { get; set; }
        public double Copayment { get; set; }
        public double Paidout { get; set; }
    }
}
