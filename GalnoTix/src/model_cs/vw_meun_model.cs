/*
 * Tree node for menus with the same columns as the menu view, but with a long status and a
 * collection of child nodes.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model_cs
{
    class vw_meun_model
    {
        public long id { get; set; }

        public long? parent_menu { get; set; }

        public string menu_name { get; set; }

        public long? status { get; set; }

        public long? company_id { get; set; }

        public long? login_cs_id { get; set; }

        /// <summary>
        /// Children is a public field, not a property, and stays null until something assigns it.
        /// </summary>
        public ObservableCollection<vw_meun_model> Children;
    }
}
