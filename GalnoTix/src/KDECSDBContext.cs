/*
 * Maps nine entity types from three namespaces into one Entity Framework 6 model, so queries and
 * saves against any of them share one context and one connection. The constructor reads the
 * connection string from application configuration, and OnModelCreating shapes table names and two
 * column types when the model is first built.
 */
namespace GalnoTix
{
    using System.Data.Entity;
    using System.ComponentModel.DataAnnotations.Schema;

    /// <summary>
    /// Every instance sets the configured connection string on its connection.
    /// </summary>
    public class KDECSDBContext : DbContext
    {
        /// <summary>
        /// If the configuration has no "KDECSDBContext" entry, the indexer returns null and reading
        /// ConnectionString throws before any query.
        /// </summary>
        public KDECSDBContext()
        {
            // No Password key is added: the shipped database file is not encrypted.
            string CS = System.Configuration.ConfigurationManager.ConnectionStrings["KDECSDBContext"].ConnectionString;
            Database.Connection.ConnectionString = CS;
        }

        public virtual DbSet<GalnoTix.company_cs_tbl> company_cs_tbl { get; set; }
        public virtual DbSet<GalnoTix.company_limit_tbl> company_limit_tbl { get; set; }
        public virtual DbSet<GalnoTix.item_master_field_setting_tbl> item_master_field_setting_tbl { get; set; }
        public virtual DbSet<GalnoTix.login_cs_tbl> login_cs_tbl { get; set; }
        public virtual DbSet<GalnoTix.user_master_cs_tbl> user_master_cs_tbl { get; set; }
        public virtual DbSet<GalnoTix.model_cs.login_menu_tbl> login_menu_tbl { get; set; }
        public virtual DbSet<GalnoTix.model_cs.menu_master_tbl> menu_master_tbl { get; set; }
        public virtual DbSet<GalnoTix.model_cs.vw_menu> vw_menu { get; set; }
        public virtual DbSet<GalnoTix.model.ftp_setting_tbl> ftp_setting_tbl { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Without this, table names would be pluralized, e.g. company_cs_tbl would map to
            // company_cs_tbls instead.
            modelBuilder.Conventions.Remove<System.Data.Entity.ModelConfiguration.Conventions.PluralizingTableNameConvention>();
            // IsUnicode(false) maps field_name and name as non-Unicode strings (varchar rather
            // than nvarchar).
            modelBuilder.Entity<item_master_field_setting_tbl>()
                .Property(e => e.field_name)
                .IsUnicode(false);

            modelBuilder.Entity<item_master_field_setting_tbl>()
                .Property(e => e.name)
                .IsUnicode(false);
        }
    }
}
