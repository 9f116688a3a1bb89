/*
 * Maps rows into an Entity Framework entity keyed on the pair Id and Account_Id. It holds text
 * fields capped by StringLength, a transaction date, a due date and three nullable amounts, and
 * has no logic of its own.
 */
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity.Spatial;
    
    public class vw_wcash_sales_tran_main
    {
        [Key]
        [Column(Order = 0)]
        public long Id { get; set; }
        [StringLength(50)]
        public string Type { get; set; }
        [StringLength(50)]
        public string TrNo { get; set; }
        [StringLength(50)]
        public string RefNo { get; set; }
        public Nullable<System.DateTime> TrDate { get; set; }
        /// <summary>
        /// DatabaseGenerated None tells Entity Framework that Account_Id is supplied rather than
        /// produced by the database, so the key value read from each row is used as it stands.
        /// </summary>
        [Key]
        [Column(Order = 1)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long Account_Id { get; set; }
        [StringLength(100)]
        public string Name { get; set; }
        [StringLength(100)]
        public string Area { get; set; }
        [StringLength(200)]
        public string Detailed_Address { get; set; }
        public Nullable<decimal> TotalAmount { get; set; }
        public Nullable<decimal> NetAmount { get; set; }
        public Nullable<decimal> GrossAmount { get; set; }
        public Nullable<System.DateTime> DueDate { get; set; }
    }
}
