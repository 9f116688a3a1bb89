/*
 * Plain data record with a name of up to 200 characters, the creater_id, and insert and modify
 * timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model
{
    public class ci_license_details_tbl
    {

        public long id { get; set; }
        [StringLength(200)]
        public string name { get; set; }
        public long? creater_id {get;set;}
        public DateTime? insert_date {get;set;}
        public DateTime? modify_date {get;set;}

    }
}
