using PropertyChanged;
using System.Collections.Generic;

namespace TelreRen.Models
{
    /// <summary>
    /// Wallet balance, in the same envelope as TransactionData. The business state travels in
    /// CustomerHttpStatusCode (200, 400, 500, 503), not in the HTTP status.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class BalanceData
    {
        [AddINotifyPropertyChangedInterface]
        public class Response
        {
            public string Optype { get; set; }
            public int Intrefnum { get; set; }
            public string Rcode { get; set; }
            public string Rmsg { get; set; }
            public string Memberid { get; set; }
            public string Accnum { get; set; }
            public double AvailableBalance { get; set; }
            public string LogoPic { get; set; }
        }

        public Response Data { get; set; }
        public int CustomerHttpStatusCode { get; set; }
        public List<object> CustomerHttpErrors { get; set; }
        public int StatusCode { get; set; }
        public List<object> ErrorMessages { get; set; }
    }
}
