namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
    /// <summary>
    /// User created with a company in the company list.
    /// </summary>
    public class user_master_cs_tbl
    {
        public long id { get; set; }
        [StringLength(50)]
        public string user_name { get; set; }
        [StringLength(50)]
        public string pwd { get; set; }
        public Nullable<long> belong_company { get; set; }
        public Nullable<long> status { get; set; }
        public Nullable<System.DateTime> insert_date { get; set; }
    }
}
