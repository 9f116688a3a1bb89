/*
 * Plain data record for a named type of up to 50 characters, with a nullable status and audit
 * fields.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model
{
    public class asset_type_tbl
    {

        public long id {get;set;}
        [StringLength(50)]

        public string name {get;set;}
        public long? status {get;set;}
        public long?creater_user_id {get;set;}
        public DateTime? insert_date {get;set;}
        public DateTime? modify_date {get;set;}

    }
}
