/*
 * Plain data record holding one company profile. It covers the name and code, two address lines,
 * owner contact and identity numbers, a license link, declaration and terms text, two logo names
 * and paths, a bill header line, bank details, tax registration fields and audit columns. Every
 * text field except Email carries a StringLength cap, so annotation validation checks those
 * lengths.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model
{
    public class ci_company_info_tbl
    {

        public long id { get; set; }
        [StringLength(500)]
        public string name { get; set; }
        [StringLength(50)]
        public string company_code { get; set; }
        [StringLength(100)]
        public string address_1 { get; set; }
        [StringLength(100)]
        public string address_2 { get; set; }
        [StringLength(15)]
        public string owner_mobile_no { get; set; }
        /// <summary>
        /// No StringLength, so annotations set no length cap on Email.
        /// </summary>
        public string Email { get; set; }
        [StringLength(25)]
        public string Adharcard_No { get; set; }
        [StringLength(25)]
        public string Pan_No { get; set; }
        public long? licenses_id { get; set; }
        /// <summary>
        /// 2147483647 is int.MaxValue, so this cap sets no practical limit on declaration.
        /// </summary>
        [StringLength(2147483647)]
        public string declearation { get; set; }
        [StringLength(50)]
        public string logo_name_1 { get; set; }
        [StringLength(200)]
        public string logo_file_path_1 { get; set; }
        [StringLength(50)]
        public string logo_name_2 { get; set; }
        [StringLength(200)]
        public string logo_file_path_2 { get; set; }
        [StringLength(50)]
        public string for_sign { get; set; }
        [StringLength(100)]
        public string receipt_bill_top_line { get; set; }
        /// <summary>
        /// Same int.MaxValue cap as declaration, so terms_and_condition has no practical length
        /// limit.
        /// </summary>
        [StringLength(2147483647)]
        public string terms_and_condition { get; set; }
        [StringLength(50)]
        public string bank_name { get; set; }
        [StringLength(50)]
        public string account_name { get; set; }
        /// <summary>
        /// Stored as a nullable long, so it holds digits only, at most 19 of them, and a leading
        /// zero is not kept: 0123 reads back as 123.
        /// </summary>
        public long? account_no { get; set; }
        [StringLength(20)]
        public string ifsc_code { get; set; }
        [StringLength(20)]
        public string branch_code { get; set; }
        [StringLength(100)]
        public string GSTIN { get; set; }
        [StringLength(100)]
        public string E_Com_GSTIN { get; set; }
        public long? Gst_State_Code { get; set; }
        public long? creater_user_id {get;set;}
        public DateTime? insert_date {get;set;}
        public DateTime? modify_date {get;set;}

    }
}
