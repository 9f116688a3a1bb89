/*
 * Plain data record for one expense transaction. It holds the number and reference, the date, an
 * iscash value, the account and amount, a narration, an optional bank account with a cheque number
 * and bank narration, a status, a clearing date, the user id, timestamps and a bounce amount.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model
{
    public class expense_entry_tbl
    {

        public long id {get;set;}
        public long? tr_no {get;set;}
        [StringLength(100)]
        public string ref_no { get; set; }
        public DateTime? tr_date {get;set;}
        public long? iscash {get;set;}
        public long? account_id {get;set;}
        public decimal? amount {get;set;}
        [StringLength(500)]
        public string narration { get; set; }
        public long?bank_account_id {get;set;}
        [StringLength(100)]
        public string checkno { get; set; }
        [StringLength(500)]
        public string bank_narration { get; set; }
        public long?status {get;set;}
        public DateTime? clearing_date {get;set;}
        public long? user_id {get;set;}
        public DateTime? insert_date {get;set;}
        /// <summary>
        /// Named modified_date here, unlike modify_date in the other records, so any mapping code
        /// must use this exact name.
        /// </summary>
        public DateTime? modified_date {get;set;}
        public decimal? bounce_amount {get;set;}

    }
}
