/*
 * Holds one petty-cash header row: id, transaction number and date, a text particular, and a
 * nullable total amount.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model
{
    public class vw_petty_cash_tran_main
    {
        public Int64 Id { get; set; }

        [StringLength(100)]
        public string TrNo { get; set; }

        public Nullable<DateTime> TrDate { get; set; }

        [StringLength(100)]
        public string Perticular { get; set; }

        public Nullable<decimal> TotalAmount { get; set; }
    }




}
