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
        /// Works out one line's amounts either from the on-screen entry boxes (stockvalues null) or
        /// from a row passed in (stockvalues set), and writes the results back to the same place
        /// they came from.
        /// </summary>
        void populate_item_total(dynamic stockvalues = null)
        {
            decimal? hamali = 0;
            decimal? fright = 0;
            decimal? challan_qty = 0;
            decimal? bill_qty = 0;
            // A zero or missing Hamali setting spreads hamali by line value (Qty * Pur_Rate); any
            // other value spreads it by quantity.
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
            // bill_qty is the hamali divisor: the summed value or summed quantity of every row in
            // vw_DC, to match how the share is worked out further down.
            if (hamali == 0)
            {
                bill_qty = vw_DC.Sum(r => r.Qty * r.Pur_Rate);
            }
            else
            {
                bill_qty = vw_DC.Sum(r => r.Qty);
            }
            // challan_qty is the freight divisor, chosen by the Fright setting in the same way as
            // bill_qty is chosen by Hamali.
            if (fright == 0)
            {
                challan_qty = vw_DC.Sum(r => r.Qty * r.Pur_Rate);
            }
            else
            {
                challan_qty = vw_DC.Sum(r => r.Qty);
            }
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
            // Each of these ints keeps the txtStock position of one entry box so it can be written
            // back later. Position 0 doubles as "not found", so a box at position 0 is never
            // written back.
            int taxcount = 0;
            int contol_dis_per = 0, contol_dis_amt = 0;
            int contol_scheme_per = 0, contol_scheme_amt = 0;
            int contol_exp_per = 0, contol_exp_amt = 0;
            int control_base_rate = 0, control_pur_rate = 0;
            decimal scheme_per = 0, scheme_amt = 0;
            decimal exp_per = 0, exp_amt = 0;
            // Each box is matched by its Name, so the order of txtStock does not matter. A box
            // with blank text leaves its value at 0.
            for (int currentItemNumber = 0; currentItemNumber < countTxtStockController; currentItemNumber++)
            {
                if (txtStock[currentItemNumber].Name == "Qty")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[currentItemNumber].Text))
                    {
                        decimal.TryParse(txtStock[currentItemNumber].Text, out Qty);
                    }
                }

                if (txtStock[currentItemNumber].Name == "base_rate")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[currentItemNumber].Text))
                    {
                        decimal.TryParse(txtStock[currentItemNumber].Text, out rate);
                        // original_rate keeps the rate as typed, before any tax-inclusive
                        // back-calculation, so the line value always starts from the entered rate.
                        original_rate = rate.ToString();
                    }
                    baserateboxnumber = currentItemNumber;
                }
                 if (txtStock[currentItemNumber].Name == "Pur_Rate")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[currentItemNumber].Text))
                    {
                        decimal.TryParse(txtStock[currentItemNumber].Text, out rate);
                        // A base_rate found earlier in the loop takes priority. Pur_Rate only
                        // fills original_rate when it is still empty.
                        if(original_rate == "")
                        {
                            original_rate = rate.ToString();
                        }
                    }
                    rateboxnumber= currentItemNumber;
                }

                if (txtStock[currentItemNumber].Name == "VATAmt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[currentItemNumber].Text))
                    {
                        decimal.TryParse(txtStock[currentItemNumber].Text, out VatAmt);
                    }
                    // contol_dis_amt holds the position of the VATAmt box.
                    contol_dis_amt = currentItemNumber;
                }

                if (txtStock[currentItemNumber].Name == "CGST_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[currentItemNumber].Text))
                    {
                        decimal.TryParse(txtStock[currentItemNumber].Text, out cgst_amt);
                    }
                    // contol_exp_amt holds the position of the CGST amount box.
                    contol_exp_amt = currentItemNumber;
                }
                if (txtStock[currentItemNumber].Name == "SGST_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[currentItemNumber].Text))
                    {
                        decimal.TryParse(txtStock[currentItemNumber].Text, out sgst_amt);
                    }
                    // contol_scheme_amt holds the position of the SGST amount box.
                    contol_scheme_amt = currentItemNumber;
                }
                if (txtStock[currentItemNumber].Name == "IGST_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[currentItemNumber].Text))
                    {
                        decimal.TryParse(txtStock[currentItemNumber].Text, out igst_amt);
                    }
                    // control_pur_rate holds the position of the IGST amount box.
                    control_pur_rate = currentItemNumber;
                }
                if (txtStock[currentItemNumber].Name == "Cess_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[currentItemNumber].Text))
                    {
                        decimal.TryParse(txtStock[currentItemNumber].Text, out cess_amt);
                    }
                    // control_base_rate holds the position of the Cess amount box.
                    control_base_rate = currentItemNumber;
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
                    // contol_dis_per holds the position of the DisAmt box.
                    contol_dis_per = currentItemNumber;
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
                    // contol_scheme_per holds the position of the SchemeAmt box.
                    contol_scheme_per = currentItemNumber;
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
                    // contol_exp_per holds the position of the ExpAmt box.
                    contol_exp_per = currentItemNumber;
                }
                if (txtStock[currentItemNumber].Name == "Total")
                {
                    // taxcount holds the position of the Total box.
                    taxcount = currentItemNumber;
                }
            }

            // Values from a passed row replace whatever the loop read from the boxes. Null or zero
            // base_rate and Pur_Rate are skipped. original_rate is cleared first, so it never keeps
            // a rate from the boxes or from an earlier row.
            if (stockvalues != null)
            {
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
                // The GST and cess amount variables are filled from the *_in_per fields of the
                // row. In this path they are recomputed before use.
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
            // With no rate anywhere, the rate is treated as "0", so bill_value becomes 0.
            if (original_rate == "")
            {
                original_rate = "0";
            }
            else
            {
                if (stockvalues == null)
                {
                    // The handler is detached while the rate box is written, so the write does not
                    // start another recalculation.
                    txtStock[rateboxnumber].TextChanged -= txtStock_TextChanged;
                    if (rateboxnumber != 0 && Qty != 0)
                        txtStock[rateboxnumber].Text = Convert.ToString(original_rate);
                    txtStock[rateboxnumber].TextChanged += txtStock_TextChanged;
                }
                else if (rateboxnumber != 0 && Qty != 0)
                {
                    stockvalues.Pur_Rate = Convert.ToDecimal(original_rate);
                }
            }
            // Example: Qty 10 at rate 50 gives bill_value 500.
            decimal bill_value = Qty * Convert.ToDecimal(original_rate);
            decimal final_amt = bill_value;

            // The tax-inclusive back-calculation runs only for on-screen entry, never for a passed
            // row. It works backwards from the gross line value: taxes first, then VAT, expense,
            // scheme and discount.
            if (Convert.ToBoolean(chkIncludeVat.IsChecked) && stockvalues == null)
            {
                // Example: gross 118 with CGST 9 and SGST 9 gives 100*118/118 = 100 before tax, so
                // CGST and SGST are each 9.00. Eight decimals are kept so that later steps can
                // divide again with little drift.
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
                    exp_amt = Math.Round(temp_includevat * exp_per / 100, 2);
                    includevat = temp_includevat;
                }
                else if (vat_per == 0)
                {
                    includevat = includevat - exp_amt;
                }

                if (scheme_per != 0)
                {
                    // Scheme and discount reduce price, so here they are added back. Example: 90
                    // with scheme 10 gives 90/90 = 1, so scheme_amt is 10.00 and includevat
                    // becomes 100. Without a percent, the fixed scheme_amt is added.
                    decimal temp_includevat = Math.Round(includevat / (100 - scheme_per), 8);
                    scheme_amt = Math.Round(temp_includevat * scheme_per, 2);
                    includevat = temp_includevat * 100;
                }
                else
                {
                    includevat = includevat + scheme_amt;
                }

                if (dis_per != 0)
                {
                    // The discount is added back in the same way as the scheme.
                    decimal temp_includevat = Math.Round(includevat / (100 - dis_per), 8);
                    dis_amt = Math.Round(temp_includevat * dis_per, 2);
                    includevat = temp_includevat * 100;
                }
                else
                {
                    includevat = includevat + dis_amt;
                }

                // All handlers are detached before any box is written and re-attached afterwards,
                // so a single pass fills the boxes without setting off nested recalculations.
                txtStock[contol_dis_amt].TextChanged -= txtStock_TextChanged;
                txtStock[contol_exp_per].TextChanged -= txtStock_TextChanged;
                txtStock[contol_exp_amt].TextChanged -= txtStock_TextChanged;
                txtStock[contol_scheme_amt].TextChanged -= txtStock_TextChanged;
                txtStock[control_pur_rate].TextChanged -= txtStock_TextChanged;
                txtStock[control_base_rate].TextChanged -= txtStock_TextChanged;
                txtStock[contol_scheme_per].TextChanged -= txtStock_TextChanged;
                txtStock[contol_dis_per].TextChanged -= txtStock_TextChanged;
                if (contol_dis_per != 0)
                {
                    // Every write below goes to the box whose position was kept above. For
                    // example, contol_dis_amt is the VATAmt box and contol_exp_amt is the CGST
                    // amount box.
                    txtStock[contol_dis_per].Text = dis_amt.ToString();
                }
                if (contol_dis_amt != 0)
                {
                    txtStock[contol_dis_amt].Text = VatAmt.ToString();
                }
                if (contol_exp_per != 0)
                {
                    txtStock[contol_exp_per].Text = exp_amt.ToString();
                }
                if (contol_exp_amt != 0)
                {
                    txtStock[contol_exp_amt].Text = cgst.ToString();
                }
                if (contol_scheme_amt != 0)
                {
                    txtStock[contol_scheme_amt].Text = sgst.ToString();
                }
                if (control_pur_rate != 0)
                {
                    txtStock[control_pur_rate].Text = igst.ToString();
                }
                if (control_base_rate != 0)
                {
                    txtStock[control_base_rate].Text = cess.ToString();
                }
                if (contol_scheme_per != 0)
                {
                    txtStock[contol_scheme_per].Text = scheme_amt.ToString();
                }

                txtStock[contol_scheme_per].TextChanged -= txtStock_TextChanged;
                txtStock[contol_scheme_per].TextChanged += txtStock_TextChanged;
                txtStock[contol_exp_amt].TextChanged -= txtStock_TextChanged;
                txtStock[contol_exp_amt].TextChanged += txtStock_TextChanged;
                txtStock[contol_dis_amt].TextChanged -= txtStock_TextChanged;
                txtStock[contol_dis_amt].TextChanged += txtStock_TextChanged;
                txtStock[control_base_rate].TextChanged -= txtStock_TextChanged;
                txtStock[control_base_rate].TextChanged += txtStock_TextChanged;
                txtStock[control_pur_rate].TextChanged -= txtStock_TextChanged;
                txtStock[control_pur_rate].TextChanged += txtStock_TextChanged;
                txtStock[contol_exp_per].TextChanged -= txtStock_TextChanged;
                txtStock[contol_exp_per].TextChanged += txtStock_TextChanged;
                txtStock[contol_dis_per].TextChanged -= txtStock_TextChanged;
                txtStock[contol_dis_per].TextChanged += txtStock_TextChanged;
                txtStock[contol_scheme_amt].TextChanged -= txtStock_TextChanged;
                txtStock[contol_scheme_amt].TextChanged += txtStock_TextChanged;

                txtStock[rateboxnumber].TextChanged -= txtStock_TextChanged;
                // The rate box ends up holding the pre-tax, pre-charge rate per unit. Example:
                // includevat 1000 over Qty 10 gives 100.00. It is skipped when Qty is 0, so there
                // is no division.
                if (rateboxnumber != 0 && Qty != 0)
                    txtStock[rateboxnumber].Text = Convert.ToString(Math.Round(includevat / Qty, 2));
                txtStock[rateboxnumber].TextChanged += txtStock_TextChanged;
            }
            else
            {

                 // Forward calculation. Discount comes off bill_value, scheme comes off the
                 // discounted amount, and VAT and expense percents are applied to the amount after
                 // both. Example: 500 with a 10% discount leaves 450; a 2% scheme gives 9, leaving
                 // 441; 5% VAT gives 22.05.
                 if (dis_per != 0)
                {
                    dis_amt = Math.Round((bill_value * dis_per) / 100, 2);
                }

                final_amt -= dis_amt;

                 if (scheme_per != 0)
                {
                    scheme_amt = Math.Round((final_amt * scheme_per) / 100, 2);
                }

                final_amt -= scheme_amt;
                // temp_final_Amt keeps the amount before VAT is added, so that expense is a
                // percent of the same base and not of the VAT-inclusive figure.
                decimal temp_final_Amt = final_amt;
                if (vat_per != 0)
                {
                    VatAmt = Math.Round((temp_final_Amt * vat_per) / 100, 2);
                }

                // For a passed row, freight and hamali are shared out from the net "+" minus "-"
                // entries in perticular_tran_list1 rather than taken from percents. A zero or null
                // divisor gives a share of 0.
                if (stockvalues != null)
                {
                    challan_qty = challan_qty ?? 0;
                    decimal T_challan_qty = perticular_tran_list1.Where(r => r.perticular.Contains("Fright") && r.plusminus == "+").Sum(r => r.amount) ?? 0;
                    decimal T_challan_qty1 = perticular_tran_list1.Where(r => r.perticular.Contains("Fright") && r.plusminus == "-").Sum(r => r.amount) ?? 0;
                    T_challan_qty = T_challan_qty - T_challan_qty1;
                    decimal? fright_amt = 0;
                    if (fright == 0)
                    {
                        // Example (by value): net freight 300 over a challan value of 10000, for a
                        // line worth 2000, gives 60.00.
                        fright_amt = challan_qty == 0 ? 0 : (T_challan_qty / challan_qty) * (Qty * rate);
                    }
                    else
                    {
                        // Example (by quantity): net freight 300 over a total Qty of 100, for a
                        // line Qty of 20, gives 60.00.
                        fright_amt = challan_qty == 0 ? 0 : (T_challan_qty / challan_qty) * Qty;
                    }
                    // The freight share is stored as the line's expense amount.
                    exp_amt = Math.Round(Convert.ToDecimal(fright_amt), 2);

                    decimal T_bill_qty = 0;
                    if (bill_qty != null)
                    {
                        bill_qty = bill_qty;
                    }
                    else
                    {
                        bill_qty = 0;
                    }
                    T_bill_qty = perticular_tran_list1.Where(r => r.perticular.Contains("Hamali") && r.plusminus == "+").Sum(r => r.amount) ?? 0;
                    decimal T_bill_qty1 = perticular_tran_list1.Where(r => r.perticular.Contains("Hamali") && r.plusminus == "-").Sum(r => r.amount) ?? 0;
                    T_bill_qty = T_bill_qty - T_bill_qty1;
                    decimal? hamali_amt = 0;
                    if (hamali == 0)
                    {
                        hamali_amt = bill_qty == 0 ? 0 : (T_bill_qty / bill_qty) * (Qty * rate);
                    }
                    else
                    {
                        hamali_amt = bill_qty == 0 ? 0 : (T_bill_qty / bill_qty) * Qty;
                    }
                    // The hamali share is stored in VatAmt, so for a passed row it reaches the
                    // VATAmt field in place of a VAT percent result.
                    VatAmt = Math.Round(Convert.ToDecimal(hamali_amt), 2);
                    final_amt += VatAmt;
                    final_amt += exp_amt;
                }
                else
                {
                    final_amt += VatAmt;
                    if (exp_per != 0)
                    {
                        exp_amt = Math.Round((temp_final_Amt * exp_per) / 100, 2);
                    }
                    final_amt += exp_amt;
                }

                // GST and cess are charged on the amount after VAT or hamali and after expense or
                // freight have been added. Example: 463.05 at 9% gives 41.67.
                cgst_amt = Math.Round((final_amt * cgst_per) / 100, 2);
                sgst_amt = Math.Round((final_amt * sgst_per) / 100, 2);
                igst_amt = Math.Round((final_amt * igst_per) / 100, 2);
                cess_amt = Math.Round((final_amt * cess_per) / 100, 2);
                final_amt = final_amt + cgst_amt + sgst_amt + igst_amt + cess_amt ;

                if (stockvalues != null)
                {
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
                    // Each box is written with its handler detached, so setting Text does not call
                    // back into this method.
                    txtStock[contol_scheme_per].TextChanged -= txtStock_TextChanged;
                    if (contol_scheme_per != 0)
                        txtStock[contol_scheme_per].Text = scheme_amt.ToString();
                    txtStock[contol_scheme_per].TextChanged += txtStock_TextChanged;

                    txtStock[contol_dis_per].TextChanged -= txtStock_TextChanged;
                    if (contol_dis_per != 0)
                        txtStock[contol_dis_per].Text = dis_amt.ToString();
                    txtStock[contol_dis_per].TextChanged += txtStock_TextChanged;

                    txtStock[contol_dis_amt].TextChanged -= txtStock_TextChanged;
                    if (contol_dis_amt != 0)
                        txtStock[contol_dis_amt].Text = VatAmt.ToString();
                    txtStock[contol_dis_amt].TextChanged += txtStock_TextChanged;

                    txtStock[contol_exp_per].TextChanged -= txtStock_TextChanged;
                    if (contol_exp_per != 0)
                        txtStock[contol_exp_per].Text = exp_amt.ToString();
                    txtStock[contol_exp_per].TextChanged += txtStock_TextChanged;

                    txtStock[contol_exp_amt].TextChanged -= txtStock_TextChanged;
                    if (contol_exp_amt != 0)
                        txtStock[contol_exp_amt].Text = cgst_amt.ToString();
                    txtStock[contol_exp_amt].TextChanged += txtStock_TextChanged;

                    txtStock[contol_scheme_amt].TextChanged -= txtStock_TextChanged;
                    if (contol_scheme_amt != 0)
                        txtStock[contol_scheme_amt].Text = sgst_amt.ToString();
                    txtStock[contol_scheme_amt].TextChanged += txtStock_TextChanged;

                    txtStock[control_pur_rate].TextChanged -= txtStock_TextChanged;
                    if (control_pur_rate != 0)
                        txtStock[control_pur_rate].Text = igst_amt.ToString();
                    txtStock[control_pur_rate].TextChanged += txtStock_TextChanged;

                    txtStock[control_base_rate].TextChanged -= txtStock_TextChanged;
                    if (control_base_rate != 0)
                        txtStock[control_base_rate].Text = cess_amt.ToString();
                    txtStock[control_base_rate].TextChanged += txtStock_TextChanged;
                }
            }
            if (stockvalues != null)
            {
                // The total is written only when a Total box was found at a position other than 0,
                // whether the result goes to the passed row or to the screen.
                if (taxcount != 0)
                {
                    stockvalues.Total = Math.Round(final_amt, 2);
                }
            }
            else if (taxcount != 0)
            {
                txtStock[taxcount].TextChanged -= txtStock_TextChanged;
                if (taxcount != 0)
                    txtStock[taxcount].Text = Math.Round(final_amt, 2).ToString();
                txtStock[taxcount].TextChanged += txtStock_TextChanged;

            }
        }


    }
}
