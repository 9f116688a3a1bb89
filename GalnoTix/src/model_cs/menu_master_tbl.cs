/*
 * Menu definition row with a string code, a display name and an optional parent menu id, so menus
 * can nest.
 */
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model_cs
{
    public class menu_master_tbl
    {
        public long id { get; set; }
        /// <summary>
        /// StringLength limits the code to 50 characters and the name to 100.
        /// </summary>
        [StringLength(50)]
        public string menu_id { get; set; }
        [StringLength(100)]
        public string menu_name { get; set; }
        public long? parent_menu { get; set; }
        public long? staus { get; set; }
    }
}
