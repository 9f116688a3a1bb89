/*
 * Saves the challan entered on this control. It first checks the header fields, then adds or
 * updates the main row. After that it rebuilds the challan's lines, tax rows, party address and
 * stock entries, and finally clears the form and prints. The header is saved first so that a new
 * challan gets its id, which every child row then takes as DC_master_id. Child rows are replaced
 * rather than edited: rows stored under the id are removed, and the current contents of DC,
 * perticular_tran_list, perticular_tran_list1 and DC_additional_info are added again. PO remaining
 * quantities are worked out before the old lines are removed, and that query leaves out rows
 * stored under this challan's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using GalnoTix.model;
using System.Windows;
using GalnoTix.model_cs;
using Syncfusion.UI.Xaml.Grid;
using System.Data.Entity;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCDCTran.xaml
    /// </summary>
    public partial class UCDCTran : UserControl
    {
        #region Events
        /// <summary>
        /// The steps run in a fixed order: validate, calculate, save the header, update PO
        /// quantities, replace lines, taxes and address, rebuild stock, save, then clear and print.
        /// </summary>
        private void btn_save_Click(object sender, RoutedEventArgs e)
        {
            #region Variable
            // Stays null for a new challan; it is looked up in vm when txtid holds an existing id.
            DC_tran_main_tbl DC_main = null;
            #endregion

            #region Validation
            // Every failing check adds to one message rather than stopping at the first, so the
            // user sees all missing fields at once.
            bool Validate = true;
            string stringValidate = string.Empty;
            if (string.IsNullOrEmpty(txt_tr_no.Text))
            {
                stringValidate = "Please Enter Valid Transaction No\n";
                Validate = false;
            }
            if (cmb_account.SelectedIndex == -1)
            {
                stringValidate += "Please Enter Valid Account \n";
                Validate = false;
            }
            // The save goes ahead if either the view list or the grid lines hold rows.
            if (vw_DC.Count == 0 && DC.Count() == 0)
            {
                stringValidate += "Please Enter Valid Transactions \n";
                Validate = false;
            }
            if (!Validate)
            {
                MessageBox.Show(stringValidate);
                return;
            }
            #endregion
            // The amount text boxes are read only after this call, so the stored amounts reflect
            // what calculate leaves in them.
            calculate();
            // Typed text that matches no godown adds a new godown. The challan takes the new
            // godown's id once it has been saved.
            godown_master_tbl godown = null;
            // SelectedIndex -1 means the typed text matches no item. The new row is only added to
            // the context here and gets its id at the SaveChanges below.
            if (cmb_godown.SelectedIndex == -1)
            {
                godown = new godown_master_tbl();
                godown.name = cmb_godown.Text;
                vm.godown_master_tbl.Add(godown);
            }


            #region Save
            // An empty txtid means a new challan. A number looks up the stored row, so that the
            // same object is updated in place.
            if (txtid.Text != "")
            {
                long DC_old_id = Convert.ToInt64(txtid.Text);
                DC_main = vm.DC_tran_main_tbl.FirstOrDefault(r => r.id == DC_old_id);
            }
            // This also covers an id that is no longer in vm; that challan is then saved as a new
            // row.
            if (DC_main == null)
            {
                DC_main = new DC_tran_main_tbl();
            }
            DC_main.tr_no = txt_tr_no.Text;
            DC_main.ref_no = txt_ref_no.Text;
            // A blank date box leaves the date already on the row untouched, so clearing it while
            // editing keeps the old date. Convert.ToDateTime throws on text that is not a date.
            if (!string.IsNullOrWhiteSpace(txt_tran_date.Text))
            {
                DC_main.tr_date = Convert.ToDateTime(txt_tran_date.Text);
            }

            DC_main.order_no = txt_order_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_order_date.Text))
            {
                DC_main.order_date = Convert.ToDateTime(txt_order_date.Text);
            }
            DC_main.dc_no = txt_dc_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_dc_date.Text))
            {
                DC_main.dc_date = Convert.ToDateTime(txt_dc_date.Text);
            }
            DC_main.quatation_no = txt_quatation_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_quatation_date.Text))
            {
                DC_main.quatation_date = Convert.ToDateTime(txt_quatation_date.Text);
            }
            DC_main.account_id = Convert.ToInt64(cmb_account.SelectedValue);
            DC_main.godown_id = Convert.ToInt64(cmb_godown.SelectedValue);
            // Blank amount boxes are written back as "0", so Convert.ToDecimal gets a number and
            // the form shows the value that is stored.
            if (string.IsNullOrEmpty(txt_total_amount.Text.Trim()))
            {
                txt_total_amount.Text = "0";
            }
            DC_main.total_amount = Convert.ToDecimal(txt_total_amount.Text);
            if (string.IsNullOrEmpty(txt_net_amount.Text.Trim()))
            {
                txt_net_amount.Text = "0";
            }
            DC_main.net_amount = Convert.ToDecimal(txt_net_amount.Text);
            DC_main.is_manual = chk_manual.IsChecked;
            if (string.IsNullOrEmpty(txt_round_off.Text.Trim()))
            {
                txt_round_off.Text = "0";
            }
            // Non-numeric text is stored as 0, as calculate leaves it out of the gross amount.
            decimal round_off;
            decimal.TryParse(txt_round_off.Text, out round_off);
            DC_main.round_off = round_off;
            if (string.IsNullOrEmpty(txt_gross_amount.Text.Trim()))
            {
                txt_gross_amount.Text = "0";
            }
            DC_main.gross_amount = Convert.ToDecimal(txt_gross_amount.Text);
            if (string.IsNullOrEmpty(txt_cash_paid.Text.Trim()))
            {
                txt_cash_paid.Text = "0";
            }
            DC_main.cash_paid = Convert.ToDecimal(txt_cash_paid.Text);
            if (!string.IsNullOrWhiteSpace(txt_due_date.Text))
            {
                DC_main.due_date = Convert.ToDateTime(txt_due_date.Text);
            }
            // Stored as 1 only when the box is checked; unchecked and indeterminate both give 0.
            DC_main.incGST = chkIncGST.IsChecked == true ? 1 : 0;
            DC_main.status = 1;
            // An id of 0 means the row has not been saved yet. Only then is it added and the
            // DC_tran_no of the status 1 transaction_number_tbl row moved on by one, for example
            // 41 to 42, so re-saving an existing challan uses no new number.
            if (DC_main.id == 0)
            {
                vm.DC_tran_main_tbl.Add(DC_main);
                transaction_number_tbl tran = vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1);
                tran.DC_tran_no = tran.DC_tran_no + 1;
            }
            vm.UndoUpdates(vm);
            // This save gives a new challan its id and a new godown its id; both are needed by the
            // steps below.
            vm.SaveChanges();
            if (godown != null)
            {
                // The godown id is only known after the save above. It reaches the database at a
                // later SaveChanges.
                DC_main.godown_id = Convert.ToInt64(godown.id);
            }

            #region Save DC_tran
            // PO_ids collects the PO headers touched by these lines, so that their remaining flag
            // can be checked again once the line quantities are saved.
            long? last_PO_id = 0;
            bool flagsave = false;
            PO_ids = new List<long>();
            foreach (var item in DC)
            {
                #region PO
                if (item.PO_tran_id != null)
                {
                    var PO_main = vm.PO_tran_main_tbl.FirstOrDefault(r => r.id == item.PO_master_id);
                    // last_PO_id holds the last PO seen, so flagsave starts again only when the PO
                    // changes between consecutive lines. Lines of one PO that are not next to each
                    // other add the same id to PO_ids again.
                    if (item.PO_master_id != last_PO_id)
                    {
                        PO_ids.Add(Convert.ToInt64(item.PO_master_id));
                        flagsave = false;
                        last_PO_id = item.PO_master_id;
                    }
                    // Qty already taken against this PO line by other saved challan lines, with
                    // this challan's own rows left out. For example, PO qty 10, 4 taken elsewhere and
                    // 3 on this challan gives remaining 3.
                    var discharge_qty = vm.DC_tran_tbl.Where(r => r.PO_tran_id == item.PO_tran_id && r.DC_master_id != DC_main.id).Sum(r => r.Qty);
                    // Sums every line in DC against the same PO line. A PO line split over several
                    // challan lines therefore gives the same total each time it is visited.
                    var current_qty = DC.Where(r => r.PO_tran_id == item.PO_tran_id).Sum(r => r.Qty);
                    var PO_tran = vm.PO_tran_tbl.FirstOrDefault(r => r.id == item.PO_tran_id);
                    if (PO_tran != null)
                    {
                        if (discharge_qty == null)
                        {
                            discharge_qty = 0;
                        }
                        if (current_qty == null)
                        {
                            current_qty = 0;
                        }
                        // The result can fall below zero when more is taken than the PO line
                        // holds; that case takes the else branch.
                        PO_tran.remaining_qty = PO_tran.Qty - (discharge_qty + current_qty);
                        // An open PO line marks its header open with remaining_qty 1 and sets
                        // flagsave. A later fully taken line of the same PO then does not reset
                        // the header to 0.
                        if (PO_tran.remaining_qty > 0)
                        {
                            if (PO_main != null)
                            {
                                PO_main.status = 0;
                                PO_main.remaining_qty = 1;
                                flagsave = true;
                            }
                        }
                        else
                        {
                            PO_main.status = 0;
                            if (!flagsave)
                            {
                                PO_main.remaining_qty = 0;
                            }
                        }
                    }
                }
                #endregion
            }
            // The PO line remaining quantities are saved here, so the count queries below read the
            // new values.
            vm.SaveChanges();
            // Each header flag is worked out again from all lines of that PO in the database,
            // including lines on no challan here, and overrides the value set in the loop. For
            // example, PO lines with remaining 0 and 2 leave remaining_qty at 1.
            foreach (var po in PO_ids)
            {
                var pom = vm.PO_tran_main_tbl.FirstOrDefault(r => r.id == po);
                if (vm.PO_tran_tbl.Count(r => r.remaining_qty > 0 && r.PO_master_id == po) > 0)
                {
                    if (pom != null)
                    {
                        pom.remaining_qty = 1;
                    }
                }
                else
                {
                    if (pom != null)
                    {
                        pom.remaining_qty = 0;
                    }
                }
            }
            // The old lines of this challan are deleted and the current lines inserted again, so
            // edited, removed and new rows all end up as one set.
            List<DC_tran_tbl> tran_list = vm.DC_tran_tbl.Where(r => r.DC_master_id == DC_main.id).ToList();
            if (tran_list != null)
            {
                vm.DC_tran_tbl.RemoveRange(tran_list);
            }
            vm.SaveChanges();
            foreach (DC_tran_tbl item in DC)
            {
                // Uid is copied from the view row that matches the line's current id. This must
                // happen before id is reset to 0, or the lookup would search for id 0.
                item.Uid = vw_DC.FirstOrDefault(r => r.id == item.id).Uid;
                item.id = 0;
                item.status = 1;
                item.DC_master_id = DC_main.id;
                // Each line is added as a new row under DC_main.id, with remaining_qty starting at
                // its full Qty.
                item.remaining_qty = item.Qty;
                vm.DC_tran_tbl.Add(item);
            }
            #endregion

            #region DC_taxes

            // Tax rows are replaced the same way. Status 1 marks rows from perticular_tran_list
            // and status 2 marks rows from perticular_tran_list1; the status is what tells the two
            // sets apart in DC_taxes_tran_tbl.
            List<DC_taxes_tran_tbl> taxes_list = vm.DC_taxes_tran_tbl.Where(r => r.DC_master_id == DC_main.id).ToList();
            if (taxes_list != null)
            {
                vm.DC_taxes_tran_tbl.RemoveRange(taxes_list);
            }

            foreach (var t in perticular_tran_list)
            {
                DC_taxes_tran_tbl tax = new DC_taxes_tran_tbl();
                tax.DC_master_id = DC_main.id;
                tax.percent = t.percent;
                tax.perticular = t.perticular;
                tax.perticular_on = t.perticular_on;
                tax.amount = t.amount;
                tax.plusminus = t.plusminus;
                tax.status = 1;
                vm.DC_taxes_tran_tbl.Add(tax);
            }

            foreach (var t in perticular_tran_list1)
            {
                DC_taxes_tran_tbl tax = new DC_taxes_tran_tbl();
                tax.DC_master_id = DC_main.id;
                tax.percent = t.percent;
                tax.perticular = t.perticular;
                tax.perticular_on = t.perticular_on;
                tax.amount = t.amount;
                tax.plusminus = t.plusminus;
                tax.status = 2;
                vm.DC_taxes_tran_tbl.Add(tax);
            }
            #endregion DC_taxes

            #region Add Party Address

            // The stored address row of this challan is removed, and a fresh object stands in when
            // none was entered.
            var List_DC_additional_info = vm.DC_Additional_info_tbl.Where(r => r.DC_master_id == DC_main.id);
            if (List_DC_additional_info != null)
            {
                vm.DC_Additional_info_tbl.RemoveRange(List_DC_additional_info);
            }
            if (DC_additional_info == null)
            {
                DC_additional_info = new DC_Additional_info_tbl();
            }
            // The address is added only when party_address is not the empty string.
            if (DC_additional_info.party_address != "")
            {
                DC_additional_info.DC_master_id = DC_main.id;
                vm.DC_Additional_info_tbl.Add(DC_additional_info);
            }

            #endregion
            #region Stock
            // Stock rows for this challan are deleted and saved first. CreateStock then runs once
            // for each line, with its stock_tran_id, the header and the line. DeleteUnusedStock
            // runs last for the same entity and id.
            PropGetSet.DeleteStock((long)EntityEnum.DC_tran_main_tbl, DC_main.id, vm);
            vm.SaveChanges();
            foreach (DC_tran_tbl item in DC)
            {
                PropGetSet.CreateStock((long)EntityEnum.DC_tran_main_tbl, "Purchase DC ", item.stock_tran_id, DC_main, item, 1, item.Pur_Rate);
            }
            PropGetSet.DeleteUnusedStock((long)EntityEnum.DC_tran_main_tbl, DC_main.id, vm);


            #endregion
            // This save commits the lines, tax rows, address, stock and the new godown id in one
            // step.
            vm.SaveChanges();

            #endregion
            MessageBox.Show("Transaction Saved Successfully");

            #region Print

            // Both values are taken before the clearing calls below, so they belong to the challan
            // just saved.
            var vwac = cmb_account_no.SelectedValue as vw_ac_account_master;
            var res= NumberToWord.WordConvert(Convert.ToDecimal(DC_main.gross_amount));
            deleteUnsavedTran();
            ReloadAllCmbForStock();
            loadAccountandGodown();
            clearStockpage();
            clearMasterPage();
            txt_ref_no.Focus();
            chk_manual.IsChecked = false;
            txt_round_off.Text = "";
            txtid.Text = "";
            // When rateboxnumber is 0, no rate box is cleared.
            if (rateboxnumber != 0)
                txtStock[rateboxnumber].Text = "";
            // A new empty address object makes the next challan start without this one's address.
            DC_additional_info = new DC_Additional_info_tbl();
            if (vwac != null)
            {
                long acc = Convert.ToInt64(vwac.id);
                balnace(acc);
            }
            // Printing goes by the saved id, after every SaveChanges. DC_main still holds its id
            // after the form is cleared, and lblBalance is cleared only once it has been passed to
            // the print.
            PrintInvoiceSetting.PrintReport(Convert.ToString(DC_main.id), "purchaseDc", true, lblBalance.Content.ToString(),res);
            lblBalance.Content = "";
            #endregion
        }
        #endregion
    }
}
