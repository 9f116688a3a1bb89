/*
 * Partner record holding contact details, a password field, the owning company, a status and
 * nullable insert and modify timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model_cs
{
    public class partner_master_cs_tbl
    {
        /// <summary>
        /// Key marks partner_id as the record's key.
        /// </summary>
        [Key]
        public long partner_id { get; set; }
        [StringLength(100)]
        public string name { get; set; }
        [StringLength(500)]
        public string Address { get; set; }
        [StringLength(30)]
        public string phone { get; set; }
        [StringLength(100)]
        public string email { get; set; }
        [StringLength(100)]
        public string pwd { get; set; }
        public long? belong_company { get; set; }
        public long? status { get; set; }
        /// <summary>
        /// Both timestamps are nullable, so a row may have neither.
        /// </summary>
        public DateTime? insert_date { get; set; }
        public DateTime? modify_date { get; set; }
    }
}
