/*
 * Plain data record with a name of up to 100 characters and nullable isvisible and status values.
 */
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model
{
    public class modules_selection
    {

        public long id {get;set;}
        /// <summary>
        /// Caps name at 100 characters; the blank line does not detach the attribute.
        /// </summary>
        [StringLength(100)]

        public string name {get;set;}
        public long? isvisible {get;set;}
        public long? status {get;set;}

    }
}
