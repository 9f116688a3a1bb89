/*
 * Entity for a godown: id key, name up to 50 characters, description up to 100, creator id and
 * timestamps, with no status field unlike department_master_tbl.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GalnoTix.model
{
    public  class godown_master_tbl
    {
        public long id { set; get; }
        [StringLength(50)]
        public string name { set; get; }
        [StringLength(100)]
        public string des { set; get; }
        public long? creater_user_id { set; get; }
        public DateTime? insert_date { set; get; }
        public DateTime? modify_date { set; get; }
    }
}
