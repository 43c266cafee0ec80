/*
 * Models a transaction listing response: the outer object carries status codes and untyped error
 * lists around a Data payload, which holds header strings and a list of Transaction rows. Each
 * nested class is also woven for property-change notification, so bound views update when fields
 * are set.
 */
using PropertyChanged;
using System;
using System.Collections.Generic;

namespace TelreRen.Models
{
    [AddINotifyPropertyChangedInterface]
    public class TransactionData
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
            /// <summary>
            /// Starts null and stays null if the JSON has no transaction list, so callers should
            /// check before iterating.
            /// </summary>
            public System.Collections.Generic.List<Transaction> Transactions { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class Transaction
        {
            public string Trxid { get; set; }
            public string Trxtype { get; set; }
            /// <summary>
            /// Non-nullable, so a missing date leaves DateTime.MinValue.
            /// </summary>
            public DateTime TrxDate { get; set; }
            public double TrxAmount { get; set; }
            public string Description { get; set; }
            public string Authcode { get; set; }
            public string LogoPic { get; set; }
            public string DebitCreditResponse { get; set; }
            public string StringFormated { get; set; }
            public string TrxtDataResponse { get; set; }
            public bool IsCredit { get; set; }
            public bool IsOneOrTheLastLine { get; set; }
        }
        public Response Data { get; set; }
        public int CustomerHttpStatusCode { get; set; }
        /// <summary>
        /// The element type is object, so error entries stay untyped and callers must cast or
        /// inspect them.
        /// </summary>
        public List<object> CustomerHttpErrors { get; set; }
        public int StatusCode { get; set; }
        public List<object> ErrorMessages { get; set; }
    }

    
}
