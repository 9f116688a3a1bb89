/*
 * Plain data record for one expense row: transaction number and reference, payment mode, date,
 * account id with a Name text, narration, amount, status, clearing date and a Bank text.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model
{
    public class vw_expense_entry
    {

        /// <summary>
        /// Uses PascalCase names, unlike the lowercase columns of expense_entry_tbl; for example,
        /// TrNo here versus tr_no there.
        /// </summary>
        public long Id { get; set; }
        public long? TrNo { get; set; }
        [StringLength(100)]
        public string RefNo { get; set; }
        public long? PaymentMode { get; set; }
        public DateTime? TrDate { get; set; }
        public long? Account_Id { get; set; }
        [StringLength(100)]
        public string Name { get; set; }
        [StringLength(500)]
        public string Narration { get; set; }
        public decimal? Amount { get; set; }
        public long? Status {get;set;}
        public DateTime? ClearingDate {get;set;}
        [StringLength(100)]
        public string Bank { get; set; }
    }
}
