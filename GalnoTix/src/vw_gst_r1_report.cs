/*
 * Holds one invoice row for reporting: party identifiers, invoice number, date and value, supply
 * and type text, a rate, a taxable value and four tax amounts. Nothing is computed here, so the
 * amounts are stored independently of Rate and TaxableValue.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix
{
    public class vw_gst_r1_report
    {
        public long id { get; set; }
        public string entity_type { get; set; }
        [StringLength(100)]
        public string GSTIN { get; set; }
        [StringLength(50)]
        public string InvoiceNumber { get; set; }
        public DateTime? InvoiceDate { get; set; }
        public decimal? InvoiceValue { get; set; }
        public string PlaceOfSupply { get; set; }
        public string ReverseCharge { get; set; }
        public string InvoiceType { get; set; }
        [StringLength(100)]
        public string E_Com_GSTIN { get; set; }
        public decimal? Rate { get; set; }
        public decimal? TaxableValue { get; set; }
        public decimal? CGSTAmount { get; set; }
        public decimal? SGSTAmount { get; set; }
        public decimal?IGSTAmount { get; set; }
        public decimal?CessAmount { get; set; }
        /// <summary>
        /// id and master_id are the only non-nullable members. Every other column may be null.
        /// </summary>
        public long master_id { get; set; }
        public long? cust_supp_type { get; set; }
      

    }
}
