/*
 * Plain data record for a place: id, length-limited name and description, optional creator id and
 * timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix
{
    public class place_master_tbl
    {
        public long id { get; set; }
        [StringLength(50)]
        public string name { get; set; }
        [StringLength(100)]
        public string des { get; set; }

        public long? creater_user_id { get; set; }

        /// <summary>
        /// Nullable, so unset dates stay null rather than DateTime.MinValue.
        /// </summary>
        public DateTime? insert_date { get; set; }
        public DateTime? modify_date { get; set; }
    }

}
