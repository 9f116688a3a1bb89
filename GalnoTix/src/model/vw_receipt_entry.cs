/*
 * Maps a receipt row for Entity Framework and turns two numeric codes into display labels through
 * read-only properties, which Entity Framework does not map to columns.
 */
namespace GalnoTix.model
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class vw_receipt_entry
    {
        /// <summary>
        /// There is no [Key] attribute; by convention Entity Framework uses a property named Id as
        /// the key.
        /// </summary>
        public long Id { get; set; }
        public Nullable<long> TrNo { get; set; }
        [StringLength(100)]
        public string RefNo { get; set; }
        public Nullable<long> PaymentMode { get; set; }
        /// <summary>
        /// Only 0 gives Cash. Any other code, including null, gives Bank.
        /// </summary>
        public string PayMode
        {
            get
            {
                if (PaymentMode == 0)
                    return "Cash";
                return "Bank";
            }
        }
        public Nullable<System.DateTime> TrDate { get; set; }
        public Nullable<long> Account_Id { get; set; }
        [StringLength(100)]
        public string Name { get; set; }
        [StringLength(500)]
        public string Narration { get; set; }
        public Nullable<decimal> Amount { get; set; }
        public Nullable<long> Status { get; set; }
        /// <summary>
        /// Differs from Status only by letter case. 0 gives Clear and 1 gives Pending; any other
        /// value, including null, gives Bounce.
        /// </summary>
        public string status
        {
            get
            {
                if (Status == 0)
                    return "Clear";
                if (Status == 1)
                    return "Pending";
                return "Bounce";
            }
        }
        public Nullable<System.DateTime> ClearingDate { get; set; }
        public string Bank { get; set; }

    }
}
