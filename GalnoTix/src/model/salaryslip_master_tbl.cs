/*
 * Plain data record for one salary slip. It holds the employee and period, the days in the month,
 * paid and unpaid leaves, working days, payment detail and narration, earning, deduction and net
 * totals, a payment mode and an account id. The totals are stored separately; no property here
 * derives net_salary from the others.
 */
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model
{
    public class salaryslip_master_tbl
    {

        public long id { get; set; }
        public long? employee_id { get; set; }
        public long? month { get; set; }
        public long? year { get; set; }
        public long? days_of_month { get; set; }
        /// <summary>
        /// Leave counts are decimals, so fractional values such as 0.5 fit.
        /// </summary>
        public decimal? paid_leaves { get; set; }
        public decimal? unpaid_leaves { get; set; }
        public decimal? working_dayes { get; set; }
        [StringLength(100)]
        public string payment_detail { get; set; }
        [StringLength(100)]
        public string narration { get; set; }
        public decimal? total_earning { get; set; }
        public decimal? total_deduction { get; set; }
        public decimal? net_salary { get; set; }
        public long? modeofpayment {get;set;}
        public long? ac_id {get;set;}

    }
}
