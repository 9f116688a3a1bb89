/*
 * Plain data record holding mail sending settings: a sender address, a password, host and port,
 * and an auto_send value stored as a nullable long.
 */
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model
{
    public class email_setting_tbl
    {

        public long id { get; set; }
        [StringLength(100)]
        public string from_email { get; set; }
        /// <summary>
        /// Kept as plain text of at most 100 characters; the class itself does no transformation.
        /// </summary>
        [StringLength(100)]
        public string password { get; set; }
        public long? port { get; set; }
        [StringLength(200)]
        public string host { get; set; }
        public long? auto_send { get; set; }

    }
}
