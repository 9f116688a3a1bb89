/*
 * Row holding a year number and a status for that year, both nullable.
 */
namespace GalnoTix.model_cs
{
    public class year_closed_tbl
    {
        public long id { get; set; }
        public long? current_year { get; set; }
        public long? status { get; set; }
    }
}
