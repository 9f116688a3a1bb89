/*
 * Entity for a state row holding its name and separate codes for GST and for VAT TIN, a state
 * type, status and audit fields.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

namespace GalnoTix.model
{
   public class gst_state_code_master_tbl
    {
        /// <summary>
        /// [Key] names id as the primary key explicitly; Int64 is the same type as long.
        /// </summary>
        [Key]
        public Int64 id { get; set; }
        [StringLength(100)]
        public string name { get; set; }
        [StringLength(20)]
        public string state_code_for_gst { get; set; }
        [StringLength(20)]
        public string state_code_for_vat_tin { get; set; }
        [StringLength(20)]
        public string state_type { get; set; }
        public long? status { get; set; }
        /// <summary>
        /// The creator is held in creater_id here, not creater_user_id as in the other classes.
        /// </summary>
        public long? creater_id { get; set; }
        public DateTime? insert_date { get; set; }
        public DateTime? modify_date { get; set; }
    }
}
