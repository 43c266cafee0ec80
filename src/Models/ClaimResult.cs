using System.Collections.Generic;
using PropertyChanged;

namespace TelreRen.Models
{
    /// <summary>
    /// Claims found for a search, with their totals computed by the server.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class ClaimResult
    {
        public List<Claim> Claims { get; set; }
        public double TotalInvoices { get; set; }
        public double TotalRate { get; set; }
        public double TotalDeductible { get; set; }
        public double TotalCoinsurance { get; set; }
        public double TotalCopayment { get; set; }
        public double TotalPaidout { get; set; }
    }
}
