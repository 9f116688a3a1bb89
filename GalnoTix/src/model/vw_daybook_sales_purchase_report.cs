/*
 * Read-only shape for daybook rows of sales and purchases: entry date, transaction and reference
 * numbers, account, particular and three amounts.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GalnoTix.model
{
    public class vw_daybook_sales_purchase_report
    {
        /// <summary>
        /// Main_Id with Acount_Id forms a composite key in that order, so each pair must be unique
        /// across rows.
        /// </summary>
        [Key, Column(Order = 0)]
        public long Main_Id { get; set; }
        public DateTime? Entry_date { get; set; }
        [StringLength(50)]
        public string Tr_No { get; set; }
        [StringLength(50)]
        public string Ref_No { get; set; }
        /// <summary>
        /// DatabaseGeneratedOption.None means Acount_Id values come from the source as they are,
        /// not generated by the database.
        /// </summary>
        [Key,Column(Order = 1)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long Acount_Id { get; set; }
        [StringLength(100)]
        public string Perticular { get; set; }
        public decimal? total_amount { get; set; }
        public decimal? net_amount { get; set; }
        public decimal? gross_Amount { get; set; }
    }
}
