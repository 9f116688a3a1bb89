/*
 * Holds one row of settings for a named field: its display name, controller type, numeric
 * visibility, null and order values, source table and data type, plus creator and timestamp
 * columns. StringLength caps each string for DataAnnotations validation.
 */
using System;

namespace GalnoTix.model
{
    using System;
    using System.ComponentModel.DataAnnotations;

    public class ac_account_field_setting_tbl
    {
        public long id { get; set; }
        [StringLength(10)]
        public string controller_type { get; set; }
        [StringLength(50)]
        public string field_name { get; set; }
        [StringLength(50)]
        public string name { get; set; }
        /// <summary>
        /// These flags are nullable long rather than bool, so null, zero and any other number are
        /// all storable.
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
    }
}
