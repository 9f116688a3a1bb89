/*
 * Plain data record with a name of up to 200 characters, nullable column and no values, and a Uid
 * string.
 */
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model
{
    public class barcode_genaration_tbl
    {

        public long id { get; set; }
        [StringLength(200)]
        public string name { get; set; }
        public long? column { get; set; }
        public long? no { get; set; }
        /// <summary>
        /// No StringLength here, so annotation validation puts no cap on Uid.
        /// </summary>
        public string Uid { get; set; }

    }
}
