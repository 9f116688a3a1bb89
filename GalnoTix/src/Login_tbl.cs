/*
 * Declares one property-only login record. [Key] marks login_id as its key because, unlike the
 * other classes, it is not named id.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix
{
    public partial class login_tbl
    {
        [Key]
        public long login_id { get; set; }
        public Nullable<long> user_id { get; set; }
        public Nullable<long> type { get; set; }
        public Nullable<System.DateTime> insert_date { get; set; }
        
        public Nullable<System.DateTime> modify_date { get; set; }
    }
}
