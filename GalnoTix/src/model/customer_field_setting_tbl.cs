using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model
{
    /// <summary>
    /// Field-layout row for the customer form.
    /// </summary>
    public class customer_field_setting_tbl
    {

        public long id { get; set; }
        [StringLength(10)]

        public string controller_type { get; set; }
        [StringLength(40)]

        public string field_name { get; set; }
        [StringLength(40)]
        public string name { get; set; }
        public long? is_visible {get;set;}
        public long?allow_null {get;set;}
        public long? sequence {get;set;}
        [StringLength(50)]
        public string source_table { get; set; }
        [StringLength(10)]
        public string data_type { get; set; }
        public long?creater_user_id {get;set;}
        public DateTime? insert_date {get;set;}
        public DateTime? modify_date {get;set;}

    }
}
