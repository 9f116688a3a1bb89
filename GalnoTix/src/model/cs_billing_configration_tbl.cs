/*
 * Plain data record for one billing configuration: a name, a numeric type, a short abbr, a
 * starting number, four separate current counters, a status, timestamps and a year. The counters
 * are independent nullable longs; nothing in this class advances them or ties them to
 * bill_start_from_no.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model
{
    public class cs_billing_configration_tbl
    {

        public long id { get; set; }
        [StringLength(50)]
        public string name { get; set; }
        public long? type { get; set; }
        [StringLength(10)]
        public string abbr { get; set; }
        public long? bill_start_from_no { get; set; }
        public long? current_billing { get; set; }
        public long? current_wholesale_billing { get; set; }
        public long? current_cash_sales_billing { get; set; }
        public long? current_wcash_sales_billing { get; set; }
        public long? status { get; set; }
        public DateTime? insert_date { get; set; }
        public DateTime? modify_date { get; set; }
        public long? year {get;set;}

    }
}
