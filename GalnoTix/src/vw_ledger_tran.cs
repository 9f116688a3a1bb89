/*
 * Maps a ledger entry row for Entity Framework 6, with an entry date and type, separate DR and CR
 * amounts, an account id and a tran_main_id.
 */
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity;
    using System.Data.Entity.SqlServer;

    public class vw_ledger_tran
    {
        /// <summary>
        /// The key comes from EF's naming convention, since no Key attribute is present.
        /// </summary>
        public long id { get; set; }

        public DateTime? EntryDate { get; set; }

        [StringLength(100)]
        public string EntryType { get; set; }

        /// <summary>
        /// TrNo is a long? here while RefNo is text. The journal and debit note rows instead use a
        /// string TrNo.
        /// </summary>
        public long? TrNo { get; set; }

        [StringLength(50)]
        public string RefNo { get; set; }

        [StringLength(100)]
        public string Perticular { get; set; }

        public decimal? DR { get; set; }

        public decimal? CR { get; set; }

        public long? is_clear { get; set; }

        public long? AccId { get; set; }

        public long? tran_main_id { get; set; }

        public string Perticular1 { get; set; }

        public long? entity_type_id { get; set; }
    }
}
