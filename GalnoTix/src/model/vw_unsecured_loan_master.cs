/*
 * Holds one account record with the same fields, types and length caps as vw_Tally_Account up to
 * modify_date, followed by two extra text fields. It has no Key attribute and no logic; it only
 * carries values.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model
{
    public class vw_unsecured_loan_master
    {
        /// <summary>
        /// Non-nullable, so an unset id reads 0.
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
        /// The cap is int.MaxValue, so Area is in effect unbounded, unlike area_1 below at 100.
        /// </summary>
        [StringLength(2147483647)]
        public string Area { get; set; }
        /// <summary>
        /// A nullable long, not a flag or enum, so any number is accepted and its meaning is left
        /// to callers.
        /// </summary>
        public Nullable<long> CRDR { get; set; }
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
        /// <summary>
        /// Text of up to 50 characters, while ac_group_master is a nullable long, so the two hold
        /// different forms and this class does not keep them in step.
        /// </summary>
        [StringLength(50)]
        public string ac_group_master_1 { get; set; }
        /// <summary>
        /// Capped at 100 characters although Area has no effective limit, so a value copied from
        /// Area can fail validation here.
        /// </summary>
        [StringLength(100)]
        public string area_1 { get; set; }
    }
}
