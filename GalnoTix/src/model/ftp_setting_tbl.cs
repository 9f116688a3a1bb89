/*
 * Plain data record with the same columns and length caps as email_setting_tbl: from_email,
 * password, port, host and auto_send.
 */
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model
{
    public class ftp_setting_tbl
    {

        public long id {get;set;}
        [StringLength(100)]
        public string from_email { get; set; }
        [StringLength(100)]
        public string password { get; set; }
        /// <summary>
        /// Nullable long; the class does no range check on the port.
        /// </summary>
        public long? port { get; set; }
        [StringLength(200)]
        public string host { get; set; }
        public long? auto_send { get; set; }

    }
}
