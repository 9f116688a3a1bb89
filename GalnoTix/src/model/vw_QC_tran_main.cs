/*
 * Maps a header row for Entity Framework, keyed by the pair Id and Account_Id in that order, and
 * derives a status label from two of its numeric columns.
 */
namespace GalnoTix.model
{   
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    public class vw_QC_tran_main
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
        /// DatabaseGeneratedOption.None tells Entity Framework the database does not produce this
        /// key value, so it must be set before an insert.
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

        /// <summary>
        /// Read-only, so Entity Framework does not map it to a column. A lifted comparison with
        /// null is false: status 0 with remaining_qty 0 gives Completed, status 0 with
        /// remaining_qty 5 or null gives InProcess, and status 1 or null gives Pending.
        /// </summary>
        public string State
        {
            get
            {
                if (status == 0 && remaining_qty == 0)
                    return "Completed";
                if (status == 0)
                    return "InProcess";
                return "Pending";
            }
        }
    }
}
