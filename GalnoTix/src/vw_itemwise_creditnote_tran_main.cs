/*
 * Describes a credit note header row for Entity Framework with a number, reference, date, account,
 * name, area, address and total amount. Rows are keyed by Id together with Account_Id.
 */
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity;
    
    public class vw_itemwise_creditnote_tran_main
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
        /// This is the second key part, with Order 1 after Id. Because generation is set to None,
        /// the Account_Id assigned in code is the one Entity Framework inserts.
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
    }
}
