namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
    /// <summary>
    /// Login of one user to one company; type_cs 1 is the company's first (admin) user, 2 a user
    /// added later.
    /// </summary>
    public class login_cs_tbl
    {
        [Key]
        public long login_cs_id { get; set; }
        [StringLength(50)]
        public string user_name_cs { get; set; }
        [StringLength(50)]
        public string pwd { get; set; }
        public Nullable<long> company_belong_user { get; set; }
        public Nullable<long> type_cs { get; set; }
        [StringLength(15)]
        public string mobileno { get; set; }
        public Nullable<System.DateTime> insert_date { get; set; }
        public Nullable<System.DateTime> modify_date { get; set; }
    }
}
