/*
 * Plain data record with a name, a nullable current_no, a status and a year; nothing in this class
 * advances current_no.
 */
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model
{
    public class ref_numbering_setting_tbl
    {

        public long id { get; set; }
        [StringLength(100)]
        public string name { get; set; }
        public long? current_no { get; set; }
        public long? status {get;set;}
        public long? year {get;set;}

    }
}
