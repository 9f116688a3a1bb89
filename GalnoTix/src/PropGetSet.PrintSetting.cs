/*
 * Configures a Syncfusion data grid's print settings and opens its print preview, with a page
 * header built at runtime. The grid is passed as dynamic, so its print properties are resolved at
 * runtime. The header stacks the company name, a company address, a dashed rule, the report title,
 * an optional account address and the date range. The company name comes from the company context
 * keyed by App.SetCompanyId, the address from the info row with id 1, and the account from the
 * account view when id is non-zero.
 */
using GalnoTix.model;
using GalnoTix.model_cs;
using Syncfusion.UI.Xaml.Grid;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GalnoTix
{
    partial class PropGetSet
    {
        /// <summary>
        /// A non-zero id appends the account name to the title and adds an account address line.
        /// Tickness above 10 widens only the left and right margins.
        /// </summary>
        public static void PrintSetting(dynamic grdItem, string reportName,string fromDate,string toDate,bool allowPrintStyle=true,bool AllowColumnWidthFitToPrintPage=false,double Tickness=10,long id=0,PrintOrientation orientation=PrintOrientation.Portrait)
		{
			// Without an ItemsSource nothing is configured; the user sees a message and no preview
			// opens.
			if (grdItem.ItemsSource == null)
			{
				MessageBox.Show("Report is not yet genarated");
				return;
			}
			KDECSDBContext db_CS = new KDECSDBContext();
            KDEDBContext db = new KDEDBContext(App.Server);
			var selected_company = db_CS.company_cs_tbl.FirstOrDefault((company_cs_tbl r) => r.company_id == App.SetCompanyId);
            string _address = "";
            // If this row is missing, _address stays empty and the header still gets a blank
            // address line.
            var VCompanyBranch = db.ci_company_info_tbl.FirstOrDefault(r => r.id == 1);
            if (VCompanyBranch != null)
            {
                _address = VCompanyBranch.address_1 + " " + VCompanyBranch.address_2;
            }
			grdItem.PrintSettings.AllowColumnWidthFitToPrintPage = AllowColumnWidthFitToPrintPage;
			
			grdItem.PrintSettings.PrintManagerBase = new CustomPrintManager(grdItem);
			grdItem.PrintSettings.PrintPageOrientation = orientation;
			grdItem.PrintSettings.AllowPrintByDrawing = false;
			grdItem.PrintSettings.AllowPrintStyles = allowPrintStyle;
			grdItem.PrintSettings.PrintPageFooterTemplate = (Application.Current.Resources["FooterTemplate"] as DataTemplate);
            // With an id the header has one more text line, the account address, so 10 more units
            // of height are reserved.
            if (id!=0)
            {
                grdItem.PrintSettings.PrintPageHeaderHeight = 130;
            }
            else
            {
                grdItem.PrintSettings.PrintPageHeaderHeight = 120;
            }
			grdItem.PrintSettings.PrintPageFooterHeight = 35;
			grdItem.PrintSettings.AllowRepeatHeaders = true;
			DataTemplate template = new DataTemplate();
			// A DataTemplate's VisualTree is built from element factories, not live controls, so
			// each TextBlock below only holds a string that is copied into a factory with
			// SetValue.
			FrameworkElementFactory stackpanel = new FrameworkElementFactory(typeof(StackPanel));
			TextBlock txtCompanyName = new TextBlock();
			txtCompanyName.Text = selected_company.company_name;
			FrameworkElementFactory companyName = new FrameworkElementFactory(typeof(TextBlock));
            companyName.SetValue(TextBlock.TextProperty, txtCompanyName.Text);
            companyName.SetValue(TextBlock.FontSizeProperty, 20.0);
            companyName.SetValue(TextBlock.FontWeightProperty, FontWeights.Bold);
            companyName.SetValue(TextBlock.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            stackpanel.AppendChild(companyName);

            TextBlock txtaddress = new TextBlock();
            txtaddress.Text =_address;
            FrameworkElementFactory fWAddress = new FrameworkElementFactory(typeof(TextBlock));
            fWAddress.SetValue(TextBlock.TextProperty, txtaddress.Text);
            fWAddress.SetValue(TextBlock.FontSizeProperty, 12.0);
            fWAddress.SetValue(TextBlock.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            stackpanel.AppendChild(fWAddress);

            FrameworkElementFactory ruleLine = new FrameworkElementFactory(typeof(TextBlock));
            // Starts with one dash and adds 100 more, giving a rule of 101 dashes.
            string st_line = "-";
            for (int i = 0; i < 100; i++)
            {
                st_line += "-";
            }
            ruleLine.SetValue(TextBlock.TextProperty, st_line);
            ruleLine.SetValue(TextBlock.FontSizeProperty, 18.0);
            ruleLine.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            stackpanel.AppendChild(ruleLine);


            // Stays an empty instance when id is 0, but FirstOrDefault can replace it with null,
            // so later uses check for null.
            var query_search_account = new vw_ac_account_master();
            if (id != 0)
            {
                query_search_account = db.vw_ac_account_master.FirstOrDefault(r => r.id == id);
                if (query_search_account != null)
                {
                    // For example, a title "Ledger" and an account named "Cash" give "Ledger For
                    // Cash"; if no account matches, the title is left as passed.
                    reportName = reportName + " For " + query_search_account.Name;
                }
            } 
            
            TextBlock txtfeild = new TextBlock();
            txtfeild.Text = reportName;
            FrameworkElementFactory reportTitle = new FrameworkElementFactory(typeof(TextBlock));
            reportTitle.SetValue(TextBlock.TextProperty, txtfeild.Text);
            reportTitle.SetValue(TextBlock.FontSizeProperty, 18.0);
            reportTitle.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            stackpanel.AppendChild(reportTitle);

            if (id != 0)
            {
                TextBlock txtaccount = new TextBlock();
                txtaccount.Text = query_search_account == null ? "" : query_search_account.Detailed_Address;
                FrameworkElementFactory accountAddress = new FrameworkElementFactory(typeof(TextBlock));
                accountAddress.SetValue(TextBlock.TextProperty, txtaccount.Text);
                accountAddress.SetValue(TextBlock.FontSizeProperty, 12.0);
                accountAddress.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
                stackpanel.AppendChild(accountAddress);
            }

            TextBlock txtdate = new TextBlock();
            // The dates are joined as given, with no formatting, such as "fromDate to toDate".
            txtdate.Text = fromDate + " to " + toDate;
            FrameworkElementFactory dateRange = new FrameworkElementFactory(typeof(TextBlock));
            dateRange.SetValue(TextBlock.TextProperty, txtdate.Text);
            dateRange.SetValue(TextBlock.FontSizeProperty, 12.0);
            dateRange.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            stackpanel.AppendChild(dateRange);

            template.VisualTree = stackpanel;
			grdItem.PrintSettings.PrintPageHeaderTemplate = template;

            // For example, Tickness 20 gives margins of 20 left and right and 10 top and bottom,
            // while the default of 10 or any lower value is applied to all four sides.
            if (Tickness > 10)
            {
                grdItem.PrintSettings.PrintPageMargin = new Thickness(Tickness, 10, Tickness, 10);
            }
            else
            {
                grdItem.PrintSettings.PrintPageMargin = new Thickness(Tickness); 
            }
			// This later assignment overrides the true set above, so it is the value in effect
			// when the preview opens.
			grdItem.PrintSettings.AllowRepeatHeaders = false;
			grdItem.ShowPrintPreview();
		}
    }
}
