/*
 * Describes one configurable field for the unit-convert screen. It carries the name, label, data
 * type, source table, display order and the is_visible, allow_null and is_readonly flags, held as
 * nullable longs.
 */
namespace GalnoTix {
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    public class unit_convert_tran_field_setting_tbl
    {
        public long id { get; set; }
        /// <summary>
        /// controller_type and data_type allow only 10 characters, and the other strings allow 50.
        /// </summary>
        [StringLength(10)]
        public string controller_type { get; set; }
        [StringLength(50)]
        public string field_name { get; set; }
        [StringLength(50)]
        public string name { get; set; }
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
