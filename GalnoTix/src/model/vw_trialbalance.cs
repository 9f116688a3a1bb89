/*
 * Holds one balance line: a text label plus nullable DR and CR amounts, either of which may be
 * null.
 */
using System;

namespace GalnoTix.model
{
    public class vw_trialbalance
    {
        public string Perticular { get; set; }
        public Nullable<decimal> DR { get; set; }
        public Nullable<decimal> CR { get; set; }
    }
}
