/*
 * Plain data record with an id, a name of up to 50 characters, an ac_under number and an
 * ac_under_1 text of up to 100.
 */
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model
{
    public class vw_group_master
    {

        public long id { get; set; }
        [StringLength(50)]
        public string name { get; set; }
        /// <summary>
        /// Not nullable, unlike most numbers in these records, so it reads 0 when never set.
        /// </summary>
        public long ac_under { get; set; }
        [StringLength(100)]
        public string ac_under_1 { get; set; }
    }
}
