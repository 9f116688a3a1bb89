/*
 * One settings row per employee form field, with the same shape as the QC and purchase report
 * settings: field and display name, control and data type, source table, order, and visibility and
 * nullability flags.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GalnoTix.model
{
    public class employee_field_setting_tbl
    {
        public long id { get; set; }
        [StringLength(10)]
        public string controller_type { get; set; }
        /// <summary>
        /// field_name and name are capped at 40 characters here, against 50 in the other settings
        /// classes, and there is no is_readonly flag.
        /// </summary>
        [StringLength(40)]
        public string field_name { get; set; }
        [StringLength(40)]
        public string name { get; set; }
        public long? is_visible { get; set; }
        public long? allow_null { get; set; }
        public long? sequence { get; set; }
        [StringLength(50)]
        public string source_table { get; set; }
        [StringLength(10)]
        public string data_type { get; set; }
        public long? creater_user_id { get; set; }
        public DateTime? insert_date { get; set; }
        public DateTime? modify_date { get; set; }
    }
}
