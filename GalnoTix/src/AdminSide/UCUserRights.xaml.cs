/*
 * Lets an administrator pick a user of the current company and edit that user's menu rights in a
 * tree grid. On load, the combo box is filled with the company's users, and the first one is
 * selected. A selection change reloads that user's vw_menu rows into the shared menus collection
 * and binds them to the grid. The grid then asks treeGrid_RequestTreeItems for children, which
 * queries the shared context obj. Saving deletes the user's login_menu_tbl rows and writes one row
 * per item in menus. Check-state changes are pushed down to every descendant node.
 */
using GalnoTix.model_cs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Syncfusion.UI.Xaml.TreeGrid;

namespace GalnoTix.AdminSide
{
    /// <summary>
    /// Interaction logic for UCUserRights.xaml
    /// </summary>
    public partial class UCUserRights : UserControl
    {
        /// <summary>
        /// Shared context that is replaced on each user change; treeGrid_RequestTreeItems queries
        /// through it, so child lookups use the context created for the latest selection.
        /// </summary>
        KDECSDBContext obj = new KDECSDBContext();
        /// <summary>
        /// Rows of the selected user that the grid is bound to; btnsave_Click writes one row per
        /// item here, taking each item's status value.
        /// </summary>
        ObservableCollection<vw_menu> menus = new ObservableCollection<vw_menu>();

        public UCUserRights()
        {
            InitializeComponent();
            this.Loaded += UCUserRights_Loaded;
        }
        private void UCUserRights_Loaded(object sender, RoutedEventArgs e)
        {
            // Only users whose company_belong_user equals the current company id are listed.
            List<login_cs_tbl> users = obj.login_cs_tbl.Where(r=>r.company_belong_user==PropGetSet.SetCompanyId).ToList();
            cmbUsers.ItemsSource = users;
            cmbUsers.DisplayMemberPath = "user_name_cs";
            cmbUsers.SelectedIndex = 0;
            
        }

        private void cmbUsers_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmbUsers.SelectedIndex != -1)
            {

                login_cs_tbl user = cmbUsers.SelectedValue as login_cs_tbl;
                // A missing user or a user with type_cs 1 gets no tree; the grid is cleared and
                // nothing is queried.
                if (user == null || user.type_cs == 1)
                {
                    treeGrid.ItemsSource = null;
                    return;
                }
                // A fresh context: vw_menu is keyed on the menu id, so a kept one hands back the last user's rows.
                obj = new KDECSDBContext();
                // The query is deferred and runs when the foreach below enumerates it.
                var menu = obj.vw_menu.Where(r => r.company_id == PropGetSet.SetCompanyId && r.login_cs_id==user.login_cs_id);
                menus.Clear();
                foreach (var menuitem in menu)
                {
                    menus.Add(menuitem);
                }
                // With no rows the grid is cleared, so it does not keep showing the previous
                // user's tree while menus is empty.
                if (menus.Count() > 0) {
                    // Any earlier subscription is removed before attaching, so the handler stays
                    // attached once and the grid can ask for children when nodes are expanded.
                    treeGrid.RequestTreeItems -= this.treeGrid_RequestTreeItems;
                    treeGrid.RequestTreeItems += this.treeGrid_RequestTreeItems;
                    treeGrid.SelfRelationRootValue = -1;
                    treeGrid.AutoExpandMode = AutoExpandMode.RootNodesExpanded;
                    treeGrid.ItemsSource = menus;
                    // Rebuilds the nodes from menus after the root value, expand mode and source
                    // have all been set.
                    treeGrid.RepopulateTree();

                }
                else
                {
                    treeGrid.ItemsSource = null;
                }
            }
        }

        private void btnsave_Click(object sender, RoutedEventArgs e)
        {
            // The message alone does not end the method; it is the null check on the selected user
            // below that returns.
            if (cmbUsers.SelectedIndex == -1)
            {
                MessageBox.Show("Please select User First");
            }
            login_cs_tbl user = cmbUsers.SelectedValue as login_cs_tbl;
            if (user == null) return;
            // A separate local context, so this save does not touch the entities tracked by the
            // obj field.
            KDECSDBContext obj = new KDECSDBContext();
            var menu = obj.login_menu_tbl.Where(r => r.company_id == PropGetSet.SetCompanyId && r.login_cs_id == user.login_cs_id);
            // The user's existing rows are deleted and saved before the inserts, so a save
            // replaces the whole set: for example, 12 items in menus leave exactly 12 rows,
            // whatever was stored before.
            obj.login_menu_tbl.RemoveRange(menu);
            obj.SaveChanges();
            foreach (var m in menus)
            {
                login_menu_tbl menu_ = new login_menu_tbl();
                menu_.company_id = PropGetSet.SetCompanyId;
                menu_.login_cs_id = user.login_cs_id;
                menu_.menu_id = m.id;
                // A status of true maps to 1, while false or null maps to 0.
                menu_.status = m.status == true ? 1 : 0;
                obj.login_menu_tbl.Add(menu_);
            }
            obj.SaveChanges();
            MessageBox.Show("Settting Saved Successfully");

        }

        /// <summary>
        /// Replaces this control inside its parent ContentControl with a new instance, which drops
        /// unchecked changes and reloads from the database; a parent of any other type makes the
        /// cast throw.
        /// </summary>
        private void btncancel_Click(object sender, RoutedEventArgs e)
        {
            ((ContentControl)this.Parent).Content = new UCUserRights();
        }

        /// <summary>
        /// At the root (ParentItem null) it returns the user's rows with parent_menu 0; otherwise
        /// it returns rows whose parent_menu is the parent's id. When a query finds nothing,
        /// ChildItems is left unset, so the node gets no children.
        /// </summary>
        void treeGrid_RequestTreeItems(object sender, TreeGridRequestTreeItemsEventArgs e)
        {
            
            login_cs_tbl login = cmbUsers.SelectedValue as login_cs_tbl;
            if (login==null)
            {
                return;
            }
            
            if (e.ParentItem == null)
            {
                var root = obj.vw_menu.Where(r => r.company_id == PropGetSet.SetCompanyId && r.login_cs_id == login.login_cs_id && r.parent_menu== (long?)0); ;


                // Count runs one query, and ChildItems is then given the still-deferred query,
                // which runs again when the grid reads it.
                if (root.Count() > 0)
                    e.ChildItems = root;

            }
            else
            {
                vw_menu parentmenu = e.ParentItem as vw_menu;
                if (parentmenu != null)
                {
                    var menu = obj.vw_menu.Where(r => r.company_id == PropGetSet.SetCompanyId && r.login_cs_id == login.login_cs_id && r.parent_menu == parentmenu.id);
                    if (menu.Count() > 0)
                        e.ChildItems = menu;
                }
            }
        }
        void treeGrid_NodeCheckStateChanged(object sender, NodeCheckStateChangedEventArgs e)
        {
           

            TreeNode node = e.Node;
            // Pushes the changed node's state, including an indeterminate null, down to all of its
            // descendants.
            checknodes(node, node.IsChecked);
        }

        /// <summary>
        /// Depth-first recursion: each child is set and then its own children, down to the leaves.
        /// </summary>
        static void checknodes(TreeNode node, bool? check)
        {
            if (node.HasChildNodes)
            {
                foreach (var item in node.ChildNodes)
                {
                    item.SetCheckedState(check, true, true);
                    checknodes(item, check);

                }
            }
        }

        private void btnselectall_Click(object sender, RoutedEventArgs e)
        {

            // Iterates only treeGrid.View.Nodes.
            foreach (TreeNode idnode in treeGrid.View.Nodes)
            {
                idnode.SetCheckedState(true, true, true);
            }
        }

        private void btnunselect_Click(object sender, RoutedEventArgs e)
        {
            foreach (TreeNode idnode in treeGrid.View.Nodes)
            {
                idnode.SetCheckedState(false, true, true);
            }
        }
    }
}
