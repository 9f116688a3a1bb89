/*
 * Holds one stock row as plain properties with no behaviour: item, quantity, rate, storage
 * location, batch, dates and serial identifiers.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model{
    public class vw_stock_master{
        public long id { get; set; }
        [StringLength(50)]
        public string temp_id { get; set; }
        public Nullable<long> item_master_id { get; set; }
        /// <summary>
        /// qty and rate are nullable decimals, so their product is null when either one is null.
        /// </summary>
        public Nullable<decimal> qty { get; set; }
        public Nullable<decimal> rate { get; set; }
        /// <summary>
        /// godown and place are numeric, and each has a separate 50-character string in godown_1
        /// and place_1.
        /// </summary>
        public Nullable<long> godown { get; set; }
        [StringLength(50)]
        public string godown_1 { get; set; }
        public Nullable<long> place { get; set; }
        [StringLength(50)]
        public string place_1 { get; set; }
        [StringLength(50)]
        public string batch_no { get; set; }
        /// <summary>
        /// mfg_date, expiry_date and warranty_date are independent nullable dates, so an unset one
        /// reads as null.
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
        public Nullable<System.DateTime> modify_date { get; set; }
    }
}
