/*
 * Carries one reporting row with the same columns as vw_cdn_r1_report: invoice identity, reason,
 * place of supply, reverse charge and invoice type, then the rate and the taxable and tax amounts.
 * master_id may be null here, while vw_b2bcs_report requires it.
 */
namespace GalnoTix {
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    public class vw_cdn_report
    {
        /// <summary>
        /// No Key attribute, so id is the key only through EF's Id naming convention.
        /// </summary>
        public long id { get; set; }
        [StringLength(100)]
        public string GSTIN { get; set; }
        [StringLength(50)]
        public string InvoiceNumber { get; set; }
        public Nullable<System.DateTime> InvoiceDate { get; set; }
        public Nullable<decimal> InvoiceValue { get; set; }
        public string Reason { get; set; }
        public string PlaceOfSupply { get; set; }
        public string ReverseCharge { get; set; }
        public string InvoiceType { get; set; }
        [StringLength(100)]
        public string E_Com_GSTIN { get; set; }
        public Nullable<decimal> Rate { get; set; }
        public Nullable<decimal> TaxableValue { get; set; }
        public Nullable<decimal> CGSTAmount { get; set; }
        public Nullable<decimal> SGSTAmount { get; set; }
        public Nullable<decimal> IGSTAmount { get; set; }
        public Nullable<decimal> CessAmount { get; set; }
        public Nullable<long> master_id { get; set; }
        /// <summary>
        /// Not nullable, so a null value coming from the source stops EF from materialising the
        /// row.
        /// </summary>
        public long cust_supp_type { get; set; }
    }
}
