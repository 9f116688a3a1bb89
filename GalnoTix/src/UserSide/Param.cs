/*
 * Holds three values together in one object: an untyped sales value, a vw_ac_account_master record
 * and a flag.
 */
using GalnoTix.model;

namespace GalnoTix.UserSide
{
    public class Param
    {
        /// <summary>
        /// Typed as object, so any value fits and readers must cast it.
        /// </summary>
        public object sales { get; set; }
        public vw_ac_account_master cust { get; set; }
        public bool frommain { get; set; }
    }
}
