/*
 * Plain data record with a name of up to 100 characters, a nullable status, the creater_id, and
 * insert and modify timestamps. Every column except id is nullable.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model
{
    public class area_or_branch_master_tbl
    {

        public long id { get; set; }
        [StringLength(100)]
        public string name { get; set; }
        public long? status { get; set; }
        public long? creater_id {get;set;}
        public DateTime? insert_date {get;set;}
        public DateTime? modify_date {get;set;}

    }
}
