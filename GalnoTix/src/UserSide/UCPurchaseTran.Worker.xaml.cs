/*
 * Runs as a BackgroundWorker's DoWork handler to send a customer a sale's amount and invoice
 * caption through vw_email_model.sendsales off the UI thread, then clears PropGetSet.ReportSave; a
 * help image click opens the "Purchase" help topic.
 */
using Syncfusion.UI.Xaml.Grid;
using System.Windows;
using System.Windows.Controls;
using GalnoTix.model;
using System.Windows.Threading;
using Syncfusion.Windows.Tools.Controls;
using Syncfusion.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using System.ComponentModel;
using System.Data.Entity;
using System.Runtime.CompilerServices;
using Syncfusion.UI.Xaml.Grid.Converter;
using Syncfusion.XlsIO;
using Syncfusion.Windows.Reports;
using Syncfusion.ReportWriter;
using Syncfusion.Windows.Reports.Viewer;
using System.Data.SqlClient;
using System.Linq.Expressions;
using System.Data.Entity.Infrastructure;
using System.Net.Mime;

namespace GalnoTix.UserSide
{
    public partial class UCPurchaseTran : UserControl
    {
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The argument must be a Param; otherwise `as` yields null and the next line throws.
            Param p = e.Argument as Param;
            // Being dynamic, gross_amount, tr_no and tr_date resolve only at runtime; if any is
            // missing, a RuntimeBinderException is thrown.
            dynamic sales = p.sales;
            vw_ac_account_master acc = p.cust;
            vw_email_model.sendsales(sales.gross_amount, "", acc.Name, acc.Email, "Invoice No : " + sales.tr_no + " on dated : " + sales.tr_date, true);
            // The reset runs only after sendsales returns without throwing.
            PropGetSet.ReportSave = "";

        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            PropGetSet.OpenYoutubeHelp("Purchase");
        }

       

    }
}
