/*
 * Stores one opening stock row as a bag of plain properties. Apart from id, every field is
 * nullable. temp_id, batch_no, serial_no and imei_no are capped at 50 characters.
 */
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
    /// <summary>
    /// Opening stock entry of an item; godown and place hold ids (vw_stock_master shows their names).
    /// </summary>
    public class stock_master_tbl
    {
        public long id { get; set; }
        /// <summary>
        /// temp_id is a text value kept apart from the numeric id key.
        /// </summary>
        [StringLength(50)]
        public string temp_id { get; set; }
        public Nullable<long> item_master_id { get; set; }
        public Nullable<decimal> qty { get; set; }
        public Nullable<decimal> rate { get; set; }
        /// <summary>
        /// godown and place are nullable, so a row may name neither location.
        /// </summary>
        public Nullable<long> godown { get; set; }
        public Nullable<long> place { get; set; }
        [StringLength(50)]
        public string batch_no { get; set; }
        /// <summary>
        /// mfg_date, expiry_date and warranty_date are all optional, and the class does not check
        /// their order against one another.
        /// </summary>
        public Nullable<System.DateTime> mfg_date { get; set; }
        public Nullable<System.DateTime> expiry_date { get; set; }
        [StringLength(50)]
        public string serial_no { get; set; }
        [StringLength(50)]
        public string imei_no { get; set; }
        public Nullable<System.DateTime> warranty_date { get; set; }
        public Nullable<long> creater_user_id { get; set; }
        public Nullable<System.DateTime> insert_date { get; set; }
        /// <summary>
        /// insert_date and modify_date are plain nullable fields, and nothing in the class stamps
        /// them.
        /// </summary>
        public Nullable<System.DateTime> modify_date { get; set; }
    }
}
