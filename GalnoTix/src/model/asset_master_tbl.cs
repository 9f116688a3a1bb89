/*
 * Plain data record for one asset. It holds a uid string, links to type and group records by id, a
 * name, purchase and current per-unit rates, a quantity, two stored valuation totals, a
 * description and audit fields.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model
{
    public class asset_master_tbl
    {

        public long id { get; set; }
        [StringLength(20)]
        public string uid { get; set; }
        public long? asset_type_id { get; set; }
        public long? ac_group_master { get; set; }
        [StringLength(50)]
        public string name { get; set; }
        public decimal? purchase_rate_per_unit { get; set; }
        public decimal? qty { get; set; }
        public decimal? current_rate_per_unit { get; set; }
        /// <summary>
        /// Both totals are plain stored values; no property logic derives them from qty and the
        /// per-unit rates, so any link between them is kept by the code that sets them.
        /// </summary>
        public decimal? total_purchase_valuation { get; set; }
        public decimal? total_current_valuation { get; set; }
        [StringLength(250)]
        public string description { get; set; }
        public long?creater_user_id {get;set;}
        public DateTime? insert_date {get;set;}
        public DateTime? modify_date {get;set;}

    }
}
