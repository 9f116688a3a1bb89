namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
    /// <summary>
    /// Company list table that no code reads or writes beyond its key.
    /// </summary>
    public class company_limit_tbl
    {
        public long id { get; set; }
    }
}
