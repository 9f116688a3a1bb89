/*
 * Carries one reporting row: a type, the invoice date, the place id and place of supply, the
 * entity type, a ref number and rate, and the invoice value, taxable value, CGST, SGST, IGST and
 * cess amounts. placeid and master_id are non-nullable, so a null read from the source for either
 * makes EF fail to build the row.
 */
namespace GalnoTix {
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    public class vw_b2bcs_report
    {
        /// <summary>
        /// Key marks id as EF's entity key. Column Order matters only once a second Key column
        /// exists, and then it sets the order of the composite key.
        /// </summary>
        [Key]
        [Column(Order=0)]
        public long id { get; set; }
        public string Type { get; set; }
        public Nullable<System.DateTime> InvoiceDate { get; set; }
        public long placeid { get; set; }
        public string PlaceOfSupply { get; set; }
        public long master_id { get; set; }
        public string entity_type { get; set; }
        public string RefNo { get; set; }
        public Nullable<decimal> Rate { get; set; }
        public Nullable<decimal> InvoiceValue { get; set; }
        public Nullable<decimal> TaxableValue { get; set; }
        public Nullable<decimal> CGSTAmount { get; set; }
        public Nullable<decimal> SGSTAmount { get; set; }
        public Nullable<decimal> IGSTAmount { get; set; }
        public Nullable<decimal> CessAmount { get; set; }
        public Nullable<long> cust_supp_type { get; set; }
        [StringLength(100)]
        public string E_Com_GSTIN { get; set; }
    }
}
