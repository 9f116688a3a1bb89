/*
 * Carries one reporting row: GSTIN, invoice number, date, value, reason, place of supply, reverse
 * charge and invoice type, then the rate, taxable value and CGST, SGST, IGST and cess amounts. Its
 * shape matches vw_cdn_report exactly. cust_supp_type is non-nullable here, though vw_b2bcs_report
 * allows null for it.
 */
namespace GalnoTix {
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    public class vw_cdn_r1_report
    {
        /// <summary>
        /// Has no Key attribute, unlike vw_b2bcs_report, so id serves as key only through EF's Id
        /// naming convention.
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
        /// Non-nullable, so a null in the source column makes EF fail when it reads the row.
        /// </summary>
        public long cust_supp_type { get; set; }
    }
}
