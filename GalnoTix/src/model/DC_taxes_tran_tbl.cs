/*
 * Plain data record for one row that points at another record through DC_master_id. It carries
 * perticular and perticular_on labels, a plusminus marker, and nullable percent and amount values.
 */
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model
{
    public class DC_taxes_tran_tbl
    {

        public long id { get; set; }

        public long? DC_master_id { get; set; }
        [StringLength(50)]
        public string perticular { get; set; }
        [StringLength(50)]
        public string perticular_on { get; set; }
        /// <summary>
        /// The attribute still applies to plusminus across the blank line, capping it at 10
        /// characters.
        /// </summary>
        [StringLength(10)]

        public string plusminus { get; set; }
        public decimal? percent { get; set; }
        public decimal? amount { get; set; }
        public long? status { get; set; }

    }
}
