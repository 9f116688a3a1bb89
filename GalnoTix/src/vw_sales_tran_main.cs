/*
 * Maps a view row onto an Entity Framework entity keyed on Id and Account_Id together. It carries
 * type, numbers, dates, party name and address, amounts, a paid flag, days and interest. Apart
 * from the strings, every non-key column is a nullable type.
 */
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity.Spatial;

    public class vw_sales_tran_main
    {
        [Key]
        [Column(Order = 0)]
        public long Id { get; set; }

        public string Type { get; set; }

        [StringLength(50)]
        public string TrNo { get; set; }

        [StringLength(50)]
        public string RefNo { get; set; }

        public Nullable<System.DateTime> TrDate { get; set; }

        /// <summary>
        /// DatabaseGenerated None tells Entity Framework that this value comes with the data rather
        /// than being produced by the database on insert. Order 1 places it after Id in the key.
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

        public Nullable<bool> isPaid { get; set; }

        public Nullable<long> Days { get; set; }

        public Nullable<decimal> Interest_Per { get; set; }

        public Nullable<decimal> Interest { get; set; }
    };
}
