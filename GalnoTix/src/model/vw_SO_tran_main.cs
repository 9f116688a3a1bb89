/*
 * Maps a header row with the same columns as vw_QC_tran_main for Entity Framework, keyed by Id and
 * Account_Id in that order. It has no derived label, so status and remaining_qty stay raw nullable
 * numbers that callers must interpret themselves.
 */
namespace GalnoTix.model
{   
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    public class vw_SO_tran_main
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
        /// DatabaseGeneratedOption.None tells Entity Framework this value never comes from the
        /// database, so it must be set before any insert.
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
        public Nullable<long> status { get; set; }
        public Nullable<long> remaining_qty { get; set; }

    }
}
