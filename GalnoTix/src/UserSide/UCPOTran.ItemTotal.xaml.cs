/*
 * Works out one purchase-order line's discount, scheme, VAT, expense, GST, cess and total from its
 * quantity and rate. Called with no argument, it reads the named entry boxes in txtStock and
 * writes the results back into them with txtStock_TextChanged detached. In that mode, when
 * chkIncludeVat is checked, qty × rate is taken as tax-inclusive and each charge is backed out of
 * it. Given a row object instead, it reads the same fields from the row, shares the order's Fright
 * and Hamali charges from perticular_tran_list1 over the lines of vw_PO, and stores the amounts on
 * the row. The fields original_rate, rateboxnumber and baserateboxnumber are set here and kept
 * between calls, and the scan of txtStock by Name runs in both modes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using GalnoTix.model;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.SfGrid.WPF;
using System.Data.SqlClient;
using System.Data;
using System.Windows.Interop;
using Syncfusion.XlsIO;
using System.Reflection.Emit;
using Syncfusion.Data.Extensions;
using System.Drawing.Imaging;
using System.Windows.Media.TextFormatting;
using System.Xml.Schema;
using System.Data.SqlTypes;
using System.Xml.XPath;
using Syncfusion.Windows.Shared;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCPOTran.xaml
    /// </summary>
    public partial class UCPOTran : UserControl
    {
        /// <summary>
        /// Passing a row selects row mode, and every member read or written on it is resolved at
        /// run time by name: Qty, base_rate, Pur_Rate, the percentage and amount fields, and Total.
        /// Leaving the argument null selects entry-box mode.
        /// </summary>
        private void populate_item_total(dynamic stockvalues = null)
        {
            // These two sums are the divisors used later, in row mode only, to share the order's
            // Fright charge (totalrate) and Hamali charge (totalqty) across its lines.
            decimal? totalrate = new decimal?(0M);
            decimal? totalqty = new decimal?(0M);
            long? hamali = 0L;
            // Each setting is found by its name. If no row matches, the value stays 0, which
            // selects the by-value way of sharing below.
            GST_Setting_tbl hamaliSetting = vm.GST_Setting_tbl.FirstOrDefault((GST_Setting_tbl r) => r.name == "Hamali");
            if (hamaliSetting != null)
            {
                hamali = hamaliSetting.value;
            }
            long? fright = 0L;
            GST_Setting_tbl frightSetting = vm.GST_Setting_tbl.FirstOrDefault((GST_Setting_tbl r) => r.name == "Fright");
            if (frightSetting != null)
            {
                fright = frightSetting.value;
            }
            // A Hamali setting of 0 makes the divisor the order value, otherwise the order
            // quantity. Example: rows of 2 × 50 and 3 × 100 give a value of 400 and a quantity of
            // 5. A row whose Qty or Pur_Rate is null yields null, and Sum skips it.
            if (hamali == 0)
            {
                totalqty = vw_PO.Sum((vw_PO_tran r) => ((r.Qty.HasValue & r.Pur_Rate.HasValue) ? new decimal?(r.Qty.GetValueOrDefault() * r.Pur_Rate.GetValueOrDefault()) : null));
            }
            else
            {
                totalqty = vw_PO.Sum((vw_PO_tran r) => r.Qty);
            }
            // This is the same choice for Fright, and it fills totalrate rather than totalqty.
            if (fright == 0)
            {
                totalrate = vw_PO.Sum((vw_PO_tran r) => ((r.Qty.HasValue & r.Pur_Rate.HasValue) ? new decimal?(r.Qty.GetValueOrDefault() * r.Pur_Rate.GetValueOrDefault()) : null));
            }
            else
            {
                totalrate = vw_PO.Sum((vw_PO_tran r) => r.Qty);
            }
            // Every value starts at 0, so a box that is missing or blank counts as 0 in the
            // arithmetic below.
            decimal qty = 0M;
            decimal vatp = 0M;
            decimal cgstp = 0M;
            decimal sgstp = 0M;
            decimal igstp = 0M;
            decimal cessratio = 0M;
            // Box positions also start at 0, and the "!= 0" checks further down treat 0 as "no
            // such box". A box at index 0 of txtStock is therefore never written through those
            // checks.
            int subtotal_posection = 0;
            int vatamt_posection = 0;
            int cgst_posection = 0;
            int sgst_posection = 0;
            int igst_posection = 0;
            int cess_posection = 0;
            int disamtposection = 0;
            int schemeamt_position = 0;
            int expamt_position = 0;
            decimal original = 0M;
            decimal vatamt = 0M;
            decimal cgstamt = 0M;
            decimal sgstamt = 0M;
            decimal igstamt = 0M;
            decimal cessval = 0M;
            decimal disper = 0M;
            decimal disamt = 0M;
            decimal schemeper = 0M;
            decimal schemeamt = 0M;
            decimal expper = 0M;
            decimal expamt = 0M;
            // Only the first countTxtStockController boxes are scanned, and each is matched by its
            // Name. This scan runs even in row mode, so the positions and the rate fields reflect
            // the boxes on screen.
            for (int i = 0; i < countTxtStockController; i++)
            {
                // decimal.TryParse sets its out value to 0 when parsing fails, so text that is not
                // a number counts as 0 and no exception is raised.
                if (txtStock[i].Name == "Qty" && !string.IsNullOrWhiteSpace(txtStock[i].Text))
                {
                    decimal.TryParse(txtStock[i].Text, out qty);
                }
                // A non-blank base_rate always replaces original_rate. Pur_Rate, below, only fills
                // it while it is empty, so within one call base_rate wins whichever box comes
                // first. Both boxes parse into original, so the later of the two sets that value.
                if (txtStock[i].Name == "base_rate")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out original);
                        original_rate = original.ToString();
                    }
                    baserateboxnumber = i;
                }
                // original_rate is a field and is not cleared in this mode. A value left over from
                // an earlier call therefore keeps Pur_Rate from replacing it.
                if (txtStock[i].Name == "Pur_Rate")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out original);
                        if (original_rate == "")
                        {
                            original_rate = original.ToString();
                        }
                    }
                    rateboxnumber = i;
                }
                // Amount boxes record their position even when blank, because the results are
                // written back into them later.
                if (txtStock[i].Name == "VATAmt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out vatamt);
                    }
                    vatamt_posection = i;
                }
                if (txtStock[i].Name == "CGST_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out cgstamt);
                    }
                    cgst_posection = i;
                }
                if (txtStock[i].Name == "SGST_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out sgstamt);
                    }
                    sgst_posection = i;
                }
                if (txtStock[i].Name == "IGST_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out igstamt);
                    }
                    igst_posection = i;
                }
                if (txtStock[i].Name == "Cess_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out cessval);
                    }
                    cess_posection = i;
                }
                // Percentage boxes only supply values. They are never written, so their positions
                // are not kept.
                if (txtStock[i].Name == "Vat_in_Per" && !string.IsNullOrWhiteSpace(txtStock[i].Text))
                {
                    decimal.TryParse(txtStock[i].Text, out vatp);
                }
                if (txtStock[i].Name == "CGST_in_per" && !string.IsNullOrWhiteSpace(txtStock[i].Text))
                {
                    decimal.TryParse(txtStock[i].Text, out cgstp);
                }
                if (txtStock[i].Name == "SGST_in_per" && !string.IsNullOrWhiteSpace(txtStock[i].Text))
                {
                    decimal.TryParse(txtStock[i].Text, out sgstp);
                }
                if (txtStock[i].Name == "IGST_in_per" && !string.IsNullOrWhiteSpace(txtStock[i].Text))
                {
                    decimal.TryParse(txtStock[i].Text, out igstp);
                }
                if (txtStock[i].Name == "Cess_in_per" && !string.IsNullOrWhiteSpace(txtStock[i].Text))
                {
                    decimal.TryParse(txtStock[i].Text, out cessratio);
                }
                if (txtStock[i].Name == "Disc_in_Per" && !string.IsNullOrWhiteSpace(txtStock[i].Text))
                {
                    decimal.TryParse(txtStock[i].Text, out disper);
                }
                if (txtStock[i].Name == "DisAmt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out disamt);
                    }
                    disamtposection = i;
                }
                if (txtStock[i].Name == "SchemePer" && !string.IsNullOrWhiteSpace(txtStock[i].Text))
                {
                    decimal.TryParse(txtStock[i].Text, out schemeper);
                }
                if (txtStock[i].Name == "SchemeAmt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out schemeamt);
                    }
                    schemeamt_position = i;
                }
                if (txtStock[i].Name == "ExpPer" && !string.IsNullOrWhiteSpace(txtStock[i].Text))
                {
                    decimal.TryParse(txtStock[i].Text, out expper);
                }
                if (txtStock[i].Name == "ExpAmt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out expamt);
                    }
                    expamt_position = i;
                }
                // The Total box is only ever written, so only its position is needed.
                if (txtStock[i].Name == "Total")
                {
                    subtotal_posection = i;
                }
            }
            if (stockvalues != null)
            {
                // Row mode takes every input from the row and ignores the text read from the
                // boxes. The box positions found above are still used for the rateboxnumber and
                // Total checks.
                qty = Convert.ToDecimal(stockvalues.Qty);
                // A non-zero base_rate wins over Pur_Rate: original_rate is set from base_rate and
                // only taken from Pur_Rate while it is still empty. It is cleared first, so a rate
                // left from the boxes or an earlier row is not used.
                original_rate = "";
                if (!(stockvalues.base_rate == null || stockvalues.base_rate == 0))
                {
                    original = Convert.ToDecimal(stockvalues.base_rate);
                    original_rate = original.ToString();
                }
                if (!(stockvalues.Pur_Rate == null || stockvalues.Pur_Rate == 0))
                {
                    original = Convert.ToDecimal(stockvalues.Pur_Rate);
                    if (original_rate == "")
                    {
                        original_rate = original.ToString();
                    }
                }
                // The amounts read here are only starting values. GST and cess amounts are always
                // recomputed, VATAmt and ExpAmt are replaced by the Hamali and Fright shares, and
                // DisAmt and SchemeAmt are kept only when their percentage is 0.
                vatamt = Convert.ToDecimal(stockvalues.VATAmt);
                cgstamt = Convert.ToDecimal(stockvalues.CGST_in_per);
                sgstamt = Convert.ToDecimal(stockvalues.SGST_in_per);
                igstamt = Convert.ToDecimal(stockvalues.IGST_in_per);
                cessval = Convert.ToDecimal(stockvalues.Cess_in_per);
                vatp = Convert.ToDecimal(stockvalues.Vat_in_Per);
                cgstp = Convert.ToDecimal(stockvalues.CGST_in_per);
                sgstp = Convert.ToDecimal(stockvalues.SGST_in_per);
                igstp = Convert.ToDecimal(stockvalues.IGST_in_per);
                cessratio = Convert.ToDecimal(stockvalues.Cess_in_per);
                disper = Convert.ToDecimal(stockvalues.Disc_in_Per);
                disamt = Convert.ToDecimal(stockvalues.DisAmt);
                schemeper = Convert.ToDecimal(stockvalues.SchemePer);
                schemeamt = Convert.ToDecimal(stockvalues.SchemeAmt);
                expper = Convert.ToDecimal(stockvalues.ExpPer);
                expamt = Convert.ToDecimal(stockvalues.ExpAmt);
            }
            // An empty rate becomes "0", so the subtotal is 0 and nothing is written to the rate
            // box or to the row's Pur_Rate.
            if (original_rate == "")
            {
                original_rate = "0";
            }
            else if (stockvalues == null)
            {
                // Detaching the handler keeps this write from raising txtStock_TextChanged. It is
                // attached again right after.
                txtStock[rateboxnumber].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                if (rateboxnumber != 0 && qty != decimal.Zero)
                {
                    txtStock[rateboxnumber].Text = Convert.ToString(original_rate);
                }
                txtStock[rateboxnumber].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
            }
            else if (rateboxnumber != 0 && qty != decimal.Zero)
            {
                // A row that had only base_rate gets its Pur_Rate filled from it. This needs a
                // Pur_Rate box found at a non-zero index and a quantity that is not 0.
                stockvalues.Pur_Rate = Convert.ToDecimal(original_rate);
            }
            // This is the gross line value before any charge. Example: qty 10 at rate 100 gives
            // 1000.
            decimal subtotal = qty * Convert.ToDecimal(original_rate);
            // The tax-inclusive path runs only in entry-box mode. Row mode always takes the
            // forward path below.
            if (chkIncludeVat.IsChecked == true && stockvalues == null)
            {
                // This divides out GST and cess together, rounded to 8 places to keep precision
                // for the later steps. Example: an inclusive 1180 with CGST 9 and SGST 9 gives a
                // base of 100 × 1180 / 118 = 1000 and 90 for each tax. The GST and cess amounts
                // are fixed here on this base.
                decimal basevalue = Math.Round(new decimal(100) * subtotal / (new decimal(100) + cgstp + sgstp + igstp + cessratio), 8);
                decimal basecgstamt = Math.Round(basevalue * cgstp / new decimal(100), 2);
                decimal basesgstamt = Math.Round(basevalue * sgstp / new decimal(100), 2);
                decimal baseigstamt = Math.Round(basevalue * igstp / new decimal(100), 2);
                decimal basecessamt = Math.Round(basevalue * cessratio / new decimal(100), 2);
                // The back-out peels charges off in the reverse of the forward order: GST and cess
                // first, then VAT and expense together as they share one base, then scheme and
                // finally discount. With a rate of 0, the amount typed in is subtracted or added
                // as it stands.
                if (vatp != decimal.Zero)
                {
                    // VAT and expense percentages are divided out in one step. When only VAT is a
                    // percentage, the typed expense amount is removed first. Example: base 1000,
                    // VAT 5, expense 2 gives 934.57943925, VAT 46.73 and, below, expense 18.69.
                    // These add back to 1000.00.
                    decimal basevatamt = Math.Round(new decimal(100) * (expper != decimal.Zero ? basevalue : basevalue - expamt) / (new decimal(100) + vatp + expper), 8);
                    vatamt = Math.Round(basevatamt * vatp / new decimal(100), 2);
                    basevalue = basevatamt;
                }
                else
                {
                    basevalue -= vatamt;
                }
                if (expper != decimal.Zero)
                {
                    // When VAT is non-zero, the shared division above already removed the expense,
                    // so the base is reused as it stands. Otherwise only the expense percentage is
                    // divided out here.
                    decimal baseexpamt = vatp != decimal.Zero ? basevalue : Math.Round(new decimal(100) * basevalue / (new decimal(100) + expper), 8);
                    expamt = Math.Round(baseexpamt * expper / new decimal(100), 2);
                    basevalue = baseexpamt;
                }
                else if (vatp == decimal.Zero)
                {
                    // With both rates at 0, the typed expense amount is subtracted. When VAT is
                    // non-zero and expense is 0, the amount was already taken out in the VAT step.
                    basevalue -= expamt;
                }
                if (schemeper != decimal.Zero)
                {
                    // This reverses value × (1 − p/100). Example: a base of 950 with scheme 5
                    // gives 950 / 95 = 10, a scheme amount of 50 and a pre-scheme base of 1000.
                    decimal basescmamt = Math.Round(basevalue / (new decimal(100) - schemeper), 8);
                    schemeamt = Math.Round(basescmamt * schemeper, 2);
                    basevalue = basescmamt * new decimal(100);
                }
                else
                {
                    basevalue += schemeamt;
                }
                if (disper != decimal.Zero)
                {
                    // Discount is reversed the same way as scheme. Example: 1000 with discount 20
                    // gives 12.5 per point, a discount of 250 and a starting base of 1250.
                    decimal basedisamt = Math.Round(basevalue / (new decimal(100) - disper), 8);
                    disamt = Math.Round(basedisamt * disper, 2);
                    basevalue = basedisamt * new decimal(100);
                }
                else
                {
                    basevalue += disamt;
                }
                // Every amount box is detached before any of them is written, so none of these
                // writes raises txtStock_TextChanged partway through.
                txtStock[disamtposection].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[schemeamt_position].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[vatamt_posection].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[cgst_posection].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[sgst_posection].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[igst_posection].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[cess_posection].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[expamt_position].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                // Only boxes found at a non-zero index are written. The GST and cess boxes get the
                // amounts worked out on the tax-exclusive base at the start.
                if (disamtposection != 0)
                {
                    txtStock[disamtposection].Text = disamt.ToString();
                }
                if (vatamt_posection != 0)
                {
                    txtStock[vatamt_posection].Text = vatamt.ToString();
                }
                if (expamt_position != 0)
                {
                    txtStock[expamt_position].Text = expamt.ToString();
                }
                if (cgst_posection != 0)
                {
                    txtStock[cgst_posection].Text = basecgstamt.ToString();
                }
                if (sgst_posection != 0)
                {
                    txtStock[sgst_posection].Text = basesgstamt.ToString();
                }
                if (igst_posection != 0)
                {
                    txtStock[igst_posection].Text = baseigstamt.ToString();
                }
                if (cess_posection != 0)
                {
                    txtStock[cess_posection].Text = basecessamt.ToString();
                }
                if (schemeamt_position != 0)
                {
                    txtStock[schemeamt_position].Text = schemeamt.ToString();
                }
                // Each box is reattached here. The -= before each += does nothing for a box
                // already detached above.
                txtStock[schemeamt_position].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[schemeamt_position].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[expamt_position].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[expamt_position].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[vatamt_posection].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[vatamt_posection].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[cgst_posection].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[cgst_posection].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[sgst_posection].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[sgst_posection].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[igst_posection].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[igst_posection].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[cess_posection].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[cess_posection].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[disamtposection].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[disamtposection].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                // The rate box is rewritten with the tax-exclusive rate before discount, rounded
                // to 2 places. Example: a base of 1000 over qty 10 gives 100. subtotal still holds
                // the inclusive value, and that is what goes into Total.
                txtStock[rateboxnumber].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                if (rateboxnumber != 0 && qty != decimal.Zero)
                {
                    txtStock[rateboxnumber].Text = Convert.ToString(Math.Round(basevalue / qty, 2));
                }
                txtStock[rateboxnumber].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
            }
            else
            {
                // The forward path works in this order: discount, then scheme on what is left,
                // then VAT and expense on that, then GST and cess on the sum. A percentage of 0
                // keeps the amount read in, so a typed amount is used as it stands.
                if (disper != decimal.Zero)
                {
                    disamt = Math.Round(subtotal * disper / new decimal(100), 2);
                }
                subtotal -= disamt;
                if (schemeper != decimal.Zero)
                {
                    schemeamt = Math.Round(subtotal * schemeper / new decimal(100), 2);
                }
                subtotal -= schemeamt;
                // VAT and expense are both taken on the value after discount and scheme. Neither
                // is charged on the other.
                decimal vatbasevalue = subtotal;
                if (vatp != decimal.Zero)
                {
                    vatamt = Math.Round(vatbasevalue * vatp / new decimal(100), 2);
                }
                // Row mode replaces VAT and expense with this line's shares of the order's Hamali
                // and Fright charges.
                if (stockvalues != null)
                {
                    totalrate = totalrate ?? 0M;
                    decimal? totalexpamt = 0M;
                    // The net Fright charge is the sum of "+" amounts less the sum of "-" amounts,
                    // over every particular whose name contains "Fright". A null sum counts as 0.
                    decimal? plusexpamt = perticular_tran_list1.Where((vw_purchase_taxes_tran_tbl r) => r.perticular.Contains("Fright") && r.plusminus == "+").Sum((vw_purchase_taxes_tran_tbl r) => r.amount) ?? 0M;
                    decimal? minusexpamt = perticular_tran_list1.Where((vw_purchase_taxes_tran_tbl r) => r.perticular.Contains("Fright") && r.plusminus == "-").Sum((vw_purchase_taxes_tran_tbl r) => r.amount) ?? 0M;
                    totalexpamt = plusexpamt - minusexpamt;
                    decimal? currexpamt = 0M;
                    // This line's share of freight is its value, or its qty, divided by the order
                    // total from above. Example: 200 freight over an order worth 5000 gives a line
                    // worth 1000 a share of 40. An order total of 0 gives a share of 0.
                    if (totalrate == 0M)
                    {
                        currexpamt = 0M;
                    }
                    else if (fright == 0L)
                    {
                        // When sharing by value, the line's weight is qty × original, and original
                        // is the row's Pur_Rate or, failing that, its base_rate.
                        currexpamt = totalexpamt / totalrate * (qty * original);
                    }
                    else
                    {
                        currexpamt = totalexpamt / totalrate * qty;
                    }
                    expamt = Math.Round(Convert.ToDecimal(currexpamt), 2);
                    decimal? totalhamaliamt = 0M;
                    totalqty = totalqty ?? 0M;
                    // The net Hamali charge is found the same way, shared over totalqty and chosen
                    // by the Hamali setting.
                    decimal? plushamaliamt = perticular_tran_list1.Where((vw_purchase_taxes_tran_tbl r) => r.perticular.Contains("Hamali") && r.plusminus == "+").Sum((vw_purchase_taxes_tran_tbl r) => r.amount) ?? 0M;
                    decimal? minushamaliamt = perticular_tran_list1.Where((vw_purchase_taxes_tran_tbl r) => r.perticular.Contains("Hamali") && r.plusminus == "-").Sum((vw_purchase_taxes_tran_tbl r) => r.amount) ?? 0M;
                    totalhamaliamt = plushamaliamt - minushamaliamt;
                    decimal? currhamaliamt = 0M;
                    if (totalqty == 0M)
                    {
                        currhamaliamt = 0M;
                    }
                    else if (hamali == 0L)
                    {
                        // Example with a non-zero Hamali setting: a net Hamali of 100 (120 "+"
                        // less 20 "-") over an order quantity of 50 gives a line of qty 10 a share
                        // of 20.
                        currhamaliamt = totalhamaliamt / totalqty * (qty * original);
                    }
                    else
                    {
                        currhamaliamt = totalhamaliamt / totalqty * qty;
                    }
                    // The Hamali share is stored in vatamt, replacing the VAT worked out above. It
                    // is this share that is added to the subtotal and written to the row's VATAmt.
                    vatamt = Math.Round(Convert.ToDecimal(currhamaliamt), 2);
                    subtotal += vatamt;
                    subtotal += expamt;
                }
                else
                {
                    // In entry-box mode, VAT is added and expense is taken on the same pre-VAT
                    // base as VAT.
                    subtotal += vatamt;
                    if (expper != decimal.Zero)
                    {
                        expamt = Math.Round(vatbasevalue * expper / new decimal(100), 2);
                    }
                    subtotal += expamt;
                }
                // GST and cess are charged on the value that already includes VAT and expense.
                // Math.Round rounds a midpoint to even. Example: 1000 less 5% discount is 950,
                // plus 5% VAT is 997.50, and CGST and SGST at 9% give 89.78 each, for a total of
                // 1177.06.
                cgstamt = Math.Round(subtotal * cgstp / new decimal(100), 2);
                sgstamt = Math.Round(subtotal * sgstp / new decimal(100), 2);
                igstamt = Math.Round(subtotal * igstp / new decimal(100), 2);
                cessval = Math.Round(subtotal * cessratio / new decimal(100), 2);
                subtotal = subtotal + cgstamt + sgstamt + igstamt + cessval;
                // The results are stored on the row, and nothing is written to any box.
                if (stockvalues != null)
                {
                    stockvalues.SchemeAmt = schemeamt;
                    stockvalues.DisAmt = disamt;
                    stockvalues.VATAmt = vatamt;
                    stockvalues.ExpAmt = expamt;
                    stockvalues.Cess_in_Amt = cessval;
                    stockvalues.CGST_in_Amt = cgstamt;
                    stockvalues.SGST_in_Amt = sgstamt;
                    stockvalues.IGST_in_Amt = igstamt;
                }
                else
                {
                    // Each result box is detached, written if it was found, and reattached, so
                    // these writes do not raise txtStock_TextChanged.
                    txtStock[schemeamt_position].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                    if (schemeamt_position != 0)
                    {
                        txtStock[schemeamt_position].Text = schemeamt.ToString();
                    }
                    txtStock[schemeamt_position].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                    txtStock[disamtposection].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                    if (disamtposection != 0)
                    {
                        txtStock[disamtposection].Text = disamt.ToString();
                    }
                    txtStock[disamtposection].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                    txtStock[vatamt_posection].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                    if (vatamt_posection != 0)
                    {
                        txtStock[vatamt_posection].Text = vatamt.ToString();
                    }
                    txtStock[vatamt_posection].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                    txtStock[expamt_position].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                    if (expamt_position != 0)
                    {
                        txtStock[expamt_position].Text = expamt.ToString();
                    }
                    txtStock[expamt_position].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                    txtStock[cgst_posection].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                    if (cgst_posection != 0)
                    {
                        txtStock[cgst_posection].Text = cgstamt.ToString();
                    }
                    txtStock[cgst_posection].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                    txtStock[sgst_posection].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                    if (sgst_posection != 0)
                    {
                        txtStock[sgst_posection].Text = sgstamt.ToString();
                    }
                    txtStock[sgst_posection].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                    txtStock[igst_posection].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                    if (igst_posection != 0)
                    {
                        txtStock[igst_posection].Text = igstamt.ToString();
                    }
                    txtStock[igst_posection].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                    txtStock[cess_posection].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                    if (cess_posection != 0)
                    {
                        txtStock[cess_posection].Text = cessval.ToString();
                    }
                    txtStock[cess_posection].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                }
            }
            // In entry-box mode the total goes to the Total box, rounded to 2 places, and the
            // method returns.
            if (stockvalues == null && subtotal_posection != 0)
            {
                txtStock[subtotal_posection].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                if (subtotal_posection != 0)
                {
                    txtStock[subtotal_posection].Text = Math.Round(subtotal, 2).ToString();
                }
                txtStock[subtotal_posection].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                return;
            }
            // A row's Total is only set when the screen has a Total box at a non-zero index.
            if (stockvalues != null && subtotal_posection != 0)
            {
                stockvalues.Total = Math.Round(subtotal, 2);
            }
        }
    }
}
