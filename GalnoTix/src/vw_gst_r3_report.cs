/*
 * Carries one summary row: a text description and its taxable value with the CGST, SGST, IGST and
 * cess amounts.
 */
namespace GalnoTix {
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    public class vw_gst_r3_report
    {
        public string Description { get; set; }
        /// <summary>
        /// Every amount is nullable, so a row can come back with some or all figures empty, and
        /// summing code must treat null as absent.
        /// </summary>
        public Nullable<decimal> TaxableValue { get; set; }
        public Nullable<decimal> CGSTAmount { get; set; }
        public Nullable<decimal> SGSTAmount { get; set; }
        public Nullable<decimal> IGSTAmount { get; set; }
        public Nullable<decimal> CessAmount { get; set; }
    }
}
