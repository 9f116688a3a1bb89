/*
 * A WPF control that lists the login accounts of the current company and creates, edits and
 * deletes them through one shared database context. Double-clicking a grid row copies it into the
 * form, and an empty id box means the next save inserts a new account. Each save also rebuilds
 * that account's menu rows. Saving, cancelling or deleting replaces this control in its parent
 * with a fresh instance, which clears the form and reloads the grid.
 */
namespace GalnoTix.AdminSide
{
    using GalnoTix.model;
    using GalnoTix.model_cs;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;

    public partial class UCUserCreation : UserControl
    {
        /// <summary>
        /// One context serves the whole control, so grid rows and the rows fetched again by id come
        /// from the same context.
        /// </summary>
        private KDECSDBContext obj = new KDECSDBContext();

        public UCUserCreation()
        {
            InitializeComponent();
            this.Loaded += UCUserCreation_Loaded;
        }

        void UCUserCreation_Loaded(object sender, RoutedEventArgs e)
        {
            // Only accounts whose company_belong_user equals PropGetSet.SetCompanyId are shown.
            List<login_cs_tbl> login_cs_tbl = obj.login_cs_tbl.Where(r => r.company_belong_user == PropGetSet.SetCompanyId).ToList();
            dataGrid.ItemsSource = login_cs_tbl;

            // Rows are removed only through the Delete key handler below, which asks for
            // confirmation first.
            dataGrid.CanUserDeleteRows = false;
        }

        private void btncancel_Click(object sender, RoutedEventArgs e)
        {
            (this.Parent as ContentControl).Content = new UCUserCreation();
        }

        private void btnsave_Click(object sender, RoutedEventArgs e)
        {
            // The checks run in this order and stop at the first failure, showing one message per
            // save attempt.
            if (string.IsNullOrEmpty(txtUserName.Text))
            {
                MessageBox.Show("User Name is Mandatory"); return;
            }
            if (string.IsNullOrEmpty(txtPassword.Password))
            {
                MessageBox.Show("Password is Mandatory"); return;
            }
            if (string.IsNullOrEmpty(txtconfirm.Password))
            {
                MessageBox.Show("Confirm Password is Mandatory"); return;
            }
            if (txtconfirm.Password != txtPassword.Password)
            {
                MessageBox.Show("Password and Confirm Password Missmatch"); return;
            }
            if (string.IsNullOrEmpty(txtMobileNo.Text))
            {
                MessageBox.Show("Mobile No is Mandatory"); return;
            }
            login_cs_tbl login_cs_tbl = new login_cs_tbl();
            Boolean isnew = false;
            // A non-empty id box means an existing row is being edited; the id comes from the
            // double-click handler.
            if (txtid.Text != "")
            {
                long id = Convert.ToInt64(txtid.Text);
                login_cs_tbl = obj.login_cs_tbl.Where(r => r.login_cs_id == id).FirstOrDefault();
                // A row with type_cs 1 sets isnew, which later keeps its type and user name
                // unchanged while its password and mobile number are still overwritten.
                if (login_cs_tbl.type_cs == 1)
                    isnew = true;
                login_cs_tbl.modify_date = DateTime.Now;
            }
            else
            {
                login_cs_tbl.insert_date = DateTime.Now;
            }

            login_cs_tbl.company_belong_user = PropGetSet.SetCompanyId;
            // The password is hashed every time, because the edit form starts with an empty
            // password box.
            login_cs_tbl.pwd = PropGetSet.HashPassword(txtPassword.Password.Trim());
            if (!isnew)
            {
                // A new account or any row without type 1 gets type 2.
                login_cs_tbl.type_cs = 2;
                login_cs_tbl.user_name_cs = txtUserName.Text.Trim();
            }
            login_cs_tbl.mobileno = txtMobileNo.Text.Trim();
            if (txtid.Text == "")
            {
                obj.login_cs_tbl.Add(login_cs_tbl);
            }
            // The account is saved before its menu rows are written, so a newly inserted row's
            // login_cs_id can be read and used below.
            obj.SaveChanges();

            // Existing menu rows for this account and company are removed first, so saving twice
            // does not duplicate them.
            var menu_delete = obj.login_menu_tbl.Where(r => r.company_id == PropGetSet.SetCompanyId  && r.login_cs_id == login_cs_tbl.login_cs_id);
            obj.login_menu_tbl.RemoveRange(menu_delete);
            obj.SaveChanges();

            // Every menu in menu_master_tbl gets one row with status 1 for this account.
            foreach (menu_master_tbl item in obj.menu_master_tbl)
            {
                login_menu_tbl login_menu_tbl = new login_menu_tbl();
                login_menu_tbl.company_id = PropGetSet.SetCompanyId;
                login_menu_tbl.login_cs_id = login_cs_tbl.login_cs_id;
                login_menu_tbl.menu_id = item.id;
                login_menu_tbl.status = 1;
                obj.login_menu_tbl.Add(login_menu_tbl);
            }
            obj.SaveChanges();
            (this.Parent as ContentControl).Content = new UCUserCreation();
        }

        private void dataGrid_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            login_cs_tbl login_cs_tbl = dataGrid.SelectedValue as login_cs_tbl;
            if (login_cs_tbl == null)
                return;
            long id = Convert.ToInt64(login_cs_tbl.login_cs_id);
            // The box is cleared before the new id is set.
            txtid.Text = "";
            txtid.Text = id.ToString();
            txtUserName.Text = login_cs_tbl.user_name_cs;
            // Only a hash of the password is stored, so an edit sets the password again.
            txtPassword.Password = "";
            txtMobileNo.Text = login_cs_tbl.mobileno;
        }

        private void grditem_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                // Only the Delete key triggers this, and nothing is removed unless the user
                // answers Yes.
                if (MessageBox.Show("Do you really want to delete  ?", "", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                {
                    login_cs_tbl login_cs_tbl = dataGrid.SelectedValue as login_cs_tbl;
                    if (login_cs_tbl == null)
                        return;
                    long id = Convert.ToInt64(login_cs_tbl.login_cs_id);
                    // The row is fetched again by id before it is removed.
                    login_cs_tbl item_login_cs_tbl = obj.login_cs_tbl.Where(r => r.login_cs_id == id).FirstOrDefault();

                    if (item_login_cs_tbl != null)
                    {
                        // Accounts with type_cs 1 are refused, the same type that saving protects.
                        if (item_login_cs_tbl.type_cs == 1)
                        {
                            MessageBox.Show("Can not delete admin user");
                            return;
                        }
                    
                        obj.login_cs_tbl.Remove(item_login_cs_tbl);
                        obj.SaveChanges();
                        (this.Parent as ContentControl).Content = new UCUserCreation();
                    }
                }
            }
        }


    }
}
