/*
 * Turns one transaction line of a purchase, sale, return or item-wise note into ledger entries
 * appended to a list the caller supplies. CreateLederList picks the case from entity_id and casts
 * the untyped line to the matching row type. It adds one entry for the line value on a fixed
 * account through InsertLedgerList, then hands the same list and line to one of four helpers:
 * AddToLedger, AddToLedgerSale, AddToRevLedger or AddToRevLedgerSale. Nothing is saved here.
 * Entries from earlier calls stay in the list, so one list can gather many lines.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;

using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;



using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Converter;
using Syncfusion.XlsIO;
using Syncfusion.Windows.Shared;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.ReportWriter;
using System.Drawing.Printing;
using Syncfusion.Windows.PdfViewer;
using Syncfusion.Pdf;
using Syncfusion.Reporting.Windows;
using Syncfusion.Windows.Reports.Viewer;

using System.Windows.Documents;
using System.Windows.Controls.Primitives;

namespace GalnoTix
{
    partial class PropGetSet
    {

        /// <summary>
        /// ledger must be the row type that matches entity_id, because each as cast yields null for
        /// any other type and the property reads that follow would then throw. tr_no, ref_no,
        /// tr_date and narration1 are passed unchanged to InsertLedgerList and to the helper.
        /// </summary>
        public static void CreateLederList(Int64 entity_id, Object ledger, List<ledger_tran_tbl> lstLedger, string tr_no,string ref_no, DateTime? tr_date, string narration1)
        {
            // The cases differ in the bool passed to InsertLedgerList. It is true for purchase,
            // sales return and item-wise credit note, and false for the sales, purchase return and
            // item-wise debit note. Purchase uses AddToLedger and the sales use AddToLedgerSale,
            // while the returns and notes use the two Rev helpers.
            switch (entity_id)
            {

                #region Purchase
                case (Int64)PurchaseEntities.Purchase:
                    purchase_tran_tbl objPur=ledger as purchase_tran_tbl;
                    // The line value is rate times quantity rounded to two places. Math.Round on a
                    // decimal rounds half to even, so a rate of 10.125 with Qty 1 posts 10.12, not
                    // 10.13. The trailing 1, empty string and 0 are the same in every case.
                    lstLedger.Add(InsertLedgerList(entity_id, 6, Math.Round(Convert.ToDecimal(objPur.Pur_Rate * objPur.Qty),2), tr_no, ref_no, tr_date, objPur.id, objPur.purchase_master_id, true,narration1,1,"",0));
                    // Runs after the value entry, so whatever the helper appends comes after it;
                    // the header id passed is purchase_master_id.
                    AddToLedger(entity_id,lstLedger,  tr_no,  ref_no,  tr_date,  narration1,  objPur, objPur.purchase_master_id);
                    break;

                #endregion Purchase

                #region Sale
                case (Int64)SaleEntities.Sale:
                    sales_tran_tbl objSale=ledger as sales_tran_tbl;
                    // All four sale kinds post to account 7 and go on to AddToLedgerSale. They
                    // differ only in row type, rate field (credit, wholesale credit, cash or
                    // wholesale cash rate) and which master id is passed.
                    lstLedger.Add(InsertLedgerList(entity_id, 7, Math.Round(Convert.ToDecimal(objSale.Credit_Sale_Rate * objSale.Qty),2), tr_no, ref_no, tr_date, objSale.id, objSale.sales_master_id, false, narration1, 1,"",0));
                    AddToLedgerSale(entity_id, lstLedger, tr_no, ref_no, tr_date, narration1, objSale, objSale.sales_master_id);
                    break;

                case (Int64)SaleEntities.SaleReturn:
                    SR_tran_tbl objSRS = ledger as SR_tran_tbl;
                    // A sales return uses account 39 and flag true, the opposite of a sale, and
                    // goes to the reverse sale helper.
                    lstLedger.Add(InsertLedgerList(entity_id, 39, Math.Round(Convert.ToDecimal(objSRS.Credit_Sale_Rate * objSRS.Qty),2), tr_no, ref_no, tr_date, objSRS.id, objSRS.SR_master_id, true, narration1, 1,"",0));
                    AddToRevLedgerSale(entity_id, lstLedger, tr_no, ref_no, tr_date, narration1, objSRS, objSRS.SR_master_id);
                    break;

                case (Int64)SaleEntities.WholeSale:
                    wholesales_tran_tbl objWSale=ledger as wholesales_tran_tbl;
                    lstLedger.Add(InsertLedgerList(entity_id, 7, Math.Round(Convert.ToDecimal(objWSale.Wolesale_Credit_Sale_Rate * objWSale.Qty),2), tr_no, ref_no, tr_date, objWSale.id, objWSale.wholesales_master_id, false, narration1, 1,"",0));
                    AddToLedgerSale(entity_id, lstLedger, tr_no, ref_no, tr_date, narration1, objWSale, objWSale.wholesales_master_id);
                    break;

                case (Int64)SaleEntities.CashSale:
                    cash_sales_tran_tbl objCashSale = ledger as cash_sales_tran_tbl;
                    lstLedger.Add(InsertLedgerList(entity_id, 7, Math.Round(Convert.ToDecimal(objCashSale.Cash_Sale_Rate * objCashSale.Qty),2), tr_no, ref_no, tr_date, objCashSale.id,objCashSale.cash_sales_master_id, false, narration1, 1,"",0));
                    AddToLedgerSale(entity_id, lstLedger, tr_no, ref_no, tr_date, narration1, objCashSale, objCashSale.cash_sales_master_id);
                    break;
                
                case (Int64)SaleEntities.WCashSale:
                    wcash_sales_tran_tbl objWCashSale = ledger as wcash_sales_tran_tbl;
                    lstLedger.Add(InsertLedgerList(entity_id, 7, Math.Round(Convert.ToDecimal(objWCashSale.Wolesale_Cash_Sale_Rate * objWCashSale.Qty),2), tr_no, ref_no, tr_date, objWCashSale.id, objWCashSale.wcash_sales_master_id, false, narration1, 1,"",0));
                    AddToLedgerSale(entity_id, lstLedger, tr_no, ref_no, tr_date, narration1, objWCashSale, objWCashSale.wcash_sales_master_id);
                    break;

                #endregion Sale
                #region Purchase Return
                case (Int64)PurchaseRetuenEntities.PurchaseReturn:
                    PR_tran_tbl objRPur=ledger as PR_tran_tbl;
                    // Purchase return mirrors purchase: account 38, flag false instead of true,
                    // and AddToRevLedger instead of AddToLedger.
                    lstLedger.Add(InsertLedgerList(entity_id, 38, Math.Round(Convert.ToDecimal(objRPur.Pur_Rate * objRPur.Qty),2), tr_no, ref_no, tr_date, objRPur.id, objRPur.PR_master_id, false,narration1,1,"",0));
                    AddToRevLedger(entity_id,lstLedger,  tr_no,  ref_no,  tr_date,  narration1,  objRPur, objRPur.PR_master_id);
                    break;
                #endregion Purchase Return

                #region Itemwise Notes
                // The item-wise debit note posts like a purchase return and the item-wise credit
                // note like a sales return, under their own ledger entities 15 and 16; the line
                // value goes to the Debit Note (26) or Credit Note (27) account, as on the plain notes.
                case 15:
                    itemwise_debitnote_tran_tbl objDN = ledger as itemwise_debitnote_tran_tbl;
                    lstLedger.Add(InsertLedgerList(entity_id, 26, Math.Round(Convert.ToDecimal(objDN.Credit_Sale_Rate * objDN.Qty),2), tr_no, ref_no, tr_date, objDN.id, objDN.itemwise_debitnote_master_id, false, narration1, 1,"",0));
                    AddToRevLedger(entity_id, lstLedger, tr_no, ref_no, tr_date, narration1, objDN, objDN.itemwise_debitnote_master_id);
                    break;

                case 16:
                    itemwise_creditnote_tran_tbl objCN = ledger as itemwise_creditnote_tran_tbl;
                    lstLedger.Add(InsertLedgerList(entity_id, 27, Math.Round(Convert.ToDecimal(objCN.Credit_Sale_Rate * objCN.Qty),2), tr_no, ref_no, tr_date, objCN.id, objCN.itemwise_creditnote_master_id, true, narration1, 1,"",0));
                    AddToRevLedgerSale(entity_id, lstLedger, tr_no, ref_no, tr_date, narration1, objCN, objCN.itemwise_creditnote_master_id);
                    break;
                #endregion Itemwise Notes


                // Any other entity_id adds nothing to lstLedger and calls no helper, so the list
                // comes back unchanged.
                default:
                break;
            }


            return;
        }
    }
}
