/*
 * Describes a transaction header row for Entity Framework: the number, reference and date, an
 * account with its name and address, amounts, a due date, a status and a remaining quantity. Rows
 * are keyed by the pair Id and Account_Id, and the class has no behavior of its own.
 */
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity;
    
    public class vw_DC_tran_main
    {
        [Key]
        [Column(Order = 0)]
        public long Id { get; set; }
        
        [StringLength(50)]
        public string TrNo { get; set; }
        
        [StringLength(50)]
        public string RefNo { get; set; }
        
        public Nullable<System.DateTime> TrDate { get; set; }
        
        /// <summary>
        /// This is the second key part. DatabaseGeneratedOption.None makes Entity Framework send
        /// the value set in code on insert instead of expecting the database to produce it.
        /// </summary>
        [Key]
        [Column(Order = 1)]
        [DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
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
        
        public Nullable<long> status { get; set; }

        /// <summary>
        /// This is a long, while the line-level remaining_qty in vw_DC_tran is a decimal, so a
        /// fractional line quantity does not fit here without conversion.
        /// </summary>
        public Nullable<long> remaining_qty { get; set; }
    }
}
