namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
    /// <summary>
    /// User of the company database; no code reads or writes it beyond its key.
    /// </summary>
    public class user_master_tbl
    {
        public long id { get; set; }
    }
}
