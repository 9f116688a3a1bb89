/*
 * Holds one row with an id and nullable working_year and status numbers, with no checks on either
 * value.
 */
using System;

namespace GalnoTix.model
{
    public class working_year_tbl
    {
        public long id { get; set; }
        public Nullable<long> working_year { get; set; }
        public Nullable<long> status { get; set; }
    }
}
