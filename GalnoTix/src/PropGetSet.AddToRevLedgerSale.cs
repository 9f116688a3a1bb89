/*
 * Appends one ledger entry to the caller's list for each nonzero charge on a sale, in a fixed
 * order, with each entry built by InsertLedgerList from a fixed numeric code, the amount and the
 * shared transaction details. Amounts equal to zero add nothing, and the method only mutates
 * lstLedger.
 */
using System;
using System.Collections.Generic;
namespace GalnoTix
{
    partial class PropGetSet
    {
        /// <summary>
        /// Because sale is dynamic, its members are bound at runtime, so a sale object lacking any
        /// of these amounts or id fails only when this method runs.
        /// </summary>
        private static void AddToRevLedgerSale(long entity_id,List<ledger_tran_tbl>lstLedger, string tr_no, string ref_no, DateTime? tr_date, string narration1, dynamic sale, long? master_id)
        {
            // Discount and scheme entries pass false as the flag, while VAT, expense and GST
            // entries pass true.
            if (sale.DisAmt != 0)
            {
                lstLedger.Add(InsertLedgerList(entity_id,30, sale.DisAmt, tr_no, ref_no, tr_date, sale.id, master_id, false, narration1));
            }

            if (sale.SchemeAmt != 0)
            {
                lstLedger.Add(InsertLedgerList(entity_id,32, sale.SchemeAmt, tr_no, ref_no, tr_date, sale.id, master_id, false, narration1));
            }
            if (sale.VATAmt != 0)
            {
                lstLedger.Add(InsertLedgerList(entity_id,19, sale.VATAmt, tr_no, ref_no, tr_date, sale.id, master_id, true, narration1));
            }
            if (sale.ExpAmt != 0)
            {
                lstLedger.Add(InsertLedgerList(entity_id,21, sale.ExpAmt, tr_no, ref_no, tr_date, sale.id, master_id, true, narration1));
            }

            // For example, a sale with CGST 9, SGST 9 and IGST 0 adds two entries here and none
            // for IGST.
            if (sale.CGST_in_Amt != 0)
            {
                lstLedger.Add(InsertLedgerList(entity_id, 11, sale.CGST_in_Amt, tr_no, ref_no, tr_date, sale.id, master_id, true, narration1));
            }

            if (sale.SGST_in_Amt != 0)
            {
                lstLedger.Add(InsertLedgerList(entity_id, 13, sale.SGST_in_Amt, tr_no, ref_no, tr_date, sale.id, master_id, true, narration1));
            }

            if (sale.IGST_in_Amt != 0)
            {
                lstLedger.Add(InsertLedgerList(entity_id, 15, sale.IGST_in_Amt, tr_no, ref_no, tr_date, sale.id, master_id, true, narration1));
            }
        }
    }
}
