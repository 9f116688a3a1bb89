/*
 * Maps a row carrying a transaction number, reference, date, account details and a total amount
 * for Entity Framework 6. The row is keyed on the pair of Id and Account_Id.
 */
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity;
    using System.Data.Entity.SqlServer;

    public class vw_itemwise_debitnote_tran_main
    {
        [ Key, Column(Order = 0) ]
        public long Id { get; set; }

        [StringLength(50)]
        public string TrNo { get; set; }

        [StringLength(50)]
        public string RefNo { get; set; }

        public DateTime? TrDate { get; set; }

        /// <summary>
        /// DatabaseGeneratedOption.None tells EF the store does not produce this value. On insert,
        /// EF sends whatever Account_Id holds, which is 0 if it was never set.
        /// </summary>
        [ Key, Column(Order = 1) ]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long Account_Id { get; set; }

        [StringLength(100)]
        public string Name { get; set; }

        [StringLength(100)]
        public string Area { get; set; }

        [StringLength(200)]
        public string Detailed_Address { get; set; }

        public decimal? TotalAmount { get; set; }
    }
}
