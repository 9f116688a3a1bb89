/*
 * Maps adjustment rows linked by wcash_sales_master_id. Each row holds perticular and
 * perticular_on text, a plusminus marker of up to 10 characters, a percent, an amount and a
 * status.
 */
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Data.Entity.Spatial;
    
    public class wcash_sales_taxes_tran_tbl
    {
        public long id { get; set; }
        public Nullable<long> wcash_sales_master_id { get; set; }
        [StringLength(50)]
        public string perticular { get; set; }
        [StringLength(50)]
        public string perticular_on { get; set; }
        [StringLength(10)]
        public string plusminus { get; set; }
        /// <summary>
        /// percent and amount are stored independently. Nothing here computes the amount from the
        /// percent or applies the plusminus sign.
        /// </summary>
        public Nullable<decimal> percent { get; set; }
        public Nullable<decimal> amount { get; set; }
        public Nullable<long> status { get; set; }
    }
}
