/*
 * Maps a profit report row under the composite key id and pid for Entity Framework 6, and derives
 * profit and profit percentage from sales_amount and pur_amount. The two derived properties have
 * only getters. EF6 therefore leaves them unmapped and recomputes them in memory on every read.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GalnoTix
{
    public class vw_profit_report
    {
        [Key, Column(Order = 0)]
        public long id { get; set; }

        [StringLength(50)]
        public string Uid { get; set; }

        public long? Company_Name { get; set; }

        public long? Item_Type { get; set; }

        public long? godown { get; set; }

        public long? place { get; set; }

        [StringLength(50)]
        public string Name { get; set; }

        /// <summary>
        /// Column name:1 is mapped through this attribute, since a colon cannot appear in a
        /// property name. It stays distinct from the Name column.
        /// </summary>
        [Column("name:1")]
        [StringLength(50)]
        public string name_1 { get; set; }

        public long? item_master_id { get; set; }

        public DateTime? EntryDate { get; set; }

        [StringLength(100)]
        public string EntryType { get; set; }

        [StringLength(50)]
        public string tr_no { get; set; }

        [StringLength(100)]
        public string ref_no { get; set; }

        public decimal? qty { get; set; }

        [StringLength(50)]
        public string batch_no { get; set; }

        [StringLength(50)]
        public string serial_no { get; set; }

        [StringLength(50)]
        public string imei_no { get; set; }

        public DateTime? expiry_date { get; set; }

        public DateTime? warranty_date { get; set; }

        public decimal? Base_Rate { get; set; }

        public decimal? Rate { get; set; }

        public decimal? sales_amount { get; set; }

        [StringLength(100)]
        public string PartyName { get; set; }

        public long? status { get; set; }

        public long? entity_master_id { get; set; }

        public long? entity { get; set; }

        /// <summary>
        /// Second key part. The pair id and pid must be unique per row for EF tracking to keep rows
        /// apart.
        /// </summary>
        [Key, Column(Order = 1)]
        public long pid { get; set; }

        public decimal? Base_Rate1 { get; set; }

        public decimal? Rate1 { get; set; }

        public decimal? pur_amount { get; set; }

        public decimal? profit_amount
        {
            get
            { return Convert.ToDecimal(Math.Round(Convert.ToDouble(sales_amount - pur_amount), 2)); }
        }

        /// <summary>
        /// Takes the already rounded profit_amount as a share of sales_amount, times 100, rounded
        /// to two places. For example, profit 50 on sales 200 gives 0.25, then 25.00.
        /// </summary>
        public decimal? profit_per
        {
            get { 
                // A zero sales amount returns 0 to avoid dividing by zero. A null sales amount
                // goes to the else branch, where the null quotient converts to 0 and also yields
                // 0.
                if((sales_amount == 0) && (sales_amount != null)) 
                    return Convert.ToDecimal(0);
                else
                    return Convert.ToDecimal(Math.Round(Convert.ToDouble(profit_amount / sales_amount)*100, 2)); 
            }
        }

        public long? entity_master_id1 { get; set; }

        public long? entity1 { get; set; }

    }
}
