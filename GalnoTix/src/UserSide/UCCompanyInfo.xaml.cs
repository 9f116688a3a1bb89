/*
 * A WPF user control that shows one company record (row id 1) in text boxes, saves edits back to
 * it, copies chosen logo images into a per-company folder and manages a list of license names. On
 * construction, fill_form reads the record and the company name from a second database context,
 * and it points the two long-lived file dialogs at the stored logos; fiiLicese_Listbox binds all
 * license rows. On save, each logo is copied by saveImg1 or saveImg2, whose numbering comes from
 * counters in PropGetSet that fill_form seeds from the stored file names. The license add, select,
 * clear and delete handlers share txtlicenceId: a set id means update and an empty one means
 * insert. Several text boxes share key handlers that upper-case the first letter of the text and
 * of each word after a space, and lower-case the other letters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using GalnoTix.model;
using System.IO;
using System.Reflection;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCCompanyInfo.xaml
    /// </summary>
    public partial class UCCompanyInfo : UserControl
    {
        /// <summary>
        /// Kept for the control's whole lifetime so that a chosen or stored file name survives from
        /// Browse or load until Save; saveImg1 and saveImg2 read FileName and FileNames from these
        /// dialogs.
        /// </summary>
        private OpenFileDialog logo1Dialog = new OpenFileDialog();
        private OpenFileDialog logo2Dialog = new OpenFileDialog();

        string afterUnderscoreNumOflogo1 = "";
        string afterUnderscoreNumOflogo2 = "";

        /// <summary>
        /// Long-lived context used by fill_form and btndeleteLic_Click; the other handlers open a
        /// fresh KDEDBContext each time, so the entity changed in btnsave_Click is not the one
        /// loaded here.
        /// </summary>
        private KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        /// <summary>
        /// Second database context, read only for the company name in fill_form.
        /// </summary>
        private KDECSDBContext obj = new KDECSDBContext();
        /// <summary>
        /// The company fields are filled only once here and are not reloaded after a save; the
        /// license list is reloaded by the add and delete handlers.
        /// </summary>
        public UCCompanyInfo()
        {
            InitializeComponent();
            fill_form();
            fiiLicese_Listbox();
        }
        /// <summary>
        /// Any exception here shows its message and leaves every field after the failing step
        /// unfilled; that includes a missing company in the second context or a stored logo name
        /// without an underscore.
        /// </summary>
        private void fill_form()
        {
            try
            {
                foreach (var item in vm.ci_company_info_tbl.Where(a => a.id == 1).ToList())
                {
                    txtid.Text = item.id.ToString();
                    // Stored paths are relative, such as img\4\logos\logo1_7\logo1_6.png from
                    // saveImg1, so they are joined to the current directory to give an absolute
                    // path that Uri accepts. A null stored path leaves s1 ending in the separator,
                    // GetFileName then returns an empty name, and the logo is skipped.
                    string s1 = Directory.GetCurrentDirectory() + "/" + Convert.ToString(item.logo_file_path_1);
                    string justImgName = System.IO.Path.GetFileName(s1);
                    if (!string.IsNullOrEmpty(justImgName))
                    {
                        // The stored file name must look like prefix_number.ext; the part after
                        // the first underscore and before the first dot seeds the save counter,
                        // and a name without an underscore or with a non-numeric part throws into
                        // the outer catch.
                        PropGetSet.CountOfFolderLogo1 = Convert.ToInt64((justImgName.Split('.')[0].Split('_')[1]).ToString() + 1);
                        if (!string.IsNullOrEmpty(justImgName))
                        {
                            // The bitmap load is queued on the dispatcher, so a missing or
                            // unreadable image file only shows a message box later and does not
                            // stop the rest of the form from filling.
                            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input, new System.Threading.ThreadStart(delegate
                            {
                                try
                                {
                                    logo1.Source = new BitmapImage(new Uri(s1));
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.Message);
                                }
                            }));
                        }
                        // The dialog is pointed at the stored file so that a save without Browse
                        // copies the existing logo again. saveImg1 reads logo1Dialog.FileNames[0],
                        // which is only filled after a file name has been set.
                        logo1Dialog.FileName = s1;
                    }
                    string s2 = Directory.GetCurrentDirectory() + "/" + Convert.ToString(item.logo_file_path_2);
                    string justImgName2 = System.IO.Path.GetFileName(s2);
                    if (!string.IsNullOrEmpty(justImgName2))
                    {
                        PropGetSet.CountOfFolderLogo2 = Convert.ToInt64((justImgName2.Split('.')[0].Split('_')[1]).ToString() + 1);
                        if (!string.IsNullOrEmpty(justImgName2))
                        {
                            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input, new System.Threading.ThreadStart(delegate
                            {
                                try
                                {
                                    logo2.Source = new BitmapImage(new Uri(s2));
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.Message);
                                }
                            }));                           
                        }
                        logo2Dialog.FileName = s2;
                    }

                    // An empty code or the literal placeholder Demo code is shown as the current
                    // company id, and a later save writes that id back as company_code.
                    if (string.IsNullOrEmpty(item.company_code) || item.company_code=="Demo code")
                    {
                        txtCompanyCode.Text = PropGetSet.SetCompanyId.ToString();
                    }
                    else
                    {
                        txtCompanyCode.Text = item.company_code;
                    }

                    #region  KDECSDBContex


                    // The displayed name comes from company_cs_tbl in the second database, not
                    // from this row, even though btnsave_Click writes txtname into this row's name
                    // column. If no row matches, a is null and the exception skips the remaining
                    // fields.
                    var a = obj.company_cs_tbl.FirstOrDefault(r => r.company_id == PropGetSet.SetCompanyId);
                    txtname.Text = a.company_name;


                    txtMobileno.Text = item.owner_mobile_no;
                    txtAddress_1.Text = item.address_1;
                    txtAddress_2.Text = item.address_2;
                    txtEmail.Text = item.Email;
                    txtAdharcardno.Text = item.Adharcard_No;
                    txtPanno.Text = item.Pan_No;
                    txtGstin.Text = item.GSTIN;
                    txtEcommgstin.Text = item.E_Com_GSTIN;
                    txtStatecode.Text = item.Gst_State_Code.ToString();
                    txtbankname.Text = item.bank_name;
                    txtbankaccountno.Text = item.account_no.ToString();
                    txtBranchcode.Text = item.branch_code;
                    txtIfsc.Text = item.ifsc_code;
                    txtdeclearation.Text = item.declearation;
                    txtTermsandcondition.Text = item.terms_and_condition;
                    txtForSign.Text = item.for_sign;
                    txtReceiptbilltopline.Text = item.receipt_bill_top_line;

                    #endregion

                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// A fresh context is used so that rows added or deleted through other contexts are seen.
        /// With no rows, ItemsSource stays null and the list is empty; otherwise each item shows
        /// its name and exposes its id as SelectedValue, which listLicence_SelectionChanged reads.
        /// </summary>
        private void fiiLicese_Listbox()
        {

            KDEDBContext vmLic = new KDEDBContext(PropGetSet.Server);

            listLicence.ItemsSource = null;
            while (listLicence.Items.Count > 0)
            {
                listLicence.Items.Remove(0);
            }
            var idlist = from GetAll in vmLic.ci_license_details_tbl
                         select (GetAll);
            // idlist is a deferred query, so each ToList runs it against the database again.
            if (idlist.ToList().Count > 0)
            {
                listLicence.ItemsSource = idlist.ToList();
                listLicence.SelectedValuePath = "id";
                listLicence.DisplayMemberPath = "name";
            }
        }

        /// <summary>
        /// txtlicenceId decides the action: empty inserts a new row with insert_date, and a numeric
        /// id updates that row with modify_date. Blank license text saves nothing but still reloads
        /// the list. txtlicenceId is not cleared after saving, so a second Add after a selection
        /// updates the same row until Clear is pressed.
        /// </summary>
        private void btnaddLic_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                KDEDBContext vmLic = new KDEDBContext(PropGetSet.Server);
                if (!string.IsNullOrEmpty(txtlicence.Text))
                {
                    ci_license_details_tbl license;
                    if (!string.IsNullOrEmpty(txtlicenceId.Text))
                    {
                        long itemid = Convert.ToInt64(txtlicenceId.Text.Trim());
                        // If the row was removed elsewhere, license is null. The exception is then
                        // swallowed by the empty catch and the list is refreshed.
                        license = vmLic.ci_license_details_tbl.FirstOrDefault(u => u.id == itemid);

                        license.modify_date = DateTime.Now;
                    }
                    else
                    {
                        license = new ci_license_details_tbl();
                        license.insert_date = DateTime.Now;
                    }

                    license.name = txtlicence.Text.Trim();
                    // Only a new entity is added; an updated one is already tracked by vmLic from
                    // the FirstOrDefault query, so SaveChanges picks up its changed name.
                    if (string.IsNullOrEmpty(txtlicenceId.Text))
                    {
                        vmLic.ci_license_details_tbl.Add(license);
                    }
                    vmLic.SaveChanges();
                   
                    txtlicence.Text = "";
                }
                fiiLicese_Listbox();
               
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Clearing the id switches the next Add back to inserting.
        /// </summary>
        private void btnclearLic_Click(object sender, RoutedEventArgs e)
        {
            txtlicenceId.Text = "";
            txtlicence.Text = "";
        }

        /// <summary>
        /// Clears only the screen and changes nothing in the database. txtid keeps its value, so a
        /// later Save still updates row id 1 with the empty fields, stores 0 for a blank state code
        /// and account number, and skips both logos because their previews are null.
        /// </summary>
        private void btncancel_Click(object sender, RoutedEventArgs e)
        {
            txtCompanyCode.Text = "";
            txtname.Text = "";
            txtMobileno.Text = "";
            txtAddress_1.Text = "";
            txtAddress_2.Text = "";
            txtEmail.Text = "";
            txtAdharcardno.Text = "";
            txtPanno.Text = "";
            txtGstin.Text = "";
            txtEcommgstin.Text = "";
            txtStatecode.Text = "";
            txtlicence.Text = "";
            txtbankname.Text = "";
            txtbankaccountno.Text = "";
            txtBranchcode.Text = "";
            txtIfsc.Text = "";
            txtdeclearation.Text = "";
            txtTermsandcondition.Text = "";
            txtForSign.Text = "";
            txtReceiptbilltopline.Text = "";
            logo1.Source = null;
            logo2.Source = null;
        }

        /// <summary>
        /// SelectedValue is the row id, because fiiLicese_Listbox sets SelectedValuePath to id.
        /// When the selection is cleared, for example while the list is rebound, SelectedValue is
        /// null and the exception is swallowed, so the text boxes keep their values.
        /// </summary>
        private void listLicence_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                KDEDBContext vmLic = new KDEDBContext(PropGetSet.Server);
                var selListItem = (sender as ListBox);
                long listvalue = Convert.ToInt64(selListItem.SelectedValue.ToString());
                txtlicenceId.Text = listvalue.ToString();
                foreach (var item in vmLic.ci_license_details_tbl.Where(a => a.id == listvalue).ToList())
                {
                    txtlicence.Text = item.name;
                }
            }
            catch (Exception)
            {
            }
        }

        #region Managed For Capital Letter In First Letter Of Each Word
        private void txtname_KeyDown(object sender, KeyEventArgs e)
        {
            keydown_u(sender, e);
        }

        /// <summary>
        /// Shared KeyDown handler for the name, both address boxes and the bank name box. It turns
        /// the key into its virtual-key code and treats that code as a character; letter keys give
        /// the codes of A to Z, which pass char.IsLetter, and keys whose code is not a letter
        /// character fall through to normal input. Example: typing r, a, m, space, s in an empty
        /// box gives Ram S.
        /// </summary>
        private void keydown_u(object sender, KeyEventArgs e)
        {
            var textbox = sender as TextBox;
            char pressedKey = (char)KeyInterop.VirtualKeyFromKey(e.Key);
            var text = textbox.Text;
            var position = textbox.CaretIndex;
            string inputText = "";
            if (e.Key == System.Windows.Input.Key.Tab)
            {
                return;
            }

            if (!char.IsLetter(pressedKey))
                return;
            if (pressedKey == 160)
            {
                pressedKey = Char.ToLower(pressedKey);
                inputText = pressedKey.ToString();
                textbox.Text = text.Insert(position, inputText);
                textbox.CaretIndex = position + inputText.Length;
                e.Handled = true;
                return;
            }
            // flagForSpacebar is one field shared by all four boxes and is cleared only here, so a
            // space typed in one box makes the next letter typed in any of them upper case.
            if (textbox.Text.Length == 0 || flagForSpacebar)
            {
                flagForSpacebar = false;
                bool toUpper = false;
                if (Keyboard.IsKeyToggled(System.Windows.Input.Key.Capital) ||
                              Keyboard.IsKeyToggled(System.Windows.Input.Key.Capital))
                {
                    toUpper = !toUpper;
                }

                if (Keyboard.IsKeyDown(System.Windows.Input.Key.LeftShift) ||
                             Keyboard.IsKeyDown(System.Windows.Input.Key.RightShift))
                {
                    toUpper = !toUpper;
                }

                if (!toUpper)
                {
                    pressedKey = Char.ToUpper(pressedKey);
                }
                inputText = pressedKey.ToString();
            }
            else
            {
                //Make Small if Second Latter onStart
                pressedKey = Char.ToLower(pressedKey);
                inputText = pressedKey.ToString();
            }
            // The handler inserts the letter at CaretIndex itself and moves the caret past it;
            // marking the event handled stops the key from being processed further.
            textbox.Text = text.Insert(position, inputText);
            textbox.CaretIndex = position + inputText.Length;
            e.Handled = true;
        }

        private void txtname_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            previewkeydown_u(sender, e);
        }

        /// <summary>
        /// Runs in the tunnelling PreviewKeyDown before keydown_u. It only raises the flag on the
        /// space key, and the space itself is typed normally because keydown_u ignores it.
        /// </summary>
        private void previewkeydown_u(object sender, KeyEventArgs e)
        {
            if (KeyInterop.VirtualKeyFromKey(e.Key) == 32)
            {
                flagForSpacebar = true;
            }
        }

        #endregion

        #region Mannage for Address 1

        private void txtAddress_1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            previewkeydown_u(sender, e);
        }

        private void txtAddress_1_KeyDown(object sender, KeyEventArgs e)
        {
            keydown_u(sender, e);
        }
        #endregion

        #region Mannage for Address 2

        private void txtAddress_2_KeyDown(object sender, KeyEventArgs e)
        {
            keydown_u(sender, e);
        }

        private void txtAddress_2_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            previewkeydown_u(sender, e);
        }
        #endregion
        /// <summary>
        /// Set by previewkeydown_u; read and cleared by keydown_u.
        /// </summary>
        bool flagForSpacebar = false;
        
        #region Bank Name 
        private void txtbankname_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            previewkeydown_u(sender, e);
        }

        private void txtbankname_KeyDown(object sender, KeyEventArgs e)
        {
            keydown_u(sender, e);
        }

        #endregion

        #region MobileNo Digits Only
        /// <summary>
        /// Tests the text as it would read after the typed text is inserted at SelectionStart; if
        /// the pattern does not match, the input is marked handled and dropped. The same pattern
        /// also guards the state code and account number boxes.
        /// </summary>
        private void txtMobileno_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {

            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^[][0-9]+$|^[0-9]*[]{0,1}[0-9]*$");

            e.Handled = !regex.IsMatch((sender as TextBox).Text.Insert((sender as TextBox).SelectionStart, e.Text));
        }

        #endregion

        #region State Code
        private void txtStatecode_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^[][0-9]+$|^[0-9]*[]{0,1}[0-9]*$");

            e.Handled = !regex.IsMatch((sender as TextBox).Text.Insert((sender as TextBox).SelectionStart, e.Text));
        }
        #endregion

        #region Aadhar No 
        private void txtAdharcardno_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Allows only ASCII letters, digits, whitespace and commas in the resulting text.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^[a-zA-Z0-9\s,]*$");

            e.Handled = !regex.IsMatch((sender as TextBox).Text.Insert((sender as TextBox).SelectionStart, e.Text));
        }

        #endregion

        #region Bank Account No.
        private void txtbankaccountno_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^[][0-9]+$|^[0-9]*[]{0,1}[0-9]*$");

            e.Handled = !regex.IsMatch((sender as TextBox).Text.Insert((sender as TextBox).SelectionStart, e.Text));
        }
        #endregion

        #region Logo 1 Browse
        /// <summary>
        /// After a confirmed choice, the dialog's FileName becomes the source that saveImg1 copies
        /// on the next Save; the preview itself is not written anywhere until then.
        /// </summary>
        private void btnload1_Click(object sender, RoutedEventArgs e)
        {
            logo1Dialog.Title = "Select a picture";
            logo1Dialog.Filter = "All supported graphics|*.jpg;*.jpeg;*.png|" +
              "JPEG (*.jpg;*.jpeg)|*.jpg;*.jpeg|Portable Network Graphic (*.png)|*.png";
            // Only a confirmed choice replaces the preview. Cancelling keeps the earlier file name
            // in logo1Dialog.
            if (logo1Dialog.ShowDialog() == true)
            {
                logo1.Source = new BitmapImage(new Uri(logo1Dialog.FileName));
            }
        }
        #endregion

        #region Logo 2 Browse
        private void btnload2_Click(object sender, RoutedEventArgs e)
        {
            logo2Dialog.Title = "Select a picture";
            logo2Dialog.Filter = "All supported graphics|*.jpg;*.jpeg;*.png|" +
              "JPEG (*.jpg;*.jpeg)|*.jpg;*.jpeg|Portable Network Graphic (*.png)|*.png";
            if (logo2Dialog.ShowDialog() == true)
            {
                logo2.Source = new BitmapImage(new Uri(logo2Dialog.FileName));
            }
        }

        #endregion 

        #region Save Data
        /// <summary>
        /// Saves only into an existing row: if txtid is empty, nothing is saved and no message is
        /// shown. A blank state code or account number is stored as 0; non-numeric text throws, and
        /// the catch shows the full exception. The row is loaded through a new local context that
        /// hides the field vm.
        /// </summary>
        private void btnsave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                KDEDBContext vm = new KDEDBContext(PropGetSet.Server);


                ci_company_info_tbl company;
                if (!string.IsNullOrEmpty(txtid.Text))
                {
                    long itemid = Convert.ToInt64(txtid.Text.Trim());
                    company = vm.ci_company_info_tbl.FirstOrDefault(u => u.id == itemid);

                    company.company_code = txtCompanyCode.Text;
                    company.name = txtname.Text;
                    company.owner_mobile_no = txtMobileno.Text;
                    company.address_1 = txtAddress_1.Text;
                    company.address_2 = txtAddress_2.Text;
                    company.Email = txtEmail.Text;
                    company.Adharcard_No = txtAdharcardno.Text;
                    company.Pan_No = txtPanno.Text;
                    company.GSTIN = txtGstin.Text;
                    company.E_Com_GSTIN = txtEcommgstin.Text;
                    company.Gst_State_Code = Convert.ToInt64(txtStatecode.Text.Trim()=="" ? "0": txtStatecode.Text.Trim());
                    company.licenses_id = 1;
                    company.bank_name = txtbankname.Text;
                    company.account_no = Convert.ToInt64(txtbankaccountno.Text.Trim()=="" ? "0": txtbankaccountno.Text.Trim());
                    company.branch_code = txtBranchcode.Text;
                    company.ifsc_code = txtIfsc.Text;
                    company.declearation = txtdeclearation.Text;
                    company.terms_and_condition = txtTermsandcondition.Text;
                    company.for_sign = txtForSign.Text;
                    company.receipt_bill_top_line = txtReceiptbilltopline.Text;
                    // Picture file upload and Store path in dataBase
                    if (logo1.Source != null)
                    {
                        // C# evaluates these three increments of CountOfFolderLogo1 from left to
                        // right. Example: with the counter at 5, the file is named logo1_6, its
                        // folder is logo1_7, logo_name_1 becomes logo1_8 and the counter ends at
                        // 8. Every save therefore writes into a new folder and leaves the earlier
                        // copies on disk.
                        company.logo_file_path_1 = saveImg1("logo1_" + ((PropGetSet.CountOfFolderLogo1 = PropGetSet.CountOfFolderLogo1 + 1).ToString()),
                           "logo1_" + (PropGetSet.CountOfFolderLogo1 = PropGetSet.CountOfFolderLogo1 + 1).ToString()

                            );
                        company.logo_name_1 = "logo1_" + (PropGetSet.CountOfFolderLogo1 = PropGetSet.CountOfFolderLogo1 + 1).ToString(); ;

                    }
                    // Picture file upload and Store path in dataBase
                    if (logo2.Source != null)
                    {
                        // Counts the same way as logo 1, using CountOfFolderLogo2.
                        company.logo_file_path_2 = saveImg2("logo2_" + ((PropGetSet.CountOfFolderLogo2 = PropGetSet.CountOfFolderLogo2 + 1).ToString()),
                           "logo2_" + (PropGetSet.CountOfFolderLogo2 = PropGetSet.CountOfFolderLogo2 + 1).ToString()
                            );
                        company.logo_name_2 = "logo2_" + (PropGetSet.CountOfFolderLogo2 = PropGetSet.CountOfFolderLogo2 + 1).ToString(); ;
                    }
                    
                    company.modify_date = DateTime.Now;
                    // The logo files are copied before this call, so if SaveChanges fails the new
                    // files stay on disk while the row keeps its old paths.
                    vm.SaveChanges();
                    MessageBox.Show("A record updated successfully");
                }

            }
            catch(Exception ex)
            {
                MessageBox.Show("Some thing went wrong ::" + ex.ToString());
            }
        }
        #endregion
        /// <summary>
        /// Copies the file from logo1Dialog into the folder img, then the company id, then logos,
        /// then foldernameoflogo, all under the current directory. It renames the copy to nameImg
        /// with the original extension and returns the relative path that is stored in the row.
        /// Example: with company id 4, nameImg logo1_6, folder logo1_7 and source photo.png, it
        /// returns img\4\logos\logo1_7\logo1_6.png.
        /// </summary>
        private string saveImg1(string nameImg, string foldernameoflogo)
        {

            #region Logo 1
            // With a single-selection dialog, FileNames[0] and FileName name the same file.
            string strImgpath = (logo1Dialog.FileNames[0].ToString());
            ///Get File Name Of File Like logo1_1.Jpg
            string justImgName = System.IO.Path.GetFileName(logo1Dialog.FileName);
            ///Split File Name
            string[] xSplit = justImgName.Split('.');
            ///Change File name to  logo1_1.Jpg Any Digit After logo
            xSplit[0] = nameImg;


            int companyId = PropGetSet.SetCompanyId;
            string pathimg = "";
            string pathimgOnlyForPathStore = "";


            // Relative folder names resolve against the current directory, which is also the
            // directory fill_form puts before the stored path, so the copied logo is found on load
            // only if the current directory is the same.
            string yourLogoCompanyWiseFolder = "img";
            if (!Directory.Exists(yourLogoCompanyWiseFolder))
            {
                pathimg = Path.Combine(
                 yourLogoCompanyWiseFolder);
                Directory.CreateDirectory(pathimg);
            }

            pathimg = yourLogoCompanyWiseFolder + "\\";
            pathimgOnlyForPathStore = yourLogoCompanyWiseFolder + "\\";
            //Create Folder Same to  Company Id Like 4
            if (!Directory.Exists(pathimg + companyId.ToString()))

            {
                Directory.CreateDirectory(
                Path.Combine(pathimg, companyId.ToString()));
            }
            pathimg = pathimg + companyId.ToString() + "\\";
            pathimgOnlyForPathStore = pathimgOnlyForPathStore + companyId.ToString() + "\\";

            string yourLogoFolderIn = "logos";
            //Create Folder Name For Logos OD logos
            if (!Directory.Exists(pathimg + yourLogoFolderIn))
            {
                Directory.CreateDirectory(
                Path.Combine(pathimg + yourLogoFolderIn));
            }
            pathimg = pathimg + yourLogoFolderIn + "\\";
            pathimgOnlyForPathStore = pathimgOnlyForPathStore + yourLogoFolderIn + "\\";
            ///Create Folder Name For logo1 like file1 or File2 etc
            if (!Directory.Exists(pathimg + foldernameoflogo))
            {
                Directory.CreateDirectory(
                Path.Combine(pathimg + foldernameoflogo));
            }
            pathimg = pathimg + foldernameoflogo + "\\";
            pathimgOnlyForPathStore = pathimgOnlyForPathStore + foldernameoflogo + "\\";
            // The copy keeps the source name and overwrites any file of that name, then File.Move
            // gives it the new name; File.Move throws if a file with the new name already exists
            // in that folder.
            File.Copy(strImgpath, pathimg + justImgName, true);
            File.Move(pathimg + justImgName, Path.Combine(pathimg, xSplit[0] + "." + xSplit[1]));

            return (pathimgOnlyForPathStore + xSplit[0] + "." + xSplit[1]);
            #endregion
        }

        /// <summary>
        /// Follows the same steps as saveImg1, but reads logo2Dialog.
        /// </summary>
        private string saveImg2(string nameImg, string foldernameoflogo)
        {
            #region Logo 2 
            // logo2Dialog must hold a file name, either from Browse or from fill_form. Otherwise
            // FileNames is empty and indexing throws.
            string strImgpath = (logo2Dialog.FileNames[0].ToString());
            ///Get File Name Of File Like logo1_1.Jpg
            string justImgName = System.IO.Path.GetFileName(logo2Dialog.FileName);
            ///Split File Name
            string[] xSplit = justImgName.Split('.');
            ///Change File name to  logo1_1.Jpg Any Digit After logo
            xSplit[0] = nameImg;
            int companyId = PropGetSet.SetCompanyId;
            string pathimg = "";
            string pathimgOnlyForPathStore = "";

            string yourLogoCompanyWiseFolder = "img";
            if (!Directory.Exists(yourLogoCompanyWiseFolder))
            {
                pathimg = Path.Combine(
                 yourLogoCompanyWiseFolder);
                Directory.CreateDirectory(pathimg);
            }

            pathimg = yourLogoCompanyWiseFolder + "\\";
            pathimgOnlyForPathStore = yourLogoCompanyWiseFolder + "\\";
            //Create Folder Same to  Company Id Like 4
            if (!Directory.Exists(pathimg + companyId.ToString()))

            {
                Directory.CreateDirectory(
                Path.Combine(pathimg, companyId.ToString()));
            }
            pathimg = pathimg + companyId.ToString() + "\\";
            pathimgOnlyForPathStore = pathimgOnlyForPathStore + companyId.ToString() + "\\";

            string yourLogoFolderIn = "logos";
            //Create Folder Name For Logos OD logos
            if (!Directory.Exists(pathimg + yourLogoFolderIn))
            {
                Directory.CreateDirectory(
                Path.Combine(pathimg + yourLogoFolderIn));
            }
            pathimg = pathimg + yourLogoFolderIn + "\\";
            pathimgOnlyForPathStore = pathimgOnlyForPathStore + yourLogoFolderIn + "\\";
            ///Create Folder Name For logo1 like file1 or File2 etc
            if (!Directory.Exists(pathimg + foldernameoflogo))
            {
                Directory.CreateDirectory(
                Path.Combine(pathimg + foldernameoflogo));
            }
            pathimg = pathimg + foldernameoflogo + "\\";
            pathimgOnlyForPathStore = pathimgOnlyForPathStore + foldernameoflogo + "\\";
            File.Copy(strImgpath, pathimg + justImgName, true);
            File.Move(pathimg + justImgName, Path.Combine(pathimg, xSplit[0] + "." + xSplit[1]));

            return (pathimgOnlyForPathStore + xSplit[0] + "." + xSplit[1]);
            #endregion
        }
        /// <summary>
        /// The default button is No. On Yes, the control replaces itself in its parent with
        /// UCHomePage; the parent must be a ContentControl for the cast to succeed.
        /// </summary>
        private void btnclose_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                ((ContentControl)this.Parent).Content = new UCHomePage();
            }

        }

        /// <summary>
        /// Ctrl+S calls the save handler with null arguments, which it does not use. Both shortcuts
        /// act when the key is released, because this is a key-up handler.
        /// </summary>
        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                if (e.Key == Key.S)
                {                   
                    btnsave_Click(null, null);
                    e.Handled = true;
                }
            }
            // Escape asks the same close question as btnclose_Click.
            if (e.Key == Key.Escape)
            {
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    ((ContentControl)this.Parent).Content = new UCHomePage();
                }
            }
        }

        /// <summary>
        /// Tries to open the file for reading with no sharing. Any IOException, including one for a
        /// missing file, counts as locked, while other exceptions such as access denied propagate.
        /// The finally block closes the stream if it was opened.
        /// </summary>
        public static bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }

        /// <summary>
        /// Deletes through the long-lived field vm instead of a fresh context. This handler has no
        /// catch, so a non-numeric id, a row that no longer exists or a failed SaveChanges
        /// propagates out of it. txtlicenceId and txtlicence are not cleared, so the deleted id
        /// stays in the box.
        /// </summary>
        private void btndeleteLic_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(txtlicenceId.Text.Trim()))
            {
                return;
            }
            if (MessageBox.Show("Do you really want to delete LIcence Id =" + txtlicenceId.Text + " ?", "", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
            {
                long listidfordelete = Convert.ToInt64(txtlicenceId.Text);
                var remove_data = (from a in vm.ci_license_details_tbl where a.id == listidfordelete select a).FirstOrDefault();
                vm.ci_license_details_tbl.Remove(remove_data);
                vm.SaveChanges();
                fiiLicese_Listbox();
            }
        }
    }
}
