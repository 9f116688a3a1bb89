/*
 * Holds one row made of three groups of fields. The first repeats the vw_Tally_Account fields up
 * to modify_date, the second uses columns named with a :1 suffix, and the third uses a :2 suffix.
 * The three id properties together form the key, ordered by their Column Order values. There is no
 * logic, and the attributes only tie C# names to column names and set length caps.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GalnoTix.model
{
    public class vw_trailbalance_report
    {
        /// <summary>
        /// Position 0 of a three-part key with id_1 and id_2. A row is identified only by all three
        /// together, so the same id may repeat across rows.
        /// </summary>
        [Key]
        [Column(Order =0)]
        public long id { get; set; }
        [StringLength(50)]
        public string ac_supp_cust_id { get; set; }
        [StringLength(100)]
        public string Name { get; set; }
        [StringLength(25)]
        public string Is_cust_supp_other { get; set; }
        public Nullable<long> ac_group_master { get; set; }
        /// <summary>
        /// The cap is int.MaxValue, so no length is ever rejected for Area.
        /// </summary>
        [StringLength(2147483647)]
        public string Area { get; set; }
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
        /// The column name contains a colon, which a C# identifier cannot, so the property uses a
        /// _1 suffix and the Column attribute carries the real name. Changing the quoted name
        /// breaks the mapping, while renaming the property alone does not.
        /// </summary>
        [Key]
        [Column("id:1",Order =1)]
       
        public long id_1 { get; set; }
        [Column("name:1")]
        [StringLength(50)]
        public string name_1 { get; set; }
        /// <summary>
        /// Has no Column attribute, so the column name is the property name as written.
        /// </summary>
        public Nullable<long> ac_under { get; set; }
        public Nullable<long> nature_of_group { get; set; }
        [Column("Is_cust_supp_other:1")]
        [StringLength(25)]
        public string Is_cust_supp_other_1 { get; set; }
        [Column("System_Ac:1")]
        public Nullable<long> System_Ac_1 { get; set; }
        [Column("insert_date:1")]
        public Nullable<System.DateTime> insert_date_1 { get; set; }
        [Column("modify_date:1")]
        public Nullable<System.DateTime> modify_date_1 { get; set; }
        /// <summary>
        /// Order 2 makes id_2 the last key part; the Order values, not declaration order, set each
        /// key position.
        /// </summary>
        [Key]
        [Column("id:2", Order = 2)]
        public long id_2 { get; set; }
        [Column("name:2")]
        [StringLength(100)]
        public string name_2 { get; set; }
        /// <summary>
        /// Maps to the column nature_of_group:1, which is distinct from the nature_of_group
        /// property above.
        /// </summary>
        [Column("nature_of_group:1")]
        public Nullable<long> nature_of_group_1 { get; set; }
        /// <summary>
        /// Has no Column attribute and is nullable; the class does not sort by it.
        /// </summary>
        public Nullable<long> sequence { get; set; }
    }
}
