/*
 * Shows a picker of purchase-return records from vw_PR_tran_main within a date range, narrowed by
 * a search box, with a record count and three amount totals in labels. Clicking a row or pressing
 * Enter on it stores its Id in PropGetSet.PR_tran_main_id and closes the window, while Escape
 * stores 0 and closes. Rows with status 0 can't be opened or deleted. Delete removes the record
 * and its linked rows from six tables in one save, then reruns the search. All queries and the
 * delete go through the single context in vm.
 */
#region Namespaces

using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using GalnoTix.model_cs;
using Syncfusion.UI.Xaml.Grid.Converter;

#endregion

namespace GalnoTix.Popup
{
	/// <summary>
	/// Interaction logic for PopupPR_master_view_grid.xaml
	/// </summary>
	public partial class PopupPR_master_view_grid : Window
	{
		/// <summary>
		/// One context serves every query and the delete; removals marked on it reach the database
		/// only when SaveChanges runs.
		/// </summary>
		KDEDBContext vm = new KDEDBContext(PropGetSet.Server);

		#region Constructor

		public PopupPR_master_view_grid()
		{
			InitializeComponent();

            // The default range is a financial year from 1 April to 31 March, written in the
            // current culture's short date format.
            var _from = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();                                              
			txt_from.Text = _from;
			
			var _to = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
			txt_to.Text = _to;

			// This first load lists the rows in the default range, as a search does.
			var _fromDate = Convert.ToDateTime(txt_from.Text);
			var _toDate = Convert.ToDateTime(txt_to.Text);
			// The query runs twice: once through ToList for the grid, and again inside sum for the
			// count and totals.
			var _qurey = vm.vw_PR_tran_main.Where(r => r.TrDate >= _fromDate && r.TrDate <= _toDate);
			grdItem.ItemsSource = _qurey.ToList();
			grdItem.SelectionController = new GalnoTix.model_cs.GridSelectionControllerExt(grdItem);            
            // The grid's Delete key is wired here in code, not in XAML.
            grdItem.PreviewKeyDown += GrdItem_PreviewKeyDown;
            
			this.sum(_qurey);            
            // Escape is caught in the window's preview pass, so it works whichever child control
            // has focus.
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
		}

        #endregion

        #region KeyPreview events

        void HandleEsc(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Escape)
			{
				if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
				{
					// After a close by Escape, the shared id holds 0 rather than an earlier pick.
					PropGetSet.PR_tran_main_id = 0;
					this.Close();
				}
			}
		}

		#endregion

		#region Procedures

		/// <summary>
		/// Each of the four lines sends its own query over items, so the labels always match the
		/// grid's filter.
		/// </summary>
		void sum(IQueryable<vw_PR_tran_main> items)
		{
			lblTotalRecords.Content = items.Count();
			lblTotalAmount.Content = items.Sum(r => r.TotalAmount);
			lblTotalNet.Content = items.Sum(r => r.NetAmount);
			lblTotalGross.Content = items.Sum(r => r.GrossAmount);
		}

		#endregion

		#region button and Control events

		private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			var _sender = sender as Syncfusion.UI.Xaml.Grid.SfDataGrid;
			// A SelectedIndex of -1 means no row is selected, so the key is ignored.
			if (_sender != null && _sender.SelectedIndex != -1)
			{
				var item = grdItem.SelectedItem;
				if (item == null) return;

				if (e.Key == Key.Delete)
				{
					if (MessageBox.Show("About to delete the current record.\n\nProceed?", "Delete",
					   MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
					{

						var sltditem = item as vw_PR_tran_main;

						// A status of 0 may not be deleted, as opening a record by click or Enter
						// refuses it too.
						if (sltditem.status == 0)
						{
							// The box has only an OK button, so this test holds and the delete
							// stops here.
							if (MessageBox.Show("Can not delete this record because this record is in Inprocess/Completed ", "Message", MessageBoxButton.OK) == MessageBoxResult.OK)
							{
								txtSearch.Focus();
								return;
							}
						}

						//------first Tran_tbl
						IQueryable<PR_tran_tbl> PR_tran_tbl_qur;
						// Where yields a query, never null, so RemoveRange always runs; it loads
						// the matching rows and marks them deleted.
						PR_tran_tbl_qur = vm.PR_tran_tbl.Where(r => r.PR_master_id == sltditem.Id);
						if (PR_tran_tbl_qur != null)
						{
							vm.PR_tran_tbl.RemoveRange(PR_tran_tbl_qur);
						}
						//------End First---------------//

						//--------2nd PR_tran_main_tbl------------
						PR_tran_main_tbl sltd_PR_tran_main_tbl;
						sltd_PR_tran_main_tbl = vm.PR_tran_main_tbl.FirstOrDefault(r => r.id == sltditem.Id);
						vm.PR_tran_main_tbl.Remove(sltd_PR_tran_main_tbl);
						// The linked rows, the main row and the tax, additional info, ledger and
						// stock rows all go out in one save at the end; the grid then refreshes.
						//--------End 2nd-------------------------     

						//--------3rd PR_taxes_tran_tbl------------
						IQueryable<PR_taxes_tran_tbl> PR_taxes_tran_qry;
						PR_taxes_tran_qry = vm.PR_taxes_tran_tbl.Where(r => r.PR_master_id == sltditem.Id);
						if (PR_taxes_tran_qry != null)
						{
							vm.PR_taxes_tran_tbl.RemoveRange(PR_taxes_tran_qry);
						}
						//--------End 3rd---------------------

						//--------4th Additional_info_tbl---------
						IQueryable<PR_Additional_info_tbl> Additional_info_tbl_qry;
						Additional_info_tbl_qry = vm.PR_Additional_info_tbl.Where(r => r.PR_master_id == sltditem.Id);
						if (Additional_info_tbl_qry != null)
						{
							vm.PR_Additional_info_tbl.RemoveRange(Additional_info_tbl_qry);
						}
						//--------End 4th-------------------------

						//--------5th ledger_tran_tbl---------------
						IQueryable<ledger_tran_tbl> ledger_tran_tbl_qry;
						// Ledger rows are matched on both the id and the Purchase_Return entity
						// type, so other entities' rows with the same id stay.
						ledger_tran_tbl_qry = vm.ledger_tran_tbl.Where
						(r => r.tran_main_id == sltditem.Id
						&& r.entity_type_id == (long)Entity_Types.Purchase_Return);

						if (ledger_tran_tbl_qry != null)
						{
							vm.ledger_tran_tbl.RemoveRange(ledger_tran_tbl_qry);
						}
						//--------End 5th-------------------------

						//--------6th stock_tran_tbl---------------						
						IQueryable<stock_tran_tbl> stock_tran_tbl_qry;
						// Stock rows are keyed the same way, by the PR_tran_main_tbl entity code
						// plus the master id.
						stock_tran_tbl_qry = vm.stock_tran_tbl
							.Where(r => r.entity == (long)EntityEnum.PR_tran_main_tbl
							&& r.entity_master_id == sltditem.Id);

						if (stock_tran_tbl_qry != null)
						{
							vm.stock_tran_tbl.RemoveRange(stock_tran_tbl_qry);
						}
						//--------End 6th------------------------      

						vm.SaveChanges();
						// Rerunning the search with the current dates and text drops the deleted
						// row from the grid and the totals.
						btnSearch_Click(null, null);
					}
				}
			}
		}

		private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			object item = grdItem.SelectedItem;
			if (item == null) return;

			vw_PR_tran_main _pr_inv_tran_main = item as vw_PR_tran_main;

			// As in the Delete path, a status of 0 blocks opening the record.
			if (_pr_inv_tran_main.status == 0)
			{
				if (MessageBox.Show("Can not open this record because this record is in Inprocess/Completed ", "Message", MessageBoxButton.OK) == MessageBoxResult.OK)
				{
					txtSearch.Focus();
					return;
				}
			}

			string _id = _pr_inv_tran_main.Id.ToString();

			// ClickCount is at least 1 for any press, so a single click already picks the row.
			if (e.ClickCount > 0)
			{
				if (_id == "") return;

				// The choice goes back to the caller only through this shared static value.
				PropGetSet.PR_tran_main_id = Convert.ToInt64(_id);
				this.Close();
			}
		}

		private void btnSearch_Click(object sender, RoutedEventArgs e)
		{			
			// The date text is parsed with the current culture, in which the defaults are also
			// written.
			DateTime _from, _to;
			// If either date fails to parse, the grid and totals keep their last contents.
			if (!DateTime.TryParse(txt_from.Text, out _from) || !DateTime.TryParse(txt_to.Text, out _to))
				return;

			var _qury = vm.vw_PR_tran_main.Where(r => r.TrDate >= _from && r.TrDate <= _to);
			long account_id = 0;
			// Non-numeric text leaves account_id at 0, so "abc" also matches rows whose Account_Id
			// is 0; text "1205" matches RefNo containing 1205, Account_Id 1205, or a name
			// containing it.
			try { account_id = Convert.ToInt64(txtSearch.Text); } catch (Exception) { }
			// Only the name test lower-cases both sides, so name matching ignores case while RefNo
			// matching follows the text as typed.
			if (txtSearch.Text != "") _qury = _qury.Where(r => r.RefNo.Contains(txtSearch.Text) || r.Account_Id == account_id || r.Name.ToLower().Contains(txtSearch.Text.ToLower()));

			if (_qury != null)
			{
				grdItem.ItemsSource = _qury.ToList();
				this.sum(_qury);
			}
			else
			{
				grdItem.ItemsSource = null;
			}

		}

		/// <summary>
		/// The WPF DataGrid handler hides the key and status columns and writes both dates as
		/// dd/MM/yyyy, whatever the current culture.
		/// </summary>
		private void grdItem_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
		{
			if (e.PropertyName == "Id")
			{
				e.Cancel = true;
			}
			if (e.PropertyName == "status" || e.PropertyName == "remaining_qty")
			{
				e.Cancel = true;
			}
			if (e.PropertyName == "TrDate" || e.PropertyName == "DueDate")
			{
				var column = e.Column as DataGridTextColumn;
				column.Binding.StringFormat = "dd/MM/yyyy";
			}
		}

		/// <summary>
		/// Every keystroke reruns the full search, including the total queries.
		/// </summary>
		private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
		{
			btnSearch_Click(null, null);
		}

		/// <summary>
		/// Picking a date from the calendar refreshes the list at once, without pressing Search.
		/// </summary>
		private void txt_from_CalendarClosed(object sender, RoutedEventArgs e)
		{
			btnSearch_Click(null, null);
		}

		private void txt_to_CalendarClosed(object sender, RoutedEventArgs e)
		{
			btnSearch_Click(null, null);
		}

		/// <summary>
		/// Enter follows the same path as a click: refuse status 0, otherwise hand back the Id and
		/// close.
		/// </summary>
		private void grdItem_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return)
			{
				object item = grdItem.SelectedItem;
				if (item == null) return;

				vw_PR_tran_main _pr_tran_main = item as vw_PR_tran_main;

				if (_pr_tran_main.status == 0)
				{
					System.Windows.MessageBox.Show("Can not open this record because this record is in Inprocess/Completed ");
					return;
				}

				string _id = _pr_tran_main.Id.ToString();

				if (_id == "") return;

				PropGetSet.PR_tran_main_id = Convert.ToInt64(_id);
				this.Close();
			}
		}

		private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return) e.Handled = false;
		}

		private void Window_PreviewKeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return) e.Handled = false;
		}

		/// <summary>
		/// The Syncfusion grid overload also hides Account_Id, but it leaves the date columns
		/// unformatted.
		/// </summary>
		private void grdItem_AutoGeneratingColumn(object sender, Syncfusion.UI.Xaml.Grid.AutoGeneratingColumnArgs e)
		{
			if (e.Column.MappingName == "Id" || e.Column.MappingName == "Account_Id")
				e.Cancel = true;
			if (e.Column.MappingName == "status" || e.Column.MappingName == "remaining_qty")
				e.Cancel = true;
		}

		private void print_Click(object sender, RoutedEventArgs e)
		{
			// The report title and the raw date texts go to the shared print helper with the grid.
			PropGetSet.PrintSetting(grdItem, "Purchase Return Report", txt_from.Text, txt_to.Text);
		}

		private void ExcelExport_Click(object sender, RoutedEventArgs e)
		{
			ExcelExportingOptions excelExportingOptions = new ExcelExportingOptions();		

			// Export uses the grid's current view with default options; clsExportToExcel then
			// takes the engine to output the workbook.
			var excelEngine = grdItem.ExportToExcel(grdItem.View, excelExportingOptions);
			clsExportToExcel.ExportExcel(excelEngine);
		}

		#endregion
	}
}
