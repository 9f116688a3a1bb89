/*
 * Holds one account record as plain settable properties, with no methods or logic of its own. Text
 * fields carry StringLength caps that attribute validation checks. A too-long value is reported as
 * an error, not shortened, and a null passes. Every numeric, date and reference field except id is
 * nullable, so a missing value stays null rather than becoming zero. Nothing in the class ties
 * fields together, so any meaning of CRDR, ac_group_master or the balances is left to the code
 * that fills and reads it.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model
{
    public class vw_Tally_Account
    {
        /// <summary>
        /// The only non-nullable number, so an unset instance reads id 0 rather than null.
        /// </summary>
        public long id { get; set; }
        [StringLength(50)]
        public string ac_supp_cust_id { get; set; }
        [StringLength(100)]
        public string Name { get; set; }
        [StringLength(25)]
        public string Is_cust_supp_other { get; set; }
        public Nullable<long> ac_group_master { get; set; }
        /// <summary>
        /// 2147483647 is int.MaxValue, so this cap never rejects a value and the field is in effect
        /// unbounded text.
        /// </summary>
        [StringLength(2147483647)]
        public string Area { get; set; }
        public Nullable<long> CRDR { get; set; }
        /// <summary>
        /// Balances are decimal rather than double, so money keeps exact base-ten digits. Null
        /// means no value was stored, which callers must treat apart from zero.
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
        [StringLength(50)]
        public string Bank_ac_no { get; set; }
        [StringLength(100)]
        public string Bank_Name { get; set; }
        public Nullable<long> bank_account_type { get; set; }
        [StringLength(100)]
        public string Bank_IFSC { get; set; }
        [StringLength(100)]
        public string GSTIN { get; set; }
        [StringLength(100)]
        public string E_Com_GSTIN { get; set; }
        public Nullable<long> Gst_State_Code { get; set; }
        [StringLength(100)]
        public string Photo { get; set; }
        [StringLength(100)]
        public string Remark { get; set; }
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
        [StringLength(25)]
        public string Adharcard_No { get; set; }
        [StringLength(25)]
        public string Pan_No { get; set; }
        [StringLength(50)]
        public string Email { get; set; }
        public Nullable<System.DateTime> insert_date { get; set; }
        public Nullable<System.DateTime> modify_date { get; set; }
        [StringLength(25)]
        public string type { get; set; }
        [StringLength(100)]
        public string states { get; set; }
        /// <summary>
        /// Plain bool, not nullable, so a new instance starts false for both flags until they are
        /// set.
        /// </summary>
        public bool is_active { get; set; }
        public bool is_permanent { get; set; }
        public Nullable<long> Patti_Party_id { get; set; }
        /// <summary>
        /// Has no StringLength, so validation applies no length limit here, unlike most other text
        /// fields.
        /// </summary>
        public string city_village { get; set; }
    }
}
