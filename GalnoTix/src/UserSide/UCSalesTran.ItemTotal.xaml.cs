/*
 * Works out one sale line's discount, scheme, VAT, expense, GST and total, either from the entry
 * boxes in txtStock or, when a row object is passed, from that row. It first reads the Hamali and
 * Fright settings and sums vw_sales into the bases that split those charges across lines. It then
 * scans txtStock by control name for values and for the positions of the boxes to write back. Row
 * values then replace the box values, and the amounts are computed one of two ways: backwards from
 * a tax-inclusive rate (boxes only) or forwards from the rate. Results go back into the boxes,
 * with txtStock_TextChanged detached around each write, or onto the row; the fields original_rate
 * and rateboxnumber are read and written along the way.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using GalnoTix.model;
using System.Data.Entity;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCSalesTran.xaml
    /// </summary>
    public partial class UCSalesTran : UserControl
    {
        /// <summary>
        /// stockvalues is bound dynamically, so each member named below must exist on the row at
        /// run time or the call throws; when it is null, the txtStock boxes are both the source and
        /// the target.
        /// </summary>
        private void populate_item_total(dynamic stockvalues = null)
        {
            // These bases are the divisors that share this sale's freight and hamali charges
            // across its lines; they are used only when a row object is passed.
            decimal? hamaliBase = 0, frightBase = 0;
            long? hamali = 0;
            // A missing setting leaves its mode at 0.
            var hamaliSetting = vm.GST_Setting_tbl.FirstOrDefault(r => r.name == "Hamali");
            if (hamaliSetting != null)
            {
                hamali = hamaliSetting.value;
            }
            long? fright = 0;
            var frightSetting = vm.GST_Setting_tbl.FirstOrDefault(r => r.name == "Fright");
            if (frightSetting != null)
            {
                fright = frightSetting.value;
            }
            // Mode 0 shares the charge by line value and any other mode by quantity; for example,
            // lines of 10 at 50 and 5 at 100 give a base of 1000 in mode 0 and 15 otherwise.
            if (hamali == 0)
            {
                hamaliBase = vw_sales.Sum(r => r.Qty * r.Credit_Sale_Rate);
            }
            else
            {
                hamaliBase = vw_sales.Sum(r => r.Qty);
            }
            if (fright == 0)
            {
                frightBase = vw_sales.Sum(r => r.Qty * r.Credit_Sale_Rate);
            }
            else
            {
                frightBase = vw_sales.Sum(r => r.Qty);
            }

            // Every amount and percent starts at 0, so a box that is absent or blank counts as
            // zero in the sums below.
            decimal gross_total = 0, gst_per = 0, cgst_amount = 0, sgst_amount = 0, igst_amount = 0, cess_amount = 0, vat_per = 0, cgst_per = 0, sgst_per = 0, igst_per = 0, cess_per = 0, disc_per = 0, disc_amount = 0, vat_amount = 0, sceheme_per = 0, sceheme_amount = 0, exp_per = 0, exp_amount = 0, quantity = 0;
            // These are positions in txtStock of boxes written back later; 0 means not found, so a
            // box at position 0 is never written.
            int total_no = 0, disc_amount_no = 0, vat_amount_no = 0, cgst_amount_no = 0, sgst_amount_no = 0, igst_amount_no = 0, cess_amount_no = 0, scheme_amount_no = 0, exp_amount_no = 0;

            // Boxes are matched by Name, and text that is not a valid decimal makes
            // Convert.ToDecimal throw.
            for (int index = 0; index < countTxtStockController; index++)
            {
                TextBox control = txtStock[index];
                if (control.Name == "Qty" && !string.IsNullOrWhiteSpace(control.Text))
                {
                    quantity = Convert.ToDecimal(control.Text);
                }
                // For gross_total, whichever of base_rate and Credit_Sale_Rate comes later in
                // txtStock wins, while original_rate takes base_rate whenever that box is filled.
                if (control.Name == "base_rate")
                {
                    if (!string.IsNullOrWhiteSpace(control.Text))
                    {
                        gross_total = Convert.ToDecimal(control.Text);
                        original_rate = gross_total.ToString();
                    }
                    baserateboxnumber = index;
                }
                if (control.Name == "Credit_Sale_Rate")
                {
                    if (!string.IsNullOrWhiteSpace(control.Text))
                    {
                        gross_total = Convert.ToDecimal(control.Text);
                        // original_rate is a field and is not cleared on this path, so
                        // Credit_Sale_Rate fills it only when it is still empty at this point.
                        if (original_rate == "")
                        {
                            original_rate = gross_total.ToString();
                        }
                    }
                    // rateboxnumber is the box the rate is written back to, and it is recorded
                    // even when the box is blank.
                    rateboxnumber = index;
                }
                if (control.Name == "VATAmt")
                {
                    if (!string.IsNullOrWhiteSpace(control.Text))
                    {
                        vat_amount = Convert.ToDecimal(control.Text);
                    }
                    vat_amount_no = index;
                }
                if (control.Name == "CGST_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(control.Text))
                    {
                        cgst_amount = Convert.ToDecimal(control.Text);
                    }
                    cgst_amount_no = index;
                }
                if (control.Name == "SGST_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(control.Text))
                    {
                        sgst_amount = Convert.ToDecimal(control.Text);
                    }
                    sgst_amount_no = index;
                }
                if (control.Name == "IGST_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(control.Text))
                    {
                        igst_amount = Convert.ToDecimal(control.Text);
                    }
                    igst_amount_no = index;
                }
                if (control.Name == "Cess_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(control.Text))
                    {
                        cess_amount = Convert.ToDecimal(control.Text);
                    }
                    cess_amount_no = index;
                }
                // Percent boxes are only read, so no position is kept for them.
                if (control.Name == "Vat_in_Per")
                {
                    if (!string.IsNullOrWhiteSpace(control.Text))
                    {
                        vat_per = Convert.ToDecimal(control.Text);
                    }
                }
                if (control.Name == "CGST_in_per")
                {
                    if (!string.IsNullOrWhiteSpace(control.Text))
                    {
                        cgst_per = Convert.ToDecimal(control.Text);
                    }
                }
                if (control.Name == "SGST_in_per")
                {
                    if (!string.IsNullOrWhiteSpace(control.Text))
                    {
                        sgst_per = Convert.ToDecimal(control.Text);
                    }
                }
                if (control.Name == "IGST_in_per")
                {
                    if (!string.IsNullOrWhiteSpace(control.Text))
                    {
                        igst_per = Convert.ToDecimal(control.Text);
                    }
                }
                if (control.Name == "Cess_in_per")
                {
                    if (!string.IsNullOrWhiteSpace(control.Text))
                    {
                        cess_per = Convert.ToDecimal(control.Text);
                    }
                }
                if (control.Name == "Disc_in_Per")
                {
                    if (!string.IsNullOrWhiteSpace(control.Text))
                    {
                        disc_per = Convert.ToDecimal(control.Text);
                    }
                }
                if (control.Name == "DisAmt")
                {
                    if (!string.IsNullOrWhiteSpace(control.Text))
                    {
                        disc_amount = Convert.ToDecimal(control.Text);
                    }
                    disc_amount_no = index;
                }
                if (control.Name == "SchemePer")
                {
                    if (!string.IsNullOrWhiteSpace(control.Text))
                    {
                        sceheme_per = Convert.ToDecimal(control.Text);
                    }
                }
                if (control.Name == "SchemeAmt")
                {
                    if (!string.IsNullOrWhiteSpace(control.Text))
                    {
                        sceheme_amount = Convert.ToDecimal(control.Text);
                    }
                    scheme_amount_no = index;
                }
                if (control.Name == "ExpPer")
                {
                    if (!string.IsNullOrWhiteSpace(control.Text))
                    {
                        exp_per = Convert.ToDecimal(control.Text);
                    }
                }
                if (control.Name == "ExpAmt")
                {
                    if (!string.IsNullOrWhiteSpace(control.Text))
                    {
                        exp_amount = Convert.ToDecimal(control.Text);
                    }
                    exp_amount_no = index;
                }
                // The Total box is only written, never read.
                if (control.Name == "Total")
                {
                    total_no = index;
                }
            }

            // for manual editing
            if (stockvalues != null)
            {
                // For a row, these values replace whatever the boxes gave.
                quantity = Convert.ToDecimal(stockvalues.Qty);
                // original_rate is cleared first, so a rate left from the boxes or an earlier row
                // is not kept.
                original_rate = "";
                // A rate of 0 counts as not set, so a zero base_rate falls back to
                // Credit_Sale_Rate; when both are set, gross_total ends on Credit_Sale_Rate and
                // original_rate on base_rate.
                if (!(stockvalues.base_rate == null || stockvalues.base_rate == 0))
                {
                    gross_total = Convert.ToDecimal(stockvalues.base_rate);
                    original_rate = gross_total.ToString();
                }
                if (!(stockvalues.Credit_Sale_Rate == null || stockvalues.Credit_Sale_Rate == 0))
                {
                    gross_total = Convert.ToDecimal(stockvalues.Credit_Sale_Rate);
                    if (original_rate == "")
                    {
                        original_rate = gross_total.ToString();
                    }
                }
                // For a row, only DisAmt and SchemeAmt read here can reach the result, and only
                // when their percent is 0; the GST, VAT and expense amounts are all recomputed
                // below.
                vat_amount = Convert.ToDecimal(stockvalues.VATAmt);
                cgst_amount = Convert.ToDecimal(stockvalues.CGST_in_per);
                sgst_amount = Convert.ToDecimal(stockvalues.SGST_in_per);
                igst_amount = Convert.ToDecimal(stockvalues.IGST_in_per);
                cess_amount = Convert.ToDecimal(stockvalues.Cess_in_per);
                vat_per = Convert.ToDecimal(stockvalues.Vat_in_Per);
                cgst_per = Convert.ToDecimal(stockvalues.CGST_in_per);
                sgst_per = Convert.ToDecimal(stockvalues.SGST_in_per);
                igst_per = Convert.ToDecimal(stockvalues.IGST_in_per);
                cess_per = Convert.ToDecimal(stockvalues.Cess_in_per);
                disc_per = Convert.ToDecimal(stockvalues.Disc_in_Per);
                disc_amount = Convert.ToDecimal(stockvalues.DisAmt);
                sceheme_per = Convert.ToDecimal(stockvalues.SchemePer);
                sceheme_amount = Convert.ToDecimal(stockvalues.SchemeAmt);
                exp_per = Convert.ToDecimal(stockvalues.ExpPer);
                exp_amount = Convert.ToDecimal(stockvalues.ExpAmt);
            }

            // With no rate at all, productTotal becomes 0, and only fixed amounts typed in boxes
            // move the total.
            if (original_rate == "")
            {
                // if even vase_rate is empty
                original_rate = "0";
            }
            else
            {
                if (stockvalues == null)
                {
                    // The handler is detached so that setting Text does not raise
                    // txtStock_TextChanged, and it is reattached afterwards; the value written is
                    // original_rate, so a filled base_rate replaces the shown Credit_Sale_Rate.
                    txtStock[rateboxnumber].TextChanged -= txtStock_TextChanged;
                    if (rateboxnumber != 0 && quantity != 0)
                    {
                        txtStock[rateboxnumber].Text = Convert.ToString(original_rate);
                    }
                    txtStock[rateboxnumber].TextChanged += txtStock_TextChanged;
                }
                else if (rateboxnumber != 0 && quantity != 0)
                {
                    // A row gets the rate under the same conditions: a rate box was found and the
                    // quantity is not 0.
                    stockvalues.Credit_Sale_Rate = Convert.ToDecimal(original_rate);
                }
            }

            #region if already checked include vat
            // productTotal is the line value before any discount or tax, for example 10 × 118 =
            // 1180.
            decimal productTotal = quantity * Convert.ToDecimal(original_rate);

            // This branch runs only for the boxes. Layers are peeled off in the reverse of the
            // forward order below: GST, then VAT and expense, then scheme, then discount.
            // productTotal is left as entered, so the line total stays quantity × entered rate.
            if (chkIncludeVat.IsChecked == true && stockvalues == null)
            {
                decimal sale_cgst_amount = 0, sale_sgst_amount = 0, sale_igst_amount = 0, sale_cess_amount = 0;
                // For example, 1180 with CGST 9 and SGST 9 gives 100 × 1180 / 118 = 1000, and each
                // GST amount is 90.
                var IncludedAmountTotal = Math.Round(100 * productTotal / (100 + cgst_per + sgst_per + igst_per + cess_per), 8);

                sale_cgst_amount = Math.Round(IncludedAmountTotal * cgst_per / 100, 2);
                sale_sgst_amount = Math.Round(IncludedAmountTotal * sgst_per / 100, 2);
                sale_igst_amount = Math.Round(IncludedAmountTotal * igst_per / 100, 2);
                sale_cess_amount = Math.Round(IncludedAmountTotal * cess_per / 100, 2);

                // if vat amount is 0 then include gst against vat and subtract gst from amount because by backcalculation it may have vat amount
                if (vat_per == 0)
                {
                    // With no VAT percent, the VAT amount already in the box is taken off as a
                    // fixed sum; likewise the expense amount with no expense percent.
                    IncludedAmountTotal = IncludedAmountTotal - vat_amount;
                }
                if (exp_per == 0)
                {
                    IncludedAmountTotal = IncludedAmountTotal - exp_amount;
                }

                if (vat_per != 0 || exp_per != 0)
                {
                    // VAT and expense are peeled off the GST-exclusive amount together, as both
                    // are charged on the same amount. For example, 1000 at VAT 5% gives
                    // 952.38095238, and the VAT shown is 47.62.
                    var vat = Math.Round(100 * IncludedAmountTotal / (100 + vat_per + exp_per), 8);
                    if (vat_per != 0)
                    {
                        vat_amount = Math.Round(vat * vat_per / 100, 2);
                    }
                    if (exp_per != 0)
                    {
                        exp_amount = Math.Round(vat * exp_per / 100, 2);
                    }
                    IncludedAmountTotal = vat;
                }

                // Scheme comes off before discount because the forward path takes the scheme from
                // what is left after discount. Grossing up divides by (100 − p) and multiplies by
                // 100: 950 at a 5% scheme gives 10 per percent, a scheme amount of 50 and 1000
                // before it. A percent of 100 divides by zero and throws.
                if (sceheme_per != 0)
                {
                    var schm = Math.Round(IncludedAmountTotal / (100 - sceheme_per), 8);
                    sceheme_amount = Math.Round(schm * sceheme_per, 2);
                    IncludedAmountTotal = schm * 100;
                }
                else
                {
                    // With no percent, the fixed amount from the box is added back as it is.
                    IncludedAmountTotal = IncludedAmountTotal + sceheme_amount;
                }
                if (disc_per != 0)
                {
                    var disc = Math.Round(IncludedAmountTotal / (100 - disc_per), 8);
                    disc_amount = Math.Round(disc * disc_per, 2);
                    IncludedAmountTotal = disc * 100;
                }
                else
                {
                    IncludedAmountTotal = IncludedAmountTotal + disc_amount;
                }

                // disable event
                if (vat_amount_no != 0) txtStock[vat_amount_no].TextChanged -= txtStock_TextChanged;
                if (exp_amount_no != 0) txtStock[exp_amount_no].TextChanged -= txtStock_TextChanged;
                if (cgst_amount_no != 0) txtStock[cgst_amount_no].TextChanged -= txtStock_TextChanged;
                if (sgst_amount_no != 0) txtStock[sgst_amount_no].TextChanged -= txtStock_TextChanged;
                if (igst_amount_no != 0) txtStock[igst_amount_no].TextChanged -= txtStock_TextChanged;
                if (cess_amount_no != 0) txtStock[cess_amount_no].TextChanged -= txtStock_TextChanged;
                if (disc_amount_no != 0) txtStock[disc_amount_no].TextChanged -= txtStock_TextChanged;
                if (scheme_amount_no != 0) txtStock[scheme_amount_no].TextChanged -= txtStock_TextChanged;
                // Only boxes found in the scan are written, and the GST boxes get the
                // back-calculated amounts, not the ones read from them.
                if (disc_amount_no != 0)
                {
                    txtStock[disc_amount_no].Text = disc_amount.ToString();
                }
                if (vat_amount_no != 0)
                {
                    txtStock[vat_amount_no].Text = vat_amount.ToString();
                }
                if (exp_amount_no != 0)
                {
                    txtStock[exp_amount_no].Text = exp_amount.ToString();
                }
                if (cgst_amount_no != 0)
                {
                    txtStock[cgst_amount_no].Text = sale_cgst_amount.ToString();
                }
                if (sgst_amount_no != 0)
                {
                    txtStock[sgst_amount_no].Text = sale_sgst_amount.ToString();
                }
                if (igst_amount_no != 0)
                {
                    txtStock[igst_amount_no].Text = sale_igst_amount.ToString();
                }
                if (cess_amount_no != 0)
                {
                    txtStock[cess_amount_no].Text = sale_cess_amount.ToString();
                }
                if (scheme_amount_no != 0)
                {
                    txtStock[scheme_amount_no].Text = sceheme_amount.ToString();
                }
                // enable events 
                if (scheme_amount_no != 0) txtStock[scheme_amount_no].TextChanged += txtStock_TextChanged;
                if (exp_amount_no != 0) txtStock[exp_amount_no].TextChanged += txtStock_TextChanged;
                if (vat_amount_no != 0) txtStock[vat_amount_no].TextChanged += txtStock_TextChanged;
                if (cgst_amount_no != 0) txtStock[cgst_amount_no].TextChanged += txtStock_TextChanged;
                if (sgst_amount_no != 0) txtStock[sgst_amount_no].TextChanged += txtStock_TextChanged;
                if (igst_amount_no != 0) txtStock[igst_amount_no].TextChanged += txtStock_TextChanged;
                if (cess_amount_no != 0) txtStock[cess_amount_no].TextChanged += txtStock_TextChanged;
                if (disc_amount_no != 0) txtStock[disc_amount_no].TextChanged += txtStock_TextChanged;
                // end of event
                txtStock[rateboxnumber].TextChanged -= txtStock_TextChanged;
                // The rate box is set to the unit rate before discount, scheme, VAT, expense and
                // GST, for example 1000 over 10 units gives 100; with quantity 0 the box is left
                // alone, so no division by zero occurs.
                if (rateboxnumber != 0 && quantity != 0)
                {
                        txtStock[rateboxnumber].Text = Convert.ToString(Math.Round(IncludedAmountTotal / quantity, 2));

                }
                txtStock[rateboxnumber].TextChanged += txtStock_TextChanged;
                //end of event for item price   
            }
            // if checked not included in prize
            else
            {
                #region discount calculation
                // Discount is taken from the line value, then the scheme from what remains, so the
                // two compound: 1000 with 10% and 5% loses 100, then 45, leaving 855. A blank
                // percent takes off the fixed amount instead.
                if (disc_per != 0)
                {
                    disc_amount = Math.Round(productTotal * disc_per / 100, 2);
                }
                productTotal = productTotal - disc_amount;
                #endregion

                #region scheme discountcalc
                if (sceheme_per != 0)
                {
                    sceheme_amount = Math.Round(productTotal * sceheme_per / 100, 2);
                }
                productTotal = productTotal - sceheme_amount;
                #endregion

                // This amount, after discount and scheme, is the base for both the VAT and expense
                // percents.
                var procuctToBeAddedwith = productTotal;

                if (vat_per != 0)
                {
                    vat_amount = Math.Round(procuctToBeAddedwith * vat_per / 100, 2);
                }

                // For a row, the net freight and hamali in perticular_tran_list1 ('+' entries
                // minus '-' entries) are shared to this line in proportion to its part of the
                // base.
                if (stockvalues != null)
                {
                    frightBase = frightBase ?? 0;
                    // Sum over nullable decimals skips null amounts and returns 0 when nothing
                    // matches.
                    decimal? frightAmt = (from r in perticular_tran_list1 where r.perticular.Contains("Fright") && r.plusminus == "+" select r.amount).Sum() ?? 0;
                    decimal? frightAmtMinus = (from r in perticular_tran_list1 where r.perticular.Contains("Fright") && r.plusminus == "-" select r.amount).Sum() ?? 0;
                    decimal? frightamt = frightAmt - frightAmtMinus;

                    decimal? thisproductfrightamount = 0;
                    if (fright == 0)
                    {
                        // For example, net freight of 100 on a value base of 5000 gives a line of
                        // 10 at 50 a share of 100 / 5000 × 500 = 10. The line's value uses
                        // gross_total, and a base of 0 gives a share of 0 instead of dividing by
                        // zero.
                        thisproductfrightamount = (frightBase == 0 ? 0 : frightamt / frightBase) * (quantity * gross_total);
                    }
                    else
                    {
                        thisproductfrightamount = (frightBase == 0 ? 0 : frightamt / frightBase) * quantity;
                    }
                    // The freight share replaces the expense amount, whatever ExpPer would have
                    // given.
                    exp_amount = Math.Round(Convert.ToDecimal(thisproductfrightamount), 2);

                    hamaliBase = hamaliBase ?? 0;
                    decimal? hamaliAmt = (from r in perticular_tran_list1 where r.perticular.Contains("Hamali") && r.plusminus == "+" select r.amount).Sum() ?? 0;
                    decimal? hamaliAmtMinus = (from r in perticular_tran_list1 where r.perticular.Contains("Hamali") && r.plusminus == "-" select r.amount).Sum() ?? 0;
                    decimal? hamaliamt = hamaliAmt - hamaliAmtMinus;
                    decimal? thisproducthamaliamount = 0;
                    if (hamali == 0)
                    {
                        thisproducthamaliamount = (hamaliBase == 0 ? 0 : hamaliamt / hamaliBase) * (quantity * gross_total);
                    }
                    else
                    {
                        thisproducthamaliamount = (hamaliBase == 0 ? 0 : hamaliamt / hamaliBase) * quantity;
                    }
                    // The hamali share is stored in vat_amount and replaces the VAT worked out
                    // above; both shares are then added to the line.
                    vat_amount = Math.Round(Convert.ToDecimal(thisproducthamaliamount), 2);
                    productTotal = productTotal + vat_amount;
                    productTotal = productTotal + exp_amount;

                }
                else
                {
                    productTotal = productTotal + vat_amount;
                    // For the boxes, the expense percent uses the same after-discount base as VAT,
                    // not the amount with VAT added.
                    if (exp_per != 0)
                    {
                        exp_amount = Math.Round(procuctToBeAddedwith * exp_per / 100, 2);
                    }

                    productTotal = productTotal + exp_amount;
                }


                // GST is charged on the amount after discount and scheme plus VAT (or hamali) and
                // expense; for example, 1000 at CGST 9 gives 90.
                cgst_amount = Math.Round(productTotal * cgst_per / 100, 2);
                sgst_amount = Math.Round(productTotal * sgst_per / 100, 2);
                igst_amount = Math.Round(productTotal * igst_per / 100, 2);
                cess_amount = Math.Round(productTotal * cess_per / 100, 2);

                #region final calculation gst after calculated manually
                productTotal = productTotal + cgst_amount + sgst_amount + igst_amount + cess_amount;
                #endregion



                #region enable disable computation
                // A row gets all eight amounts set on it; its rate and total are set in other
                // steps of this method.
                if (stockvalues != null)
                {
                    stockvalues.SchemeAmt = sceheme_amount;
                    stockvalues.DisAmt = disc_amount;
                    stockvalues.VATAmt = vat_amount;
                    stockvalues.ExpAmt = exp_amount;
                    stockvalues.Cess_in_Amt = cess_amount;
                    stockvalues.CGST_in_Amt = cgst_amount;
                    stockvalues.SGST_in_Amt = sgst_amount;
                    stockvalues.IGST_in_Amt = igst_amount;
                }
                else
                {
                    // Each box write is wrapped by detaching txtStock_TextChanged so that setting
                    // Text does not trigger it.
                    txtStock[scheme_amount_no].TextChanged -= txtStock_TextChanged;
                    if (scheme_amount_no != 0)
                    {
                        txtStock[scheme_amount_no].Text = sceheme_amount.ToString();
                    }
                    txtStock[scheme_amount_no].TextChanged += txtStock_TextChanged;

                    txtStock[disc_amount_no].TextChanged -= txtStock_TextChanged;
                    if (disc_amount_no != 0)
                    {
                        txtStock[disc_amount_no].Text = disc_amount.ToString();
                    }
                    txtStock[disc_amount_no].TextChanged += txtStock_TextChanged;

                    txtStock[vat_amount_no].TextChanged -= txtStock_TextChanged;
                    if (vat_amount_no != 0)
                    {
                        txtStock[vat_amount_no].Text = vat_amount.ToString();
                    }
                    txtStock[vat_amount_no].TextChanged += txtStock_TextChanged;

                    txtStock[exp_amount_no].TextChanged -= txtStock_TextChanged;
                    if (exp_amount_no != 0)
                    {
                        txtStock[exp_amount_no].Text = exp_amount.ToString();
                    }
                    txtStock[exp_amount_no].TextChanged += txtStock_TextChanged;

                    txtStock[cgst_amount_no].TextChanged -= txtStock_TextChanged;
                    if (cgst_amount_no != 0)
                    {
                        txtStock[cgst_amount_no].Text = cgst_amount.ToString();
                    }
                    txtStock[cgst_amount_no].TextChanged += txtStock_TextChanged;

                    txtStock[sgst_amount_no].TextChanged -= txtStock_TextChanged;
                    if (sgst_amount_no != 0)
                    {
                        txtStock[sgst_amount_no].Text = sgst_amount.ToString();
                    }
                    txtStock[sgst_amount_no].TextChanged += txtStock_TextChanged;

                    txtStock[igst_amount_no].TextChanged -= txtStock_TextChanged;
                    if (igst_amount_no != 0)
                    {
                        txtStock[igst_amount_no].Text = igst_amount.ToString();
                    }
                    txtStock[igst_amount_no].TextChanged += txtStock_TextChanged;

                    txtStock[cess_amount_no].TextChanged -= txtStock_TextChanged;
                    if (cess_amount_no != 0)
                    {
                        txtStock[cess_amount_no].Text = cess_amount.ToString();
                    }
                    txtStock[cess_amount_no].TextChanged += txtStock_TextChanged;
                }
                #endregion
            }
            #endregion


            //start of item total in front grid
            if (stockvalues != null)
            {
                // The Total position comes from the box scan even for a row, so a row's Total is
                // set only when a Total box exists.
                if (total_no != 0)
                {
                    stockvalues.Total = Math.Round(productTotal, 2);
                }
            }
            else
            {
                if (total_no != 0)
                {
                    txtStock[total_no].TextChanged -= txtStock_TextChanged;
                    if (total_no != 0)
                    {
                        // The total is rounded to 2 places, while the amounts inside it were
                        // rounded one by one.
                        txtStock[total_no].Text = Math.Round(productTotal, 2).ToString();
                    }
                    txtStock[total_no].TextChanged += txtStock_TextChanged;
                }
            }
            //end of item total in front grid

        }
    }
}
