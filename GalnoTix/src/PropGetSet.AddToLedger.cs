/*
 * Appends one ledger entry to the caller's list for each nonzero amount on the dynamic record pur,
 * checking seven amount fields in a fixed order. Every entry is built by InsertLedgerList from the
 * same transaction number, reference, date, narration, master id and pur.id. Each entry also gets
 * its own fixed numeric code and a boolean flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
namespace GalnoTix
{
    partial class PropGetSet
    {
        /// <summary>
        /// Because pur is dynamic, its properties are looked up at run time, so a missing or
        /// renamed property throws when this runs rather than failing to compile. The list is
        /// changed in place and nothing is returned.
        /// </summary>
        private static void AddToLedger(long entity_id, List<ledger_tran_tbl> lstLedger, string tr_no, string ref_no, DateTime? tr_date, string narration1, dynamic pur, long? master_id)
        {
            // Only an exact zero is skipped, so negative amounts still produce entries. For
            // example, DisAmt 0 with VATAmt 5 and every other amount 0 adds exactly one entry.
            if (pur.DisAmt != 0)
            {
                lstLedger.Add(InsertLedgerList(
                    entity_id,
                    31,
                    pur.DisAmt,
                    tr_no,
                    ref_no,
                    tr_date,
                    pur.id,
                    master_id,
                    false,
                    narration1));
            }
            if (pur.SchemeAmt != 0)
            {
                lstLedger.Add(InsertLedgerList(
                    entity_id,
                    33,
                    pur.SchemeAmt,
                    tr_no,
                    ref_no,
                    tr_date,
                    pur.id,
                    master_id,
                    false,
                    narration1));
            }
            // From here on the flag passed to InsertLedgerList is true, while the two entries
            // above pass false.
            if (pur.VATAmt != 0)
            {
                lstLedger.Add(InsertLedgerList(
                    entity_id,
                    18,
                    pur.VATAmt,
                    tr_no,
                    ref_no,
                    tr_date,
                    pur.id,
                    master_id,
                    true,
                    narration1));
            }
            if (pur.ExpAmt != 0)
            {
                lstLedger.Add(InsertLedgerList(
                    entity_id,
                    20,
                    pur.ExpAmt,
                    tr_no,
                    ref_no,
                    tr_date,
                    pur.id,
                    master_id,
                    true,
                    narration1));
            }
            // The three GST checks are independent, so a record with CGST, SGST and IGST all
            // nonzero gets three separate entries.
            if (pur.CGST_in_Amt != 0)
            {
                lstLedger.Add(InsertLedgerList(
                    entity_id,
                    10,
                    pur.CGST_in_Amt,
                    tr_no,
                    ref_no,
                    tr_date,
                    pur.id,
                    master_id,
                    true,
                    narration1));

            }
            if (pur.SGST_in_Amt != 0)
            {
                lstLedger.Add(InsertLedgerList(
                    entity_id,
                    12,
                    pur.SGST_in_Amt,
                    tr_no,
                    ref_no,
                    tr_date,
                    pur.id,
                    master_id,
                    true,
                    narration1));

            }
            if (pur.IGST_in_Amt != 0)
            {
                lstLedger.Add(InsertLedgerList(
                    entity_id,
                    14,
                    pur.IGST_in_Amt,
                    tr_no,
                    ref_no,
                    tr_date,
                    pur.id,
                    master_id,
                    true,
                    narration1));

            }
        }
    }
}
