/*
 * Shows the active companies from the central database in a list, signs a user in to the chosen
 * company, and then fills the shared static session values in PropGetSet before opening
 * MainWindow. At startup a one-second DispatcherTimer starts a BackgroundWorker whose DoWork posts
 * company() back to the UI thread, and the worker's completion hides the loading image and warning
 * and stops the timer. A login checks the credentials, records a hit on the company row, then
 * applies the expiry, app-version and serial-key checks, and for licence type 1 an online key
 * lookup, before the main window is shown. Pressing Delete in the list marks a company inactive
 * and removes its database file.
 */
using GalnoTix.model_server;
using GalnoTix.Popup;
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.ComponentModel;
using Syncfusion.Windows.Shared;
using System.Windows.Threading;

namespace GalnoTix
{
    /// <summary>
    /// Interaction logic for Login.xaml
    /// </summary>
    public partial class Login : Window
    {
        public Login()
        {
            try
            {

                InitializeComponent();
                // The first tick comes one second after the window is built, so the company list
                // is filled after the window appears rather than inside the constructor.
                dispatcherTimer.Tick += dispatcherTimer_Tick;
                dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
                dispatcherTimer.Start();

            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.Message + ex.InnerException);
            }
            this.Loaded += Login_Loaded;

        }
        DispatcherTimer dispatcherTimer = new DispatcherTimer();
        BackgroundWorker worker = new BackgroundWorker();

        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {

            try
            {

                worker.DoWork += Worker_DoWork;
                worker.ProgressChanged += Worker_ProgressChanged;
                worker.RunWorkerCompleted += Worker_RunWorkerCompleted;

                if (worker.IsBusy != true)
                {
                    worker.RunWorkerAsync();
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + ex.InnerException);
            }
        }
        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            try
            {

                this.Dispatcher.Invoke(() =>
                {
                    image.Visibility = Visibility.Collapsed;
                    lblwarning.Visibility = Visibility.Collapsed;
                    dispatcherTimer.Stop();

                });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + ex.InnerException);
            }

        }
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {

            // DoWork runs off the UI thread, but company() touches listcompany, so it is queued on
            // the Dispatcher at Background priority rather than called directly.
            this.Dispatcher.BeginInvoke(new Action(company),System.Windows.Threading.DispatcherPriority.Background,null);
        }
        private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            this.InvalidateVisual();
        }

        private void Login_Loaded(object sender, RoutedEventArgs e)
        {

            // Resets the shared isMessage flag each time the window loads.
            PropGetSet.isMessage = 0;


        }

        private void company()
        {
            try
            {
                var db = new KDECSDBContext();
                listcompany.ItemsSource = null;
                var dtcompany = from companyRow in db.company_cs_tbl
                                where companyRow.status == 1
                                select companyRow;
                // When no company has status 1, ItemsSource stays null and the list is empty.
                if (dtcompany.ToList().Count > 0)
                {
                    listcompany.ItemsSource = dtcompany.ToList();
                    listcompany.SelectedValuePath = "company_id";
                    listcompany.DisplayMemberPath = "company_name";
                }
                // Selects the last loaded company; with an empty list this sets -1, which clears
                // the selection.
                listcompany.SelectedIndex = listcompany.Items.Count - 1;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                throw ex;
            }
        }

        private void btnlogin_Click(object sender, RoutedEventArgs e)
        {

            KDECSDBContext kdb = new KDECSDBContext();
            string uname = txtusername.Text.Trim();
            string pwd = txtpwd.Password.Trim();
            // Convert.ToInt32 returns 0 for a null SelectedValue, so with no company selected the
            // query looks for users whose company_belong_user is 0.
            int listselectedvaue = Convert.ToInt32(listcompany.SelectedValue);
            // The password is checked against the stored hash once the user's rows are read.
            var dtlogin = (from loginRow in kdb.login_cs_tbl
                          where loginRow.user_name_cs == uname && loginRow.company_belong_user == listselectedvaue
                          select loginRow).ToList().Where(r => PropGetSet.VerifyPassword(pwd, r.pwd)).ToList();

            // Exactly one matching row is required; two rows with the same name, company and a
            // matching password fall through to the same failure message as bad credentials.
            if (dtlogin.ToList().Count == 1)
            {

                MainWindow mainWindow = new MainWindow(this);
                foreach (var dr in dtlogin.ToList())
                {
                    GalnoTix.PropGetSet.UserId = Convert.ToInt32(dr.login_cs_id);
                    GalnoTix.PropGetSet.SetCompanyId = Convert.ToInt32(dr.company_belong_user);
                    var dtCompany = kdb.company_cs_tbl.FirstOrDefault(r => r.company_id == GalnoTix.PropGetSet.SetCompanyId);

                    // RemainingDays is the number of whole days since the licence period ended, so
                    // it is zero or negative until then; this branch also needs more hits than
                    // five per period day, e.g. period_days 30 means more than 150 hits.
                    if (RemainingDays() <= 0 && dtCompany.total_hits > (dtCompany.period_days * 5))
                    {
                        MessageBox.Show("Your Current Version Expired, Please visit www.vendor-software.example ");
                        this.Close();
                        mainWindow.Close();
                        return;
                    }
                    // A null hit count is treated as 0 before the increment, and SaveChanges
                    // stores the new count before the version and key checks, so a login those
                    // checks reject still counts a hit.
                    dtCompany.total_hits = dtCompany.total_hits == null ? 0 : dtCompany.total_hits;
                    dtCompany.total_hits = dtCompany.total_hits + 1;

                    kdb.SaveChanges();

                    mainWindow.miMaster.IsEnabled = true;
                    // The per-company folder is a relative path named by the company id, resolved
                    // against the current working directory; it also serves as ErrLogPath below.
                    if (!System.IO.Directory.Exists(GalnoTix.PropGetSet.SetCompanyId.ToString()))
                    {
                        System.IO.Directory.CreateDirectory(GalnoTix.PropGetSet.SetCompanyId.ToString());
                    }
                    GalnoTix.PropGetSet.CompanyName = getCompanyNameDB();
                    string path = System.Configuration.ConfigurationManager.AppSettings["DBDirPath"];
                    GalnoTix.PropGetSet.ErrLogPath = GalnoTix.PropGetSet.SetCompanyId.ToString() + "\\";
                    // Builds the company connection string from the DBDirPath setting and the
                    // company's database name, e.g. DBDirPath "D:\\db\\" and name "acme" give
                    // "data source=D:\\db\\acme.s3db;Integrated Security=True;".
                    GalnoTix.PropGetSet.Server = "data source=" + path + GalnoTix.PropGetSet.CompanyName + ".s3db;Integrated Security=True;";
                    GalnoTix.PropGetSet.Database = getCompanyNameDB();
                    GalnoTix.PropGetSet.SerialKey = dtCompany.serial_key;
                    string appversion = System.Configuration.ConfigurationManager.AppSettings["AppVersion"];
                    // The company's machine_code must equal the AppVersion application setting
                    // exactly; otherwise both windows close and the login ends.
                    if (dtCompany.machine_code != appversion)
                    {
                        MessageBox.Show("Your version not matched, Please visit www.vendor-software.example ");

                        this.Close();
                        mainWindow.Close();
                        return;

                    }
                    // For licence type 1 the stored serial key must be non-empty and contain a
                    // hyphen; other licence types skip this test.
                    if ((string.IsNullOrEmpty(GalnoTix.PropGetSet.SerialKey) || GalnoTix.PropGetSet.SerialKey.Contains("-") == false) && dtCompany.licen_type == 1)
                    {
                        MessageBox.Show("Your Serial key is not valid, Please visit www.vendor-software.example ");

                        this.Close();
                        mainWindow.Close();
                        return;


                    }

                    #region Serialkey Check 
                    if (dtCompany.licen_type == 1)
                    {
                        try
                        {
                            // The hit count has already been incremented, so the online lookup
                            // runs only on the first four logins; any exception from it is
                            // swallowed and the login continues.
                            if (dtCompany.total_hits < 5)
                            {
                                var ServerDB = new ServerModel();

                                string RKey = GalnoTix.PropGetSet.SerialKey;
                                var dtserial = (from r in ServerDB.tblSerialKeys
                                                where r.srKey == RKey && r.isActive == 0
                                                select r).FirstOrDefault();


                                // With no matching key that has isActive 0 on the server, the
                                // handler returns without showing mainWindow, although the session
                                // values above are already set.
                                if (dtserial == null)
                                {
                                    MessageBox.Show("Serial Key Not Matched.");
                                    return;
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    #endregion


                    // The context is created with the new connection string and then dropped.
                    new KDEDBContext(GalnoTix.PropGetSet.Server);// for connect database...

                }
                mainWindow.Show();
                // The log entry records this class name, the handler name, the company name and
                // the entered user name.
                Logging l = new Logging(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Login Success", GalnoTix.PropGetSet.CompanyName, uname);
                GalnoTix.PropGetSet.log.Info(l.ToString());



            }
            else
            {
                MessageBox.Show("Login name or password is incorrect");
            }
        }

        /// <summary>
        /// Returns company_name_for_db of the row matching PropGetSet.SetCompanyId, or an empty
        /// string when no row matches; the login uses the result for both CompanyName and Database.
        /// </summary>
        public string getCompanyNameDB()
        {
            KDECSDBContext kdb = new KDECSDBContext();
            string companyname = "";

            var dtcompanyname = from companyRow in kdb.company_cs_tbl
                                where companyRow.company_id == GalnoTix.PropGetSet.SetCompanyId
                                select companyRow;


            foreach (var dr in dtcompanyname.ToList())
            {
                companyname = dr.company_name_for_db;
            }
            return companyname;
        }

        /// <summary>
        /// Adds period_days to insert_date and returns the truncated days from that end date to
        /// now, e.g. a 30-day period started 10 days ago gives -20 and one started 35 days ago
        /// gives 5.
        /// </summary>
        public int RemainingDays()
        {
            company_cs_tbl dtlist = new KDECSDBContext().company_cs_tbl.FirstOrDefault(r => r.company_id == PropGetSet.SetCompanyId);
            DateTime start_dates = dtlist.insert_date.Value.AddDays(Convert.ToDouble(dtlist.period_days));
            TimeSpan datediff = DateTime.Now.Subtract(start_dates);
            return (int)datediff.TotalDays;
        }

        private void Image_MouseDown_1(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void Image_MouseDown_2(object sender, MouseButtonEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Enter in the password box runs the same login handler; the handler does not read its
        /// sender or event arguments, so nulls are passed.
        /// </summary>
        private void txtpwd_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                btnlogin_Click(null, null);
            }
        }



        private void hypnewcomp_Click(object sender, RoutedEventArgs e)
        {
            PopupCreateNewCompany pcnc = new PopupCreateNewCompany();
            pcnc.ShowDialog();
            // Reloads the list after the modal dialog closes so a newly created company appears.
            company();
        }

        private void listcompany_KeyUp(object sender, KeyEventArgs e)
        {
            var db = new KDECSDBContext();
            if (e.Key == Key.Delete)
            {
                if (MessageBox.Show("Are You sure you want to delete this company?", "Warning", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    int listselectedvaue = Convert.ToInt32(listcompany.SelectedValue);

                    var dtcmp = db.company_cs_tbl.FirstOrDefault(r => r.company_id == listselectedvaue);
                    if (dtcmp != null)
                    {
                        // Companies with licence type 1 cannot be deleted from this list.
                        if (dtcmp.licen_type == 1)
                        {
                            MessageBox.Show("Can not able to delete this Company.");
                            return;
                        }
                        // Deletion is soft: the row stays with status 0, so company() no longer
                        // lists it.
                        dtcmp.status = 0;

                        string DBName = System.Configuration.ConfigurationManager.AppSettings["DBDirPath"] + dtcmp.company_name_for_db + ".s3db";
                        if (File.Exists(DBName))
                        {
                            try
                            {

                                File.Delete(DBName);
                            }
                            catch (Exception ex)
                            {

                                MessageBox.Show(ex.Message);
                                // If the file cannot be deleted the handler returns before
                                // SaveChanges, so the status change is not stored either.
                                return;
                            }

                        }
                    }

                    db.SaveChanges();
                    company();

                }
            }
        }
    }
}
