/*
 * Row shape for a GSTR-2 listing: supplier GSTIN, invoice number, date and value, place of supply,
 * reverse charge and invoice type, rate, taxable value and each tax amount.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GalnoTix.model
{
    public class vw_gst_r2_report
    {
        public long id { get; set; }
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
        
        public decimal? IGSTAmount { get; set; }
        public decimal? CessAmount { get; set; }
        /// <summary>
        /// master_id and cust_supp_type are non-nullable long, so a null in the source cannot be
        /// read into them, while every amount may be null.
        /// </summary>
        public long master_id { get; set; }
        public long cust_supp_type { get; set; }
    }
}
