using GalnoTix.model;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCCash_SalesTran.xaml
    /// </summary>
    public partial class UCCash_SalesTran : UserControl
    {
        /// <summary>
        /// Works out one sale line's totals. With no stockvalues it reads the line from the
        /// txtStock boxes and writes results back into them; otherwise it reads from and writes to
        /// the passed row, leaving the boxes untouched.
        /// </summary>
        private void populate_item_total(dynamic stockvalues = null)
        {

            decimal? totalqty = 0;
            decimal? totalamt = 0;
            long? hamalirate = 0;
            var hamirate = vm.GST_Setting_tbl.FirstOrDefault(r => r.name == "Hamali");
            if (hamirate != null)
                hamalirate = hamirate.value;
            long? freightrate = 0;
            var freirate = vm.GST_Setting_tbl.FirstOrDefault(r => r.name == "Fright");
            if (freirate != null)
                freightrate = freirate.value;
            // These sums are the denominators for sharing Hamali and Fright across the bill. A
            // zero setting shares by value (Qty × rate), any other value shares by quantity alone.
            if (hamalirate == 0)
                totalamt = vw_cash_sales.Sum(r => r.Qty * r.Cash_Sale_Rate);
            else
                totalamt = vw_cash_sales.Sum(r => r.Qty);

            // totalqty holds a value sum here, not a quantity, when the Fright setting is zero.
            if (freightrate == 0)
            {
                totalqty = vw_cash_sales.Sum(r => r.Qty * r.Cash_Sale_Rate);
            }
            else
            {
                totalqty = vw_cash_sales.Sum(r => r.Qty);
            }

            decimal n = 0;
            decimal o = 0;
            decimal p = 0;
            decimal dd = 0;
            decimal s = 0;
            decimal t = 0;
            decimal u = 0;
            decimal v = 0;
            decimal w = 0;
            decimal x = 0;
            decimal y = 0;
            decimal z = 0;
            int totalboxnumber = 0;
            int VatAmtboxnumber = 0;
            int hamaliboxnumber = 0;
            int CGSTboxnumber = 0;
            int SGSTboxnumber = 0;
            int IGSTboxnumber = 0;
            int CessAmtboxnumber = 0;
            int DiscAmtboxnumber = 0;
            int Schememtboxnumber = 0;
            decimal DisAmt = 0;
            decimal ld = 0;
            decimal lq = 0;
            decimal le = 0;
            decimal lf = 0;
            decimal expamt = 0;
            // Boxes are found by Name, not position. A box whose name never appears keeps index 0,
            // and index 0 is treated as "no such box" by the writes further down.
            for (int i = 0; i < countTxtStockController; i++)
            {

                if (txtStock[i].Name == "Qty")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out n);

                }
                if (txtStock[i].Name == "base_rate")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out o);
                        // base_rate always sets original_rate; Cash_Sale_Rate below only fills it
                        // while it is still empty.
                        original_rate = o.ToString();
                    }
                    baserateboxnumber = i;
                }
                if (txtStock[i].Name == "Cash_Sale_Rate")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out o);
                        if (original_rate == "")
                            original_rate = o.ToString();
                    }
                    rateboxnumber = i;
                }

                if (txtStock[i].Name == "VATAmt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out w);
                    VatAmtboxnumber = i;
                }

                if (txtStock[i].Name == "CGST_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out p);
                    CGSTboxnumber = i;
                }
                if (txtStock[i].Name == "SGST_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out s);
                    SGSTboxnumber = i;
                }

                if (txtStock[i].Name == "IGST_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out dd);
                    IGSTboxnumber = i;
                }
                if (txtStock[i].Name == "Cess_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out t);
                    CessAmtboxnumber = i;
                }

                if (txtStock[i].Name == "Vat_in_Per")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out u);
                }
                if (txtStock[i].Name == "CGST_in_per")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out v);
                }

                if (txtStock[i].Name == "SGST_in_per")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out x);
                }

                if (txtStock[i].Name == "IGST_in_per")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out y);
                }
                if (txtStock[i].Name == "Cess_in_per")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out z);
                }

                if (txtStock[i].Name == "Disc_in_Per")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out lf);
                }
                if (txtStock[i].Name == "DisAmt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out DisAmt);
                    DiscAmtboxnumber = i;
                }
                if (txtStock[i].Name == "SchemePer")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out lq);
                }
                if (txtStock[i].Name == "SchemeAmt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out le);
                    Schememtboxnumber = i;
                }
                if (txtStock[i].Name == "ExpPer")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out ld);
                }
                if (txtStock[i].Name == "ExpAmt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out expamt);
                    hamaliboxnumber = i;
                }
                if (txtStock[i].Name == "Total")
                {
                    totalboxnumber = i;
                }

            }

            // Row values replace whatever the boxes gave. Convert.ToDecimal turns a null field
            // into 0.
            if (stockvalues != null)
            {
                n = Convert.ToDecimal(stockvalues.Qty);
                // A null or zero rate on the row is ignored. original_rate is cleared first, so a
                // rate left from the boxes or an earlier row is not kept.
                original_rate = "";
                if (stockvalues.base_rate != null && stockvalues.base_rate != 0)
                {
                    o = Convert.ToDecimal(stockvalues.base_rate);
                    original_rate = o.ToString();
                }
                if (stockvalues.Cash_Sale_Rate != null && stockvalues.Cash_Sale_Rate != 0)
                {
                    o = Convert.ToDecimal(stockvalues.Cash_Sale_Rate);
                    if (original_rate == "")
                        original_rate = o.ToString();
                }

                w = Convert.ToDecimal(stockvalues.VATAmt);
                p = Convert.ToDecimal(stockvalues.CGST_in_per);
                s = Convert.ToDecimal(stockvalues.SGST_in_per);
                dd = Convert.ToDecimal(stockvalues.IGST_in_per);
                t = Convert.ToDecimal(stockvalues.Cess_in_per);
                u = Convert.ToDecimal(stockvalues.Vat_in_Per);
                v = Convert.ToDecimal(stockvalues.CGST_in_per);
                x = Convert.ToDecimal(stockvalues.SGST_in_per);
                y = Convert.ToDecimal(stockvalues.IGST_in_per);
                z = Convert.ToDecimal(stockvalues.Cess_in_per);
                lf = Convert.ToDecimal(stockvalues.Disc_in_Per);
                DisAmt = Convert.ToDecimal(stockvalues.DisAmt);
                lq = Convert.ToDecimal(stockvalues.SchemePer);
                le = Convert.ToDecimal(stockvalues.SchemeAmt);
                ld = Convert.ToDecimal(stockvalues.ExpPer);
                expamt = Convert.ToDecimal(stockvalues.ExpAmt);
            }
            // No rate anywhere gives "0", so every amount below comes out zero rather than failing
            // to parse.
            if (original_rate == "")
            {
                original_rate = "0";
            }
            else
            {
                if (stockvalues == null)
                {
                    // The handler is detached so writing the rate does not fire
                    // txtStock_TextChanged and re-run this calculation.
                    txtStock[rateboxnumber].TextChanged -= txtStock_TextChanged;
                    // The rate is restored only when there is a quantity. A zero quantity leaves
                    // the box as typed.
                    if (rateboxnumber != 0 && n != 0)
                        txtStock[rateboxnumber].Text = Convert.ToString(original_rate);
                    txtStock[rateboxnumber].TextChanged += txtStock_TextChanged;
                }

                else if (rateboxnumber != 0 && n != 0)
                {
                    stockvalues.Cash_Sale_Rate = Convert.ToDecimal(original_rate);
                }
            }

            // Line value before any deduction, e.g. 10 × 100 = 1000.
            decimal totrate = n * Convert.ToDecimal(original_rate);
            decimal totl = totrate;

            // Inclusive mode applies only to on-screen editing. Rows passed in are always computed
            // forward.
            if (chkIncludeVat.IsChecked == true && stockvalues == null)
            {
                // Strips the GST and cess percentages from a tax-inclusive amount. E.g. 1180 with
                // CGST 9 and SGST 9 gives 100 × 1180 / 118 = 1000, and newv = 90. Eight places are
                // kept so later steps do not drift before the final two-place rounding.
                decimal includeVatbyrate = Math.Round(((100 * totl) / (100 + v + x + y + z)), 8);
                decimal newv = Math.Round(((includeVatbyrate * v) / 100), 2);
                decimal newx = Math.Round(((includeVatbyrate * x) / 100), 2);
                decimal newy = Math.Round(((includeVatbyrate * y) / 100), 2);
                decimal newz = Math.Round(((includeVatbyrate * z) / 100), 2);
                // A typed VAT or expense amount (no percentage) is subtracted as a fixed figure
                // first. VAT and expense percentages are both taken on the same net figure, so
                // they are removed together in one step.
                if (u == 0)
                    includeVatbyrate -= w;
                if (ld == 0)
                    includeVatbyrate -= expamt;
                if (u != 0 || ld != 0)
                {
                    decimal mn = Math.Round(((100 * includeVatbyrate) / (100 + u + ld)), 8);
                    if (u != 0)
                        w = Math.Round(((mn * u) / 100), 2);
                    if (ld != 0)
                        expamt = Math.Round(((mn * ld) / 100), 2);
                    includeVatbyrate = mn;
                }

                if (lq != 0)
                {
                    // A scheme leaves (100 − lq)% of the pre-scheme amount, so rh is one percent
                    // of it. E.g. 950 with lq 5 gives rh 10, le 50 and 1000 restored. An lq of 100
                    // divides by zero.
                    decimal rh = Math.Round((includeVatbyrate / (100 - lq)), 8);
                    le = Math.Round(rh * lq, 2);
                    // Uses the unrounded rh, so the restored amount may differ from the rounded le
                    // plus the input by a fraction.
                    includeVatbyrate = rh * 100;
                }
                else
                {
                    includeVatbyrate = includeVatbyrate + le;
                }
                // Discount is undone after the scheme, mirroring the forward order where discount
                // comes off first. Without a percentage, the typed amount is added back.
                if (lf != 0)
                {
                    decimal rh = Math.Round((includeVatbyrate / (100 - lf)), 8);
                    DisAmt = Math.Round(rh * lf, 2);
                    includeVatbyrate = rh * 100;
                }
                else
                {
                    includeVatbyrate = includeVatbyrate + DisAmt;
                }

                // All amount boxes are detached before any is written. Otherwise each write would
                // re-enter the calculation with half-updated values.
                if (VatAmtboxnumber != 0) txtStock[VatAmtboxnumber].TextChanged -= txtStock_TextChanged;
                if (Schememtboxnumber != 0) txtStock[Schememtboxnumber].TextChanged -= txtStock_TextChanged;
                if (CGSTboxnumber != 0) txtStock[CGSTboxnumber].TextChanged -= txtStock_TextChanged;
                if (SGSTboxnumber != 0) txtStock[SGSTboxnumber].TextChanged -= txtStock_TextChanged;
                if (IGSTboxnumber != 0) txtStock[IGSTboxnumber].TextChanged -= txtStock_TextChanged;
                if (CessAmtboxnumber != 0) txtStock[CessAmtboxnumber].TextChanged -= txtStock_TextChanged;
                if (DiscAmtboxnumber != 0) txtStock[DiscAmtboxnumber].TextChanged -= txtStock_TextChanged;
                if (hamaliboxnumber != 0) txtStock[hamaliboxnumber].TextChanged -= txtStock_TextChanged;

                // Index 0 means the box was not found, so nothing is written there.
                if (DiscAmtboxnumber != 0)
                    txtStock[DiscAmtboxnumber].Text = DisAmt.ToString();
                if (VatAmtboxnumber != 0)
                    txtStock[VatAmtboxnumber].Text = w.ToString();
                if (Schememtboxnumber != 0)
                    txtStock[Schememtboxnumber].Text = le.ToString();
                if (hamaliboxnumber != 0)
                    txtStock[hamaliboxnumber].Text = expamt.ToString();
                if (CGSTboxnumber != 0)
                    txtStock[CGSTboxnumber].Text = newv.ToString();
                if (SGSTboxnumber != 0)
                    txtStock[SGSTboxnumber].Text = newx.ToString();
                if (IGSTboxnumber != 0)
                    txtStock[IGSTboxnumber].Text = newy.ToString();
                if (CessAmtboxnumber != 0)
                    txtStock[CessAmtboxnumber].Text = newz.ToString();
                if (hamaliboxnumber != 0) txtStock[hamaliboxnumber].TextChanged += txtStock_TextChanged;
                if (VatAmtboxnumber != 0) txtStock[VatAmtboxnumber].TextChanged += txtStock_TextChanged;
                if (DiscAmtboxnumber != 0) txtStock[DiscAmtboxnumber].TextChanged += txtStock_TextChanged;
                if (CGSTboxnumber != 0) txtStock[CGSTboxnumber].TextChanged += txtStock_TextChanged;
                if (SGSTboxnumber != 0) txtStock[SGSTboxnumber].TextChanged += txtStock_TextChanged;
                if (IGSTboxnumber != 0) txtStock[IGSTboxnumber].TextChanged += txtStock_TextChanged;
                if (CessAmtboxnumber != 0) txtStock[CessAmtboxnumber].TextChanged += txtStock_TextChanged;
                if (Schememtboxnumber != 0) txtStock[Schememtboxnumber].TextChanged += txtStock_TextChanged;

                // The recovered pre-discount total divided by quantity becomes the rate shown.
                // E.g. 1000 / 10 = 100.00. With n zero the box is left alone, which avoids a
                // division by zero.
                txtStock[rateboxnumber].TextChanged -= txtStock_TextChanged;
                if (rateboxnumber != 0 && n != 0)
                    txtStock[rateboxnumber].Text = Convert.ToString(Math.Round(includeVatbyrate / n, 2));
                txtStock[rateboxnumber].TextChanged += txtStock_TextChanged;
            }
            else
            {
                // Forward order is fixed. Discount comes off the line value, the scheme comes off
                // what remains, and VAT and expense are taken on that net figure (fnlrte). GST and
                // cess are then charged on the net plus VAT and expense.
                if (lf != 0)
                {
                    // E.g. 1000 at 10% gives DisAmt 100, and the scheme at 5% then gives 45 on
                    // 900. Without a percentage, the existing DisAmt and le are deducted as fixed
                    // amounts.
                    DisAmt = Math.Round(((totrate * lf) / 100), 2);
                }
                totrate -= DisAmt;
                if (lq != 0)
                {
                    le = Math.Round(((totrate * lq) / 100), 2);
                }

                totrate -= le;
                decimal fnlrte = totrate;
                if (u != 0)
                {
                    w = Math.Round(((fnlrte * u) / 100), 2);
                }
                // Rows passed in get their expense and hamali from the bill's charge list rather
                // than from percentages.
                if (stockvalues != null)
                {
                    totalqty = totalqty ?? 0;
                    // Net Fright = "+" entries minus "−" entries whose perticular contains
                    // "Fright".
                    decimal? freightplus = perticular_tran_list1.Where(r => r.perticular.Contains("Fright") && r.plusminus == "+").Sum(r => r.amount) ?? 0;
                    decimal? freightminus = perticular_tran_list1.Where(r => r.perticular.Contains("Fright") && r.plusminus == "-").Sum(r => r.amount) ?? 0;
                    decimal? freight = freightplus - freightminus;
                    decimal? freightshare = 0;
                    if (totalqty == 0)
                        freightshare = 0;
                    else if (freightrate == 0)
                        freightshare = freight / totalqty * (n * o);
                    else
                        freightshare = freight / totalqty * n;
                    expamt = Math.Round(Convert.ToDecimal(freightshare), 2);

                    totalamt = totalamt ?? 0;
                    decimal? hamaliplus = perticular_tran_list1.Where(r => r.perticular.Contains("Hamali") && r.plusminus == "+").Sum(r => r.amount) ?? 0;
                    decimal? hamaliminus = perticular_tran_list1.Where(r => r.perticular.Contains("Hamali") && r.plusminus == "-").Sum(r => r.amount) ?? 0;
                    decimal? hamali = hamaliplus - hamaliminus;
                    decimal? hamalishare = 0;
                    if (totalamt == 0)
                        hamalishare = 0;
                    else if (hamalirate == 0)
                        hamalishare = hamali / totalamt * (n * o);
                    else
                        hamalishare = hamali / totalamt * n;
                    // The hamali share goes into w, so it is both added to the total and saved as
                    // VATAmt.
                    w = Math.Round(Convert.ToDecimal(hamalishare), 2);
                    totrate += w;
                    totrate += expamt;
                }
                else
                {
                    // Expense by percentage is taken on fnlrte, so it never includes VAT. Without
                    // ld, the existing expamt is added unchanged.
                    totrate += w;
                    if (ld != 0)
                    {
                        expamt = Math.Round(((fnlrte * ld) / 100), 2);
                    }
                    totrate += expamt;
                }


                // GST and cess are each rounded to two places separately before being summed into
                // the total.
                p = Math.Round(totrate * v / 100, 2);
                s = Math.Round(totrate * x / 100, 2);
                dd = Math.Round(totrate * y / 100, 2);
                t = Math.Round(totrate * z / 100, 2);
                totrate = totrate + p + s + dd + t;
                // Rows get the computed amounts written back, so one row can be recalculated
                // without any boxes on screen.
                if (stockvalues != null)
                {
                    stockvalues.SchemeAmt = le;
                    stockvalues.DisAmt = DisAmt;
                    stockvalues.VATAmt = w;
                    stockvalues.ExpAmt = expamt;
                    stockvalues.Cess_in_Amt = t;
                    stockvalues.CGST_in_Amt = p;
                    stockvalues.SGST_in_Amt = s;
                    stockvalues.IGST_in_Amt = dd;
                }
                else
                {
                    // Each box is detached only around its own write, for the same reentry reason
                    // as above.
                    txtStock[Schememtboxnumber].TextChanged -= txtStock_TextChanged;
                    if (Schememtboxnumber != 0)
                        txtStock[Schememtboxnumber].Text = le.ToString();
                    txtStock[Schememtboxnumber].TextChanged += txtStock_TextChanged;

                    txtStock[DiscAmtboxnumber].TextChanged -= txtStock_TextChanged;
                    if (DiscAmtboxnumber != 0)
                        txtStock[DiscAmtboxnumber].Text = DisAmt.ToString();
                    txtStock[DiscAmtboxnumber].TextChanged += txtStock_TextChanged;

                    txtStock[VatAmtboxnumber].TextChanged -= txtStock_TextChanged;
                    if (VatAmtboxnumber != 0)
                        txtStock[VatAmtboxnumber].Text = w.ToString();
                    txtStock[VatAmtboxnumber].TextChanged += txtStock_TextChanged;

                    txtStock[hamaliboxnumber].TextChanged -= txtStock_TextChanged;
                    if (hamaliboxnumber != 0)
                        txtStock[hamaliboxnumber].Text = expamt.ToString();
                    txtStock[hamaliboxnumber].TextChanged += txtStock_TextChanged;

                    txtStock[CGSTboxnumber].TextChanged -= txtStock_TextChanged;
                    if (CGSTboxnumber != 0)
                        txtStock[CGSTboxnumber].Text = p.ToString();
                    txtStock[CGSTboxnumber].TextChanged += txtStock_TextChanged;

                    txtStock[SGSTboxnumber].TextChanged -= txtStock_TextChanged;
                    if (SGSTboxnumber != 0)
                        txtStock[SGSTboxnumber].Text = s.ToString();
                    txtStock[SGSTboxnumber].TextChanged += txtStock_TextChanged;

                    txtStock[IGSTboxnumber].TextChanged -= txtStock_TextChanged;
                    if (IGSTboxnumber != 0)
                        txtStock[IGSTboxnumber].Text = dd.ToString();
                    txtStock[IGSTboxnumber].TextChanged += txtStock_TextChanged;

                    txtStock[CessAmtboxnumber].TextChanged -= txtStock_TextChanged;
                    if (CessAmtboxnumber != 0)
                        txtStock[CessAmtboxnumber].Text = t.ToString();
                    txtStock[CessAmtboxnumber].TextChanged += txtStock_TextChanged;
                }
            }
            if (stockvalues == null)
            {
                // The Total box or field is written only when a box named "Total" was found.
                if (totalboxnumber != 0)
                {
                    txtStock[totalboxnumber].TextChanged -= txtStock_TextChanged;
                    if (totalboxnumber != 0)
                        txtStock[totalboxnumber].Text = Math.Round(totrate, 2).ToString();
                    txtStock[totalboxnumber].TextChanged += txtStock_TextChanged;
                }
            }
            else
            {
                if (totalboxnumber != 0)
                    stockvalues.Total = Math.Round(totrate, 2);
            }
        }
    }
}
