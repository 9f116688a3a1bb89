/*
 * Holds per-field settings with the same columns as ac_account_field_setting_tbl, except that
 * field_name and name are capped at 40 characters instead of 50. Flags and sequence are nullable
 * long values.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model
{
    public class ac_expense_master_field_setting_tbl
    {
        public long id { get; set; }
        [StringLength(10)]
        public string controller_type { get; set; }
        [StringLength(40)]
        public string field_name { get; set; }
        [StringLength(40)]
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
    }
}
