/*
 * Plain data record with a Name of up to 100 characters, an include value and a status.
 */
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model
{
    public class include_tax_setting
    {

        public long id { get; set; }
        [StringLength(100)]
        public string Name { get; set; }
        /// <summary>
        /// Nullable bool, so it has three states: true, false, or null when unset.
        /// </summary>
        public bool? include {get;set;}
        public long? status {get;set;}

    }
}
