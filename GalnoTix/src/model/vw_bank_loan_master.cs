/*
 * Holds one record in the same account-style layout as vw_ac_account_master, but without
 * E_Com_GSTIN, Adharcard_No, Pan_No and Email. It is a plain property bag with no logic.
 * StringLength caps are checked only by DataAnnotations validation, not on assignment.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model{
    public class vw_bank_loan_master
    {
        public long id { get; set; }
        [StringLength(50)]
        public string ac_supp_cust_id { get; set; }
        [StringLength(100)]
        public string Name { get; set; }
        [StringLength(25)]
        public string Is_cust_supp_other { get; set; }
        public Nullable<long> ac_group_master { get; set; }
        /// <summary>
        /// Area has no practical length limit because its cap is int.MaxValue.
        /// </summary>
        [StringLength(int.MaxValue)]
        public string Area { get; set; }
        public Nullable<long> CRDR { get; set; }
        /// <summary>
        /// Opening_Balance and Current_Balance are separate nullable decimals; nothing in this
        /// class derives one from the other.
        /// </summary>
        public Nullable<decimal> Opening_Balance { get; set; }
        public Nullable<decimal> Current_Balance { get; set; }
        [StringLength(200)]
        public string Detailed_Address { get; set; }
        [StringLength(15)]
        public string Phone { get; set; }
        [StringLength(15)]
        public string Mobile { get; set; }
        [StringLength(100)]
        public string Tax_Reg_No { get; set; }
        [StringLength(50)]
        public string Salesman { get; set; }
        /// <summary>
        /// Bank_ac_no is limited to 50 characters and bank_account_type is numeric. Both are absent
        /// from vw_bank_master and vw_customer_master.
        /// </summary>
        [StringLength(50)]
        public string Bank_ac_no { get; set; }
        [StringLength(100)]
        public string Bank_Name { get; set; }
        public Nullable<long> bank_account_type { get; set; }
        [StringLength(100)]
        public string Bank_IFSC { get; set; }
        [StringLength(100)]
        public string GSTIN { get; set; }
        public Nullable<long> Gst_State_Code { get; set; }
        [StringLength(100)]
        public string Photo { get; set; }
        [StringLength(100)]
        public string Remark { get; set; }
        public Nullable<decimal> Credit_Limit_Amount { get; set; }
        public Nullable<decimal> Credit_Limit_Days { get; set; }
        public Nullable<long> System_Ac { get; set; }
        /// <summary>
        /// The date fields are nullable, so an unset date reads as null rather than
        /// DateTime.MinValue.
        /// </summary>
        public Nullable<System.DateTime> Date_of_Birth { get; set; }
        public Nullable<System.DateTime> Date_of_Join { get; set; }
        public Nullable<decimal> Monthly_Basic_Payment { get; set; }
        [StringLength(100)]
        public string Qualification { get; set; }
        [StringLength(100)]
        public string Designation { get; set; }
        public Nullable<long> Department { get; set; }
        [StringLength(50)]
        public string Contact_Person { get; set; }
        public Nullable<long> creater_user_id { get; set; }
        public Nullable<long> cust_supp_type { get; set; }
        public Nullable<System.DateTime> insert_date { get; set; }
        public Nullable<System.DateTime> modify_date { get; set; }
        /// <summary>
        /// ac_group_master_1 and area_1 are strings held next to the numeric ac_group_master and
        /// the text Area. Their values are set independently.
        /// </summary>
        [StringLength(50)]
        public string ac_group_master_1 { get; set; }
        [StringLength(100)]
        public string area_1 { get; set; }
    }
}
