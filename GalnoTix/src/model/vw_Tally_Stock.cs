/*
 * Holds one stock item record as settable properties with no behaviour. Percentages, rates and
 * stock levels are nullable decimals, numeric codes are nullable longs, and most text fields carry
 * StringLength caps for validation. Only id is non-nullable.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model
{
    public class vw_Tally_Stock
    {
        public long id { get; set; }
        [StringLength(50)]
        public string Uid { get; set; }
        [StringLength(40)]
        public string Item_Code { get; set; }
        /// <summary>
        /// Brand_Name, Item_Type and Company_Name are typed long, so they hold numbers, not text. A
        /// separate string, company, sits at the end with no length cap.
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
        /// Unit, Base_Unit and Base_Unit_Qty are independent nullable longs. Nothing here checks
        /// that they agree or converts between them, and unit_name is stored apart as text.
        /// </summary>
        public Nullable<long> Unit { get; set; }
        public Nullable<long> Base_Unit { get; set; }
        public Nullable<long> Base_Unit_Qty { get; set; }
        public Nullable<decimal> MRP { get; set; }
        /// <summary>
        /// Percentages are stored as given, with no range check, so values below 0 or above 100 are
        /// not rejected by this class.
        /// </summary>
        public Nullable<decimal> Disc_in_Per { get; set; }
        public Nullable<decimal> Vat_in_Per { get; set; }
        [StringLength(100)]
        public string HSN_ACS { get; set; }
        public Nullable<decimal> CGST_in_per { get; set; }
        public Nullable<decimal> SGST_in_per { get; set; }
        public Nullable<decimal> IGST_in_per { get; set; }
        public Nullable<long> Is_Tax_Exclude { get; set; }
        public Nullable<decimal> Cess_in_per { get; set; }
        public Nullable<decimal> Exp_in_Per { get; set; }
        public Nullable<decimal> Exempted { get; set; }
        public Nullable<decimal> Maintain_Stock { get; set; }
        public Nullable<decimal> Reorder_Level_Stock { get; set; }
        
        /// <summary>
        /// The four sale rates and Pur_Rate are separate nullable decimals, and none is derived
        /// from MRP or from another rate here.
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
        [StringLength(50)]
        public string unit_name { get; set; }
        [StringLength(50)]
        public string type { get; set; }
        public string company { get; set; }
    
    }
}
