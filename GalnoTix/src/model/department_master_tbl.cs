/*
 * Entity for a department: id key, name up to 50 characters, description up to 100, an optional
 * status, creator id and insert and modify timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GalnoTix.model
{
    public class department_master_tbl
    {
        public long id { get; set; }
        [StringLength(50)]
        public string name { set; get; }
        [StringLength(100)]
        public string des { set; get; }
        public long? status { set; get; }
        public long? creater_user_id { set; get; }
        public DateTime? insert_date { set; get; }
        public DateTime? modify_date { set; get; }
    }
}
