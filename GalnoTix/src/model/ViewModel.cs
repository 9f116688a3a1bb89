
/*
 * Wraps a database context created from PropGetSet.Server and exposes its item_master_tbl set as
 * AllItem.
 */
namespace GalnoTix.model
{
    class ViewModel
    {
        KDEDBContext obj = new KDEDBContext(PropGetSet.Server);
        public item_master_tbl All_item_master_tbl { get; set; }

        public System.Data.Entity.DbSet<item_master_tbl> AllItem
        {
            get
            {
                return this.obj.item_master_tbl;
            }
        }
    }
}
