/*
 * Holds the settings for one field of the wholesale credit sale line grid. is_visible, allow_null
 * and is_readonly are nullable longs rather than bools, and sequence is a nullable long. Along
 * with the fields shared with the stock settings, it adds creator and insert/modify date fields.
 */
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
    /// <summary>
    /// Per-field grid settings for the wholesale credit sale line screen.
    /// </summary>
    public class wholesales_tran_field_setting_tbl
    {
        public long id { get; set; }
        [StringLength(10)]
        public string controller_type { get; set; }
        /// <summary>
        /// field_name and name take up to 50 characters here, where the stock field settings allow
        /// 40.
        /// </summary>
        [StringLength(50)]
        public string field_name { get; set; }
        [StringLength(50)]
        public string name { get; set; }
        public Nullable<long> is_visible { get; set; }
        public Nullable<long> allow_null { get; set; }
        /// <summary>
        /// sequence is nullable, so a row may carry no position value.
        /// </summary>
        public Nullable<long> sequence { get; set; }
        [StringLength(50)]
        public string source_table { get; set; }
        [StringLength(10)]
        public string data_type { get; set; }
        public Nullable<long> creater_user_id { get; set; }
        public Nullable<System.DateTime> insert_date { get; set; }
        public Nullable<System.DateTime> modify_date { get; set; }
        /// <summary>
        /// is_readonly has no counterpart in the stock field settings.
        /// </summary>
        public Nullable<long> is_readonly { get; set; }
    }
}
