/*
 * Holds one item record as plain properties with no logic: codes, names, tax percentages, stock
 * settings and several sale rates. Its StringLength limits are checked only by DataAnnotations
 * validation.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model{
    public class vw_item_master{
        public long id { get; set; }
        [StringLength(50)]
        public string Uid { get; set; }
        [StringLength(40)]
        public string Item_Code { get; set; }
        /// <summary>
        /// Brand_Name is a nullable long, not text. Unlike Item_Type and Company_Name, it has no _1
        /// string partner.
        /// </summary>
        public Nullable<long> Brand_Name { get; set; }
        [StringLength(50)]
        public string Name { get; set; }
        [StringLength(100)]
        public string Item_Description { get; set; }
        public Nullable<long> Item_Type { get; set; }
        [StringLength(100)]
        public string Item_Type_1 { get; set; }
        /// <summary>
        /// Company_Name holds a number; the 100-character string Company_Name_1 is a separate
        /// property.
        /// </summary>
        public Nullable<long> Company_Name { get; set; }
        [StringLength(100)]
        public string Company_Name_1 { get; set; }
        [StringLength(30)]
        public string Packing_Size { get; set; }
        public Nullable<long> Unit { get; set; }
        public Nullable<long> Base_Unit { get; set; }
        public Nullable<decimal> Base_Unit_Qty { get; set; }
        public Nullable<decimal> MRP { get; set; }
        public Nullable<decimal> Disc_in_Per { get; set; }
        public Nullable<decimal> Vat_in_Per { get; set; }
        /// <summary>
        /// HSN_ACS has no StringLength attribute, so validation puts no length cap on it.
        /// </summary>
        public string HSN_ACS { get; set; }
        /// <summary>
        /// The tax rates are separate nullable decimal percentages. Nothing in this class computes
        /// IGST from CGST and SGST or checks their sum.
        /// </summary>
        public Nullable<decimal> CGST_in_per { get; set; }
        public Nullable<decimal> SGST_in_per { get; set; }
        public Nullable<decimal> IGST_in_per { get; set; }
        /// <summary>
        /// Is_Tax_Exclude is a nullable long rather than a bool, so any number, or null, can be
        /// stored.
        /// </summary>
        public Nullable<long> Is_Tax_Exclude { get; set; }
        public Nullable<decimal> Cess_in_per { get; set; }
        public Nullable<decimal> Exp_in_Per { get; set; }
        public Nullable<decimal> Exempted { get; set; }
        public Nullable<decimal> Maintain_Stock { get; set; }
        public Nullable<decimal> Reorder_Level_Stock { get; set; }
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
}
