/*
 * Turns one dynamic record's nonzero discount, scheme, VAT, expense and CGST/SGST/IGST amounts
 * into ledger rows, each built by InsertLedgerList and appended to a list the caller supplies.
 */
namespace GalnoTix
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    internal partial class PropGetSet
    {
        /// <summary>
        /// Because pur is dynamic, its properties are bound at run time, so a record lacking one of
        /// them throws when that check is reached. Rows are only added, never removed, so a second
        /// call for the same record appends duplicates.
        /// </summary>
        static private void AddToRevLedger(long entity_id, List<ledger_tran_tbl> lstLedger, string tr_no, string ref_no, DateTime? tr_date, string narration1, dynamic pur, long? master_id)
        {
            // Only an amount of exactly zero is skipped, so negative amounts still produce rows.
            // Discount and scheme pass true as the flag argument.
            if (pur.DisAmt != 0)
                lstLedger.Add(InsertLedgerList(entity_id, 31, pur.DisAmt, tr_no, ref_no, tr_date, pur.id, master_id, true, narration1));
            if (pur.SchemeAmt != 0)
                lstLedger.Add(InsertLedgerList(entity_id, 33, pur.SchemeAmt, tr_no, ref_no, tr_date, pur.id, master_id, true, narration1));
            // From here on, every call passes false as the flag.
            if (pur.VATAmt != 0)
                lstLedger.Add(InsertLedgerList(entity_id, 18, pur.VATAmt, tr_no, ref_no, tr_date, pur.id, master_id, false, narration1));
            if (pur.ExpAmt != 0)
                lstLedger.Add(InsertLedgerList(entity_id, 20, pur.ExpAmt, tr_no, ref_no, tr_date, pur.id, master_id, false, narration1));
            if (pur.CGST_in_Amt != 0)
                lstLedger.Add(InsertLedgerList(entity_id, 10, pur.CGST_in_Amt, tr_no, ref_no, tr_date, pur.id, master_id, false, narration1));
            if (pur.SGST_in_Amt != 0)
                lstLedger.Add(InsertLedgerList(entity_id, 12, pur.SGST_in_Amt, tr_no, ref_no, tr_date, pur.id, master_id, false, narration1));
            if (pur.IGST_in_Amt != 0)
                lstLedger.Add(InsertLedgerList(entity_id, 14, pur.IGST_in_Amt, tr_no, ref_no, tr_date, pur.id, master_id, false, narration1));
        }
    }
}
