/*
 * Plain data record that pairs a name of up to 50 characters with a nullable numeric value and a
 * status.
 */
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model
{
    public class GST_Setting_tbl
    {

        public long id {get;set;}
        [StringLength(50)]
        public string name { get; set; }
        public long? value {get;set;}
        public long? status {get;set;}

    }
}
