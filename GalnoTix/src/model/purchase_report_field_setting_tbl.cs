/*
 * One settings row per purchase report field, matching QC_tran_field_setting_tbl column for
 * column: names, control and data type, source table, order and the long? visibility, nullability
 * and read-only flags.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GalnoTix.model
{
    public  class purchase_report_field_setting_tbl
    {
        public long id { get; set; }
        [StringLength(10)]
        public string controller_type { get; set; }
        [StringLength(50)]
        public string field_name { get; set; }
        [StringLength(50)]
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
        /// <summary>
        /// is_readonly is long?, so null, 0 and other values are all distinct states.
        /// </summary>
        public long? is_readonly { get; set; }
    }
}
