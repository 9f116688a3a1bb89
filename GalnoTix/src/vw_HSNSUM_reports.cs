/*
 * Holds the same row shape as vw_HSNSUM_R1_reports: an id, a date, three text columns and seven
 * nullable decimal totals. Nothing is derived here.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix
{
    public class vw_HSNSUM_reports
    {
            public long id { get; set; }
            public DateTime? InvoiceDate { get; set; }
            /// <summary>
            /// StringLength values are upper limits that DataAnnotations validation checks. A
            /// longer value fails validation and is not cut short.
            /// </summary>
            [StringLength(100)]
            public string HSN_ACS { get; set; }
            [StringLength(50)]
            public string Description { get; set; }
            [StringLength(50)]
            public string UQC { get; set; }
            public decimal? TotalQty { get; set; }
            public decimal? Total { get; set; }
            public decimal? TaxableValue { get; set; }
            public decimal? CGSTAmount { get; set; }
            public decimal? SGSTAmount { get; set; }
            public decimal? IGSTAmount { get; set; }
            public decimal? CessAmount { get; set; }
       
    }
}
