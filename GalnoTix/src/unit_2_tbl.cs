namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
    /// <summary>
    /// Lookup list of unit names; new names are added from the combo boxes.
    /// </summary>
    public class unit_2_tbl
    {
        public long id { get; set; }
        [StringLength(50)]
        public string name { get; set; }
    }
}
