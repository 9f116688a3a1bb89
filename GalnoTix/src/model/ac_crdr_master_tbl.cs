/*
 * Minimal row pairing a long id with a name of at most five characters.
 */
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model
{
    public class ac_crdr_master_tbl
    {
        public long id { get; set; }
        [StringLength(5)]
        public string name { get; set; }
    }
}
