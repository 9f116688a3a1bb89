/*
 * Maps a row with a particular, amount, status, insert and modified dates and a petty_cash_main_id
 * for Entity Framework 6.
 */
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity;
    using System.Data.Entity.SqlServer;

    public class vw_petty_cash_tran
    {
        /// <summary>
        /// This is the key by naming convention. As a string it must be non-null and distinct for
        /// EF to track each row.
        /// </summary>
        public string id { get; set; }

        [StringLength(100)]
        public string perticular { get; set; }

        public decimal? amount { get; set; }

        public long? status { get; set; }

        public DateTime? insert_date { get; set; }

        public DateTime? modified_date { get; set; }

        public long? modified_by { get; set; }

        public long? petty_cash_main_id { get; set; }
    }
}
