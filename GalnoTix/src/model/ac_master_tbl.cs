/*
 * Plain data row for one account that carries identity, balance, contact, bank, tax and GST,
 * credit-limit and personal fields in a single shape. Strings carry DataAnnotations length caps,
 * and most other values are nullable, so an account can leave any group of fields unset.
 * Categories such as group, debit/credit, state code, department and account type are held as
 * numbers rather than text.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model
{
    public class ac_master_tbl
    {
        public long id { get; set; }
        [StringLength(100)]
        public string ac_supp_cust_id { get; set; }
        [StringLength(100)]
        public string Name { get; set; }
        [StringLength(25)]
        public string Is_cust_supp_other { get; set; }
        /// <summary>
        /// Held as a nullable long, the same type as the long ids of the other model rows, rather
        /// than as a name.
        /// </summary>
        public Nullable<long> ac_group_master { get; set; }
        /// <summary>
        /// The cap is int.MaxValue, so the length check never rejects a string that .NET can hold.
        /// </summary>
        [StringLength(2147483647)]
        public string Area { get; set; }
        public Nullable<long> CRDR { get; set; }
        /// <summary>
        /// Decimal avoids binary rounding on money amounts, and null is distinct from a zero
        /// balance.
        /// </summary>
        public Nullable<decimal> Opening_Balance { get; set; }
        public Nullable<decimal> Current_Balance { get; set; }
        [StringLength(200)]
        public string Detailed_Address { get; set; }
        /// <summary>
        /// Kept as strings of up to 15 characters, so leading zeros and a plus sign survive.
        /// </summary>
        [StringLength(15)]
        public string Phone { get; set; }
        [StringLength(15)]
        public string Mobile { get; set; }
        [StringLength(100)]
        public string Tax_Reg_No { get; set; }
        [StringLength(50)]
        public string Salesman { get; set; }
        [StringLength(50)]
        public string Bank_ac_no { get; set; }
        [StringLength(100)]
        public string Bank_Name { get; set; }
        [StringLength(100)]
        public string Bank_IFSC { get; set; }
        [StringLength(100)]
        public string GSTIN { get; set; }
        [StringLength(100)]
        public string E_Com_GSTIN { get; set; }
        public Nullable<long> Gst_State_Code { get; set; }
        public Nullable<long> Bank_account_type { get; set; }
        [StringLength(100)]
        public string Photo { get; set; }
        [StringLength(100)]
        public string Remark { get; set; }
        public Nullable<decimal> Credit_Limit_Amount { get; set; }
        /// <summary>
        /// Decimal rather than an integer, so the type accepts fractional day counts.
        /// </summary>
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
        [StringLength(25)]
        public string Adharcard_No { get; set; }
        [StringLength(25)]
        public string Pan_No { get; set; }
        [StringLength(50)]
        public string Email { get; set; }
        public Nullable<System.DateTime> insert_date { get; set; }
        public Nullable<System.DateTime> modify_date { get; set; }
    }
}
