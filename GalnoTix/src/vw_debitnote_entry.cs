/*
 * Describes an entry row for Entity Framework with a transaction number, reference, payment mode,
 * date, account, name, narration and amount.
 */
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity;
    
    public class vw_debitnote_entry
    {
        /// <summary>
        /// There is no Key attribute, so Entity Framework chooses Id by convention as the single
        /// key. TrNo is a long here but a string in the header classes.
        /// </summary>
        public long Id { get; set; }
        
        public Nullable<long> TrNo { get; set; }
        
        [StringLength(100)]
        public string RefNo { get; set; }
        
        public Nullable<long> PaymentMode { get; set; }
        
        public Nullable<System.DateTime> TrDate { get; set; }
        
        public Nullable<long> Account_Id { get; set; }
        
        [StringLength(100)]
        public string Name { get; set; }
        
        [StringLength(500)]
        public string Narration { get; set; }
        
        public Nullable<decimal> Amount { get; set; }
    }
}
