/*
 * Holds one row with the same members as vw_bank_reconcilation: date, type text, number,
 * reference, account, narration, amount and bank account link. It is a separate class with no
 * logic.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix
{
    public class vw_bank_reconcilation_payment
    {
        /// <summary>
        /// rowid may be null, while Id is a plain long that always has a value.
        /// </summary>
        public long? rowid { get; set; }
        public long Id { get; set; }
        public DateTime? TrDate { get; set; }
        public string EntryType { get; set; }
        public long? TrNo { get; set; }

        [StringLength(100)]
        public string RefNo { get; set; }

        public long? Account_Id { get; set; }

        [StringLength(100)]
        public string Name { get; set; }

        [StringLength(500)]
        public string Narration { get; set; }
        public decimal? Amount { get; set; }
        public long? bank_account_id { get; set; }
    }
}
