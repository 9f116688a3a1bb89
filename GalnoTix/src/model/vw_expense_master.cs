/*
 * Plain data record for one account row. It combines party, contact, bank, tax, payroll and audit
 * fields, and it places ac_group_master_1 and area_1 text beside the ac_group_master id and the
 * Area text. Almost every property is nullable, and most strings carry a StringLength cap.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model
{
    public class vw_expense_master
    {

        public long id {get;set;}
        [StringLength(50)]
        public string ac_supp_cust_id {get;set;}
        [StringLength(100)]
        public string Name {get;set;}
        [StringLength(25)]
        public string Is_cust_supp_other {get;set;}
        public long? ac_group_master {get;set;}
        /// <summary>
        /// 2147483647 is int.MaxValue, so Area has no practical length cap, while area_1 is capped
        /// at 100.
        /// </summary>
        [StringLength(2147483647)]
        public string Area {get;set;}
        /// <summary>
        /// A nullable long; the class does not restrict it to particular values.
        /// </summary>
        public long? CRDR {get;set;}
        /// <summary>
        /// Both balances are separate nullable decimals; nothing here updates Current_Balance from
        /// Opening_Balance.
        /// </summary>
        public decimal? Opening_Balance {get;set;}
        public decimal? Current_Balance {get;set;}
        [StringLength(200)]
        public string Detailed_Address {get;set;}
        /// <summary>
        /// Phone and Mobile are text of up to 15 characters each, so leading zeros and symbols such
        /// as + are kept.
        /// </summary>
        [StringLength(15)]
        public string Phone {get;set;}
        [StringLength(15)]
        public string Mobile {get;set;}
        [StringLength(100)]
        public string Tax_Reg_No {get;set;}
        [StringLength(50)]
        public string Salesman {get;set;}
        [StringLength(50)]
        public string Bank_ac_no {get;set;}
        [StringLength(100)]
        public string Bank_Name {get;set;}
        public long? bank_account_type {get;set;}
        [StringLength(100)]
        public string Bank_IFSC {get;set;}
        [StringLength(100)]
        public string GSTIN {get;set;}
        [StringLength(100)]
        public string E_Com_GSTIN {get;set;}
        public long? Gst_State_Code {get;set;}
        [StringLength(100)]
        public string Photo {get;set;}
        [StringLength(100)]
        public string Remark {get;set;}
        public decimal? Credit_Limit_Amount {get;set;}
        /// <summary>
        /// A decimal, so the type allows fractional day counts.
        /// </summary>
        public decimal? Credit_Limit_Days {get;set;}
        public long? System_Ac {get;set;}
        public DateTime? Date_of_Birth {get;set;}
        public DateTime? Date_of_Join {get;set;}
        public decimal? Monthly_Basic_Payment {get;set;}
        [StringLength(100)]
        public string Qualification {get;set;}
        [StringLength(100)]
        public string Designation {get;set;}
        public long? Department {get;set;}
        [StringLength(50)]
        public string Contact_Person {get;set;}
        public long? creater_user_id {get;set;}
        public long? cust_supp_type {get;set;}
        [StringLength(25)]
        public string Adharcard_No {get;set;}
        [StringLength(25)]
        public string Pan_No {get;set;}
        [StringLength(50)]
        public string Email {get;set;}
        public DateTime? insert_date {get;set;}
        public DateTime? modify_date {get;set;}
        [StringLength(50)]
        public string ac_group_master_1 {get;set;}
        [StringLength(100)]
        public string area_1 {get;set;}

    }
}
