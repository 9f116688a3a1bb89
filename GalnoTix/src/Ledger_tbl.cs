/*
 * Declares property-only classes for ledger entity types, ledger master rows that hold credit and
 * debit totals, and ledger transaction rows. Each transaction row has separate nullable
 * credit_amount and debit_amount columns and several nullable long references. Nothing in these
 * classes recalculates the master totals from the transaction rows.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix
{
    public partial class ledger_entity_type_tbl
    {
        public long id { get; set; }
        [StringLength(100)]
        public string type { get; set; }
        [StringLength(100)]
        public string narration { get; set; }
    }
    public partial class ledger_master_tbl
    {
        public long id { get; set; }
        public Nullable<long> type { get; set; }
        public Nullable<decimal> Total_Credit_Amount { get; set; }
        public Nullable<decimal> Total_Debit_Amount { get; set; }
        [StringLength(100)]
        public string narration { get; set; }
    }

    public partial class ledger_tran_tbl
    {
        public long id { get; set; }
        public Nullable<long> ledger_master_id { get; set; }
        /// <summary>
        /// tr_no is a nullable long here but a string in journal_main_tbl, so transaction numbers
        /// can't be copied between the two without conversion.
        /// </summary>
        public Nullable<long> tr_no { get; set; }
        [StringLength(50)]
        public string ref_no { get; set; }
        public Nullable<System.DateTime> date { get; set; }
        /// <summary>
        /// Credit and debit are stored in separate columns. A credit_amount of 500 minus a null
        /// debit_amount gives null under C# lifted operators, not 500.
        /// </summary>
        public Nullable<decimal> credit_amount { get; set; }
        public Nullable<decimal> debit_amount { get; set; }
        [StringLength(100)]
        public string narration { get; set; }
        /// <summary>
        /// narration1 has no StringLength, unlike the 100-character narration, so validation sets
        /// no length limit on it.
        /// </summary>
        public string narration1 { get; set; }
        public Nullable<long> tran_id { get; set; }
        public Nullable<long> tran_main_id { get; set; }
        public Nullable<long> is_clear { get; set; }
        public Nullable<long> account_id { get; set; }
        public Nullable<long> entity_type_id { get; set; }
        public Nullable<decimal> interest { get; set; }

    }

}
