/*
 * Home dashboard control that greets the company, opens one screen per tile after a permission
 * check, and shows stock alerts. When loaded it starts a two-second DispatcherTimer, and the first
 * tick does the heavier work. That tick works out the April-to-March financial year from
 * PropGetSet.CurrentYear, may offer the year-closing screen, and counts below-reorder and
 * soon-expiring stock, storing the results in isReorder and isExpired. Later ticks only blink the
 * alert labels from those two flags. Each tile and alert-label handler calls checkAccess and then
 * swaps the content of the hosting ContentControl, so the control must sit in a ContentControl
 * whose parent is a Grid.
 */
using GalnoTix.model_cs;
using GalnoTix.UserSide.UserControlReport;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCHomePage.xaml
    /// </summary>
    public partial class UCHomePage : UserControl
    {
        /// <summary>
        /// DispatcherTimer raises Tick on the UI thread, so the tick handler can read and set the
        /// labels directly; it is created once per control instance and started only in the Loaded
        /// handler.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer dispatcherTimer = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// Set by the first tick when at least one stock group sums below its reorder level; later
        /// ticks read it to decide whether to show lblreorder again.
        /// </summary>
        public bool isReorder { get; set; }
        /// <summary>
        /// Set by the first tick when any stock row in the financial year expires within 30 days;
        /// later ticks read it to decide whether to show lblExpiry again.
        /// </summary>
        public bool isExpired { get; set; }
        /// <summary>
        /// Guards the database part of the tick so it runs on the first tick only, while the flag
        /// stays true.
        /// </summary>
        public bool isStart { get; set; }
        public UCHomePage()
        {
            this.InitializeComponent();
            // Setup waits for Loaded because it reaches up through Parent, which is set only once
            // the control has been placed in its host.
            this.Loaded += UCHomePage_Loaded;
        }

        private void UCHomePage_Loaded(object sender, RoutedEventArgs e)
        {
            // Reads the company name from the shared PropGetSet state, so it must already be set
            // before this page loads.
            lblCompany.Content = "Welcome " + PropGetSet.CompanyName;
            dispatcherTimer.Tick += dispatcherTimer_Tick;
            dispatcherTimer.Interval = new TimeSpan(0, 0, 2);
            // The first Tick, and with it the first database query, arrives about two seconds
            // after Start rather than at load time.
            dispatcherTimer.Start();
            txtbox.Focus();
            ((this.Parent as ContentControl).Parent as Grid).Background = new SolidColorBrush(Color.FromRgb(0,0,0));
        }
        void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (!isStart)
                {
                    // Set before any query runs, so an exception below, caught at the end, does
                    // not make the queries or the year-end prompt repeat on later ticks.
                    isStart = true;
                    KDEDBContext context = new KDEDBContext(PropGetSet.Server);
                    string toDate = "31/03/" + (PropGetSet.CurrentYear + 1).ToString();
                    DateTime fromStart = new DateTime(PropGetSet.CurrentYear, 4, 1);
                    // With CurrentYear Y, the financial year runs from midnight 1 April Y
                    // (fromStart) to midnight 31 March Y+1 (toExpiry); both stock queries below
                    // filter tran_date to this range.
                    DateTime toExpiry = new DateTime(PropGetSet.CurrentYear + 1, 3, 31);

                    // ParseExact reads the "dd/MM/yyyy" text with the invariant culture, so the
                    // result does not depend on the machine's date settings.
                    DateTime dt1 = DateTime.ParseExact(toDate, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                    DateTime dt2 = DateTime.Now;
                    TimeSpan result = dt2.Subtract(dt1);
                    // The (int) cast truncates toward zero, so dif counts the whole days elapsed
                    // since midnight starting 31 March Y+1, and it is negative before that.
                    int dif = (int)result.TotalDays;

                    // Example: 10:00 on 5 April Y+1 is 5.4 days, so dif is 5 and the prompt is
                    // offered. Any time on 31 March gives 0, and from 16 April it is 16 or more.
                    // The window is therefore 1 to 15 April.
                    if (dif > 0 && dif < 16)
                    {
                        // PropGetSet.isMessage is shared state: it is set to 1 before the dialog
                        // opens, so Cancel also suppresses the prompt for this and any other home
                        // page while it stays 1.
                        if (PropGetSet.isMessage != 1)
                        {
                            PropGetSet.isMessage = 1;
                            // Both {0} placeholders take Environment.NewLine, which puts a blank
                            // line between the English text and the Hindi text.
                            var rs = MessageBox.Show(String.Format("Kindly Complete all your entries till 31st Mar of this year.\r\nThen and only click ok to start new financial year from 1st Of April otherwise click Cancel. " +
                                "{0} " + "{0}" +
                                 "  कृपया अपनी ३१ मार्च तक की सारी एंट्रीज़  पुर्ण कर लीजिये\r\nवह पुर्ण  होनेपर १ अप्रैल से नया आर्थिक वर्ष शुरू करने क लिए OK  इस बटन पे क्लिक करिये।  अन्यथा CANCLE यहां  क्लिक करिये ", Environment.NewLine), "Info", MessageBoxButton.OKCancel);
                            // Only OK leaves the home page, replacing the black background from
                            // Loaded with light blue for the year-closing screen. The stock
                            // queries below still run afterwards and update this page's labels.
                            if (rs == MessageBoxResult.OK)
                            {
                                var uc = new UCYearClosed();
                                ((this.Parent as ContentControl).Parent as Grid).Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
                                (this.Parent as ContentControl).Content = uc;
                            }

                        }

                    }
                    //calculate expiry items  an reorder items
                    var reorderCount = context.vw_stock_current.Where(r => r.tran_date >= fromStart && r.tran_date <= toExpiry).GroupBy(r => new { r.Uid, r.Name, r.Reorder_Level_Stock }).Select(r => new { Qty = r.Sum(i => i.qty), Uid = r.Key }).Where(r => r.Qty < r.Uid.Reorder_Level_Stock).Count();
                    // The query above keeps rows inside the financial year, groups them by Uid,
                    // Name and Reorder_Level_Stock, sums qty per group and counts groups below
                    // that level. For example, rows with qty 2 and 1 for an item with level 5 sum
                    // to 3 and count once.
                    if (reorderCount > 0)
                    {
                        isReorder = true;
                        // Neither else branch hides the close image, so it appears whenever either
                        // count is positive.
                        imgclose.Visibility = Visibility.Visible;
                        lblreorder.Visibility = Visibility.Visible;
                        // The value labels are not touched by the blinking below, so the counts
                        // stay steady while the title labels blink.
                        lblreorderValue.Visibility = Visibility.Visible;
                        lblreorderValue.Content = String.Format("{0} Items are bellow reorder level", reorderCount);
                    }
                    else
                    {
                        isReorder = false;
                        lblreorder.Visibility = Visibility.Collapsed;
                        lblreorderValue.Visibility = Visibility.Collapsed;
                    }

                    //expirt
                    var number = 30;
                    // The cutoff is 30 days from now, including the time of day. Rows already past
                    // their expiry date also satisfy the <= test and are counted.
                    DateTime dates = DateTime.Now.AddDays(number);
                    // This counts stock rows, not distinct items, so an item with several matching
                    // rows in the year adds more than one.
                    var expiringCount = context.vw_stock_current.Where(r => r.expiry_date <= dates && r.tran_date >= fromStart && r.tran_date <= toExpiry).Count();
                    if (expiringCount > 0)
                    {
                        isExpired = true;
                        imgclose.Visibility = Visibility.Visible;
                        lblExpiry.Visibility = Visibility.Visible;
                        lblExpiryValue.Visibility = Visibility.Visible;
                        lblExpiryValue.Content = String.Format("{0} Items are about to expire", expiringCount);
                    }
                    else
                    {
                        isExpired = false;
                        lblExpiry.Visibility = Visibility.Collapsed;
                        lblExpiryValue.Visibility = Visibility.Collapsed;
                    }
                }
                // A visible lblExpiry hides both title labels; otherwise each label whose flag is
                // set is shown, giving two seconds on and two off. If expiring items were found,
                // the first tick hides the titles it just showed, and they reappear on the next
                // tick. When only isReorder is true, lblExpiry is never visible, so lblreorder is
                // shown on every tick and does not blink.
                if (lblExpiry.Visibility == Visibility.Visible)
                {
                    lblExpiry.Visibility = Visibility.Collapsed;
                    lblreorder.Visibility = Visibility.Collapsed;


                }
                else
                {
                    if (isExpired)
                    {
                        lblExpiry.Visibility = Visibility.Visible;
                    }
                    if (isReorder)
                    {
                        lblreorder.Visibility = Visibility.Visible;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure is only shown as a message. The timer keeps running, so later ticks
                // still blink whatever flags were set before the failure.
                MessageBox.Show(ex.Message);
            }

        }
        /// <summary>
        /// Returns false, after showing a message, only when the current user has menu rows for the
        /// current company and the first row named menuname has status false. A user with no rows
        /// for the company is allowed everything. Each call builds a new context, without
        /// PropGetSet.Server unlike the tick's KDEDBContext, and runs up to two queries: Count,
        /// then FirstOrDefault.
        /// </summary>
        static bool checkAccess(string menuname)
        {
            KDECSDBContext context = new KDECSDBContext();
            bool returnval = true;
            var list = context.vw_menu.Where(r => r.company_id == PropGetSet.SetCompanyId && r.login_cs_id == PropGetSet.UserId);
            if (list.Count() > 0)
            {
                // If the user has menu rows but none named menuname, FirstOrDefault returns null
                // and access is allowed by default.
                var row = list.FirstOrDefault(r => r.menu_name == menuname);
                // If several rows share the name, only the first one returned decides.
                if (row != null && row.status == false)
                {
                    MessageBox.Show("Un-Autorized Access Please contact Admin");
                    return false;
                }
            }
            return returnval;
        }
        /// <summary>
        /// Every tile handler follows the same pattern. It checks permission first, then swaps this
        /// page out of its host ContentControl for the target screen. The host is MainWindow's
        /// ContentHolder inside the grdMain Grid, whose background is set to light blue for the
        /// screen being opened.
        /// </summary>
        private void KrushiTile_MouseLeftButtonDownCustomer(object sender, MouseButtonEventArgs e)
        {
            // Customer, Supplier and Account tiles all ask for "Account Master", so a single
            // permission row governs all three.
            if (checkAccess("Account Master"))
            {
                // The Parent test comes after checkAccess, so a denied click still shows its
                // message when the page is detached. The casts below also need Parent to be a
                // ContentControl inside a Grid.
                if (this.Parent == null) return;
                var uc = new UCCustomer();
                ((this.Parent as ContentControl).Parent as Grid).Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
                (this.Parent as ContentControl).Content = uc;
            }
        }
        private void KrushiTile_MouseLeftButtonDownSupplier(object sender, MouseButtonEventArgs e)
        {
            // Uses the same permission name as the customer tile.
            if (checkAccess("Account Master"))
            {
                if (this.Parent == null) return;
                var uc = new UCSupplier();
                ((this.Parent as ContentControl).Parent as Grid).Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
                (this.Parent as ContentControl).Content = uc;
            }
        }
        private void KrushiTile_MouseLeftButtonDownItem(object sender, MouseButtonEventArgs e)
        {
            if (checkAccess("Item Master"))
            {
                if (this.Parent == null) return;
                var uc = new UCItemMaster();
                ((this.Parent as ContentControl).Parent as Grid).Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
                (this.Parent as ContentControl).Content = uc;
            }
        }
        private void KrushiTile_MouseLeftButtonDownAccount(object sender, MouseButtonEventArgs e)
        {
            if (checkAccess("Account Master"))
            {
                if (this.Parent == null) return;
                var uc = new UCAcAccountMaster();
                ((this.Parent as ContentControl).Parent as Grid).Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
                (this.Parent as ContentControl).Content = uc;
            }
        }
        private void KrushiTile_MouseLeftButtonDownBackup(object sender, MouseButtonEventArgs e)
        {
            if (checkAccess("Backup/Restore"))
            {
                if (this.Parent == null) return;
                var uc = new UCBackupRestored();
                ((this.Parent as ContentControl).Parent as Grid).Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
                (this.Parent as ContentControl).Content = uc;
            }
        }
        private void KrushiTile_MouseLeftButtonDownPurchase(object sender, MouseButtonEventArgs e)
        {
            if (checkAccess("Purchase"))
            {
                if (this.Parent == null) return;
                var uc = new UCPurchaseTran();
                ((this.Parent as ContentControl).Parent as Grid).Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
                (this.Parent as ContentControl).Content = uc;
            }
        }
        private void KrushiTile_MouseLeftButtonDownSales(object sender, MouseButtonEventArgs e)
        {
            if (checkAccess("Sales"))
            {
                if (this.Parent == null) return;
                var uc = new UCSalesTran();
                ((this.Parent as ContentControl).Parent as Grid).Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
                (this.Parent as ContentControl).Content = uc;
            }
        }
        private void KrushiTile_MouseLeftButtonDownPayment(object sender, MouseButtonEventArgs e)
        {
            if (checkAccess("Payment Voucher"))
            {
                if (this.Parent == null) return;
                var uc = new UCPaymentTran();
                ((this.Parent as ContentControl).Parent as Grid).Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
                (this.Parent as ContentControl).Content = uc;
            }

        }
        private void KrushiTile_MouseLeftButtonDownReceipt(object sender, MouseButtonEventArgs e)
        {
            if (checkAccess("Receipt Voucher"))
            {
                if (this.Parent == null) return;
                var uc = new UCReceipt();
                ((this.Parent as ContentControl).Parent as Grid).Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
                (this.Parent as ContentControl).Content = uc;
            }
        }
        private void KrushiTile_MouseLeftButtonDownBankCash(object sender, MouseButtonEventArgs e)
        {
            if (checkAccess("Bank Cash Entry"))
            {
                if (this.Parent == null) return;
                var uc = new UCBankTran();
                ((this.Parent as ContentControl).Parent as Grid).Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
                (this.Parent as ContentControl).Content = uc;
            }
        }
        private void KrushiTile_MouseLeftButtonDownBankExpense(object sender, MouseButtonEventArgs e)
        {
            // The permission checked is "Expense Master", while the screen opened is
            // UCExpenseTran.
            if (checkAccess("Expense Master"))
            {
                if (this.Parent == null) return;
                var uc = new UCExpenseTran();
                ((this.Parent as ContentControl).Parent as Grid).Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
                (this.Parent as ContentControl).Content = uc;
            }
        }
        private void KrushiTile_MouseLeftButtonDownBankDebit(object sender, MouseButtonEventArgs e)
        {
            if (checkAccess("Debit Note Entry"))
            {
                if (this.Parent == null) return;
                var uc = new UCDebitNoteTran();
                ((this.Parent as ContentControl).Parent as Grid).Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
                (this.Parent as ContentControl).Content = uc;
            }
        }
        private void KrushiTile_MouseLeftButtonDownCredit(object sender, MouseButtonEventArgs e)
        {
            if (checkAccess("Credit Note Entry"))
            {
                if (this.Parent == null) return;
                var uc = new UCCreditNoteTran();
                ((this.Parent as ContentControl).Parent as Grid).Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
                (this.Parent as ContentControl).Content = uc;
            }
        }
        private void KrushiTile_MouseLeftButtonDownpetycash(object sender, MouseButtonEventArgs e)
        {
            if (checkAccess("Petty Cash"))
            {
                if (this.Parent == null) return;
                var uc = new UCPettyCashTran();
                ((this.Parent as ContentControl).Parent as Grid).Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
                (this.Parent as ContentControl).Content = uc;
            }
        }

        private void KrushiTile_MouseLeftButtonDowntally(object sender, MouseButtonEventArgs e)
        {
            if (checkAccess("Tally Export"))
            {
                if (this.Parent == null) return;
                var uc = new UCTallyTransfer();
                ((this.Parent as ContentControl).Parent as Grid).Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
                (this.Parent as ContentControl).Content = uc;
            }
        }

        private void KrushiTile_MouseLeftButtonDownledger(object sender, MouseButtonEventArgs e)
        {
            if (checkAccess("Ledger Report"))
            {
                if (this.Parent == null) return;
                var uc = new UCLedgerReport();
                ((this.Parent as ContentControl).Parent as Grid).Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
                (this.Parent as ContentControl).Content = uc;
            }
        }

        private void KrushiTile_MouseLeftButtonDownstock(object sender, MouseButtonEventArgs e)
        {
            if (checkAccess("Stock Report"))
            {
                if (this.Parent == null) return;
                var uc = new UCStockCurrentReport();
                ((this.Parent as ContentControl).Parent as Grid).Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
                (this.Parent as ContentControl).Content = uc;
            }
        }

        private void KrushiTile_MouseLeftButtonDowngst(object sender, MouseButtonEventArgs e)
        {
            if (checkAccess("GST Reports"))
            {
                if (this.Parent == null) return;
                var uc = new UCGSTR1Report();
                ((this.Parent as ContentControl).Parent as Grid).Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
                (this.Parent as ContentControl).Content = uc;
            }
        }

        private void KrushiTile_MouseLeftButtonDownoutstanding(object sender, MouseButtonEventArgs e)
        {
            if (checkAccess("Outstanding Report"))
            {
                if (this.Parent == null) return;
                var uc = new UCOutstandingReport();
                ((this.Parent as ContentControl).Parent as Grid).Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
                (this.Parent as ContentControl).Content = uc;
            }
        }

        private void KrushiTile_MouseLeftButtonDownbalancesheet(object sender, MouseButtonEventArgs e)
        {
            if (checkAccess("Final Report"))
            {
                if (this.Parent == null) return;
                var uc = new UCBalancesheetReport();
                ((this.Parent as ContentControl).Parent as Grid).Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
                (this.Parent as ContentControl).Content = uc;
            }
        }

        /// <summary>
        /// lblExpiry can only be clicked while it is blinked on, because WPF does not route mouse
        /// input to a collapsed element.
        /// </summary>
        private void lblExpiry_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (checkAccess("Expiry/Warranty Report"))
            {
                if (this.Parent == null) return;
                var uc = new UCExpiryReport();
                ((this.Parent as ContentControl).Parent as Grid).Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
                (this.Parent as ContentControl).Content = uc;
            }
        }

        /// <summary>
        /// Like the expiry label, lblreorder takes clicks only while visible; it is visible when
        /// isReorder was set by the first tick.
        /// </summary>
        private void lblreorder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (checkAccess("Reorder Level Report"))
            {
                if (this.Parent == null) return;
                var uc = new UCReorderLevelReport();
                ((this.Parent as ContentControl).Parent as Grid).Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
                (this.Parent as ContentControl).Content = uc;
            }
        }

        private void Image_MouseDown_1(object sender, MouseButtonEventArgs e)
        {
            // Stopping the timer ends the blinking, so the labels hidden below stay hidden.
            dispatcherTimer.Stop();
            // Blocks the UI thread for 5 ms before the labels are hidden.
            System.Threading.Thread.Sleep(5);
            imgclose.Visibility = Visibility.Collapsed;

            // All four alert labels and the close image are collapsed, while isReorder and
            // isExpired keep their values.
            lblreorder.Visibility = Visibility.Collapsed;
            lblreorderValue.Visibility = Visibility.Collapsed;
            lblExpiry.Visibility = Visibility.Collapsed;
            lblExpiryValue.Visibility = Visibility.Collapsed;


        }
    }
}
