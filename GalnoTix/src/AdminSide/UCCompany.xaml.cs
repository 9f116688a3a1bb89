/*
 * Creates a new company from an admin form. It validates the inputs and checks the typed serial
 * key, either against a value computed from the form's machine code or against an active row in a
 * server table, which it then marks used. It copies a template SQLite file under a per-company
 * name and writes the company, its first login, its user and a full set of menu rights through one
 * context. It then copies report templates into a per-company folder pointed at the new file,
 * redirects the shared PropGetSet connection settings to that file, and rolls its year-based
 * numbering forward when the stored year lags the calendar.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalnoTix.model;
using GalnoTix.model_cs;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Configuration;
using GalnoTix.model_server;


namespace GalnoTix.AdminSide
{
    /// <summary>
    /// Interaction logic for UCCompany.xaml
    /// </summary>
    public partial class UCCompany : UserControl
    {
        public UCCompany()
        {
            InitializeComponent();

            // Defaults are applied once the control is loaded.
            Loaded += UCCompany_Loaded;
        }

        private void UCCompany_Loaded(object sender, RoutedEventArgs e)
        {
            cmbTemplate.SelectedIndex = 0;
            // The working year runs April to March: in a month after March of year Y the text
            // becomes "Y-(Y+1)", and in January to March it becomes "(Y-1)-Y".
            if (DateTime.Now.Month > 3)
            {
                txtworking_year.Text = DateTime.Now.Year.ToString() + "-" +
                                       (DateTime.Now.Year + 1).ToString();
            }
            else
            {
                txtworking_year.Text = (DateTime.Now.Year - 1).ToString() + "-" +
                                       DateTime.Now.Year.ToString();
            }
        }

        private void btnsave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                

                // Length <= 3 rejects names of three characters or fewer. The check runs on the
                // untrimmed text, so surrounding spaces count toward the length.
                if (string.IsNullOrEmpty(txtcompanyname.Text) || txtcompanyname.Text.Length <= 3)
                {
                    MessageBox.Show("Company Name is Mandatory and should be greater than 3");
                    return;
                }
                if (string.IsNullOrEmpty(txtcompanyowner.Text) || txtcompanyowner.Text.Length <= 3)
                {
                    MessageBox.Show("Company Owner Name is Mandatory and should be greater than 3");
                    return;
                }
                
                
                // Index 0 of the licence combo is the day-limited demo type, which needs a day
                // count. Every other index needs a serial key and an agent code instead.
                if(cmblicencetype.SelectedIndex==-1)
                {
                    MessageBox.Show("Select Licensce Type");
                    return;
                }
                if (cmbusertype.SelectedIndex == -1)
                {
                    MessageBox.Show("Select User Type");
                    return;
                }
                if (cmblicencetype.SelectedIndex == 0 && string.IsNullOrEmpty(txtNoDays.Text))
                {
                    MessageBox.Show("No of Days is Mandatory");
                    return;
                }
                if (string.IsNullOrEmpty(txtserialkey.Text) && cmblicencetype.SelectedIndex != 0)
                {
                    MessageBox.Show("Serial Key is Mandatory");
                    return;
                }
                if (string.IsNullOrEmpty(txtSalesMan.Text) && cmblicencetype.SelectedIndex != 0)
                {
                    MessageBox.Show("Agent Code is Mandatory");
                    return;
                }

                

                // A key equal to ComputeSerial of the current machine code skips the server
                // lookup. Any other key must match an active row, which is deactivated and stamped
                // with company and agent joined by "~~~". That row is saved at once, so it stays
                // consumed even if a later step throws.
                if (txtserialkey.Text != ComputeSerial() && cmblicencetype.SelectedIndex != 0)
                {
                    ServerModel serverCntx = new ServerModel();
                    String key = txtserialkey.Text;
                    tblSerialKey result = serverCntx.tblSerialKeys.FirstOrDefault(r => r.srKey == key && r.isActive == 1);
                    if (result == null)
                    {
                        MessageBox.Show("Serial Key Not Matched.");
                        return;
                    }
                    result.modifiedDate = DateTime.Now;
                    result.isActive = 0;
                    result.UseBy = txtcompanyname.Text+"~~~"+txtSalesMan.Text;
                    serverCntx.SaveChanges();
                }

                // The day field is parsed for every licence type, and non-numeric text raises a
                // FormatException that reaches the outer catch. Non-demo licences then replace the
                // value with 999.
                int licenceday = Convert.ToInt32(txtNoDays.Text);
                if (cmblicencetype.SelectedIndex == 0)
                {
                    if (licenceday > 30)
                    {
                        MessageBox.Show("Demo Version Can't be extend beyond 30 Days.");
                        return;
                    }
                }
                else
                {
                    licenceday = 999;
                }

                // The folder setting is joined directly to the file name, so it needs its own
                // trailing separator. For example, a company "My Shop" becomes "My_Shop.s3db" in
                // that folder.
                string path = ConfigurationManager.AppSettings["DBDirPath"];
                
                String Databasename = txtcompanyname.Text.Trim();
                String companynameForDB = Databasename.Replace(' ', '_');

                string destFile = path + companynameForDB +".s3db";
                // The source file is the selected template text followed by "galnotix_db.s3db".
                // File.Copy does not overwrite, so an existing file for the same underscored name
                // throws before any company row is written.
                System.IO.File.Copy(path+cmbTemplate.Text.ToString() + "galnotix_db.s3db", destFile);

                String appVersion = ConfigurationManager.AppSettings["AppVersion"];
                KDECSDBContext cntx = new KDECSDBContext();

                /////////////////CREATING COMPANY///////////////
                company_cs_tbl company_data = new company_cs_tbl();
                int companyid = 0;
                company_data.company_name = txtcompanyname.Text.Trim();
                company_data.company_name_for_db = companynameForDB;
                company_data.company_owner = txtcompanyowner.Text.ToUpper().Trim();
                company_data.licen_type = cmblicencetype.SelectedIndex;
                // The machine_code column receives the AppVersion setting, not the code shown on
                // the form.
                company_data.machine_code = appVersion;
                company_data.serial_key = txtserialkey.Text.Trim();
                company_data.manually_date = dateTimePicker1.SelectedDate;
                company_data.insert_date = DateTime.Now;
                company_data.agent_code = txtSalesMan.Text;
                company_data.status = 1;
                company_data.usertype = cmbusertype.SelectedIndex;
                company_data.template = cmbTemplate.Text.ToString();
                company_data.period_days = licenceday;
                cntx.company_cs_tbl.Add(company_data);
                cntx.SaveChanges();
                // The id is read back by matching company_name_for_db. If several rows match, the
                // last one enumerated supplies companyid.
                var getcompanyid = cntx.company_cs_tbl.Where(r => r.company_name_for_db == companynameForDB).ToList();
                foreach (var s in getcompanyid)
                {
                    companyid = Convert.ToInt32(s.company_id);
                }
                //////////////CREATEING LOGIN//////////
                login_cs_tbl data = new login_cs_tbl();
                data.company_belong_user = companyid;
                data.user_name_cs = txtdefaultuser.Text.Trim();
                // The same hashed password goes into both the login row and the user row.
                data.pwd = PropGetSet.HashPassword(txtpwd.Text.Trim());
                data.type_cs = 1;
                data.insert_date = DateTime.Now;
                cntx.login_cs_tbl.Add(data);
                cntx.SaveChanges();
                ////////////CREATEING USER//////////
                user_master_cs_tbl userdata = new user_master_cs_tbl();
                userdata.user_name = txtdefaultuser.Text.Trim();
                userdata.pwd = PropGetSet.HashPassword(txtpwd.Text.Trim());
                userdata.belong_company = companyid;
                userdata.status = 1;
                userdata.insert_date = DateTime.Now;
                // This user row is committed by the SaveChanges that follows the menu-row removal
                // below.
                cntx.user_master_cs_tbl.Add(userdata);

                ///////declare default rights//////
                var loginmenu = cntx.login_menu_tbl.Where(r => r.company_id == PropGetSet.SetCompanyId && r.login_cs_id==data.login_cs_id);
                cntx.login_menu_tbl.RemoveRange(loginmenu);
                cntx.SaveChanges();
                var Menudata = cntx.menu_master_tbl;
                foreach (var a in Menudata)
                {

                    login_menu_tbl loginmenudata = new login_menu_tbl();
                    loginmenudata.company_id = companyid;
                    loginmenudata.login_cs_id = data.login_cs_id;
                    loginmenudata.menu_id = a.id;
                    loginmenudata.status = 1;
                    cntx.login_menu_tbl.Add(loginmenudata);
                }
                cntx.SaveChanges();
                
                string destPath = ConfigurationManager.AppSettings["DBDirPath"];
                

                // Each file in ReportTemplate/<template> is copied to a subfolder named by
                // company_id, created on first use. Two template data-source strings are rewritten
                // to point at the new company file. The paths are relative, so they resolve
                // against the process working directory.
                foreach (var file in Directory.GetFiles("./ReportTemplate/" + company_data.template))
                {
                    System.IO.StreamReader FileRead = new System.IO.StreamReader(file);
                    string destFileName = "./ReportTemplate/" + company_data.template + "/" + company_data.company_id + "/" + Path.GetFileName(file);

                    if (!Directory.Exists("./ReportTemplate/" + company_data.template + "/" + company_data.company_id))
                    {
                        Directory.CreateDirectory("./ReportTemplate/" + company_data.template + "/" + company_data.company_id);
                    }
                    System.IO.StreamWriter FileWrite = new System.IO.StreamWriter(destFileName);
                    string str = FileRead.ReadToEnd();
                    str = str.Replace("data source=micro_co.s3db", String.Format("data source={0}{1}.s3db;", destPath, company_data.company_name_for_db));
                    str = str.Replace("data source=galnotixCS_db.s3db", String.Format("data source={0}{1}.s3db;", destPath, company_data.company_name_for_db));
                    FileWrite.Write(str);
                    FileRead.Close();
                    FileWrite.Close();
                }

                // PropGetSet.Server and Database are shared settings. From here on, any code that
                // reads them targets the new company file.
                PropGetSet.Server = "data source=" + destPath + company_data.company_name_for_db + ".s3db;Integrated Security=True;";
                PropGetSet.Database = company_data.company_name_for_db;
                int year = PropGetSet.CurrentYear;
                KDEDBContext db = new KDEDBContext(PropGetSet.Server);



                // maxyr is meant to be 31 March of the stored year. If parsing fails, it stays at
                // the current time, which makes Day 0 and skips the rollover below.
                DateTime maxyr = DateTime.Now;
                try
                {
                    maxyr = DateTime.ParseExact("31/03/" + (year).ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("System Date format are wrong please set as dd-MM-yyyy from control pannel");
                }
                TimeSpan dayOfyear = DateTime.Now.Subtract(maxyr);

                // TotalDays is truncated toward zero, so less than a full day past that date also
                // gives 0.
                int Day = (int)dayOfyear.TotalDays;
                int byyear = DateTime.Now.Year;
                // Example: with stored year Y and the current date after March of Y+2, diff is 2
                // and year becomes Y+2. In January to March of Y+2, diff drops to 1 and year
                // becomes Y+1.
                int diff = byyear - year;
                if (DateTime.Now.Month <= 3)
                {
                    diff -= 1;
                }

                year = year + diff;

                // year - diff equals the stored PropGetSet.CurrentYear, so every copy below starts
                // from that year's rows.
                if (Day != 0 && year != PropGetSet.CurrentYear)
                {
                    // Billing configuration rows are cloned into the new year with both billing
                    // counters reset to 0.
                    foreach (var d in db.cs_billing_configration_tbl.Where(r => r.year == (year - diff)).ToList())
                    {
                        cs_billing_configration_tbl dd = new cs_billing_configration_tbl();
                        PropGetSet.CopyPropertyValues(d, dd);

                        dd.current_billing = 0;
                        dd.current_wholesale_billing = 0;
                        dd.year = year;
                        db.cs_billing_configration_tbl.Add(dd);
                    }

                    // Every existing transaction-number row is set inactive first, so only the
                    // clones added next remain active.
                    foreach (var h in db.transaction_number_tbl)
                    {
                        h.status = 0;
                    }




                    foreach (var s in db.transaction_number_tbl.Where(r => r.year == year - diff).ToList())
                    {

                        transaction_number_tbl transno = new transaction_number_tbl();
                        PropGetSet.CopyPropertyValues(s, transno);


                        // Every transaction counter in the clone restarts at 1, while the
                        // reference numbering below restarts at 0.
                        transno.bank_tran_no = 1;
                        transno.cash_sales_tran_no = 1;
                        transno.creditnote_tran_no = 1;
                        transno.DC_tran_no = 1;
                        transno.debitnote_tran_no = 1;
                        transno.itemwise_creditnote_tran_no = 1;
                        transno.itemwise_debitnote_tran_no = 1;
                        transno.journal_tran_no = 1;

                        transno.payment_tran_no = 1;
                        transno.petty_cash_tran_no = 1;
                        transno.PO_tran_no = 1;
                        transno.PR_tran_no = 1;
                        transno.purchase_tran_no = 1;
                        transno.QC_tran_no = 1;
                        transno.receipt_tran_no = 1;
                        transno.sales_tran_no = 1;
                        transno.SDC_tran_no = 1;
                        transno.SO_tran_no = 1;
                        transno.SQC_tran_no = 1;
                        transno.SR_tran_no = 1;
                        transno.stock_transfer_tran_no = 1;
                        transno.unit_convert_tran_no = 1;
                        transno.wcash_sales_tran_no = 1;
                        transno.wholesales_tran_no = 1;


                        transno.year = year;

                        transno.status = 1;

                        db.transaction_number_tbl.Add(transno);
                    }

                    // Reference numbering rows are cloned with current_no reset to 0 for the new
                    // year.
                    foreach (var r in db.ref_numbering_setting_tbl.Where(r => r.year == year-diff).ToList())
                    {
                        ref_numbering_setting_tbl refdata = new ref_numbering_setting_tbl();
                        PropGetSet.CopyPropertyValues(r, refdata);
                        refdata.year = year;
                        refdata.current_no = 0;
                        db.ref_numbering_setting_tbl.Add(refdata);
                    }

                    // The first year_closed_tbl row is where the current year is recorded.
                    var yrid = db.year_closed_tbl.FirstOrDefault();

                    yrid.current_year = year;

                    // All working years are set inactive before the new year is added as the only
                    // active one. The single SaveChanges then commits the whole rollover together.
                    foreach (var a in db.working_year_tbl)
                    {
                        a.status = 0;
                    }

                    working_year_tbl wdata = new working_year_tbl();
                    wdata.working_year = year;
                    wdata.status = 1;
                    db.working_year_tbl.Add(wdata);
                    db.SaveChanges();
                }

                MessageBox.Show("Company Created Successfully");
                cleartxt();
                // On success, the hosting window is closed.
                Window wn = Window.GetWindow(this);
                wn.Close();
            }
            catch (Exception ex)
            {
                // Any failure is logged through ClsStream and shown in full. The serial-key
                // update, company rows and copied files saved before the failure remain in place.
                ClsStream cs = new ClsStream();
                cs.WriteLog("btnadd_Click", ex.ToString(), "frmCompany");
                MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// Resets the main text fields. cmbTemplate, cmbusertype, txtNoDays and txtSalesMan keep
        /// their values.
        /// </summary>
        private void cleartxt()
        {
            txtcompanyid.Text = "";
            txtcompanyname.Text = "";
            txtcompanyowner.Text = "";
            txtdefaultuser.Text = "";
            txtmachinecode.Text = "";
            txtpwd.Text = "";
            txtserialkey.Text = "";
            cmblicencetype.Text = "";
            cmblicencetype.Text = "";
            dateTimePicker1.Text = "";

        }

        /// <summary>
        /// The days panel is shown only for the demo licence type at index 0.
        /// </summary>
        private void cmblicencetype_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmblicencetype.SelectedIndex == 0)
            {
                brdDays.Visibility = Visibility.Visible;
            }
            else
            {
                brdDays.Visibility = Visibility.Hidden;

            }
        }

        private void btnmachinecode_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(txtcompanyname.Text) || txtcompanyname.Text.Length <= 3)
            {
                MessageBox.Show("Company Name is Mandatory and should be greater than 3");
                return;
            }
            if (string.IsNullOrEmpty(txtcompanyowner.Text) || txtcompanyowner.Text.Length <= 3)
            {
                MessageBox.Show("Company Owner Name is Mandatory and should be greater than 3");
                return;
            }

            using (MD5 md5Hash = MD5.Create())
            {
                // The machine code is an MD5 hash of the name and owner concatenated without a
                // separator, formatted by GetMd5Hash.
                string hash = GetMd5Hash(md5Hash, txtcompanyname.Text + txtcompanyowner.Text);
                txtmachinecode.Text = hash;
            }
        }
        /// <summary>
        /// Hex-encodes the hash and keeps only the first 16 hex characters. A dash goes before
        /// characters 4, 8 and 12, counting from zero, and the result is upper-cased, giving the
        /// form XXXX-XXXX-XXXX-XXXX (19 characters).
        /// </summary>
        static string GetMd5Hash(MD5 md5Hash, string input)
        {
            byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));
            StringBuilder sBuilder = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                sBuilder.Append(data[i].ToString("x2"));
            }
            var i1 = 0;
            StringBuilder sbuilderout = new StringBuilder();
            foreach (var c in sBuilder.ToString().ToCharArray())
            {
                if (i1 != 0 && i1 % 4 == 0)
                {
                    sbuilderout.Append("-");
                }
                sbuilderout.Append(c);
                i1 = i1 + 1;
                if (i1 == 16)
                {
                    break;
                }
            }
            
            return sbuilderout.ToString().ToUpper();
        }
        /// <summary>
        /// Runs 1000 passes with i from 1000 to 1999. Each pass changes txtmachinecode: an empty
        /// box becomes "0", otherwise i*4873 is appended (4873000 when i is 1000). The pass then
        /// stores ComputeSerial of that text as an active key, and all keys are saved in one call.
        /// The form's machine code is left overwritten afterwards.
        /// </summary>
        public void createSerialKey()
        {



            ServerModel svr = new ServerModel();
            for (var i = 1000; i < 2000; i++)
            {
                txtmachinecode.Text = txtmachinecode.Text == "" ? "0" : txtmachinecode.Text + (i * 4873);

                tblSerialKey cs = new tblSerialKey();
                cs.srKey = ComputeSerial();
                cs.insertDate = DateTime.Now;
                cs.isActive = 1;
                cs.version = "1.0.0.0";
                svr.tblSerialKeys.Add(cs);

            }
            svr.SaveChanges();



        }
        /// <summary>
        /// Formats a SHA1 hash of txtmachinecode the same way GetMd5Hash does, then replaces the
        /// last character with the first. For example, "ABCD-1234-5678-9EF0" becomes
        /// "ABCD-1234-5678-9EFA".
        /// </summary>
        string ComputeSerial()
        {
            SHA1CryptoServiceProvider cryptoTransformSHA1 =
            new SHA1CryptoServiceProvider();
            byte[] data = cryptoTransformSHA1.ComputeHash(Encoding.UTF8.GetBytes(txtmachinecode.Text));
            var i = 0;
            var sBuilder = new StringBuilder();
            for (i = 0; i < data.Length; i++)
            {
                sBuilder.Append(data[i].ToString("x2"));
            }
            i = 0;
            var sbuilderout = new StringBuilder();
            foreach (var c in sBuilder.ToString().ToCharArray())
            {
                if (i != 0 && i % 4 == 0)
                {
                    sbuilderout.Append("-");
                }
                sbuilderout.Append(c);
                i = i + 1;
                if (i == 16)
                {
                    break;
                }
            }
            var serialkey = sbuilderout.ToString().ToUpper();
            serialkey = serialkey.Substring(0, serialkey.Length - 1) + serialkey[0];
            return serialkey;

        }
        /// <summary>
        /// Ctrl+S runs the same save path with null arguments, which the save handler does not
        /// read.
        /// </summary>
        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && e.Key == Key.S)
            {
                btnsave_Click(null, null);
                e.Handled = true;

            }
        }
        /// <summary>
        /// Closes the hosting window without saving or clearing the fields.
        /// </summary>
        private void btncancel_Click(object sender, RoutedEventArgs e)
        {
            Window wn = Window.GetWindow(this);
            wn.Close();
        }
    }
}
