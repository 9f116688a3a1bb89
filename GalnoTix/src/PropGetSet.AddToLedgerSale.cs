/*
 * Turns the amount fields of one sale into ledger rows and appends them to a list the caller
 * supplies. Each nonzero amount becomes one row, built by InsertLedgerList with a fixed account
 * number, the sale's id and the shared transaction details.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Runtime.CompilerServices;

namespace GalnoTix
{
    internal partial class PropGetSet
    {
        #region Ledger
        /// <summary>
        /// Because sale is dynamic, each field is looked up at run time, so a missing property
        /// throws only when that line runs. Nothing is saved here, and rows are only added to
        /// lstLedger, never removed.
        /// </summary>
        static void AddToLedgerSale(long entity_id, List<ledger_tran_tbl> lstLedger, string tr_no, string ref_no, DateTime? tr_date, string narration1, dynamic sale, long? master_id)
        {
            // Zero amounts are skipped, so no empty rows are made. For example, DisAmt 50 and
            // VATAmt 0 give one row: 30, 50, flag true.
            if (sale.DisAmt != 0)
            {
                lstLedger.Add(InsertLedgerList(entity_id, 30, sale.DisAmt, tr_no, ref_no, tr_date, sale.id, master_id, true, narration1));
            }
            if (sale.SchemeAmt != 0)
            {
                lstLedger.Add(InsertLedgerList(entity_id, 32, sale.SchemeAmt, tr_no, ref_no, tr_date, sale.id, master_id, true, narration1));
            }
            // The two rows above pass true as the flag, while this row and all later ones pass
            // false.
            if (sale.VATAmt != 0)
            {
                lstLedger.Add(InsertLedgerList(entity_id, 19, sale.VATAmt, tr_no, ref_no, tr_date, sale.id, master_id, false, narration1));
            }
            if (sale.ExpAmt != 0)
            {
                lstLedger.Add(InsertLedgerList(entity_id, 21, sale.ExpAmt, tr_no, ref_no, tr_date, sale.id, master_id, false, narration1));
            }
            if (sale.CGST_in_Amt != 0)
            {
                lstLedger.Add(InsertLedgerList(entity_id, 11, sale.CGST_in_Amt, tr_no, ref_no, tr_date, sale.id, master_id, false, narration1));
            }
            if (sale.SGST_in_Amt != 0)
            {
                lstLedger.Add(InsertLedgerList(entity_id, 13, sale.SGST_in_Amt, tr_no, ref_no, tr_date, sale.id, master_id, false, narration1));
            }
            // The amounts are tested one by one, so several tax rows can come from the same sale.
            if (sale.IGST_in_Amt != 0)
            {
                lstLedger.Add(InsertLedgerList(entity_id, 15, sale.IGST_in_Amt, tr_no, ref_no, tr_date, sale.id, master_id, false, narration1));
            }
        }
        #endregion
    }
}
