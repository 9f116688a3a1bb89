/*
 * Works out the amounts of one stock line (discount, scheme, VAT, expense, CGST, SGST, IGST, cess
 * and total) from a quantity, a rate and a set of percents. The inputs come from the txtStock text
 * boxes, matched by their Name, or, when a row object is passed, from that row, which then
 * overrides the boxes. With the include-VAT box checked and no row passed, the entered amount is
 * treated as tax-inclusive and the net rate is worked back from it; otherwise amounts are built
 * forward from quantity times rate. Results go back into the boxes, with txtStock_TextChanged
 * detached around each write, or into the passed row. The method reads and sets the fields
 * original_rate, rateboxnumber and baserateboxnumber, and reads vm.GST_Setting_tbl, vw_DC and
 * perticular_tran_list1 to share freight and hamali across lines.
 */
using GalnoTix.model;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCDCTran.xaml
    /// </summary>
    public partial class UCDCTran : UserControl
    {
        /// <summary>
        /// Runs in two modes. With stockvalues null it works on the boxes on screen. With a row
        /// passed it fills that row's amount members and Total instead; in that mode the
        /// include-VAT back-calculation is skipped, and freight and hamali shares replace the
        /// expense and VAT percents.
        /// </summary>
        void populate_item_total(dynamic stockvalues = null)
        {
            // The Hamali and Fright settings are nullable. A missing setting leaves its value at
            // 0, which selects sharing by value rather than by quantity further down.
            decimal? hamali = 0;
            decimal? fright = 0;
            decimal? fright_base = 0;
            decimal? hamali_base = 0;
            // Settings are matched by exact name, and FirstOrDefault takes the first match when a
            // name repeats.
            var hamali1 = vm.GST_Setting_tbl.FirstOrDefault(r => r.name == "Hamali");
            if (hamali1 != null)
            {
                hamali = hamali1.value;
            }
            var fright1 = vm.GST_Setting_tbl.FirstOrDefault(r => r.name == "Fright");
            if (fright1 != null)
            {
                fright = fright1.value;
            }
            // hamali_base is the hamali divisor: the summed value or summed quantity of every row
            // in vw_DC, to match how the share is worked out further down.
            if (hamali == 0)
            {
                // Example: rows of 10 × 50 and 30 × 20 give a value base of 1100 here, or a
                // quantity base of 40 in the other branch.
                hamali_base = vw_DC.Sum(r => r.Qty * r.Pur_Rate);
            }
            else
            {
                hamali_base = vw_DC.Sum(r => r.Qty);
            }
            // fright_base is the freight divisor, chosen by the Fright setting in the same way as
            // hamali_base is chosen by Hamali.
            if (fright == 0)
            {
                fright_base = vw_DC.Sum(r => r.Qty * r.Pur_Rate);
            }
            else
            {
                fright_base = vw_DC.Sum(r => r.Qty);
            }
            // Per-line values start at 0, so an absent or blank box counts as zero. The int locals
            // record the index of each amount box in txtStock. 0 doubles as not found, so later
            // writes are guarded by a nonzero check and a box at index 0 is never written.
            decimal Qty = 0;
            decimal rate = 0;
            decimal VatAmt = 0;
            decimal cgst_amt = 0;
            decimal sgst_amt = 0;
            decimal igst_amt = 0;
            decimal cess_amt = 0;
            decimal vat_per = 0;
            decimal cgst_per = 0;
            decimal sgst_per = 0;
            decimal igst_per = 0;
            decimal cess_per = 0;
            decimal dis_per = 0, dis_amt = 0;
            int txttotal = 0;
            int txtDisAmt = 0, txtVATAmt = 0;
            int txtSchemeAmt = 0, txtSGSTAmt = 0;
            int txtExpAmt = 0, txtCGSTAmt = 0;
            int txtCessAmt = 0, txtIGSTAmt = 0;
            decimal scheme_per = 0, scheme_amt = 0;
            decimal exp_per = 0, exp_amt = 0;
            // Each box is tested against every name, so when two boxes share a name the later one
            // wins.
            for (int currentItemNumber = 0; currentItemNumber < countTxtStockController; currentItemNumber++)
            {
                if (txtStock[currentItemNumber].Name == "Qty")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[currentItemNumber].Text))
                    {
                        // A blank box is skipped and leaves the value at 0. Text that fails to
                        // parse also yields 0, since TryParse sets its out value to zero on
                        // failure.
                        decimal.TryParse(txtStock[currentItemNumber].Text, out Qty);
                    }
                }

                if (txtStock[currentItemNumber].Name == "base_rate")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[currentItemNumber].Text))
                    {
                        // base_rate sets original_rate whenever its box is filled, while Pur_Rate
                        // below sets it only when it is still empty. A filled base rate therefore
                        // wins over the purchase rate whatever the box order, while rate itself
                        // ends as whichever of the two boxes came last.
                        decimal.TryParse(txtStock[currentItemNumber].Text, out rate);
                        original_rate = rate.ToString();
                    }
                    baserateboxnumber = currentItemNumber;
                }
                 if (txtStock[currentItemNumber].Name == "Pur_Rate")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[currentItemNumber].Text))
                    {
                        decimal.TryParse(txtStock[currentItemNumber].Text, out rate);
                        if(original_rate == "")
                        {
                            original_rate = rate.ToString();
                        }
                    }
                    // rateboxnumber marks the Pur_Rate box, which is where the rate write-backs
                    // further down go.
                    rateboxnumber= currentItemNumber;
                }

                if (txtStock[currentItemNumber].Name == "VATAmt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[currentItemNumber].Text))
                    {
                        decimal.TryParse(txtStock[currentItemNumber].Text, out VatAmt);
                    }
                    // txtVATAmt holds the position of the VATAmt box.
                    txtVATAmt = currentItemNumber;
                }

                if (txtStock[currentItemNumber].Name == "CGST_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[currentItemNumber].Text))
                    {
                        decimal.TryParse(txtStock[currentItemNumber].Text, out cgst_amt);
                    }
                    // txtCGSTAmt holds the position of the CGST amount box.
                    txtCGSTAmt = currentItemNumber;
                }
                if (txtStock[currentItemNumber].Name == "SGST_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[currentItemNumber].Text))
                    {
                        decimal.TryParse(txtStock[currentItemNumber].Text, out sgst_amt);
                    }
                    // txtSGSTAmt holds the position of the SGST amount box.
                    txtSGSTAmt = currentItemNumber;
                }
                if (txtStock[currentItemNumber].Name == "IGST_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[currentItemNumber].Text))
                    {
                        decimal.TryParse(txtStock[currentItemNumber].Text, out igst_amt);
                    }
                    // txtIGSTAmt holds the position of the IGST amount box.
                    txtIGSTAmt = currentItemNumber;
                }
                if (txtStock[currentItemNumber].Name == "Cess_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[currentItemNumber].Text))
                    {
                        decimal.TryParse(txtStock[currentItemNumber].Text, out cess_amt);
                    }
                    // txtCessAmt holds the position of the Cess amount box.
                    txtCessAmt = currentItemNumber;
                }
                if (txtStock[currentItemNumber].Name == "Vat_in_Per")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[currentItemNumber].Text))
                    {
                        decimal.TryParse(txtStock[currentItemNumber].Text, out vat_per);
                    }
                }

                if (txtStock[currentItemNumber].Name == "CGST_in_per")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[currentItemNumber].Text))
                    {
                        decimal.TryParse(txtStock[currentItemNumber].Text, out cgst_per);
                    }
                }
                if (txtStock[currentItemNumber].Name == "SGST_in_per")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[currentItemNumber].Text))
                    {
                        decimal.TryParse(txtStock[currentItemNumber].Text, out sgst_per);
                    }
                }
                if (txtStock[currentItemNumber].Name == "IGST_in_per")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[currentItemNumber].Text))
                    {
                        decimal.TryParse(txtStock[currentItemNumber].Text, out igst_per);
                    }
                }
                if (txtStock[currentItemNumber].Name == "Cess_in_per")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[currentItemNumber].Text))
                    {
                        decimal.TryParse(txtStock[currentItemNumber].Text, out cess_per);
                    }
                }

                if (txtStock[currentItemNumber].Name == "Disc_in_Per")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[currentItemNumber].Text))
                    {
                        decimal.TryParse(txtStock[currentItemNumber].Text, out dis_per);
                    }
                }

                if (txtStock[currentItemNumber].Name == "DisAmt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[currentItemNumber].Text))
                    {
                        decimal.TryParse(txtStock[currentItemNumber].Text, out dis_amt);
                    }
                    // txtDisAmt holds the position of the DisAmt box.
                    txtDisAmt = currentItemNumber;
                }

                if (txtStock[currentItemNumber].Name == "SchemePer")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[currentItemNumber].Text))
                    {
                        decimal.TryParse(txtStock[currentItemNumber].Text, out scheme_per);
                    }
                }
                if (txtStock[currentItemNumber].Name == "SchemeAmt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[currentItemNumber].Text))
                    {
                        decimal.TryParse(txtStock[currentItemNumber].Text, out scheme_amt);
                    }
                    // txtSchemeAmt holds the position of the SchemeAmt box.
                    txtSchemeAmt = currentItemNumber;
                }
                if (txtStock[currentItemNumber].Name == "ExpPer")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[currentItemNumber].Text))
                    {
                        decimal.TryParse(txtStock[currentItemNumber].Text, out exp_per);
                    }
                }
                if (txtStock[currentItemNumber].Name == "ExpAmt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[currentItemNumber].Text))
                    {
                        decimal.TryParse(txtStock[currentItemNumber].Text, out exp_amt);
                    }
                    // txtExpAmt holds the position of the ExpAmt box.
                    txtExpAmt = currentItemNumber;
                }
                if (txtStock[currentItemNumber].Name == "Total")
                {
                    // txttotal holds the position of the Total box.
                    txttotal = currentItemNumber;
                }
            }

            // Values from a passed row replace whatever the loop read from the boxes. Null or zero
            // base_rate and Pur_Rate are skipped. original_rate is cleared first, so it never keeps
            // a rate from the boxes or from an earlier row.
            if (stockvalues != null)
            {
                // Qty and the rates come from the row, and original_rate is chosen by the same
                // base-rate-first rule the boxes use.
                Qty = Convert.ToDecimal(stockvalues.Qty);
                original_rate = "";
                if (!(stockvalues.base_rate == null || stockvalues.base_rate == 0))
                {
                    rate = Convert.ToDecimal(stockvalues.base_rate);
                    original_rate = rate.ToString();
                }
                if (!(stockvalues.Pur_Rate == null || stockvalues.Pur_Rate == 0))
                {
                    rate = Convert.ToDecimal(stockvalues.Pur_Rate);
                    if (original_rate == "")
                    {
                        original_rate = rate.ToString();
                    }
                }
                VatAmt = Convert.ToDecimal(stockvalues.VATAmt);
                cgst_amt = Convert.ToDecimal(stockvalues.CGST_in_per);
                sgst_amt = Convert.ToDecimal(stockvalues.SGST_in_per);
                igst_amt = Convert.ToDecimal(stockvalues.IGST_in_per);
                cess_amt = Convert.ToDecimal(stockvalues.Cess_in_per);
                vat_per = Convert.ToDecimal(stockvalues.Vat_in_Per);
                cgst_per = Convert.ToDecimal(stockvalues.CGST_in_per);
                sgst_per = Convert.ToDecimal(stockvalues.SGST_in_per);
                igst_per = Convert.ToDecimal(stockvalues.IGST_in_per);
                cess_per = Convert.ToDecimal(stockvalues.Cess_in_per);
                dis_per = Convert.ToDecimal(stockvalues.Disc_in_Per);
                dis_amt = Convert.ToDecimal(stockvalues.DisAmt);
                scheme_per = Convert.ToDecimal(stockvalues.SchemePer);
                scheme_amt = Convert.ToDecimal(stockvalues.SchemeAmt);
                exp_per = Convert.ToDecimal(stockvalues.ExpPer);
                exp_amt = Convert.ToDecimal(stockvalues.ExpAmt);
            }
            // When neither source gave a rate, original_rate becomes "0", so bill_value is 0 and
            // no rate is written back.
            if (original_rate == "")
            {
                original_rate = "0";
            }
            else
            {
                if (stockvalues == null)
                {
                    // The rate box is set to original_rate with its handler detached, so the write
                    // does not raise txtStock_TextChanged. When a base rate is present, this
                    // replaces the purchase rate shown in the box.
                    txtStock[rateboxnumber].TextChanged -= txtStock_TextChanged;
                    if (rateboxnumber != 0 && Qty != 0)
                        txtStock[rateboxnumber].Text = Convert.ToString(original_rate);
                    txtStock[rateboxnumber].TextChanged += txtStock_TextChanged;
                }
                else if (rateboxnumber != 0 && Qty != 0)
                {
                    // In row mode the same replacement lands in the row's Pur_Rate.
                    stockvalues.Pur_Rate = Convert.ToDecimal(original_rate);
                }
            }
            // Example: Qty 10 at rate 50 gives bill_value 500. In the include-VAT path this is the
            // tax-inclusive amount, and final_amt keeps it to the end.
            decimal bill_value = Qty * Convert.ToDecimal(original_rate);
            decimal final_amt = bill_value;

            // Convert.ToBoolean turns an unset (null) IsChecked into false. This path removes
            // taxes from the inclusive amount in reverse order: GST first, then VAT and expense,
            // then scheme, then discount.
            if (Convert.ToBoolean(chkIncludeVat.IsChecked) && stockvalues == null)
            {
                // Example: 1180 with CGST 9 and SGST 9 gives includevat 118000 / 118 = 1000, then
                // cgst and sgst of 90 each. Intermediate values keep 8 decimals and amounts are
                // rounded to 2.
                decimal includevat = Math.Round((100 * final_amt) / (100 + cgst_per + sgst_per + igst_per + cess_per), 8);
                decimal cgst = Math.Round(includevat * cgst_per / 100, 2);
                decimal sgst = Math.Round(includevat * sgst_per / 100, 2);
                decimal igst = Math.Round(includevat * igst_per / 100, 2);
                decimal cess = Math.Round(includevat * cess_per / 100, 2);
                if (vat_per != 0)
                {
                    // VAT is taken out of what remains after GST. VAT and expense are charged on
                    // the same base, so the expense percent, or else a fixed exp_amt, comes out
                    // with it. Without a VAT percent, a fixed VatAmt already on the line is
                    // subtracted instead.
                    decimal temp_includevat = Math.Round(100 * (exp_per != 0 ? includevat : includevat - exp_amt) / (100 + vat_per + exp_per), 8);
                    // Example: includevat 1000 with vat_per 5 and no expense gives 100000 / 105 =
                    // 952.38095238 and VatAmt 47.62.
                    VatAmt = Math.Round(temp_includevat * vat_per / 100, 2);
                    includevat = temp_includevat;
                }
                else
                {
                    includevat = includevat - VatAmt;
                }

                if (exp_per != 0)
                {
                    // Expense is removed the same way: by percent when one is given, otherwise as
                    // a fixed amount. With a VAT percent it is already out of includevat.
                    decimal temp_includevat = vat_per != 0 ? includevat : Math.Round(100 * includevat / (100 + exp_per), 8);
                    // Without a VAT percent, the expense percent is taken out alone: includevat
                    // 1000 with exp_per 2 gives 980.39215686 and exp_amt 19.61.
                    exp_amt = Math.Round(temp_includevat * exp_per / 100, 2);
                    includevat = temp_includevat;
                }
                else if (vat_per == 0)
                {
                    // A fixed exp_amt is subtracted here only when neither percent is set, since
                    // with a VAT percent it was already taken out along with VAT.
                    includevat = includevat - exp_amt;
                }

                if (scheme_per != 0)
                {
                    // A scheme percent grosses the amount back up to its pre-scheme value. For
                    // example, includevat 980 with scheme_per 2 gives 980 / 98 = 10, so scheme_amt
                    // is 20 and includevat becomes 1000.
                    decimal temp_includevat = Math.Round(includevat / (100 - scheme_per), 8);
                    scheme_amt = Math.Round(temp_includevat * scheme_per, 2);
                    includevat = temp_includevat * 100;
                }
                else
                {
                    // Without a scheme percent, a fixed scheme amount is added back instead.
                    includevat = includevat + scheme_amt;
                }

                if (dis_per != 0)
                {
                    // Discount is handled the same way. 1000 with dis_per 10 gives 11.11111111, so
                    // dis_amt is 111.11 and includevat becomes 1111.111111; without a percent, the
                    // fixed dis_amt is added back.
                    decimal temp_includevat = Math.Round(includevat / (100 - dis_per), 8);
                    dis_amt = Math.Round(temp_includevat * dis_per, 2);
                    includevat = temp_includevat * 100;
                }
                else
                {
                    includevat = includevat + dis_amt;
                }

                // All eight amount boxes are detached before any write, so the computed values can
                // be set without raising txtStock_TextChanged.
                txtStock[txtVATAmt].TextChanged -= txtStock_TextChanged;
                txtStock[txtExpAmt].TextChanged -= txtStock_TextChanged;
                txtStock[txtCGSTAmt].TextChanged -= txtStock_TextChanged;
                txtStock[txtSGSTAmt].TextChanged -= txtStock_TextChanged;
                txtStock[txtIGSTAmt].TextChanged -= txtStock_TextChanged;
                txtStock[txtCessAmt].TextChanged -= txtStock_TextChanged;
                txtStock[txtSchemeAmt].TextChanged -= txtStock_TextChanged;
                txtStock[txtDisAmt].TextChanged -= txtStock_TextChanged;
                if (txtDisAmt != 0)
                {
                    // Every write below goes to the box whose position was kept above. For
                    // example, txtVATAmt is the VATAmt box and txtCGSTAmt is the CGST
                    // amount box.
                    txtStock[txtDisAmt].Text = dis_amt.ToString();
                }
                if (txtVATAmt != 0)
                {
                    txtStock[txtVATAmt].Text = VatAmt.ToString();
                }
                if (txtExpAmt != 0)
                {
                    txtStock[txtExpAmt].Text = exp_amt.ToString();
                }
                if (txtCGSTAmt != 0)
                {
                    txtStock[txtCGSTAmt].Text = cgst.ToString();
                }
                if (txtSGSTAmt != 0)
                {
                    txtStock[txtSGSTAmt].Text = sgst.ToString();
                }
                if (txtIGSTAmt != 0)
                {
                    txtStock[txtIGSTAmt].Text = igst.ToString();
                }
                if (txtCessAmt != 0)
                {
                    txtStock[txtCessAmt].Text = cess.ToString();
                }
                if (txtSchemeAmt != 0)
                {
                    txtStock[txtSchemeAmt].Text = scheme_amt.ToString();
                }

                // Each remove-then-add pair leaves the handler attached exactly once per box, even
                // where several positions share an index, such as 0 for absent boxes, because
                // removing a handler that is not attached does nothing.
                txtStock[txtSchemeAmt].TextChanged -= txtStock_TextChanged;
                txtStock[txtSchemeAmt].TextChanged += txtStock_TextChanged;
                txtStock[txtCGSTAmt].TextChanged -= txtStock_TextChanged;
                txtStock[txtCGSTAmt].TextChanged += txtStock_TextChanged;
                txtStock[txtVATAmt].TextChanged -= txtStock_TextChanged;
                txtStock[txtVATAmt].TextChanged += txtStock_TextChanged;
                txtStock[txtCessAmt].TextChanged -= txtStock_TextChanged;
                txtStock[txtCessAmt].TextChanged += txtStock_TextChanged;
                txtStock[txtIGSTAmt].TextChanged -= txtStock_TextChanged;
                txtStock[txtIGSTAmt].TextChanged += txtStock_TextChanged;
                txtStock[txtExpAmt].TextChanged -= txtStock_TextChanged;
                txtStock[txtExpAmt].TextChanged += txtStock_TextChanged;
                txtStock[txtDisAmt].TextChanged -= txtStock_TextChanged;
                txtStock[txtDisAmt].TextChanged += txtStock_TextChanged;
                txtStock[txtSGSTAmt].TextChanged -= txtStock_TextChanged;
                txtStock[txtSGSTAmt].TextChanged += txtStock_TextChanged;

                txtStock[rateboxnumber].TextChanged -= txtStock_TextChanged;
                if (rateboxnumber != 0 && Qty != 0)
                    txtStock[rateboxnumber].Text = Convert.ToString(Math.Round(includevat / Qty, 2));
                txtStock[rateboxnumber].TextChanged += txtStock_TextChanged;
            }
            else
            {

                 // In the forward path, a discount percent overrides a typed DisAmt; otherwise the
                 // typed or row amount is used. Example: 500 with dis_per 10 gives 50, leaving
                 // 450.
                 if (dis_per != 0)
                {
                    dis_amt = Math.Round((bill_value * dis_per) / 100, 2);
                }

                final_amt -= dis_amt;

                 if (scheme_per != 0)
                {
                    // Scheme is charged on the amount after discount: 450 at 2 percent gives 9,
                    // leaving 441.
                    scheme_amt = Math.Round((final_amt * scheme_per) / 100, 2);
                }

                final_amt -= scheme_amt;
                // temp_final_Amt keeps the post-scheme amount as the base for both VAT and the
                // expense percent, so expense is never charged on VAT.
                decimal temp_final_Amt = final_amt;
                if (vat_per != 0)
                {
                    // Example: 441 at 5 percent gives VatAmt 22.05.
                    VatAmt = Math.Round((temp_final_Amt * vat_per) / 100, 2);
                }

                // For a passed row, freight and hamali are shared out from the net "+" minus "-"
                // entries in perticular_tran_list1 rather than taken from percents. A zero or null
                // divisor gives a share of 0.
                if (stockvalues != null)
                {
                    fright_base = fright_base ?? 0;
                    // Entries match when their perticular contains Fright, and the minus total is
                    // subtracted from the plus total, so 250 added and 50 taken off give
                    // fright_net 200.
                    decimal fright_net = perticular_tran_list1.Where(r => r.perticular.Contains("Fright") && r.plusminus == "+").Sum(r => r.amount) ?? 0;
                    decimal fright_minus = perticular_tran_list1.Where(r => r.perticular.Contains("Fright") && r.plusminus == "-").Sum(r => r.amount) ?? 0;
                    fright_net = fright_net - fright_minus;
                    decimal? fright_amt = 0;
                    if (fright == 0)
                    {
                        // When the Fright setting is 0, the share is by value: 200 / 1100 × 500 =
                        // 90.909…, rounded to 90.91. With a nonzero setting it is by quantity: 200
                        // / 40 × 10 = 50. rate here is the last rate read, which can differ from
                        // original_rate.
                        fright_amt = fright_base == 0 ? 0 : (fright_net / fright_base) * (Qty * rate);
                    }
                    else
                    {
                        fright_amt = fright_base == 0 ? 0 : (fright_net / fright_base) * Qty;
                    }
                    // The freight share is carried in exp_amt.
                    exp_amt = Math.Round(Convert.ToDecimal(fright_amt), 2);

                    decimal hamali_net = 0;
                    if (hamali_base != null)
                    {
                        hamali_base = hamali_base;
                    }
                    else
                    {
                        hamali_base = 0;
                    }
                    hamali_net = perticular_tran_list1.Where(r => r.perticular.Contains("Hamali") && r.plusminus == "+").Sum(r => r.amount) ?? 0;
                    decimal hamali_minus = perticular_tran_list1.Where(r => r.perticular.Contains("Hamali") && r.plusminus == "-").Sum(r => r.amount) ?? 0;
                    hamali_net = hamali_net - hamali_minus;
                    decimal? hamali_amt = 0;
                    if (hamali == 0)
                    {
                        hamali_amt = hamali_base == 0 ? 0 : (hamali_net / hamali_base) * (Qty * rate);
                    }
                    else
                    {
                        hamali_amt = hamali_base == 0 ? 0 : (hamali_net / hamali_base) * Qty;
                    }
                    // The hamali share, worked out the same way as freight, is carried in VatAmt.
                    // Both shares therefore reach final_amt, the GST base, and the row's VATAmt
                    // and ExpAmt.
                    VatAmt = Math.Round(Convert.ToDecimal(hamali_amt), 2);
                    final_amt += VatAmt;
                    final_amt += exp_amt;
                }
                else
                {
                    // Screen mode adds the VAT amount and then expense, which is either a percent
                    // of temp_final_Amt or else the typed amount.
                    final_amt += VatAmt;
                    if (exp_per != 0)
                    {
                        exp_amt = Math.Round((temp_final_Amt * exp_per) / 100, 2);
                    }
                    final_amt += exp_amt;
                }

                // GST and cess are charged on final_amt after VAT and expense. Example: 463.05 at
                // CGST 9 and SGST 9 gives 41.67 each, for a total of 546.39.
                cgst_amt = Math.Round((final_amt * cgst_per) / 100, 2);
                sgst_amt = Math.Round((final_amt * sgst_per) / 100, 2);
                igst_amt = Math.Round((final_amt * igst_per) / 100, 2);
                cess_amt = Math.Round((final_amt * cess_per) / 100, 2);
                final_amt = final_amt + cgst_amt + sgst_amt + igst_amt + cess_amt ;

                if (stockvalues != null)
                {
                    // The row receives every computed amount. Its Total is set further down, and
                    // only when a Total box exists.
                    stockvalues.SchemeAmt = scheme_amt;
                    stockvalues.DisAmt = dis_amt;
                    stockvalues.VATAmt = VatAmt;
                    stockvalues.ExpAmt = exp_amt;
                    stockvalues.Cess_in_Amt = cess_amt;
                    stockvalues.CGST_in_Amt = cgst_amt;
                    stockvalues.SGST_in_Amt = sgst_amt;
                    stockvalues.IGST_in_Amt = igst_amt;
                }
                else
                {
                    // Each box is written with its handler detached and reattached right after,
                    // and only when its position was found.
                    txtStock[txtSchemeAmt].TextChanged -= txtStock_TextChanged;
                    if (txtSchemeAmt != 0)
                        txtStock[txtSchemeAmt].Text = scheme_amt.ToString();
                    txtStock[txtSchemeAmt].TextChanged += txtStock_TextChanged;

                    txtStock[txtDisAmt].TextChanged -= txtStock_TextChanged;
                    if (txtDisAmt != 0)
                        txtStock[txtDisAmt].Text = dis_amt.ToString();
                    txtStock[txtDisAmt].TextChanged += txtStock_TextChanged;

                    txtStock[txtVATAmt].TextChanged -= txtStock_TextChanged;
                    if (txtVATAmt != 0)
                        txtStock[txtVATAmt].Text = VatAmt.ToString();
                    txtStock[txtVATAmt].TextChanged += txtStock_TextChanged;

                    txtStock[txtExpAmt].TextChanged -= txtStock_TextChanged;
                    if (txtExpAmt != 0)
                        txtStock[txtExpAmt].Text = exp_amt.ToString();
                    txtStock[txtExpAmt].TextChanged += txtStock_TextChanged;

                    txtStock[txtCGSTAmt].TextChanged -= txtStock_TextChanged;
                    if (txtCGSTAmt != 0)
                        txtStock[txtCGSTAmt].Text = cgst_amt.ToString();
                    txtStock[txtCGSTAmt].TextChanged += txtStock_TextChanged;

                    txtStock[txtSGSTAmt].TextChanged -= txtStock_TextChanged;
                    if (txtSGSTAmt != 0)
                        txtStock[txtSGSTAmt].Text = sgst_amt.ToString();
                    txtStock[txtSGSTAmt].TextChanged += txtStock_TextChanged;

                    txtStock[txtIGSTAmt].TextChanged -= txtStock_TextChanged;
                    if (txtIGSTAmt != 0)
                        txtStock[txtIGSTAmt].Text = igst_amt.ToString();
                    txtStock[txtIGSTAmt].TextChanged += txtStock_TextChanged;

                    txtStock[txtCessAmt].TextChanged -= txtStock_TextChanged;
                    if (txtCessAmt != 0)
                        txtStock[txtCessAmt].Text = cess_amt.ToString();
                    txtStock[txtCessAmt].TextChanged += txtStock_TextChanged;
                }
            }
            // In the include-VAT path final_amt is still bill_value, so Total shows the amount
            // entered; in the forward path it is the taxed line total.
            if (stockvalues != null)
            {
                if (txttotal != 0)
                {
                    stockvalues.Total = Math.Round(final_amt, 2);
                }
            }
            else if (txttotal != 0)
            {
                txtStock[txttotal].TextChanged -= txtStock_TextChanged;
                if (txttotal != 0)
                    txtStock[txttotal].Text = Math.Round(final_amt, 2).ToString();
                txtStock[txttotal].TextChanged += txtStock_TextChanged;

            }
        }


    }
}
