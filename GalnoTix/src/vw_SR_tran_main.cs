/*
 * Maps a header-shaped row for Entity Framework 6 using data annotations, keyed by the pair Id and
 * Account_Id. String limits are enforced by EF validation on save.
 */
using System;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Data.Common;

namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;

    public class vw_SR_tran_main
    {
        [Key, Column(Order = 0)]
        public long Id { get; set; }
        [StringLength(50)]
        public string TrNo { get; set; }
        [StringLength(50)]
        public string RefNo { get; set; }
        public Nullable<System.DateTime> TrDate { get; set; }
        /// <summary>
        /// Because of DatabaseGenerated None, EF inserts the Account_Id the caller supplies. Order
        /// = 1 makes it the second key part after Id.
        /// </summary>
        [Key, Column(Order = 1), DatabaseGenerated(DatabaseGeneratedOption.None)]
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
        /// remaining_qty is long here, while vw_SR_tran declares it as decimal.
        /// </summary>
        public Nullable<long> remaining_qty { get; set; }
    }
}
