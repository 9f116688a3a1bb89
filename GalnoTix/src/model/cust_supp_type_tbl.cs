/*
 * Plain data record with a name of up to 25 characters, a show_to text of up to 10, a nullable
 * status and timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model
{
    public class cust_supp_type_tbl
    {

        public long id { get; set; }
        [StringLength(25)]
        public string name { get; set; }
        [StringLength(10)]
        public string show_to { get; set; }
        public long? status { get; set; }
        public DateTime? insert_date {get;set;}
        public DateTime? modify_date {get;set;}

    }
}
