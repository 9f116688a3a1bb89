/*
 * Maps per-field setting rows: a field name, display name, controller_type, source_table and
 * data_type, together with numeric flags, a sequence number, a creator id and insert and modify
 * timestamps. The class holds no logic.
 */
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Data.Entity.Spatial;
    
    public class wcash_sales_tran_field_setting_tbl
    {
        public long id { get; set; }
        [StringLength(10)]
        public string controller_type { get; set; }
        [StringLength(50)]
        public string field_name { get; set; }
        [StringLength(50)]
        public string name { get; set; }
        /// <summary>
        /// is_visible, allow_null and is_readonly are nullable longs rather than bools. Readers
        /// must compare numbers and decide for themselves how a null flag is treated.
        /// </summary>
        public Nullable<long> is_visible { get; set; }
        public Nullable<long> allow_null { get; set; }
        public Nullable<long> sequence { get; set; }
        [StringLength(50)]
        public string source_table { get; set; }
        [StringLength(10)]
        public string data_type { get; set; }
        public Nullable<long> creater_user_id { get; set; }
        public Nullable<System.DateTime> insert_date { get; set; }
        public Nullable<System.DateTime> modify_date { get; set; }
        public Nullable<long> is_readonly { get; set; }
    }
}
