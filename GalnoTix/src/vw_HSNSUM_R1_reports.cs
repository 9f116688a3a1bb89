/*
 * Holds one row of summary figures: an id, a nullable date, three length-limited text columns and
 * seven nullable decimal totals, with no logic of its own. vw_HSNSUM_reports has the same members
 * but is a separate class, so edits here do not carry over to it.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix
{
    public class vw_HSNSUM_R1_reports
    {
            public long id { get; set; }
            public DateTime? InvoiceDate { get; set; }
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
