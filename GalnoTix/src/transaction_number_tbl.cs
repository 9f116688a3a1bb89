/*
 * Keeps one row of voucher counters per working year: a nullable long for each transaction type,
 * plus year and status. The class only stores these values. It has no method that hands out or
 * advances a number, so reading a counter and writing back the next one are left to whatever code
 * uses the row.
 */
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
    /// <summary>
    /// Next voucher number of each transaction type for one working year; the row with status 1
    /// is the current year's.
    /// </summary>
    public class transaction_number_tbl
    {
        public long id { get; set; }
        /// <summary>
        /// year is a nullable long, not a DateTime.
        /// </summary>
        public Nullable<long> year { get; set; }
        /// <summary>
        /// A null status matches neither the current-year value of 1 nor any other value the
        /// summary names.
        /// </summary>
        public Nullable<long> status { get; set; }
        /// <summary>
        /// Every counter is nullable, so a transaction type that has never been set can read back
        /// as null rather than 0.
        /// </summary>
        public Nullable<long> purchase_tran_no { get; set; }
        public Nullable<long> PO_tran_no { get; set; }
        public Nullable<long> QC_tran_no { get; set; }
        public Nullable<long> DC_tran_no { get; set; }
        public Nullable<long> PR_tran_no { get; set; }
        public Nullable<long> sales_tran_no { get; set; }
        public Nullable<long> SO_tran_no { get; set; }
        public Nullable<long> SQC_tran_no { get; set; }
        public Nullable<long> SDC_tran_no { get; set; }
        public Nullable<long> SR_tran_no { get; set; }
        public Nullable<long> wholesales_tran_no { get; set; }
        public Nullable<long> cash_sales_tran_no { get; set; }
        public Nullable<long> wcash_sales_tran_no { get; set; }
        public Nullable<long> receipt_tran_no { get; set; }
        public Nullable<long> payment_tran_no { get; set; }
        public Nullable<long> expense_tran_no { get; set; }
        public Nullable<long> bank_tran_no { get; set; }
        public Nullable<long> creditnote_tran_no { get; set; }
        public Nullable<long> debitnote_tran_no { get; set; }
        public Nullable<long> itemwise_debitnote_tran_no { get; set; }
        public Nullable<long> itemwise_creditnote_tran_no { get; set; }
        public Nullable<long> journal_tran_no { get; set; }
        public Nullable<long> unit_convert_tran_no { get; set; }
        public Nullable<long> stock_transfer_tran_no { get; set; }
        /// <summary>
        /// The counters have no shared base or collection; a new transaction type needs its own
        /// property here.
        /// </summary>
        public Nullable<long> petty_cash_tran_no { get; set; }
    }
}
