/*
 * Maps a line with an account id, name, amount and status for Entity Framework 6.
 */
namespace GalnoTix
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity;
    using System.Data.Entity.SqlServer;

    public class vw_journal_tran
    {
        /// <summary>
        /// This is the key by naming convention. Because it is a string, every row needs a
        /// non-null, distinct id.
        /// </summary>
        public string id { get; set; }

        public long? AccountId { get; set; }

        [StringLength(100)]
        public string Name { get; set; }

        public decimal? amount { get; set; }

        public long? status { get; set; }
    }
}
