/*
 * Exports a grid to an Excel file, computes an account balance from ledger rows, and repairs stock
 * transaction rows. The export builds a workbook from the grid's current view, saves it in the
 * format picked in the dialog, and can then open it. The cleanup gives status-2 rows whose self_id
 * matches no row of status 0, 1 or 3 a new self_id from current stock, then fills in missing
 * totals. All of these cleanup changes are committed by one SaveChanges call on a single context.
 */
using GalnoTix.model_cs;
using Microsoft.Win32;
using Syncfusion.UI.Xaml.Grid.Converter;
using Syncfusion.XlsIO;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GalnoTix
{
    partial class PropGetSet
    {
        public static void ExportExcel(dynamic grdItem)
        {
            // A null grid returns before any dialog is shown.
            if (grdItem == null) { return; }

            Syncfusion.UI.Xaml.Grid.Converter.ExcelExportingOptions excelOptions = new Syncfusion.UI.Xaml.Grid.Converter.ExcelExportingOptions();
            dynamic excelEngine = grdItem.ExportToExcel(grdItem.View, excelOptions);
            dynamic workbook = excelEngine.Excel.Workbooks[0];
            Microsoft.Win32.SaveFileDialog sfd = new SaveFileDialog { FilterIndex = 2, Filter = "Excel 97 to 2003 Files(*.xls)|*.xls|Excel 2007 to 2010 Files(*.xlsx)|*.xlsx", FileName = "Book1" };
            if (sfd.ShowDialog() == true)
            {
                using (Stream stream = sfd.OpenFile())
                {
                    // FilterIndex counts from 1, so 1 is the .xls entry; any other choice saves in
                    // the Excel 2010 format.
                    if (sfd.FilterIndex == 1)
                        workbook.Version = ExcelVersion.Excel97to2003;
                    else
                        workbook.Version = ExcelVersion.Excel2010;
                    workbook.SaveAs(stream);
                }
                if (MessageBox.Show("Do you want to view the workbook?", "Workbook has been created", MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.Yes)
                {
                    // Opens the saved file with the program the system links to its extension.
                    System.Diagnostics.Process.Start(sfd.FileName);
                }
            }
        }

        public static Decimal? GetOpeningBalance(Int64 accId)
        {
            var rows = new KDEDBContext(Server).vw_ledger_tran.Where(r => r.AccId == accId);
            // If no rows match, the sum is null and becomes 0.
            var cr = rows.Sum(r => r.CR) ?? 0;
            var dr = rows.Sum(r => r.DR) ?? 0;
            // Debit minus credit, so DR 500 and CR 200 gives 300.
            return dr - cr;
        }

        public static void CleanUp()
        {
            KDEDBContext db = new KDEDBContext(Server);

            var ds = db.stock_tran_tbl.SqlQuery(@"select * from stock_tran_tbl
												where
												status = 2				 
												and not  self_id in (
												select id from stock_tran_tbl
												where
												(status = 0 or status = 1 or status = 3)
												)")
                        .ToList();
            // Rows matched in the first pass are skipped by the second pass.
            var matched = new HashSet<stock_tran_tbl>();

            foreach (stock_tran_tbl detail in ds)
            {
                // Newest stock rows come first, and the first with enough quantity and the same
                // batch wins.
                foreach (vw_stock_current dr in db.vw_stock_current.Where(r => r.item_master_id == detail.item_master_id).OrderByDescending(r => r.id))
                {
                    if ((dr.qty >= detail.qty) && (dr.batch_no == detail.batch_no))
                    {
                        detail.self_id = dr.id;
                        matched.Add(detail);
                        detail.modify_date = DateTime.Now;
                        break;
                    }
                }
            }

            foreach (stock_tran_tbl detail in ds)
            {
                if (matched.Contains(detail)) continue;
                // This fallback pass drops the batch match and takes the newest row with enough
                // quantity.
                foreach (vw_stock_current dr in db.vw_stock_current.Where(r => r.item_master_id == detail.item_master_id).OrderByDescending(r => r.id))
                {
                    if (dr.qty >= detail.qty)
                    {
                        detail.self_id = dr.id;
                        detail.modify_date = DateTime.Now;
                        break;
                    }
                }
            }

            foreach (stock_tran_tbl dr in db.stock_tran_tbl.Where(r => r.total_amount == null))
            {
                // For example, qty 3 at rate_inc 10 gives a total of 30.
                dr.total_amount = dr.qty * dr.rate_inc;
                dr.total_qty = dr.qty;
                dr.modify_date = DateTime.Now;
            }
            db.SaveChanges();
        }
    }
}
