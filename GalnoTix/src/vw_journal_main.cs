/*
 * Maps a row with debit and credit account ids and names plus a total amount for Entity Framework
 * 6.
 */
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity;
    using System.Data.Entity.SqlServer;

    public class vw_journal_main
    {
        /// <summary>
        /// Without a Key attribute, EF takes Id as the key by naming convention. Renaming it leaves
        /// the entity with no key, and model building fails.
        /// </summary>
        public long Id { get; set; }

        [StringLength(100)]
        public string TrNo { get; set; }

        [StringLength(100)]
        public string RefNo { get; set; }

        public DateTime? TrDate { get; set; }

        public long? DebitAccountId { get; set; }

        public string DebitAccountName { get; set; }

        public long? CreditAccountId { get; set; }

        public string CreditAccountName { get; set; }

        public decimal? TotalAmount { get; set; }
    }
}
