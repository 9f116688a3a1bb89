/*
 * Declares property-only classes for item master records, item types, per-field settings for the
 * item master, and companies. item_master_tbl holds per-item rates, percentages and stock levels,
 * and refers to other records through nullable long columns such as Brand_Name, Company_Name and
 * Item_Type. None of these classes has behaviour, so unset nullable columns stay null rather than
 * zero.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix
{
    #region
    public partial class item_master_tbl
    {
        public long id { get; set; }
        [StringLength(50)]
        public string Uid { get; set; }
        [StringLength(40)]
        public string Item_Code { get; set; }
        /// <summary>
        /// Brand_Name, Item_Type and Company_Name are nullable longs, while Name is text capped at
        /// 50 characters.
        /// </summary>
        public Nullable<long> Brand_Name { get; set; }
        [StringLength(50)]
        public string Name { get; set; }
        [StringLength(100)]
        public string Item_Description { get; set; }
        public Nullable<long> Item_Type { get; set; }
        public Nullable<long> Company_Name { get; set; }
        [StringLength(30)]
        public string Packing_Size { get; set; }
        /// <summary>
        /// Unit and Base_Unit are nullable longs, while Base_Unit_Qty is a nullable decimal, so a
        /// fractional base quantity such as 0.5 can be stored.
        /// </summary>
        public Nullable<long> Unit { get; set; }
        public Nullable<long> Base_Unit { get; set; }
        public Nullable<decimal> Base_Unit_Qty { get; set; }
        public Nullable<decimal> MRP { get; set; }
        public Nullable<decimal> Disc_in_Per { get; set; }
        public Nullable<decimal> Vat_in_Per { get; set; }
        [StringLength(100)]
        public string HSN_ACS { get; set; }
        /// <summary>
        /// The CGST, SGST, IGST and Vat_in_Per percentages are separate values, and nothing here
        /// makes them agree with one another.
        /// </summary>
        public Nullable<decimal> CGST_in_per { get; set; }
        public Nullable<decimal> SGST_in_per { get; set; }
        public Nullable<decimal> IGST_in_per { get; set; }
        /// <summary>
        /// Is_Tax_Exclude is a nullable long rather than a bool, so readers must handle null as
        /// well as any stored number.
        /// </summary>
        public Nullable<long> Is_Tax_Exclude { get; set; }
        public Nullable<decimal> Cess_in_per { get; set; }
        public Nullable<decimal> Exp_in_Per { get; set; }
        public Nullable<decimal> Exempted { get; set; }
        public Nullable<decimal> Maintain_Stock { get; set; }
        public Nullable<decimal> Reorder_Level_Stock { get; set; }
        /// <summary>
        /// The four sale rates and Pur_Rate are independent nullable decimals. None is derived from
        /// MRP or from another rate.
        /// </summary>
        public Nullable<decimal> Credit_Sale_Rate { get; set; }
        public Nullable<decimal> Cash_Sale_Rate { get; set; }
        public Nullable<decimal> Wolesale_Credit_Sale_Rate { get; set; }
        public Nullable<decimal> Wolesale_Cash_Sale_Rate { get; set; }
        [StringLength(20)]
        public string Colour { get; set; }
        public Nullable<decimal> ItemSize { get; set; }

        [StringLength(50)]
        public string ModelNo { get; set; }
        public Nullable<long> ac_type { get; set; }
        public Nullable<long> creater_user_id { get; set; }
        public Nullable<decimal> Pur_Rate { get; set; }


    }

    public partial class item_type_master_tbl
    {
        public long id { get; set; }
        public Nullable<long> business_master_id { get; set; }
        [StringLength(50)]
        public string business_master_name { get; set; }
        [StringLength(50)]
        public string name { get; set; }
        [StringLength(50)]
        public string des { get; set; }

        public Nullable<long> status { get; set; }
        public Nullable<long> creater_user_id { get; set; }
        public Nullable<System.DateTime> insert_date { get; set; }
        public Nullable<System.DateTime> modify_date { get; set; }
    }
    #endregion

    public partial class item_master_field_setting_tbl
    {
        /// <summary>
        /// Unlike the other settings classes, field_name and name here are capped at 40 characters
        /// and there is no is_readonly, so a 45-character name valid elsewhere fails validation
        /// here.
        /// </summary>
        public long id { get; set; }
        [StringLength(10)]
        public string   controller_type { get; set; }
        [StringLength(40)]
        public string field_name { get; set; }
        [StringLength(40)]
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
    }

    public partial class item_of_company_tbl
    {
        public long id { get; set; }
        [StringLength(50)]
        public string name { get; set; }

        public Nullable<long> status { get; set; }
        public Nullable<long> creater_user_id { get; set; }
        public Nullable<System.DateTime> insert_date { get; set; }
        public Nullable<System.DateTime> modify_date { get; set; }
    }

}
