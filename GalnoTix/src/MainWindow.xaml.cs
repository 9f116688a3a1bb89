/*
 * Hosts the main shell window. Most menu and shortcut handlers build a fresh user control, place
 * it in ContentHolder and switch the grid background: black for the home page, light blue for
 * every other screen. After login, the Loaded handler starts a BackgroundWorker whose DoWork posts
 * load() back to the UI dispatcher. load() reads module selection from the server database and
 * user rights from the company database, then collapses matching menu items; completion hides the
 * loading image, and the footer gets a demo or registered prefix. Print-template handlers first
 * ask for a password through a modal popup, then read the first print_setting_tbl row and open a
 * PrintSetting dialog with the chosen .rdl path and title. The static PropGetSet values (Database,
 * Server, SetCompanyId, UserId, SerialKey, Password, Item_master_id) steer these choices, and
 * logout clears part of them before reopening the login screen.
 */
using GalnoTix.AdminSide;
using GalnoTix.model;
using GalnoTix.model_cs;
using GalnoTix.UserSide;
using GalnoTix.UserSide.UserControlReport;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace GalnoTix
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Raises the post-login work from the Loaded handler. The actual menu filtering runs on
        /// the UI thread, because it touches MenuItem objects.
        /// </summary>
        BackgroundWorker worker = new BackgroundWorker();
        /// <summary>
        /// Parameterless entry. When PropGetSet.Item_master_id is non-zero, the window opens
        /// straight onto that item's master screen; otherwise the content area stays empty. Unlike
        /// the login constructor, this one never hooks Loaded, so menu hiding and the licence
        /// footer are not applied.
        /// </summary>
        public MainWindow()
        {
            // InitializeComponent builds the elements named in the XAML, so it has to run before
            // ContentHolder or grdMain is used.
            InitializeComponent();
            // Zero means no item was requested.
            if (PropGetSet.Item_master_id != 0)
            {

                // Opens the item master already bound to the stored id. This is the only caller
                // here that passes an id; the menu item and the F3 shortcut both build the control
                // with no argument.
                UCItemMaster ucItem = new UCItemMaster(PropGetSet.Item_master_id);
                // Placing the control in ContentHolder is what shows it; whatever was there before
                // is replaced.
                ContentHolder.Content = ucItem;

            }
            // Black is the background used whenever the home page or no screen is shown. Every
            // other screen switches to the light blue (217, 237, 255).
            grdMain.Background = new SolidColorBrush(Color.FromRgb(0, 0, 0));
        }
        /// <summary>
        /// Entry used after login. The login window is passed in so it can be closed once this
        /// window is built. Because this window already exists by then, closing the login does not
        /// end the application under the default last-window shutdown rule.
        /// </summary>
        public MainWindow(Login l1)
        {
            // As in the parameterless constructor, the named elements exist only after this call,
            // so it must stay first.
            InitializeComponent();
            // Set unconditionally, so the home page and the empty Admin area both start on black.
            grdMain.Background = new SolidColorBrush(Color.FromRgb(0, 0, 0));
            // The "Admin" database gets an empty content area instead of the home page. Every
            // other database starts on UCHomePage.
            if (GalnoTix.PropGetSet.Database != "Admin")
            {
                // Message() treats a UCHomePage in ContentHolder as nothing to lose, so shortcuts
                // pressed on this start screen open without a prompt.
                UCHomePage chmpg = new UCHomePage();
                ContentHolder.Content = chmpg;
            }
            // Menu hiding waits for Loaded so that the menu items exist and are measured before
            // any of them is collapsed.
            Loaded += MainWindow_Loaded;
            // Loaded is only hooked above and fires later, once the caller shows this window, so
            // closing the login here does not cut the post-login work short.
            l1.Close();
            // Moves keyboard focus to the grid, where the shortcut keys are handled, so F1 to F10
            // can respond without a click first.
            grdMain.Focus();
        }

        /// <summary>
        /// Runs once the window is shown. It starts menu filtering and stamps the footer with the
        /// licence state.
        /// </summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Handlers are attached here rather than in the constructor. If Loaded fired a second
            // time, they would be attached again, and the IsBusy check below would not prevent
            // that.
            worker.DoWork += Worker_DoWork;
            // Both handlers have to be attached before RunWorkerAsync below. Otherwise load()
            // would never be queued and the loading image would stay visible.
            worker.RunWorkerCompleted += Worker_RunWorkerCompleted;

            // Guards against RunWorkerAsync throwing InvalidOperationException while a previous
            // run is still active.
            if (!worker.IsBusy)
                worker.RunWorkerAsync();
            #region afterLogin

            // Only an exact empty string counts as a demo install. A null SerialKey falls into the
            // registered branch.
            if (PropGetSet.SerialKey == "")
            {
                // The prefix is prepended to whatever the label already holds, so running this
                // twice would stack the prefixes.
                lblcopyright.Content = "This is a Demo Version " + lblcopyright.Content;
            }
            else
            {
                // Any non-empty key takes this branch whatever its content; the key itself is not
                // examined in this method.
                lblcopyright.Content = "This is a Registered License " + lblcopyright.Content;
            }

            #endregion
        }

        /// <summary>
        /// Hides menus from two sources: the module selection in the server database, and the
        /// per-user rights view in the company database. Matching is by the visible Header text, so
        /// renaming a header in the XAML silently stops that menu from being hidden. Any exception,
        /// including a failed connection, is shown as a message box and leaves every menu visible.
        /// </summary>
        private void load()
        {
            // One try block covers both databases. An error in the module-selection part therefore
            // also skips the rights part.
            try
            {
                #region Menu Hiding

                // Two contexts are used. KDECSDBContext holds per-company user rights;
                // KDEDBContext, opened on PropGetSet.Server, holds module selection. Neither is
                // disposed here.
                KDECSDBContext dbContext = new KDECSDBContext();
                // Built from the session's Server value, the same kind of context the
                // print-template handlers open to read print_setting_tbl.
                KDEDBContext mcontext = new KDEDBContext(PropGetSet.Server);
                // load() runs on the UI thread, so this pause of about 5 ms holds up the window
                // for that time.
                Thread.Sleep(5);
                // Module selection applies only to the direct children of the Transaction menu.
                // Nested or other top-level items with the same name are left alone.
                var list = mcontext.modules_selection;
                // Enumerating the set sends the query at this point. Every module row is then
                // tested against every Transaction child, so 10 rows and 20 children make 200
                // header comparisons.
                foreach (var item in list)
                {
                    // The cast assumes every child is a MenuItem. A Separator or other element
                    // would make the cast yield null, and Header would then throw into the catch
                    // below.
                    foreach (var itemchild in miTran.Items)
                    {
                        // String == is ordinal and case-sensitive, so a module named "Sales"
                        // matches neither a header "sales" nor "Sales ". A header that is not a
                        // string, such as a TextBlock, yields its type name from ToString and
                        // never matches.
                        if (item.name == (itemchild as MenuItem).Header.ToString())
                        {
                            // Only the value 0 hides an item. Any other value leaves it as it is;
                            // items are never made visible again here.
                            if (item.isvisible == 0)
                                (itemchild as MenuItem).Visibility = Visibility.Collapsed;
                        }
                    }
                }




                // Rights rows are filtered by both the selected company and the logged-in user. A
                // user with no rows keeps the full menu.
                var rlist = dbContext.vw_menu.Where(r => r.company_id == PropGetSet.SetCompanyId && r.login_cs_id == PropGetSet.UserId);
                // Count() and the foreach below each run the query against the database, so the
                // view is read twice.
                if (rlist.Count() > 0)
                {
                    // Each rights row is matched against top-level menus first, then against their
                    // direct children. Deeper items, such as the GST sub-reports or the
                    // field-setting entries, can be hidden only by hiding an ancestor.
                    foreach (var item in rlist)
                    {
                        // Rights rows are matched from mainMenu, not from miTran, so module
                        // selection and user rights can hide different sets of items.
                        foreach (var itemchild in mainMenu.Items)
                        {
                            // A header written with an access-key underscore keeps that underscore
                            // in its string, so a rights row has to include it to match.
                            if (item.menu_name == (itemchild as MenuItem).Header.ToString())
                            {
                                // Any status other than false, including null on a nullable
                                // column, means allowed. The break stops searching the other
                                // top-level menus for this row.
                                if (item.status != false)
                                    break;
                                (itemchild as MenuItem).Visibility = Visibility.Collapsed;
                                // After the first match, no other menu with the same header is
                                // examined for this row.
                                break;
                            }

                            // Reached only when the top-level header did not match, so a row
                            // naming a child is checked against every top-level menu's children in
                            // turn.
                            if ((itemchild as MenuItem).HasItems)
                            {
                                // Entered for every top-level menu that has children and whose own
                                // header differed from the row's menu_name.
                                foreach (var itemchildchild in (itemchild as MenuItem).Items)
                                {
                                    // Compared in the same exact, case-sensitive way as the
                                    // top-level headers.
                                    if (item.menu_name == (itemchildchild as MenuItem).Header.ToString())
                                    {
                                        // This break leaves only the child loop. The outer loop
                                        // still moves on to the next top-level menu, so an
                                        // identical child header under another menu can also be
                                        // hidden.
                                        if (item.status != false)
                                            break;
                                        (itemchildchild as MenuItem).Visibility = Visibility.Collapsed;
                                        break;
                                    }

                                }
                            }
                        }
                    }
                }

                #endregion
            }
            catch (Exception ex)
            {

                // Errors are surfaced but not rethrown. The window stays usable with whatever was
                // hidden before the failure.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Hides the loading image in the middle of the grid. DoWork only posts load() and returns,
        /// so this can run before load() has actually executed.
        /// </summary>
        void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The worker was started from the UI thread, so this event already arrives there.
            // Invoke therefore runs the lambda directly.
            this.Dispatcher.Invoke(() =>
            {
                // Collapsed removes the indicator from layout, not just from view, so it no longer
                // takes space in the grid.
                image.Visibility = Visibility.Collapsed;
            });

        }

        /// <summary>
        /// Runs on a pool thread but does no work itself. It queues load() on the UI dispatcher at
        /// Background priority, after pending input and rendering.
        /// </summary>
        void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // load() still executes on the UI thread, so the window does not respond to input
            // while its database queries run. The final null is the argument array, which means
            // load is called with no arguments.
            Dispatcher.BeginInvoke(new Action(load), DispatcherPriority.Background, null);
        }

        /// <summary>
        /// Entry that always opens the home page. The argument is not read, and Loaded is not
        /// hooked, so no menu hiding or footer text is applied.
        /// </summary>
        public MainWindow(string nameofpage)
        {
            // No Loaded hook and no database check, so the home page opens whatever
            // PropGetSet.Database holds, the Admin value included.
            InitializeComponent();
            UCHomePage chmpg = new UCHomePage();
            ContentHolder.Content = chmpg;
            // Black, like the other start paths and homepage_Click.
            grdMain.Background = new SolidColorBrush(Color.FromRgb(0, 0, 0));
        }

        /// <summary>
        /// Every menu handler below follows the same pattern: build a fresh control, switch to the
        /// light-blue background, then replace the content. The previous screen is discarded, so
        /// unsaved input on it is lost.
        /// </summary>
        private void misubCreateCompany_Click(object sender, RoutedEventArgs e)
        {
            // Nothing here keeps this control except ContentHolder, so replacing the content drops
            // the only reference this window holds to it.
            UCCompany ucGroup = new UCCompany();
            // The light blue (217, 237, 255) marks every screen except the home page, and a new
            // brush is built on each click.
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Menu-only screen. grdMain_KeyUp has no shortcut for it, so only the menu item leads
        /// here.
        /// </summary>
        private void misubUser_Click(object sender, RoutedEventArgs e)
        {
            UCUserCreation ucGroup = new UCUserCreation();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Also reached by F3 through grdMain_KeyUp. The control is built without an id, so it
        /// never opens on the item that the parameterless window constructor can show.
        /// </summary>
        private void misubItemMaster_Click(object sender, RoutedEventArgs e)
        {
            UCItemMaster ucGroup = new UCItemMaster();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// The home page uses the black background, like startup. Message() checks for this type to
        /// skip its confirmation.
        /// </summary>
        private void homepage_Click(object sender, RoutedEventArgs e)
        {
            // Must stay a UCHomePage instance, because Message() tests the content's type to
            // decide whether to skip its prompt.
            UCHomePage chmpg = new UCHomePage();
            ContentHolder.Content = chmpg;
            // Black here matches startup, so returning home restores the starting look.
            grdMain.Background = new SolidColorBrush(Color.FromRgb(0, 0, 0));
        }

        /// <summary>
        /// sender and e are ignored, as in every handler of this pattern. That is what lets the
        /// shortcut code call such handlers with nulls.
        /// </summary>
        private void misubItemMasterFieldetting_Click(object sender, RoutedEventArgs e)
        {
            IMFieldSetting ucGroup = new IMFieldSetting();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// A new control is built each time, so the screen starts from whatever its own constructor
        /// prepares rather than from earlier edits.
        /// </summary>
        private void misubStockMasterFieldetting_Click(object sender, RoutedEventArgs e)
        {
            UCSFSetting ucGroup = new UCSFSetting();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// UCCompanyForItemBrand serves several simple masters. The code string chooses which one,
        /// and the header label is set afterwards. The next eight handlers differ only in the code
        /// and the header text.
        /// </summary>
        private void misubBrandOfCompanyr_Click(object sender, RoutedEventArgs e)
        {
            // Only the constructor receives the code string. The header text is assigned
            // separately afterwards, and nothing here checks the two against each other.
            UCCompanyForItemBrand ucGroup = new UCCompanyForItemBrand("cfib");
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
            // Set after construction, so this overrides any header the control sets for itself.
            ucGroup.lblHeader.Content = "Brand Master";

        }

        /// <summary>
        /// Same control as the brand master, given another code; only the code and the header
        /// assigned after it differ.
        /// </summary>
        private void misubItemType_Click(object sender, RoutedEventArgs e)
        {
            UCCompanyForItemBrand ucGroup = new UCCompanyForItemBrand("itmt");
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
            // Assigned after the control is already in ContentHolder, so the header is written to
            // a control that is part of the window.
            ucGroup.lblHeader.Content = "Item Type Master";
        }

        /// <summary>
        /// Uses the shared control with its own code. UCCompany, opened by
        /// misubCreateCompany_Click, is a different control.
        /// </summary>
        private void misubItemOfCom_Click(object sender, RoutedEventArgs e)
        {
            UCCompanyForItemBrand ucGroup = new UCCompanyForItemBrand("ioct");
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
            ucGroup.lblHeader.Content = "Company Master";
        }

        /// <summary>
        /// Shares the control with the "Unit 2" handler below; the two differ only in the code
        /// string and the header text.
        /// </summary>
        private void misubunit1_Click(object sender, RoutedEventArgs e)
        {
            UCCompanyForItemBrand ucGroup = new UCCompanyForItemBrand("u1t");
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
            ucGroup.lblHeader.Content = "Unit Master";
        }

        /// <summary>
        /// The header set here replaces whatever the control would otherwise show for this code.
        /// </summary>
        private void misubunit2_Click(object sender, RoutedEventArgs e)
        {
            UCCompanyForItemBrand ucGroup = new UCCompanyForItemBrand("u2t");
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
            ucGroup.lblHeader.Content = "Unit 2";
        }

        /// <summary>
        /// Another code for the shared control; the header is the only text this handler sets on
        /// it.
        /// </summary>
        private void misubAssetTypeMaster_Click(object sender, RoutedEventArgs e)
        {
            UCCompanyForItemBrand ucGroup = new UCCompanyForItemBrand("atm");
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
            ucGroup.lblHeader.Content = "Asset Type Master";
        }

        /// <summary>
        /// Same pattern: construct with the code, show, then set the header.
        /// </summary>
        private void misubAreaMaster_Click(object sender, RoutedEventArgs e)
        {
            UCCompanyForItemBrand ucGroup = new UCCompanyForItemBrand("am");
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
            ucGroup.lblHeader.Content = "Area / Branch Master";
        }

        /// <summary>
        /// The control instance is new per click, so switching between these masters never reuses
        /// one with an earlier code.
        /// </summary>
        private void misubGodownMaster_Click(object sender, RoutedEventArgs e)
        {
            UCCompanyForItemBrand ucGroup = new UCCompanyForItemBrand("gm");
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
            ucGroup.lblHeader.Content = "Godown Master";
        }

        /// <summary>
        /// Last of the shared-control masters; like the rest, it has no keyboard shortcut.
        /// </summary>
        private void misubPlaceMaster_Click(object sender, RoutedEventArgs e)
        {
            UCCompanyForItemBrand ucGroup = new UCCompanyForItemBrand("place");
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
            ucGroup.lblHeader.Content = "Location Master";
        }

        /// <summary>
        /// Clears the session values before reopening the login screen, so the next login starts
        /// without the old company, server or user.
        /// </summary>
        private void miLogout_Click(object sender, RoutedEventArgs e)
        {

            // Answering No leaves the session values, the pdf folder and this window exactly as
            // they are.
            if (MessageBox.Show("Are you sure you want to logout the application?", "Warning", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                // Only these five session values are reset here. SetCompanyId, SerialKey, Password
                // and Item_master_id keep their current values into the next login.
                PropGetSet.CompanyName = "";
                PropGetSet.Database = "";
                // With Server cleared, any KDEDBContext built from it afterwards receives an empty
                // value until Server is set again.
                PropGetSet.Server = "";
                // Zero stands for no user, matching the zero check used elsewhere for
                // Item_master_id.
                PropGetSet.UserId = 0;
                PropGetSet.UserName = "";
                try
                {
                    // The path is relative to the current directory. The recursive delete removes
                    // generated PDFs; a missing folder or a locked file throws, and that is
                    // ignored so logout still completes.
                    DirectoryInfo dir = new DirectoryInfo("pdf\\");
                    // true deletes the folder together with all its files and subfolders; without
                    // it, a non-empty folder would make Delete throw.
                    dir.Delete(true);
                }
                catch (Exception)
                {
                }
                // The login window is shown before this one closes, so the application is not left
                // without an open window and does not shut down.
                Login l = new Login();
                l.Show();
                this.Close();
            }
        }

        /// <summary>
        /// Also reached by F2 through grdMain_KeyUp, after Message() confirms leaving the current
        /// screen.
        /// </summary>
        private void misubSupplierMaser_Click(object sender, RoutedEventArgs e)
        {
            UCSupplier ucGroup = new UCSupplier();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Created per click and held only by ContentHolder, so leaving this screen discards it.
        /// </summary>
        private void misubSupplierMasterFieldetting_Click(object sender, RoutedEventArgs e)
        {
            UCSupplierFSetting ucGroup = new UCSupplierFSetting();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Paired with misubCustomerMaser_Click below. The customer master itself, not this screen,
        /// is the F1 target.
        /// </summary>
        private void misubCustomerMasterFieldetting_Click(object sender, RoutedEventArgs e)
        {
            UCCustomerFSetting ucGroup = new UCCustomerFSetting();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Also reached by F1 through grdMain_KeyUp, which calls it with null sender and args.
        /// </summary>
        private void misubCustomerMaser_Click(object sender, RoutedEventArgs e)
        {
            UCCustomer ucGroup = new UCCustomer();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Paired with misubBankMaser_Click below; neither of them has a shortcut.
        /// </summary>
        private void misubBankMasterFieldetting_Click(object sender, RoutedEventArgs e)
        {
            UCBankFSetting ucGroup = new UCBankFSetting();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Opens without a prompt when chosen from the menu. Only the keyboard shortcuts go through
        /// Message().
        /// </summary>
        private void misubBankMaser_Click(object sender, RoutedEventArgs e)
        {
            UCBankMaster ucGroup = new UCBankMaster();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Menu-only, like the other field-setting screens.
        /// </summary>
        private void misubBankLoanMasterFieldetting_Click(object sender, RoutedEventArgs e)
        {
            UCBankLoanFSetting ucGroup = new UCBankLoanFSetting();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Built fresh per click, so no loan is carried over from an earlier visit to this screen.
        /// </summary>
        private void misubBankLoanMaser_Click(object sender, RoutedEventArgs e)
        {
            UCBankLoanMaster ucGroup = new UCBankLoanMaster();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Paired with misubAccountMaser_Click below; neither has a shortcut.
        /// </summary>
        private void misubAcAccountMasterFormSetting_Click(object sender, RoutedEventArgs e)
        {
            UCAcAccountFSetting ucGroup = new UCAcAccountFSetting();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Nothing here passes data to the control; it starts from its own constructor.
        /// </summary>
        private void misubAccountMaser_Click(object sender, RoutedEventArgs e)
        {
            UCAcAccountMaster ucGroup = new UCAcAccountMaster();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Menu-only screen.
        /// </summary>
        private void misubEmployeeMasterFieldetting_Click(object sender, RoutedEventArgs e)
        {
            UCEmployeeFSetting ucGroup = new UCEmployeeFSetting();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Menu-only screen, paired with misubAssetMaster_Click further down.
        /// </summary>
        private void misubAssetMasterFieldetting_Click(object sender, RoutedEventArgs e)
        {
            UCAssetMasterFSetting ucGroup = new UCAssetMasterFSetting();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Paired with misubUnsecuredLoan_Click further down.
        /// </summary>
        private void misubUnsecuredLoanMasterFieldetting_Click(object sender, RoutedEventArgs e)
        {
            UCUnsecuredLoanFSetting ucGroup = new UCUnsecuredLoanFSetting();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Employee screen; no keyboard shortcut leads here.
        /// </summary>
        private void misubEmployeeMaser_Click(object sender, RoutedEventArgs e)
        {
            UCEmployee ucGroup = new UCEmployee();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// This settings screen opens directly. The purchase print template, by contrast, goes
        /// through the password popup in mipurchaseSetting_Click.
        /// </summary>
        private void misubPurchaseFieldetting_Click(object sender, RoutedEventArgs e)
        {
            UCPurchase_Tran_FSetting ucGroup = new UCPurchase_Tran_FSetting();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Also reached by F9 without Alt. The related print template is chosen in
        /// mipurchaseSetting_Click, not here.
        /// </summary>
        private void miPurchase_Click(object sender, RoutedEventArgs e)
        {
            UCPurchaseTran ucGroup = new UCPurchaseTran();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Menu-only; its print template comes from mipurchaseOrderSetting_Click.
        /// </summary>
        private void miPO_Click(object sender, RoutedEventArgs e)
        {
            UCPOTran ucGroup = new UCPOTran();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Menu-only settings screen.
        /// </summary>
        private void misubPOFieldetting_Click(object sender, RoutedEventArgs e)
        {
            UCPO_Tran_FSetting ucGroup = new UCPO_Tran_FSetting();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Menu-only; its print template comes from mipurchaseQCSetting_Click.
        /// </summary>
        private void miQC_Click(object sender, RoutedEventArgs e)
        {
            UCQCTran ucGroup = new UCQCTran();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void misubQCFieldetting_Click(object sender, RoutedEventArgs e)
        {
            UCQC_Tran_FSetting ucGroup = new UCQC_Tran_FSetting();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Menu-only settings screen for the screen opened by miDC_Click.
        /// </summary>
        private void misubDCFieldetting_Click(object sender, RoutedEventArgs e)
        {
            UCDC_Tran_FSetting ucGroup = new UCDC_Tran_FSetting();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Menu-only; its print template comes from mipurchaseDcSetting_Click.
        /// </summary>
        private void miDC_Click(object sender, RoutedEventArgs e)
        {
            UCDCTran ucGroup = new UCDCTran();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Menu-only; its print template comes from mipurchasereturnSetting_Click.
        /// </summary>
        private void miPR_Click(object sender, RoutedEventArgs e)
        {
            UCPRTran ucGroup = new UCPRTran();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void misubPRFieldetting_Click(object sender, RoutedEventArgs e)
        {
            UCPR_Tran_FSetting ucGroup = new UCPR_Tran_FSetting();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// F8 without Alt lands here. With Alt held, F8 goes to the credit-note handler instead.
        /// </summary>
        private void miSales_Click(object sender, RoutedEventArgs e)
        {
            UCSalesTran ucGroup = new UCSalesTran();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Settings screen that opens directly, with no password popup.
        /// </summary>
        private void misubSalesFieldetting_Click(object sender, RoutedEventArgs e)
        {
            UCSales_Tran_FSetting ucGroup = new UCSales_Tran_FSetting();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Menu-only; its print template comes from miSalesOrderSetting_Click.
        /// </summary>
        private void miSO_Click(object sender, RoutedEventArgs e)
        {
            UCSOTran ucGroup = new UCSOTran();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void misubSOFieldetting_Click(object sender, RoutedEventArgs e)
        {
            UCSO_Tran_Fsetting ucGroup = new UCSO_Tran_Fsetting();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Menu-only; its print template comes from miwholeSalesQCOrderSetting_Click.
        /// </summary>
        private void miSQC_Click(object sender, RoutedEventArgs e)
        {
            UCSQCTran ucGroup = new UCSQCTran();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void misubSQCFieldetting_Click(object sender, RoutedEventArgs e)
        {
            UCSQC_Tran_FSetting ucGroup = new UCSQC_Tran_FSetting();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Menu-only; its print template comes from miwholeSalesDCOrderSetting_Click.
        /// </summary>
        private void miSDC_Click(object sender, RoutedEventArgs e)
        {
            UCSDCTran ucGroup = new UCSDCTran();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void misubSDCFieldetting_Click(object sender, RoutedEventArgs e)
        {
            UCSDC_Tran_FSetting ucGroup = new UCSDC_Tran_FSetting();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Menu-only; its print template comes from miSROrderSetting_Click.
        /// </summary>
        private void miSR_Click(object sender, RoutedEventArgs e)
        {
            UCSRTran ucGroup = new UCSRTran();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void misubSRFieldetting_Click(object sender, RoutedEventArgs e)
        {
            UCSR_Tran_FSetting ucGroup = new UCSR_Tran_FSetting();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Menu-only; its print template comes from miwholeSalesOrderSetting_Click.
        /// </summary>
        private void miwholesales_Click(object sender, RoutedEventArgs e)
        {
            UCWholeSalesTran ucGroup = new UCWholeSalesTran();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void misubWholeSalesFieldetting_Click(object sender, RoutedEventArgs e)
        {
            UCWholeSales_Tran_FSetting ucGroup = new UCWholeSales_Tran_FSetting();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// F7 shortcut target; its print template comes from micashSalesOrderSetting_Click.
        /// </summary>
        private void micashsales_Click(object sender, RoutedEventArgs e)
        {
            UCCash_SalesTran ucGroup = new UCCash_SalesTran();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void misubCashSalesFieldetting_Click(object sender, RoutedEventArgs e)
        {
            UCCash_Sales_Tran_FSetting ucGroup = new UCCash_Sales_Tran_FSetting();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Menu-only; its print template comes from miwholeSalescashOrderSetting_Click.
        /// </summary>
        private void miwcashsales_Click(object sender, RoutedEventArgs e)
        {
            UCWCash_SalesTran ucGroup = new UCWCash_SalesTran();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void misubWCashSalesFieldetting_Click(object sender, RoutedEventArgs e)
        {
            UCWCash_Sales_Tran_FSetting ucGroup = new UCWCash_Sales_Tran_FSetting();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// F6 shortcut target. Its print template, "./ReportTemplate/Receipt.rdl", is set through
        /// miReceiptSetting_Click.
        /// </summary>
        private void mireceiptvoucher_Click(object sender, RoutedEventArgs e)
        {
            UCReceipt ucGroup = new UCReceipt();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// F5 shortcut target; its template comes from miPaymentSetting_Click.
        /// </summary>
        private void mipaymentvoucher_Click(object sender, RoutedEventArgs e)
        {
            UCPaymentTran ucGroup = new UCPaymentTran();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Menu-only; its template comes from miExpenseSetting_Click.
        /// </summary>
        private void miexpensevoucher_Click(object sender, RoutedEventArgs e)
        {
            UCExpenseTran ucGroup = new UCExpenseTran();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// F4 shortcut target; its template comes from miBankCashSetting_Click.
        /// </summary>
        private void mibankvoucher_Click(object sender, RoutedEventArgs e)
        {
            UCBankTran ucGroup = new UCBankTran();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Alt+F8 target, reached through the Keyboard.IsKeyDown check in grdMain_KeyUp.
        /// </summary>
        private void micreditnotevoucher_Click(object sender, RoutedEventArgs e)
        {
            UCCreditNoteTran ucGroup = new UCCreditNoteTran();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Alt+F9 target, reached the same way as the credit note.
        /// </summary>
        private void midebitnotevoucher_Click(object sender, RoutedEventArgs e)
        {
            UCDebitNoteTran ucGroup = new UCDebitNoteTran();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Menu-only; its template comes from miitemwisedebitNoteSetting_Click.
        /// </summary>
        private void miitemwisedebitnotevoucher_Click(object sender, RoutedEventArgs e)
        {
            UCItemwise_debitnoteTran ucGroup = new UCItemwise_debitnoteTran();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Menu-only; its template comes from miitemwisecreditNoteSetting_Click.
        /// </summary>
        private void miitemwisecreditnotevoucher_Click(object sender, RoutedEventArgs e)
        {
            UCItemwise_creditnoteTran ucGroup = new UCItemwise_creditnoteTran();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// F10 shortcut target, called from grdMain_KeyUp with null arguments.
        /// </summary>
        private void miijouranalvoucher_Click(object sender, RoutedEventArgs e)
        {
            UCJournalTran ucGroup = new UCJournalTran();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Menu-only; its template comes from miUnitConvertSetting_Click.
        /// </summary>
        private void miiunitconvert_Click(object sender, RoutedEventArgs e)
        {
            UCUnitConvertTran ucGroup = new UCUnitConvertTran();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void mistocktransferconvert_Click(object sender, RoutedEventArgs e)
        {
            UCStockTransferTran ucGroup = new UCStockTransferTran();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Menu-only; its template comes from miPettyCashSetting_Click.
        /// </summary>
        private void mipettycash_Click(object sender, RoutedEventArgs e)
        {
            UCPettyCashTran ucGroup = new UCPettyCashTran();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Alt+L shortcut target.
        /// </summary>
        private void miledgerreport_Click(object sender, RoutedEventArgs e)
        {
            UCLedgerReport ucGroup = new UCLedgerReport();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void miaccountreport_Click(object sender, RoutedEventArgs e)
        {
            UCAccountReport ucGroup = new UCAccountReport();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Menu-only report screen.
        /// </summary>
        private void mistockreport_Click(object sender, RoutedEventArgs e)
        {
            UCStockDetailReport ucGroup = new UCStockDetailReport();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void misubStockDetailReportFieldetting_Click(object sender, RoutedEventArgs e)
        {
            UCStockReportDetail_FSetting ucGroup = new UCStockReportDetail_FSetting();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void mireport_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Alt+S shortcut target. When the home page is showing, the shortcut opens it without a
        /// prompt.
        /// </summary>
        private void mistockcurrentreport_Click(object sender, RoutedEventArgs e)
        {
            UCStockCurrentReport ucGroup = new UCStockCurrentReport();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }
        private void misubCurrentStockDetailReportFieldetting_Click(object sender, RoutedEventArgs e)
        {
            UCStock_Current_FSetting ucGroup = new UCStock_Current_FSetting();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Menu-only report; built new per click, so it shows no earlier results.
        /// </summary>
        private void miprofitreport_Click(object sender, RoutedEventArgs e)
        {
            UCProfitReport ucGroup = new UCProfitReport();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void misubUnitConvertFieldetting_Click(object sender, RoutedEventArgs e)
        {
            UCUnitConvert_FSetting ucGroup = new UCUnitConvert_FSetting();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void misubExpiryReportFieldetting_Click(object sender, RoutedEventArgs e)
        {
            UCExpiryReport_FSetting ucGroup = new UCExpiryReport_FSetting();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void miexpiryreport_Click(object sender, RoutedEventArgs e)
        {
            UCExpiryReport ucGroup = new UCExpiryReport();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Menu-only report, paired with the settings screen opened just below.
        /// </summary>
        private void misalesreport_Click(object sender, RoutedEventArgs e)
        {
            UCSalesReport ucGroup = new UCSalesReport();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void misubsalesReportFieldetting_Click(object sender, RoutedEventArgs e)
        {
            UCSalesReport_FSetting ucGroup = new UCSalesReport_FSetting();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Menu-only report, paired with misubpurchaseReportFieldetting_Click.
        /// </summary>
        private void mipurchasereport_Click(object sender, RoutedEventArgs e)
        {
            UCPurchaseReport ucGroup = new UCPurchaseReport();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void misubpurchaseReportFieldetting_Click(object sender, RoutedEventArgs e)
        {
            UCPurchaseSetting ucGroup = new UCPurchaseSetting();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void mipettychashreport_Click(object sender, RoutedEventArgs e)
        {
            UCPettyCashReport ucGroup = new UCPettyCashReport();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void midisposedreport_Click(object sender, RoutedEventArgs e)
        {
            UCDisposedReport ucGroup = new UCDisposedReport();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Menu-only report screen.
        /// </summary>
        private void mireconcilationreport_Click(object sender, RoutedEventArgs e)
        {
            UCBankReconcilationReport ucGroup = new UCBankReconcilationReport();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void mireorderlevelreport_Click(object sender, RoutedEventArgs e)
        {
            UCReorderLevelReport ucGroup = new UCReorderLevelReport();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void mipricelistreport_Click(object sender, RoutedEventArgs e)
        {
            UCPriceListReport ucGroup = new UCPriceListReport();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void mioutstandingreport_Click(object sender, RoutedEventArgs e)
        {
            UCOutstandingReport ucGroup = new UCOutstandingReport();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Opens directly in the content area, like the other alert settings.
        /// </summary>
        private void misubsmsalertsetting_Click(object sender, RoutedEventArgs e)
        {
            UCSMSSetting ucGroup = new UCSMSSetting();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void migstr2report_Click(object sender, RoutedEventArgs e)
        {
            UCGSTR2Report ucGroup = new UCGSTR2Report();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Salary slip screen; its print template is chosen separately in
        /// miSalarySlipSetting_Click.
        /// </summary>
        private void misalaryslip_Click(object sender, RoutedEventArgs e)
        {
            UCSalarySlip ucGroup = new UCSalarySlip();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;

        }

        private void mib2bulreport_Click(object sender, RoutedEventArgs e)
        {
            UCB2BULReport ucGroup = new UCB2BULReport();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void micdnreport_Click(object sender, RoutedEventArgs e)
        {
            UCCDN_Report ucGroup = new UCCDN_Report();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void micdnurreport_Click(object sender, RoutedEventArgs e)
        {
            UCCdnUR_Report ucGroup = new UCCdnUR_Report();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void miHSNSUMreport_Click(object sender, RoutedEventArgs e)
        {
            UCHSNSum_Report ucGroup = new UCHSNSum_Report();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void migstr1report_Click(object sender, RoutedEventArgs e)
        {
            UCGSTR1Report ucGroup = new UCGSTR1Report();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Menu-only master screen.
        /// </summary>
        private void misubAssetMaster_Click(object sender, RoutedEventArgs e)
        {
            UCAssetMaster ucGroup = new UCAssetMaster();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void misubAcGroupMaser_Click(object sender, RoutedEventArgs e)
        {
            UCGroupMaster ucGroup = new UCGroupMaster();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void misubExpense_Click(object sender, RoutedEventArgs e)
        {
            UCExpenseMaster ucGroup = new UCExpenseMaster();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void misubUnsecuredLoan_Click(object sender, RoutedEventArgs e)
        {
            UCUnsecuredLoanMaster ucGroup = new UCUnsecuredLoanMaster();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Menu-only screen.
        /// </summary>
        private void miCompanyInfo_Click(object sender, RoutedEventArgs e)
        {
            UCCompanyInfo ucGroup = new UCCompanyInfo();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void mib2clreport_Click(object sender, RoutedEventArgs e)
        {
            UCB2CL_Report ucGroup = new UCB2CL_Report();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void mib2csreport_Click(object sender, RoutedEventArgs e)
        {
            UCB2CS_Reports ucGroup = new UCB2CS_Reports();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void micdnr1report_Click(object sender, RoutedEventArgs e)
        {
            UCR1_CDN_Report ucGroup = new UCR1_CDN_Report();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void micdnurr1report_Click(object sender, RoutedEventArgs e)
        {
            UCR1_CDNUR_Reports ucGroup = new UCR1_CDNUR_Reports();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void miHSNr1report_Click(object sender, RoutedEventArgs e)
        {
            UC_R1_HSN_Report ucGroup = new UC_R1_HSN_Report();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void miOutWardreport_Click(object sender, RoutedEventArgs e)
        {
            UC_R3_Outward_Report ucGroup = new UC_R3_Outward_Report();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void miBankDaySetting_Click(object sender, RoutedEventArgs e)
        {
            UCBankDaily_Report ucGroup = new UCBankDaily_Report();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void miCashDaySetting_Click(object sender, RoutedEventArgs e)
        {
            UCDailyCash_Report ucGroup = new UCDailyCash_Report();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void miDayBookSetting_Click(object sender, RoutedEventArgs e)
        {
            UCDayBook_Report ucGroup = new UCDayBook_Report();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Last report of this group; it follows the same construct, recolour, show steps.
        /// </summary>
        private void mimonthlyreport_Click(object sender, RoutedEventArgs e)
        {
            UCMonthySalesPurchase_Report ucGroup = new UCMonthySalesPurchase_Report();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Print-template settings. A modal password popup comes first. The template path then
        /// depends on the first print_setting_tbl row: setting 1 picks the "half" layout, and
        /// anything else picks "full". For example, setting 1 gives
        /// "./ReportTemplate/Invoice_half.rdl". The handlers below repeat this pattern with other
        /// file names and titles.
        /// </summary>
        private void miSalesInvoiceSetting_Click(object sender, RoutedEventArgs e)
        {
            // The popup is shown modally, so the password test below runs only after the user has
            // closed it.
            var popup = new GalnoTix.Popup.Popupaskpassword();
            popup.ShowDialog();
            // PropGetSet.Password is compared exactly and case-sensitively with a fixed literal. A
            // null value or any other text fails, and the handler stops before the dialog or the
            // database is touched.
            if (PropGetSet.Password != "123")
            {
                MessageBox.Show("Password Doesnot Match");
                return;
            }
            // Created before the database read so the path can be assigned to it; it is shown only
            // at the end.
            GalnoTix.AdminSide.PrintSetting frmSetting = new PrintSetting();

            string printFilePath = "./ReportTemplate/Invoice_{0}.rdl";
            // A new server-database context is opened on each click, on the same PropGetSet.Server
            // value that load() uses for module selection.
            KDEDBContext dbContext = new KDEDBContext(PropGetSet.Server);
            // Reads at most one row. When the table holds several, only the first one returned
            // affects the path.
            print_setting_tbl pst = dbContext.print_setting_tbl.FirstOrDefault();

            // With no settings row, printPath is never assigned, and the dialog opens with
            // whatever PrintSetting holds by default.
            if (pst != null)
            {
                string type = "full";
                // Only the value 1 selects the half layout; 0, 2 or any other value keeps full.
                if (pst.setting == 1)
                {
                    type = "half";
                }
                // Example: setting 0 gives "./ReportTemplate/Invoice_full.rdl", because the "{0}"
                // slot is filled with the type word.
                frmSetting.printPath = string.Format(printFilePath, type);
            }

            // Assigned on both branches, so the title is set even when no settings row exists.
            frmSetting.printTitle = "Sales Invoice";
            // Modal. The main window stays blocked until the settings dialog closes.
            frmSetting.ShowDialog();

        }

        /// <summary>
        /// Unlike the print-template handlers around it, this screen opens in the content area with
        /// no password popup.
        /// </summary>
        private void misubprintsetting_Click(object sender, RoutedEventArgs e)
        {
            UCPrintSetting ucGroup = new UCPrintSetting();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void miSalesOrderSetting_Click(object sender, RoutedEventArgs e)
        {
            // Same modal password step as the sales-invoice handler.
            var popup = new GalnoTix.Popup.Popupaskpassword();
            popup.ShowDialog();
            // A failed check returns here, so neither the context nor the dialog is created.
            if (PropGetSet.Password != "123")
            {
                MessageBox.Show("Password Doesnot Match");
                return;
            }
            GalnoTix.AdminSide.PrintSetting frmSetting = new PrintSetting();

            string printFilePath = "./ReportTemplate/SalesOrder_{0}.rdl";
            KDEDBContext dbContext = new KDEDBContext(PropGetSet.Server);
            // Null for an empty table, which leaves printPath unassigned below.
            print_setting_tbl pst = dbContext.print_setting_tbl.FirstOrDefault();

            if (pst != null)
            {
                string type = "full";
                if (pst.setting == 1)
                {
                    type = "half";
                }
                // Setting 1 gives "./ReportTemplate/SalesOrder_half.rdl"; any other value gives
                // "./ReportTemplate/SalesOrder_full.rdl".
                frmSetting.printPath = string.Format(printFilePath, type);
            }

            frmSetting.printTitle = "Sales Orders";
            // Blocks the main window until the dialog closes; nothing runs after it in this
            // handler.
            frmSetting.ShowDialog();
        }

        private void micashSalesOrderSetting_Click(object sender, RoutedEventArgs e)
        {
            var popup = new GalnoTix.Popup.Popupaskpassword();
            popup.ShowDialog();
            // Checked after the popup closes; a mismatch shows a message box and returns.
            if (PropGetSet.Password != "123")
            {
                MessageBox.Show("Password Doesnot Match");
                return;
            }
            GalnoTix.AdminSide.PrintSetting frmSetting = new PrintSetting();

            string printFilePath = "./ReportTemplate/cashsalesOrder_{0}.rdl";
            KDEDBContext dbContext = new KDEDBContext(PropGetSet.Server);
            // FirstOrDefault returns null when the table is empty, which skips the path assignment
            // below.
            print_setting_tbl pst = dbContext.print_setting_tbl.FirstOrDefault();

            if (pst != null)
            {
                string type = "full";
                if (pst.setting == 1)
                {
                    type = "half";
                }
                // Setting 1 yields "./ReportTemplate/cashsalesOrder_half.rdl". The file name keeps
                // the lower-case start written in the format string.
                frmSetting.printPath = string.Format(printFilePath, type);
            }

            frmSetting.printTitle = "Cash Sales Orders";
            frmSetting.ShowDialog();
        }

        private void miwholeSalesOrderSetting_Click(object sender, RoutedEventArgs e)
        {
            var popup = new GalnoTix.Popup.Popupaskpassword();
            popup.ShowDialog();
            if (PropGetSet.Password != "123")
            {
                MessageBox.Show("Password Doesnot Match");
                return;
            }
            GalnoTix.AdminSide.PrintSetting frmSetting = new PrintSetting();

            // Differs from the other sales handlers only in its file name base.
            string printFilePath = "./ReportTemplate/wsaleOrder_{0}.rdl";
            KDEDBContext dbContext = new KDEDBContext(PropGetSet.Server);
            print_setting_tbl pst = dbContext.print_setting_tbl.FirstOrDefault();

            if (pst != null)
            {
                string type = "full";
                if (pst.setting == 1)
                {
                    type = "half";
                }
                // Example: setting 5 is not 1, so the path becomes
                // "./ReportTemplate/wsaleOrder_full.rdl".
                frmSetting.printPath = string.Format(printFilePath, type);
            }

            frmSetting.printTitle = "Whole Sales Orders";
            frmSetting.ShowDialog();
        }

        private void miwholeSalescashOrderSetting_Click(object sender, RoutedEventArgs e)
        {
            var popup = new GalnoTix.Popup.Popupaskpassword();
            popup.ShowDialog();
            if (PropGetSet.Password != "123")
            {
                MessageBox.Show("Password Doesnot Match");
                return;
            }
            GalnoTix.AdminSide.PrintSetting frmSetting = new PrintSetting();

            string printFilePath = "./ReportTemplate/wcashOrder_{0}.rdl";
            KDEDBContext dbContext = new KDEDBContext(PropGetSet.Server);
            print_setting_tbl pst = dbContext.print_setting_tbl.FirstOrDefault();

            if (pst != null)
            {
                string type = "full";
                if (pst.setting == 1)
                {
                    type = "half";
                }
                // Setting 1 gives "./ReportTemplate/wcashOrder_half.rdl"; anything else gives the
                // full file.
                frmSetting.printPath = string.Format(printFilePath, type);
            }

            // The title is independent of the template path chosen above.
            frmSetting.printTitle = "Whole Sales Cash Orders";
            frmSetting.ShowDialog();
        }

        private void miwholeSalesQCOrderSetting_Click(object sender, RoutedEventArgs e)
        {
            var popup = new GalnoTix.Popup.Popupaskpassword();
            popup.ShowDialog();
            if (PropGetSet.Password != "123")
            {
                MessageBox.Show("Password Doesnot Match");
                return;
            }
            GalnoTix.AdminSide.PrintSetting frmSetting = new PrintSetting();

            // Same two-way half or full choice, applied to its own file name base.
            string printFilePath = "./ReportTemplate/SQCOrder_{0}.rdl";
            KDEDBContext dbContext = new KDEDBContext(PropGetSet.Server);
            print_setting_tbl pst = dbContext.print_setting_tbl.FirstOrDefault();

            if (pst != null)
            {
                string type = "full";
                if (pst.setting == 1)
                {
                    type = "half";
                }
                // Setting 1 gives "./ReportTemplate/SQCOrder_half.rdl"; otherwise the name ends in
                // "_full.rdl".
                frmSetting.printPath = string.Format(printFilePath, type);
            }

            frmSetting.printTitle = "Sales QC Orders";
            frmSetting.ShowDialog();
        }

        private void miSROrderSetting_Click(object sender, RoutedEventArgs e)
        {
            var popup = new GalnoTix.Popup.Popupaskpassword();
            popup.ShowDialog();
            if (PropGetSet.Password != "123")
            {
                MessageBox.Show("Password Doesnot Match");
                return;
            }
            GalnoTix.AdminSide.PrintSetting frmSetting = new PrintSetting();

            // Again only the half and full layouts are offered.
            string printFilePath = "./ReportTemplate/SROrder_{0}.rdl";
            KDEDBContext dbContext = new KDEDBContext(PropGetSet.Server);
            print_setting_tbl pst = dbContext.print_setting_tbl.FirstOrDefault();

            if (pst != null)
            {
                string type = "full";
                if (pst.setting == 1)
                {
                    type = "half";
                }
                // Setting 1 gives "./ReportTemplate/SROrder_half.rdl"; there is no third layout
                // here.
                frmSetting.printPath = string.Format(printFilePath, type);
            }

            frmSetting.printTitle = "Sales QC Orders";
            frmSetting.ShowDialog();
        }

        /// <summary>
        /// Purchase is the only template with a third layout: setting 2 selects "receipt". Setting
        /// 1 gives "half" and anything else gives "full", so 2 gives
        /// "./ReportTemplate/purchase_receipt.rdl".
        /// </summary>
        private void mipurchaseSetting_Click(object sender, RoutedEventArgs e)
        {
            // The same password step precedes the three-way layout choice below.
            var popup = new GalnoTix.Popup.Popupaskpassword();
            popup.ShowDialog();
            if (PropGetSet.Password != "123")
            {
                MessageBox.Show("Password Doesnot Match");
                return;
            }
            GalnoTix.AdminSide.PrintSetting frmSetting = new PrintSetting();

            string printFilePath = "./ReportTemplate/purchase_{0}.rdl";
            KDEDBContext dbContext = new KDEDBContext(PropGetSet.Server);
            print_setting_tbl pst = dbContext.print_setting_tbl.FirstOrDefault();

            if (pst != null)
            {
                // Starts as full, so any setting other than 1 or 2 keeps full.
                string type = "full";
                if (pst.setting == 1)
                {
                    type = "half";
                }
                // A separate if rather than else-if. A value cannot equal both 1 and 2, so the
                // result is the same either way.
                if (pst.setting == 2)
                {
                    type = "receipt";
                }
                // Setting 1 gives "./ReportTemplate/purchase_half.rdl"; setting 7 gives
                // "./ReportTemplate/purchase_full.rdl".
                frmSetting.printPath = string.Format(printFilePath, type);
            }

            // The title string ends with a space and is passed to the dialog exactly as written.
            frmSetting.printTitle = "Purchase ";
            frmSetting.ShowDialog();

        }

        private void mipurchaseOrderSetting_Click(object sender, RoutedEventArgs e)
        {
            var popup = new GalnoTix.Popup.Popupaskpassword();
            popup.ShowDialog();
            if (PropGetSet.Password != "123")
            {
                MessageBox.Show("Password Doesnot Match");
                return;
            }
            GalnoTix.AdminSide.PrintSetting frmSetting = new PrintSetting();

            // Unlike purchase, this template has only half and full, so setting 2 gives
            // "./ReportTemplate/PurchaseOrder_full.rdl".
            string printFilePath = "./ReportTemplate/PurchaseOrder_{0}.rdl";
            KDEDBContext dbContext = new KDEDBContext(PropGetSet.Server);
            print_setting_tbl pst = dbContext.print_setting_tbl.FirstOrDefault();

            if (pst != null)
            {
                string type = "full";
                if (pst.setting == 1)
                {
                    type = "half";
                }
                frmSetting.printPath = string.Format(printFilePath, type);
            }

            // The title is set whether or not a settings row was found.
            frmSetting.printTitle = "Purchase Orders";
            frmSetting.ShowDialog();

        }

        private void mipurchaseQCSetting_Click(object sender, RoutedEventArgs e)
        {
            var popup = new GalnoTix.Popup.Popupaskpassword();
            popup.ShowDialog();
            if (PropGetSet.Password != "123")
            {
                MessageBox.Show("Password Doesnot Match");
                return;
            }
            GalnoTix.AdminSide.PrintSetting frmSetting = new PrintSetting();

            // A separate base from the sales-side "SQCOrder" template.
            string printFilePath = "./ReportTemplate/QCOrder_{0}.rdl";
            KDEDBContext dbContext = new KDEDBContext(PropGetSet.Server);
            print_setting_tbl pst = dbContext.print_setting_tbl.FirstOrDefault();

            if (pst != null)
            {
                string type = "full";
                if (pst.setting == 1)
                {
                    type = "half";
                }
                // Setting 1 gives "./ReportTemplate/QCOrder_half.rdl".
                frmSetting.printPath = string.Format(printFilePath, type);
            }

            frmSetting.printTitle = "Purchase QC Orders";
            frmSetting.ShowDialog();

        }

        private void mipurchasereturnSetting_Click(object sender, RoutedEventArgs e)
        {
            var popup = new GalnoTix.Popup.Popupaskpassword();
            popup.ShowDialog();
            if (PropGetSet.Password != "123")
            {
                MessageBox.Show("Password Doesnot Match");
                return;
            }
            GalnoTix.AdminSide.PrintSetting frmSetting = new PrintSetting();

            // Same two-way choice on its own file name base.
            string printFilePath = "./ReportTemplate/PROrder_{0}.rdl";
            KDEDBContext dbContext = new KDEDBContext(PropGetSet.Server);
            print_setting_tbl pst = dbContext.print_setting_tbl.FirstOrDefault();

            if (pst != null)
            {
                string type = "full";
                if (pst.setting == 1)
                {
                    type = "half";
                }
                // Setting 1 gives "./ReportTemplate/PROrder_half.rdl"; anything else gives the
                // full file.
                frmSetting.printPath = string.Format(printFilePath, type);
            }

            frmSetting.printTitle = "Purchase Return Orders";
            frmSetting.ShowDialog();

        }

        private void mipurchaseDcSetting_Click(object sender, RoutedEventArgs e)
        {
            var popup = new GalnoTix.Popup.Popupaskpassword();
            popup.ShowDialog();
            if (PropGetSet.Password != "123")
            {
                MessageBox.Show("Password Doesnot Match");
                return;
            }
            GalnoTix.AdminSide.PrintSetting frmSetting = new PrintSetting();

            // The base starts in lower case, and the type word is appended after "purchaseDC_".
            string printFilePath = "./ReportTemplate/purchaseDC_{0}.rdl";
            KDEDBContext dbContext = new KDEDBContext(PropGetSet.Server);
            print_setting_tbl pst = dbContext.print_setting_tbl.FirstOrDefault();

            if (pst != null)
            {
                string type = "full";
                if (pst.setting == 1)
                {
                    type = "half";
                }
                // Setting 1 gives "./ReportTemplate/purchaseDC_half.rdl"; setting 0 gives
                // "./ReportTemplate/purchaseDC_full.rdl".
                frmSetting.printPath = string.Format(printFilePath, type);
            }

            // The title text is passed through unchanged.
            frmSetting.printTitle = "Purchase Delivary Challan";
            frmSetting.ShowDialog();
        }

        private void miwholeSalesDCOrderSetting_Click(object sender, RoutedEventArgs e)
        {
            var popup = new GalnoTix.Popup.Popupaskpassword();
            popup.ShowDialog();
            if (PropGetSet.Password != "123")
            {
                MessageBox.Show("Password Doesnot Match");
                return;
            }
            GalnoTix.AdminSide.PrintSetting frmSetting = new PrintSetting();

            // Same two-way choice on its own file name base.
            string printFilePath = "./ReportTemplate/SalesDC_{0}.rdl";
            KDEDBContext dbContext = new KDEDBContext(PropGetSet.Server);
            print_setting_tbl pst = dbContext.print_setting_tbl.FirstOrDefault();

            if (pst != null)
            {
                string type = "full";
                if (pst.setting == 1)
                {
                    type = "half";
                }
                // Setting 1 gives "./ReportTemplate/SalesDC_half.rdl"; any other value gives the
                // full file.
                frmSetting.printPath = string.Format(printFilePath, type);
            }

            frmSetting.printTitle = "Sales Delivary Challan";
            frmSetting.ShowDialog();
        }

        private void miReceiptSetting_Click(object sender, RoutedEventArgs e)
        {
            // From here on, most template handlers use a single fixed file with no layout choice.
            var popup = new GalnoTix.Popup.Popupaskpassword();
            popup.ShowDialog();
            if (PropGetSet.Password != "123")
            {
                MessageBox.Show("Password Doesnot Match");
                return;
            }
            GalnoTix.AdminSide.PrintSetting frmSetting = new PrintSetting();

            // These templates have no "{0}" slot. string.Format returns the path unchanged, and
            // the settings row only decides whether printPath is assigned at all.
            string printFilePath = "./ReportTemplate/Receipt.rdl";
            KDEDBContext dbContext = new KDEDBContext(PropGetSet.Server);
            // The row's setting value is never read here; only whether a row exists matters.
            print_setting_tbl pst = dbContext.print_setting_tbl.FirstOrDefault();

            if (pst != null)
            {
                // With any row present, printPath becomes "./ReportTemplate/Receipt.rdl".
                frmSetting.printPath = string.Format(printFilePath);
            }

            frmSetting.printTitle = "Receipt";
            frmSetting.ShowDialog();
        }

        private void miPaymentSetting_Click(object sender, RoutedEventArgs e)
        {
            // Same password step; a mismatch returns before any database access.
            var popup = new GalnoTix.Popup.Popupaskpassword();
            popup.ShowDialog();
            if (PropGetSet.Password != "123")
            {
                MessageBox.Show("Password Doesnot Match");
                return;
            }
            GalnoTix.AdminSide.PrintSetting frmSetting = new PrintSetting();

            string printFilePath = "./ReportTemplate/Payment.rdl";
            KDEDBContext dbContext = new KDEDBContext(PropGetSet.Server);
            print_setting_tbl pst = dbContext.print_setting_tbl.FirstOrDefault();

            if (pst != null)
            {
                // With any row present, printPath is "./ReportTemplate/Payment.rdl"; with an empty
                // table it stays unassigned.
                frmSetting.printPath = string.Format(printFilePath);
            }

            frmSetting.printTitle = "Payment";
            frmSetting.ShowDialog();
        }

        private void miExpenseSetting_Click(object sender, RoutedEventArgs e)
        {
            // Same single-file pattern as receipt and payment.
            var popup = new GalnoTix.Popup.Popupaskpassword();
            popup.ShowDialog();
            if (PropGetSet.Password != "123")
            {
                MessageBox.Show("Password Doesnot Match");
                return;
            }
            GalnoTix.AdminSide.PrintSetting frmSetting = new PrintSetting();

            string printFilePath = "./ReportTemplate/Expense.rdl";
            KDEDBContext dbContext = new KDEDBContext(PropGetSet.Server);
            print_setting_tbl pst = dbContext.print_setting_tbl.FirstOrDefault();

            if (pst != null)
            {
                // printPath is "./ReportTemplate/Expense.rdl" whenever a settings row exists,
                // whatever its setting value.
                frmSetting.printPath = string.Format(printFilePath);
            }

            frmSetting.printTitle = "Expense";
            frmSetting.ShowDialog();
        }

        private void miBankCashSetting_Click(object sender, RoutedEventArgs e)
        {
            // Same single-file pattern.
            var popup = new GalnoTix.Popup.Popupaskpassword();
            popup.ShowDialog();
            if (PropGetSet.Password != "123")
            {
                MessageBox.Show("Password Doesnot Match");
                return;
            }
            GalnoTix.AdminSide.PrintSetting frmSetting = new PrintSetting();

            string printFilePath = "./ReportTemplate/BankCash.rdl";
            KDEDBContext dbContext = new KDEDBContext(PropGetSet.Server);
            print_setting_tbl pst = dbContext.print_setting_tbl.FirstOrDefault();

            if (pst != null)
            {
                // printPath is "./ReportTemplate/BankCash.rdl" whenever a settings row exists.
                frmSetting.printPath = string.Format(printFilePath);
            }

            frmSetting.printTitle = "BankCash Entry";
            frmSetting.ShowDialog();
        }

        private void miCreditNoteSetting_Click(object sender, RoutedEventArgs e)
        {
            // Same single-file pattern.
            var popup = new GalnoTix.Popup.Popupaskpassword();
            popup.ShowDialog();
            if (PropGetSet.Password != "123")
            {
                MessageBox.Show("Password Doesnot Match");
                return;
            }
            GalnoTix.AdminSide.PrintSetting frmSetting = new PrintSetting();

            string printFilePath = "./ReportTemplate/CreditNote.rdl";
            KDEDBContext dbContext = new KDEDBContext(PropGetSet.Server);
            print_setting_tbl pst = dbContext.print_setting_tbl.FirstOrDefault();

            if (pst != null)
            {
                // printPath is "./ReportTemplate/CreditNote.rdl" whenever a settings row exists.
                frmSetting.printPath = string.Format(printFilePath);
            }

            frmSetting.printTitle = "Credit Note Entry";
            frmSetting.ShowDialog();
        }

        private void midebitNoteSetting_Click(object sender, RoutedEventArgs e)
        {
            // Same single-file pattern.
            var popup = new GalnoTix.Popup.Popupaskpassword();
            popup.ShowDialog();
            if (PropGetSet.Password != "123")
            {
                MessageBox.Show("Password Doesnot Match");
                return;
            }
            GalnoTix.AdminSide.PrintSetting frmSetting = new PrintSetting();

            string printFilePath = "./ReportTemplate/DebitNote.rdl";
            KDEDBContext dbContext = new KDEDBContext(PropGetSet.Server);
            print_setting_tbl pst = dbContext.print_setting_tbl.FirstOrDefault();

            if (pst != null)
            {
                // printPath is "./ReportTemplate/DebitNote.rdl" whenever a settings row exists.
                frmSetting.printPath = string.Format(printFilePath);
            }

            frmSetting.printTitle = "Debit Note Entry";
            frmSetting.ShowDialog();
        }

        private void miitemwisedebitNoteSetting_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the plain debit note above, this template has a "{0}" slot and so a half or
            // full layout.
            var popup = new GalnoTix.Popup.Popupaskpassword();
            popup.ShowDialog();
            if (PropGetSet.Password != "123")
            {
                MessageBox.Show("Password Doesnot Match");
                return;
            }
            GalnoTix.AdminSide.PrintSetting frmSetting = new PrintSetting();

            // The setting value selects the file name here.
            string printFilePath = "./ReportTemplate/ItemWiseDebitNote_{0}.rdl";
            KDEDBContext dbContext = new KDEDBContext(PropGetSet.Server);
            print_setting_tbl pst = dbContext.print_setting_tbl.FirstOrDefault();

            if (pst != null)
            {
                string type = "full";
                if (pst.setting == 1)
                {
                    type = "half";
                }
                // Setting 1 gives "./ReportTemplate/ItemWiseDebitNote_half.rdl"; anything else
                // gives the full file.
                frmSetting.printPath = string.Format(printFilePath, type);
            }

            frmSetting.printTitle = "Itemwise Debit Note";
            frmSetting.ShowDialog();
        }

        private void miitemwisecreditNoteSetting_Click(object sender, RoutedEventArgs e)
        {
            // Two-way layout choice, like its debit-note counterpart.
            var popup = new GalnoTix.Popup.Popupaskpassword();
            popup.ShowDialog();
            if (PropGetSet.Password != "123")
            {
                MessageBox.Show("Password Doesnot Match");
                return;
            }
            GalnoTix.AdminSide.PrintSetting frmSetting = new PrintSetting();

            string printFilePath = "./ReportTemplate/ItemWiseCreditNote_{0}.rdl";
            KDEDBContext dbContext = new KDEDBContext(PropGetSet.Server);
            print_setting_tbl pst = dbContext.print_setting_tbl.FirstOrDefault();

            if (pst != null)
            {
                string type = "full";
                if (pst.setting == 1)
                {
                    type = "half";
                }
                // Setting 1 gives "./ReportTemplate/ItemWiseCreditNote_half.rdl"; other values
                // give "_full.rdl".
                frmSetting.printPath = string.Format(printFilePath, type);
            }

            frmSetting.printTitle = "Itemwise Credit Note";
            frmSetting.ShowDialog();
        }

        private void miJournalSetting_Click(object sender, RoutedEventArgs e)
        {
            // Single fixed file again.
            var popup = new GalnoTix.Popup.Popupaskpassword();
            popup.ShowDialog();
            if (PropGetSet.Password != "123")
            {
                MessageBox.Show("Password Doesnot Match");
                return;
            }
            GalnoTix.AdminSide.PrintSetting frmSetting = new PrintSetting();

            string printFilePath = "./ReportTemplate/JournalEntry.rdl";
            KDEDBContext dbContext = new KDEDBContext(PropGetSet.Server);
            print_setting_tbl pst = dbContext.print_setting_tbl.FirstOrDefault();

            if (pst != null)
            {
                // printPath is "./ReportTemplate/JournalEntry.rdl" whenever a settings row exists.
                frmSetting.printPath = string.Format(printFilePath);
            }

            frmSetting.printTitle = "Journal Entry";
            frmSetting.ShowDialog();
        }

        /// <summary>
        /// Opens in the content area with no password step, unlike the template handlers around it.
        /// </summary>
        private void misubyearclosed_Click(object sender, RoutedEventArgs e)
        {
            UCYearClosed ucGroup = new UCYearClosed();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void miSalarySlipSetting_Click(object sender, RoutedEventArgs e)
        {
            // Single fixed file, behind the same password step.
            var popup = new GalnoTix.Popup.Popupaskpassword();
            popup.ShowDialog();
            if (PropGetSet.Password != "123")
            {
                MessageBox.Show("Password Doesnot Match");
                return;
            }
            GalnoTix.AdminSide.PrintSetting frmSetting = new PrintSetting();

            string printFilePath = "./ReportTemplate/SalarySlip.rdl";
            KDEDBContext dbContext = new KDEDBContext(PropGetSet.Server);
            print_setting_tbl pst = dbContext.print_setting_tbl.FirstOrDefault();

            if (pst != null)
            {
                // printPath is "./ReportTemplate/SalarySlip.rdl" whenever a settings row exists.
                frmSetting.printPath = string.Format(printFilePath);
            }

            frmSetting.printTitle = "Salary Slip";
            frmSetting.ShowDialog();
        }

        private void miPettyCashSetting_Click(object sender, RoutedEventArgs e)
        {
            // Single fixed file, behind the same password step.
            var popup = new GalnoTix.Popup.Popupaskpassword();
            popup.ShowDialog();
            if (PropGetSet.Password != "123")
            {
                MessageBox.Show("Password Doesnot Match");
                return;
            }
            GalnoTix.AdminSide.PrintSetting frmSetting = new PrintSetting();

            string printFilePath = "./ReportTemplate/PettyCash.rdl";
            KDEDBContext dbContext = new KDEDBContext(PropGetSet.Server);
            print_setting_tbl pst = dbContext.print_setting_tbl.FirstOrDefault();

            if (pst != null)
            {
                // printPath is "./ReportTemplate/PettyCash.rdl" whenever a settings row exists.
                frmSetting.printPath = string.Format(printFilePath);
            }

            frmSetting.printTitle = "Petty Cash";
            frmSetting.ShowDialog();
        }

        private void miUnitConvertSetting_Click(object sender, RoutedEventArgs e)
        {
            // Single fixed file, behind the same password step.
            var popup = new GalnoTix.Popup.Popupaskpassword();
            popup.ShowDialog();
            if (PropGetSet.Password != "123")
            {
                MessageBox.Show("Password Doesnot Match");
                return;
            }
            GalnoTix.AdminSide.PrintSetting frmSetting = new PrintSetting();

            string printFilePath = "./ReportTemplate/UnitConvert.rdl";
            KDEDBContext dbContext = new KDEDBContext(PropGetSet.Server);
            print_setting_tbl pst = dbContext.print_setting_tbl.FirstOrDefault();

            if (pst != null)
            {
                // printPath is "./ReportTemplate/UnitConvert.rdl" whenever a settings row exists.
                frmSetting.printPath = string.Format(printFilePath);
            }

            frmSetting.printTitle = "Unit Convert";
            frmSetting.ShowDialog();
        }

        /// <summary>
        /// Menu-only report screen.
        /// </summary>
        private void miOpeningreport_Click(object sender, RoutedEventArgs e)
        {
            UCOpeningStockReport ucGroup = new UCOpeningStockReport();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Menu-only report screen.
        /// </summary>
        private void miTrialBalance_Click(object sender, RoutedEventArgs e)
        {
            UCTrailBalanceReport ucGroup = new UCTrailBalanceReport();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void miPL_Click(object sender, RoutedEventArgs e)
        {
            UCProfitAndLossReport ucGroup = new UCProfitAndLossReport();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void miBalance_Click(object sender, RoutedEventArgs e)
        {
            UCBalancesheetReport ucGroup = new UCBalancesheetReport();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Opens directly in the content area, with no password step.
        /// </summary>
        private void miTallyTransfer_Click(object sender, RoutedEventArgs e)
        {
            UCTallyTransfer ucGroup = new UCTallyTransfer();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void misubemailalertsetting_Click(object sender, RoutedEventArgs e)
        {
            UCEmailSetting ucGroup = new UCEmailSetting();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void misubVoucherMaser_Click(object sender, RoutedEventArgs e)
        {
            UCVoucherType ucGroup = new UCVoucherType();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Settings screen that opens directly, with no password popup.
        /// </summary>
        private void miincludetax_Click(object sender, RoutedEventArgs e)
        {
            UCInclude_Tax_Setting ucGroup = new UCInclude_Tax_Setting();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void miworkingyear_Click(object sender, RoutedEventArgs e)
        {
            UCWorkingYear ucGroup = new UCWorkingYear();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Menu-only screen, built new on each click.
        /// </summary>
        private void mibackreSetting_Click(object sender, RoutedEventArgs e)
        {
            UCBackupRestored ucGroup = new UCBackupRestored();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void migstsetting_Click(object sender, RoutedEventArgs e)
        {
            UCGSTSetting ucGroup = new UCGSTSetting();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// load() reads modules_selection only from the Loaded path, so changes made on this screen
        /// do not re-hide menus in this window.
        /// </summary>
        private void misubmodulesetting_Click(object sender, RoutedEventArgs e)
        {
            UCModuleSelection ucGroup = new UCModuleSelection();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// The same applies to vw_menu rights: menus are filtered once after login, not when this
        /// screen is opened or left.
        /// </summary>
        private void misubUserrights_Click(object sender, RoutedEventArgs e)
        {
            UCUserRights ucGroup = new UCUserRights();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Wired to PreviewKeyDown on the grid, so it sees keys before the hosted screen does. F1
        /// to F10 open common screens, and Alt combinations open notes and reports. Each shortcut
        /// asks for confirmation unless the home page is showing.
        /// </summary>
        private void grdMain_KeyUp(object sender, KeyEventArgs e)
        {
            // Message() is evaluated only when the key matches, because && short-circuits. A
            // single key press therefore raises at most one prompt per matching branch.
            if (Key.F1 == e.Key && Message())
            {
                // Handlers are called with null sender and args, so they must not read either
                // parameter.
                misubCustomerMaser_Click(null, null);
            }
            // F2 to F9 follow the F1 pattern. With Alt held, e.Key becomes Key.System, so Alt+F2
            // does not reach this branch.
            if (Key.F2 == e.Key && Message())
            {
                // Called with null sender and args, which the supplier handler never reads.
                misubSupplierMaser_Click(null, null);
            }
            if (Key.F3 == e.Key && Message())
            {
                // F3 always opens an empty item master, never one bound to Item_master_id.
                misubItemMaster_Click(null, null);
            }
            if (Key.F4 == e.Key && Message())
            {
                // F4 opens the bank voucher after Message() agrees.
                mibankvoucher_Click(null, null);
            }
            if (Key.F5 == e.Key && Message())
            {
                // F5 opens the payment voucher after Message() agrees.
                mipaymentvoucher_Click(null, null);
            }
            if (Key.F6 == e.Key && Message())
            {
                // F6 opens the receipt voucher after Message() agrees.
                mireceiptvoucher_Click(null, null);
            }
            if (Key.F7 == e.Key && Message())
            {
                // F7 opens cash sales after Message() agrees.
                micashsales_Click(null, null);
            }
            if (Key.F8 == e.Key && Message())
            {
                // Plain F8 opens sales; with Alt held, the same key goes to the credit-note branch
                // further down.
                miSales_Click(null, null);
            }
            if (Key.F9 == e.Key && Message())
            {
                // Plain F9 opens purchase; Alt+F9 is handled below as debit note.
                miPurchase_Click(null, null);
            }
            // WPF reports F10 as Key.System, the key itself in e.SystemKey (with Alt held too).
            if (Key.F10 == e.SystemKey && Keyboard.Modifiers != ModifierKeys.Alt && Message())
            {
                // Only Alt alone is excluded. Alt+Shift+F10 gives a modifier set that differs from
                // Alt, so it passes the test and also opens the journal.
                miijouranalvoucher_Click(null, null);
            }
            // With Alt held, WPF reports the key as Key.System instead of the real key, so e.Key
            // cannot be compared here. Keyboard.IsKeyDown checks the physical key instead. The
            // comparison uses equality, so Alt combined with any other modifier does not match.
            if (Keyboard.Modifiers == ModifierKeys.Alt)
            {
                // IsKeyDown reports the key's state at this event, not the key that raised it.
                // With Alt held, any key event while F8 is still down opens the credit note.
                if (Keyboard.IsKeyDown(Key.F8) && Message())
                {
                    // Called with null arguments, like every shortcut target.
                    micreditnotevoucher_Click(null, null);
                }
                // With Alt, F8 and F9 all held, both tests can pass. That raises two prompts, and
                // the debit note is left showing if both are accepted.
                if (Keyboard.IsKeyDown(Key.F9) && Message())
                {
                    midebitnotevoucher_Click(null, null);
                }
                // Alt+L opens the ledger report.
                if (Keyboard.IsKeyDown(Key.L) && Message())
                {
                    miledgerreport_Click(null, null);
                }
                // Alt+S opens the current-stock report.
                if (Keyboard.IsKeyDown(Key.S) && Message())
                {
                    mistockcurrentreport_Click(null, null);
                }
            }

        }
        private bool Password()
        {
            bool status = false;
            if (MessageBox.Show("Are you sure you want to exit?", "Warning", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                status = true;
            }
            return status;
        }
        /// <summary>
        /// Confirms leaving the current screen. It returns true at once when the home page is
        /// showing, since there is nothing to lose there.
        /// </summary>
        private bool Message()
        {
            bool status = false;
            // A type test on the current content. Null content, as on the Admin start, is not a
            // UCHomePage, so it still prompts.
            if (ContentHolder.Content is UCHomePage)
            {
                // The early return skips the dialog completely.
                return true;
            }
            // Yes returns true and lets the shortcut replace the screen; No returns false and
            // nothing opens.
            if (MessageBox.Show("Are you sure you want to exit?", "Warning", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                status = true;
            }
            return status;
        }

        /// <summary>
        /// Same PDF folder cleanup as logout, with failures ignored. Closing this window ends the
        /// application when it is the last window open.
        /// </summary>
        private void miExit_Click(object sender, RoutedEventArgs e)
        {
            // No leaves the window open and the pdf folder in place.
            if (MessageBox.Show("Are you sure you want to exit the application?", "Warning", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                try
                {
                    // Resolved against the current directory, like logout, so it names the same
                    // folder only while that directory is unchanged.
                    DirectoryInfo dir = new DirectoryInfo("pdf\\");
                    dir.Delete(true);
                }
                catch (Exception)
                {
                }
                // Runs whether or not the delete succeeded.
                this.Close();
            }
        }

        private void miftpSetting_Click(object sender, RoutedEventArgs e)
        {
            UCftpSetting ucGroup = new UCftpSetting();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;

        }

        private void miHelp_Click(object sender, RoutedEventArgs e)
        {

            // The help file path is built from the executable's folder, where the file ships in
            // Help\ beside the program, whatever the process's current directory.
            Process.Start(AppDomain.CurrentDomain.BaseDirectory + "Help/WelriFenHelp.chm");

        }

        /// <summary>
        /// The footer's Demo or Registered prefix was written once at Loaded, and opening this
        /// screen does not change it.
        /// </summary>
        private void milicense_Click(object sender, RoutedEventArgs e)
        {
            UCLicense u1 = new UCLicense();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = u1;
        }

        /// <summary>
        /// Menu-only screen.
        /// </summary>
        private void miContact_Click(object sender, RoutedEventArgs e)
        {
            UCContactInfo ucGroup = new UCContactInfo();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        /// <summary>
        /// Barcode print screen; its template path comes from mibarcodeSetting_Click.
        /// </summary>
        private void misubbarcode_Click(object sender, RoutedEventArgs e)
        {
            UCBarcodePrint ucGroup = new UCBarcodePrint();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }

        private void mibarcodeSetting_Click(object sender, RoutedEventArgs e)
        {
            // Same password step as the other template handlers.
            var popup = new GalnoTix.Popup.Popupaskpassword();
            popup.ShowDialog();
            if (PropGetSet.Password != "123")
            {
                MessageBox.Show("Password Doesnot Match");
                return;
            }
            GalnoTix.AdminSide.PrintSetting frmSetting = new PrintSetting();

            string printFilePath = "./ReportTemplate/Barcode.rdl";
            KDEDBContext dbContext = new KDEDBContext(PropGetSet.Server);
            print_setting_tbl pst = dbContext.print_setting_tbl.FirstOrDefault();

            if (pst != null)
            {
                // printPath is "./ReportTemplate/Barcode.rdl" whenever a settings row exists.
                frmSetting.printPath = string.Format(printFilePath);
            }

            frmSetting.printTitle = "Barcode Print";
            frmSetting.ShowDialog();

        }

        /// <summary>
        /// Opens in the content area with no password, unlike mibarcodeSetting_Click just above.
        /// </summary>
        private void mibarcodesalessetting_Click(object sender, RoutedEventArgs e)
        {
            UCBarcodesetting ucGroup = new UCBarcodesetting();
            grdMain.Background = new SolidColorBrush(Color.FromRgb(217, 237, 255));
            ContentHolder.Content = ucGroup;
        }
    }
}
