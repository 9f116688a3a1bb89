/*
 * Internal item-master shape with no length attributes, so nothing here caps its strings. It mixes
 * item identity, pricing, tax percentages, stock and unit settings, and sale rates, all optional
 * except id.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GalnoTix.model
{
    internal class modelviewItemMaster
    {
        public long id { get; set; }
        public string Item_Code { get; set; }
        public long? Brand_id { get; set; }
        /// <summary>
        /// Name is a string here, while the transaction tables hold Name as long?, so values cannot
        /// be copied across without conversion.
        /// </summary>
        public string Name { get; set; }
        public string Item_Description { get; set; }
        public long? Item_Type { get; set; }
        public long? Company_Name { get; set; }
        public string Packing_Size { get; set; }
        /// <summary>
        /// Unit is long? here but decimal? in the transaction tables; Unit2 is decimal?.
        /// </summary>
        public long? Unit { get; set; }
        public decimal? MRP { get; set; }
        public decimal? Disc_in_Per { get; set; }
        public decimal? Vat_in_Per { get; set; }
        public string HSN_ACS { get; set; }
        public decimal? CGST_in_per { get; set; }
        public decimal? SGST_in_per { get; set; }
        public decimal? IGST_in_per { get; set; }
        public decimal? Cess_in_per { get; set; }
        public decimal? Cess_in_Amt { get; set; }
        public decimal? Exp_in_Per { get; set; }
        public decimal? Exempted { get; set; }
        public decimal? Maintain_Stock { get; set; }
        public decimal? Reorder_Level_Stock { get; set; }
        public decimal? Credit_Sale_Rate { get; set; }
        public decimal? Cash_Sale_Rate { get; set; }
        public decimal? Unit2 { get; set; }
        public decimal? Value_of_Unit2_against_Unit { get; set; }
        public string Colour { get; set; }
        public decimal? ItemSize { get; set; }
        public string ModelNo { get; set; }
        public long? ac_type { get; set; }
        public long? creater_user_id { get; set; }
    }
}
