/*
 * A WPF user control for closing the current year, showing the span being closed and rolling setup
 * data into the next year on a button click. The close handler reads PropGetSet.CurrentCloseYear
 * as the closing year. It copies that year's billing configuration, transaction numbering and
 * reference numbering rows into the following year with their counters reset. It then marks the
 * older numbering and working-year rows inactive and stores everything with one SaveChanges call.
 * Two further buttons hand off to PropGetSet cleanup routines.
 */
using GalnoTix.model;
using GalnoTix.model_cs;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCYearClosed.xaml
    /// </summary>
    public partial class UCYearClosed : UserControl
    {
        /// <summary>
        /// One context, built at construction from PropGetSet.Server, tracks every change made by
        /// the close handler until SaveChanges.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        public UCYearClosed()
        {
            InitializeComponent();
            this.Loaded += UCYearClosed_Loaded;
        }

        private void UCYearClosed_Loaded(object sender, RoutedEventArgs e)
        {
            // For example, a CurrentCloseYear of 2023 displays "2023-2024".
            txtYear.Text = PropGetSet.CurrentCloseYear.ToString() + "-" + (PropGetSet.CurrentCloseYear + 1).ToString();
        }

       

        private void btn_close_Click(object sender, RoutedEventArgs e)
        {
            var year = PropGetSet.CurrentCloseYear;
            // From here on year is the new year, and year - 1 is the year being closed.
            year = year + 1;
            // ToList materializes the closing year's rows before new ones are added to the same
            // set.
            foreach (var ct in vm.cs_billing_configration_tbl.Where(r => r.year == year - 1).ToList())
            {
                cs_billing_configration_tbl cbt = new cs_billing_configration_tbl();
                PropGetSet.CopyPropertyValues(ct, cbt);
                cbt.current_billing = 0;
                cbt.current_wholesale_billing = 0;
                cbt.year = year;
                vm.cs_billing_configration_tbl.Add(cbt);
            }
            // This runs before the copies below are added, so only rows that already exist get
            // status 0.
            foreach (var item in vm.transaction_number_tbl)
            {
                item.status = 0;
            }
            // Each copied numbering row becomes the active one for the new year, with every
            // transaction counter restarted at 1.
            foreach (var ctx in vm.transaction_number_tbl.Where(r => r.year == year - 1).ToList())
            {
                transaction_number_tbl ttn = new transaction_number_tbl();
                PropGetSet.CopyPropertyValues(ctx, ttn);
                ttn.bank_tran_no = 1;
                ttn.cash_sales_tran_no = 1;
                ttn.creditnote_tran_no = 1;
                ttn.DC_tran_no = 1;
                ttn.debitnote_tran_no = 1;
                ttn.itemwise_creditnote_tran_no = 1;
                ttn.itemwise_debitnote_tran_no = 1;
                ttn.journal_tran_no = 1;
                ttn.payment_tran_no = 1;
                ttn.petty_cash_tran_no = 1;
                ttn.PO_tran_no = 1;
                ttn.PR_tran_no = 1;
                ttn.purchase_tran_no = 1;
                ttn.QC_tran_no = 1;
                ttn.receipt_tran_no = 1;
                ttn.sales_tran_no = 1;
                ttn.SDC_tran_no = 1;
                ttn.SO_tran_no = 1;
                ttn.SQC_tran_no = 1;
                ttn.SR_tran_no = 1;
                ttn.stock_transfer_tran_no = 1;
                ttn.unit_convert_tran_no = 1;
                ttn.wcash_sales_tran_no = 1;
                ttn.wholesales_tran_no = 1;
                ttn.year = year;
                ttn.status = 1;
                vm.transaction_number_tbl.Add(ttn);

            }
            // Reference numbering rows are copied with current_no reset to 0, where the
            // transaction counters above start at 1.
            foreach (var ref_set in vm.ref_numbering_setting_tbl.Where(r => r.year == year - 1).ToList())
            {
                ref_numbering_setting_tbl new_number = new ref_numbering_setting_tbl();
                PropGetSet.CopyPropertyValues(ref_set, new_number);
                new_number.year = year;
                new_number.current_no = 0;
                vm.ref_numbering_setting_tbl.Add(new_number);
            }
            // The code expects year_closed_tbl to contain a row, and sets the new year on its
            // first row.
            vm.year_closed_tbl.FirstOrDefault().current_year = year;
            // Every existing working year is deactivated so that the row added next is the only
            // one with status 1.
            foreach (var wk in vm.working_year_tbl)
            {
                wk.status = 0;
            }
            working_year_tbl wt = new working_year_tbl();
            wt.working_year = year;
            wt.status = 1;
            vm.working_year_tbl.Add(wt);
            // All the inserts and updates above are written only here, so nothing reaches the
            // database before this call.
            vm.SaveChanges();
            MessageBox.Show("Year Closed Successfully");

        }

       

        private void btn_clenaup_Click(object sender, RoutedEventArgs e)
        {
            PropGetSet.CleanUp();
            MessageBox.Show("done");

        }

        private void btn_stocktran_Click(object sender, RoutedEventArgs e)
        {
            PropGetSet.StockCleanup();
            MessageBox.Show("done");
        }
    }
    /// <summary>
    /// A plain data holder for an account's identity, contact details and credit and debit amounts.
    /// </summary>
    public class Accountsitem
    {
        public long id { get; set; }
        public string Name { get; set; }
        public Nullable<long> ac_group_master { get; set; }
        public string Area { get; set; }
        public string Phone { get; set; }
        public string Mobile { get; set; }
        public Nullable<long> type { get; set; }
        public string Detailed_Address { get; set; }
        public string Ac_Id { get; set; }
        public Nullable<decimal> Cr_Amount { get; set; }
        public Nullable<decimal> Dr_Amount { get; set; }

        public Accountsitem()
        {

        }
    }
}
