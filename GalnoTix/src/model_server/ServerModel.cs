/*
 * Entity Framework context for the serial key table, opened through the ServerContext connection
 * string. OnModelCreating adds nothing, so the mapping comes only from the attributes on
 * tblSerialKey.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

namespace GalnoTix.model_server {
    public class ServerModel : DbContext {
        public ServerModel() : base("name=ServerContext") {
        }
        public virtual DbSet<tblSerialKey> tblSerialKeys { get; set; }
        protected override void OnModelCreating(DbModelBuilder modelBuilder) {}
    }

    /// <summary>
    /// The schema-qualified name maps this class to the dbuser table; the nullable dates and
    /// isActive accept rows without those values.
    /// </summary>
    [Table("dbuser.tblSerialKey")]
    public class tblSerialKey
    {
        public long id { get; set; }

        [StringLength(100)]
        public string srKey { get; set; }

        [StringLength(50)]
        public string version { get; set; }
        public DateTime? insertDate { get; set; }
        public DateTime? modifiedDate { get; set; }
        public int? isActive { get; set; }
        public string UseBy { get; set; }
    }
}
