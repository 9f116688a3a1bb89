/*
 * Entity Framework entity for one company row, keyed by company_id, with string columns capped by
 * their StringLength attributes.
 */
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
    /// <summary>
    /// One company of the company list: its database file name, owner, licence (type 0 demo, 1
    /// licensed), serial key, period and login count.
    /// </summary>
    public class company_cs_tbl
    {
        /// <summary>
        /// PrintInvoiceSetting.PrintReport finds the row whose company_id equals
        /// PropGetSet.SetCompanyId.
        /// </summary>
        [Key]
        public long company_id { get; set; }
        [StringLength(100)]
        public string company_name { get; set; }
        [StringLength(100)]
        public string company_name_for_db { get; set; }
        [StringLength(100)]
        public string company_owner { get; set; }
        public Nullable<long> licen_type { get; set; }
        [StringLength(100)]
        public string machine_code { get; set; }
        [StringLength(100)]
        public string serial_key { get; set; }
        public Nullable<System.DateTime> manually_date { get; set; }
        public Nullable<System.DateTime> insert_date { get; set; }
        [StringLength(50)]
        public string agent_code { get; set; }
        public Nullable<long> status { get; set; }
        public Nullable<long> usertype { get; set; }
        /// <summary>
        /// PrintReport builds the template folder from this and company_id: template T with id 5
        /// gives ./ReportTemplate/T/5/&lt;name&gt;.rdl, and with no matching row the folder part is
        /// empty.
        /// </summary>
        [StringLength(100)]
        public string template { get; set; }
        public Nullable<long> period_days { get; set; }
        public Nullable<long> total_hits { get; set; }
    }
}
