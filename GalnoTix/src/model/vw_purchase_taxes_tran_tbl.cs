/*
 * Holds one tax line with a string id, two text fields, a plusminus field capped at 10 characters,
 * and nullable percent and amount values; nothing here computes amount from percent.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model
{
    public class vw_purchase_taxes_tran_tbl
    {
        public string id { get; set; }
        public string perticular { get; set; }
        public string perticular_on { get; set; }
        [StringLength(10)]
        public string plusminus { get; set; }
        public Nullable<decimal> percent { get; set; }
        public Nullable<decimal> amount { get; set; }
    
    }
}
