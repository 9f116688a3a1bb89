/*
 * Declares a journal header and its lines. Each line holds one nullable amount and a nullable
 * journal_master_id of the same underlying type as the header's id. The header's debit_total and
 * credit_total are stored values that these classes never derive from the lines.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix
{
    public partial class journal_main_tbl
    {
        public long id { get; set; }
        /// <summary>
        /// tr_no has no StringLength, while ref_no is capped at 100 characters.
        /// </summary>
        public string tr_no { get; set; }
        [StringLength(100)]
        public string ref_no { get; set; }
        public Nullable<System.DateTime> tr_date { get; set; }
        public Nullable<decimal> debit_total { get; set; }
        public Nullable<decimal> credit_total { get; set; }
        [StringLength(1000)]
        public string narration { get; set; }
        public Nullable<long> status { get; set; }
        public Nullable<System.DateTime> insert_date { get; set; }
        public Nullable<System.DateTime> modified_date { get; set; }
        public Nullable<long> modified_by { get; set; }
    }

    public partial class journal_tran_tbl
    {
        public long id { get; set; }
        public Nullable<long> journal_master_id { get; set; }
        public Nullable<long> ac_id { get; set; }
        public Nullable<decimal> amount { get; set; }
        public Nullable<long> status { get; set; }
        public Nullable<System.DateTime> insert_date { get; set; }
        /// <summary>
        /// The names modifed_date and modifed_by differ from the header's modified_date and
        /// modified_by, so code that maps by name must use each exactly as written.
        /// </summary>
        public Nullable<System.DateTime> modifed_date { get; set; }
        public Nullable<long> modifed_by { get; set; }
    }
}
