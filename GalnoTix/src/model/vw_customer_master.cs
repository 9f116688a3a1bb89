/*
 * Holds one customer record in the shared account-style layout. It matches vw_ac_account_master
 * except that Bank_ac_no and bank_account_type are absent. It is a plain data class; its
 * StringLength attributes are read by DataAnnotations validation and are not enforced when a
 * property is set.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model{
    public class vw_customer_master{
        public long id { get; set; }
        [StringLength(50)]
        public string ac_supp_cust_id { get; set; }
        [StringLength(100)]
        public string Name { get; set; }
        [StringLength(25)]
        public string Is_cust_supp_other { get; set; }
        public Nullable<long> ac_group_master { get; set; }
        /// <summary>
        /// Area is effectively unbounded (int.MaxValue), whereas area_1 is capped at 100.
        /// </summary>
        [StringLength(int.MaxValue)]
        public string Area { get; set; }
        public Nullable<long> CRDR { get; set; }
        /// <summary>
        /// Opening_Balance and Current_Balance are independent nullable decimals, and this class
        /// does not link them.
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
        [StringLength(100)]
        public string Bank_Name { get; set; }
        [StringLength(100)]
        public string Bank_IFSC { get; set; }
        /// <summary>
        /// GSTIN and E_Com_GSTIN each allow up to 100 characters and are stored separately.
        /// </summary>
        [StringLength(100)]
        public string GSTIN { get; set; }
        [StringLength(100)]
        public string E_Com_GSTIN { get; set; }
        public Nullable<long> Gst_State_Code { get; set; }
        [StringLength(100)]
        public string Photo { get; set; }
        [StringLength(100)]
        public string Remark { get; set; }
        /// <summary>
        /// The credit limits are nullable decimals, and Credit_Limit_Days can hold fractions such
        /// as 2.5.
        /// </summary>
        public Nullable<decimal> Credit_Limit_Amount { get; set; }
        public Nullable<decimal> Credit_Limit_Days { get; set; }
        public Nullable<long> System_Ac { get; set; }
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
        /// <summary>
        /// Adharcard_No and Pan_No are strings capped at 25 characters, so leading zeros and
        /// letters are kept as entered.
        /// </summary>
        [StringLength(25)]
        public string Adharcard_No { get; set; }
        [StringLength(25)]
        public string Pan_No { get; set; }
        [StringLength(50)]
        public string Email { get; set; }
        /// <summary>
        /// ac_group_master_1 (50 characters) is a string kept separate from the numeric
        /// ac_group_master.
        /// </summary>
        [StringLength(50)]
        public string ac_group_master_1 { get; set; }
        [StringLength(100)]
        public string area_1 { get; set; }
        public Nullable<System.DateTime> insert_date { get; set; }
        public Nullable<System.DateTime> modify_date { get; set; }
    }
}
