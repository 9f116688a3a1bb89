/*
 * Entity for one QC transaction line, joined to its header through QC_master_id, with the same
 * item, batch, pricing, discount, scheme, GST and cess fields as DC_tran_tbl. It has no
 * purchase-order or stock links, and HSN_ACS is not length-capped. Amounts are stored as given.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GalnoTix.model
{
    public  class QC_tran_tbl
    {
        public long id { get; set; }
        [StringLength(50)]
        public string Uid { get; set; }
        public long? QC_master_id { get; set; }
        
        [StringLength(40)]
        public string Item_Code { get; set; }
        /// <summary>
        /// Brand_Name, Name and Company_Name are numeric ids held as long?, not display text.
        /// </summary>
        public long? Brand_Name { get; set; }
        public long? Name { get; set; }
        [StringLength(100)]
        public string Item_Description { get; set; }
        public long? Company_Name { get; set; }
        public string Packing_Size { get; set; }
        [StringLength(20)]
        public string Colour { get; set; }
        public decimal? ItemSize { get; set; }
        [StringLength(50)]
        public string ModelNo { get; set; }
        [StringLength(50)]
        public string BatchNo { get; set; }
        public DateTime? ExpDate { get; set; }
        public decimal? Qty { get; set; }
        public decimal? Unit { get; set; }
        public decimal? Pur_Rate { get; set; }
        public decimal? MRP { get; set; }
        public decimal? Amount { get; set; }
        public decimal? FreeQty { get; set; }
        public decimal? Disc_in_Per { get; set; }
        public decimal? DisAmt { get; set; }
        public decimal? Vat_in_Per { get; set; }
        public decimal? VATAmt { get; set; }
        public decimal? CGST_in_per { get; set; }
        public decimal? CGST_in_Amt { get; set; }
        public decimal? SGST_in_per { get; set; }
        public decimal? SGST_in_Amt { get; set; }
        public decimal? IGST_in_per { get; set; }
        public decimal? IGST_in_Amt { get; set; }
        public decimal? Cess_in_per { get; set; }
        public decimal? Cess_in_Amt { get; set; }
        /// <summary>
        /// HSN_ACS has no StringLength here, unlike DC_tran_tbl's 100-character cap.
        /// </summary>
        public string HSN_ACS { get; set; }
        public decimal? ExpPer { get; set; }
        public decimal? ExpAmt { get; set; }
        public decimal? Total { get; set; }
        public decimal? UNO { get; set; }
        [StringLength(50)]
        public string SysBatchNo { get; set; }
        public long? creater_user_id { get; set; }
        public long? status { get; set; }
        public long? Item_Type { get; set; }
        public decimal? SchemePer { get; set; }
        public decimal? SchemeAmt { get; set; }

        [StringLength(100)]
        public string imei_no { get; set; }
        [StringLength(100)]
        public string serial_no { get; set; }
        public DateTime? warranty_date { get; set; }
        public DateTime? mfg_date { get; set; }
        public long? location { get; set; }
        public long? godown { get; set; }
        /// <summary>
        /// base_rate and remaining_qty are nullable like the other amounts, so a missing
        /// remaining_qty reads as null rather than zero.
        /// </summary>
        public decimal? base_rate { get; set; }
        public decimal? remaining_qty { get; set; }

    }
}
