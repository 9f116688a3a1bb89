/*
 * Small row of id, name, uid, status and dates; name is capped at 50 characters while uid has no
 * cap.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GalnoTix.model
{
    public class cmbDummy
    {
        public long id { get; set; }
        [StringLength(50)]
        public string name { get; set; }
        public string uid { get; set; }
        [StringLength(100)]
        public long? status { set; get; }
        public DateTime? insert_date { set; get; }
        public DateTime? modify_date { set; get; }
    }
}
