/*
 * Row that links a menu to a company and a login with a numeric status; every column but id may be
 * null.
 */
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model_cs
{
    public class login_menu_tbl
    {
        public long id { get; set; }
        public long? menu_id { get; set; }
        public long? status { get; set; }
        public long? company_id { get; set; }
        public long? login_cs_id { get; set; }
    }
}
