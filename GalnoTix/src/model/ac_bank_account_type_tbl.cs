/*
 * Plain row for a bank account type: an id, a name and type of at most 25 characters, a nullable
 * numeric status, and creator and timestamp columns.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model
{
    public class ac_bank_account_type_tbl
    {
        public long id { get; set; }
        [StringLength(25)]
        public string name { get; set; }
        [StringLength(25)]
        public string type { get; set; }
        public Nullable<long> status { get; set; }
        public Nullable<long> creater_user_id { get; set; }
        public Nullable<System.DateTime> insert_date { get; set; }
        public Nullable<System.DateTime> modify_date { get; set; }
    }
}
