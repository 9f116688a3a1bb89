/*
 * Read shape for a menu joined with its company and login assignment; unlike the table rows, its
 * status is a nullable bool.
 */
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model_cs
{
    public class vw_menu
    {
        public long id { get; set; }

        public long? parent_menu { get; set; }

        [StringLength(100)]
        public string menu_name { get; set; }

        public bool? status { get; set; }

        public long? company_id { get; set; }

        public long? login_cs_id { get; set; }
    }
}
