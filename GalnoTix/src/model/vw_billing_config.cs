/*
 * Plain data record with the same columns as cs_billing_configration_tbl in a different order,
 * plus a VoucherType string. The four current counters are independent nullable longs.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model
{
    public class vw_billing_config
    {

        public long id {get;set;}
        [StringLength(50)]
        public string name {get;set;}
        public long? type {get;set;}
        [StringLength(10)]
        public string abbr {get;set;}
        public long? bill_start_from_no {get;set;}
        public long? current_billing {get;set;}
        public long? status {get;set;}
        public DateTime? insert_date {get;set;}
        public DateTime? modify_date {get;set;}
        public long? current_wholesale_billing {get;set;}
        public long? current_cash_sales_billing {get;set;}
        public long? current_wcash_sales_billing {get;set;}
        /// <summary>
        /// No StringLength, so annotation validation sets no cap on VoucherType.
        /// </summary>
        public string VoucherType {get;set;}
        public long? year {get;set;}

    }
}
