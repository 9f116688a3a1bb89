/*
 * Declares property-only classes for data tied to a PO master id: extra address and dispatch
 * details and per-order tax lines, plus a list of tax names and per-field settings. These classes
 * compute nothing, so totals and signs are whatever the caller stores.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix
{
    public partial class PO_Additional_info_tbl
    {
        public long id { get; set; }
        [StringLength(500)]
        public string party_address { get; set; }
        public Nullable<long> area { get; set; }
        [StringLength(50)]
        public string dispatch_document_no { get; set; }
        [StringLength(100)]
        public string dispatch_by { get; set; }
        [StringLength(500)]
        public string remark { get; set; }
        /// <summary>
        /// PO_master_id is nullable, so a row can exist with no master value.
        /// </summary>
        public Nullable<long> PO_master_id { get; set; }
    }
    public partial class PO_add_taxes_tbl
    {
        public long id { get; set; }
        [StringLength(50)]
        public string name { get; set; }
        public Nullable<long> status { get; set; }
    }
    public partial class PO_taxes_tran_tbl
    {
        public long id { get; set; }
        public Nullable<long> PO_master_id { get; set; }
        [StringLength(50)]
        public string perticular { get; set; }
        [StringLength(50)]
        public string perticular_on { get; set; }
        /// <summary>
        /// plusminus is free text of up to 10 characters. Nothing here limits it to particular
        /// values or applies it to amount.
        /// </summary>
        [StringLength(10)]
        public string plusminus { get; set; }
        /// <summary>
        /// percent and amount are stored independently. With percent 5 and amount null, amount
        /// stays null unless the caller computes and assigns it.
        /// </summary>
        public Nullable<decimal> percent { get; set; }
        public Nullable<decimal> amount { get; set; }
        public Nullable<long> status { get; set; }
    }

    public partial class PO_tran_field_setting_tbl
    {
        /// <summary>
        /// This class has the same shape and length limits as expiry_report_field_setting_tbl,
        /// including is_readonly.
        /// </summary>
        public long id { get; set; }
        [StringLength(10)]
        public string controller_type { get; set; }
        [StringLength(50)]
        public string field_name { get; set; }
        [StringLength(50)]
        public string name { get; set; }
        public Nullable<long> is_visible { get; set; }
        public Nullable<long> allow_null { get; set; }
        public Nullable<long> sequence { get; set; }
        [StringLength(50)]
        public string source_table { get; set; }
        [StringLength(10)]
        public string data_type { get; set; }
        public Nullable<long> creater_user_id { get; set; }
        public Nullable<System.DateTime> insert_date { get; set; }
        public Nullable<System.DateTime> modify_date { get; set; }
        public Nullable<long> is_readonly { get; set; }
    }

}
