/*
 * Works out the amounts and total for one wholesale sale line. With no argument it reads the entry
 * row's text boxes and writes the results back into them. Given a row object, it reads that row
 * and writes the results into its fields. Both paths start from a gross of quantity times a rate.
 * They then either work forward (discount, scheme, VAT and expense, then GST and cess on the
 * running amount) or, when the include-VAT box is ticked for the entry row, work backward from a
 * tax-inclusive gross to the taxes and the pre-tax unit rate. For rows, hamali and freight from
 * perticular_tran_list1 are shared out by quantity or by line value, as the GST_Setting_tbl
 * entries choose. The fields original_rate, baserateboxnumber and rateboxnumber are set here and
 * keep their values between calls.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GalnoTix.model;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCWholeSalesTran.xaml
    /// </summary>
    public partial class UCWholeSalesTran : UserControl
    {
        /// <summary>
        /// stockvalues is bound at run time, so each field named below is looked up on the object
        /// only when that line runs; a row type lacking one throws there.
        /// </summary>
        private void populate_item_total(dynamic stockvalues = null)
        {
            // tot and tot2 are the shared denominators for hamali and freight. They are nullable
            // because the nullable Sum overloads below return decimal?.
            decimal? tot = 0, tot2 = 0;
            long? hamali;
            GST_Setting_tbl hamaliview = vm.GST_Setting_tbl.Where(r => r.name == "Hamali").FirstOrDefault();
            // A missing setting row counts as 0, which selects sharing by value below.
            if (hamaliview != null) { hamali = hamaliview.value; } else { hamali = 0; }
            long? fright;
            GST_Setting_tbl frightview = vm.GST_Setting_tbl.Where(r => r.name == "Fright").FirstOrDefault();
            if (frightview != null) { fright = frightview.value; } else { fright = 0; }
            // A Hamali value of 0 makes tot the sum of Qty × Wolesale_Credit_Sale_Rate over
            // vw_wholesales, so hamali is later shared by line value. Any other value, a null one
            // included, makes it the plain quantity sum. Example: lines of 10 × 50 and 20 × 30
            // give 1100 by value and 30 by quantity.
            if (hamali != null && hamali == 0)
            { tot = vw_wholesales.Sum(r => r.Qty * r.Wolesale_Credit_Sale_Rate); }
            else { tot = vw_wholesales.Sum(r => r.Qty); }
            // Same choice for freight, giving tot2; the two settings are independent, so one
            // charge can be shared by value and the other by quantity.
            if (fright != null && fright == 0)
            { tot2 = vw_wholesales.Sum(r => r.Qty * r.Wolesale_Credit_Sale_Rate); }
            else { tot2 = vw_wholesales.Sum(r => r.Qty); }
            decimal Qty, BaseRate, Rate, VATAmt, CGSTAmt, SGSTAmt, IGSTAmt, CessAmt, VATPer, CGSTPer, SGSTPer, IGSTPer, CessPer, DisPer, DisAmt, SchemePer, SchemeAmt, ExpPer, ExpAmt;
            // Indexes into txtStock of the boxes written back later. The value 0 doubles as "box
            // not found", so every write below is guarded by a check against 0.
            int txtVATAmt, txtCGSTAmt, txtSGSTAmt, txtIGSTAmt, txtCessAmt, txttotal, txtDisAmt, txtSchemeAmt, txtExpAmt;

            // Every value starts at 0 so a box that is absent or blank contributes nothing.
            Qty = 0; BaseRate = 0; Rate = 0; VATAmt = 0; CGSTAmt = 0; SGSTAmt = 0; IGSTAmt = 0; CessAmt = 0;
            VATPer = 0; CGSTPer = 0; SGSTPer = 0; IGSTPer = 0; CessPer = 0;
            DisPer = 0; DisAmt = 0; SchemePer = 0; SchemeAmt = 0; txttotal = 0;
            ExpPer = 0; ExpAmt = 0;
            txtVATAmt = 0; txtCGSTAmt = 0; txtSGSTAmt = 0; txtIGSTAmt = 0; txtCessAmt = 0;
            txtDisAmt = 0; txtSchemeAmt = 0;
            txtExpAmt = 0;
            // One pass over the first countTxtStockController boxes, matched by Name. A box
            // sitting at position 0 is indistinguishable from a missing one and is never written.
            for (int i = 0; i < countTxtStockController; i++)
            {
                // decimal.TryParse sets its out value to 0 when the text does not parse, so bad
                // input counts as zero rather than failing.
                if (txtStock[i].Name == "Qty" && !string.IsNullOrWhiteSpace(txtStock[i].Text))
                { decimal.TryParse(txtStock[i].Text, out Qty); }
                // A non-blank base_rate box sets original_rate. The box index is recorded even
                // when its text is blank.
                if (txtStock[i].Name == "base_rate")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out BaseRate);
                        original_rate = BaseRate.ToString();
                    }
                    baserateboxnumber = i;
                }
                // The sale rate box fills original_rate only while it is still empty, so a
                // non-blank base_rate wins whatever the box order. BaseRate ends up with whichever
                // of the two boxes comes later.
                if (txtStock[i].Name == "Wolesale_Credit_Sale_Rate")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out BaseRate);
                        if (original_rate == "")
                        {
                            original_rate = BaseRate.ToString();
                        }
                    }
                    rateboxnumber = i;
                }
                if (txtStock[i].Name == "VATAmt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out VATAmt);
                    }
                    txtVATAmt = i;
                }
                if (txtStock[i].Name == "CGST_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out CGSTAmt);
                    }
                    txtCGSTAmt = i;
                }

                if (txtStock[i].Name == "SGST_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out SGSTAmt);
                    }
                    txtSGSTAmt = i;
                }

                if (txtStock[i].Name == "IGST_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out IGSTAmt);
                    }
                    txtIGSTAmt = i;
                }

                if (txtStock[i].Name == "Cess_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out CessAmt);
                    }
                    txtCessAmt = i;
                }

                // Percentage boxes are only read; their indexes are not kept because nothing is
                // written back to them.
                if (txtStock[i].Name == "Vat_in_Per" && !string.IsNullOrWhiteSpace(txtStock[i].Text))
                {
                    decimal.TryParse(txtStock[i].Text, out VATPer);
                }
                if (txtStock[i].Name == "CGST_in_per" && !string.IsNullOrWhiteSpace(txtStock[i].Text))
                {
                    decimal.TryParse(txtStock[i].Text, out CGSTPer);
                }
                if (txtStock[i].Name == "SGST_in_per" && !string.IsNullOrWhiteSpace(txtStock[i].Text))
                {
                    decimal.TryParse(txtStock[i].Text, out SGSTPer);
                }
                if (txtStock[i].Name == "IGST_in_per" && !string.IsNullOrWhiteSpace(txtStock[i].Text))
                {
                    decimal.TryParse(txtStock[i].Text, out IGSTPer);
                }
                if (txtStock[i].Name == "Cess_in_per" && !string.IsNullOrWhiteSpace(txtStock[i].Text))
                {
                    decimal.TryParse(txtStock[i].Text, out CessPer);
                }

                if (txtStock[i].Name == "Disc_in_Per" && !string.IsNullOrWhiteSpace(txtStock[i].Text))
                {
                    decimal.TryParse(txtStock[i].Text, out DisPer);
                }
                if (txtStock[i].Name == "DisAmt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out DisAmt);
                    }
                    txtDisAmt = i;
                }
                if (txtStock[i].Name == "SchemePer" && !string.IsNullOrWhiteSpace(txtStock[i].Text))
                {
                    decimal.TryParse(txtStock[i].Text, out SchemePer);
                }
                if (txtStock[i].Name == "SchemeAmt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out SchemeAmt);
                    }
                    txtSchemeAmt = i;
                }
                if (txtStock[i].Name == "ExpPer" && !string.IsNullOrWhiteSpace(txtStock[i].Text))
                {
                    decimal.TryParse(txtStock[i].Text, out ExpPer);
                }
                if (txtStock[i].Name == "ExpAmt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out ExpAmt);
                    }
                    txtExpAmt = i;
                }
                // The Total box is never read; it is only located for the write at the end.
                if (txtStock[i].Name == "Total")
                {
                    txttotal = i;
                }
            }

            // A row replaces every value read from the boxes. The box indexes found above still
            // decide, for example, whether the row gets a Total.
            if (stockvalues != null)
            {
                Qty = Convert.ToDecimal(stockvalues.Qty);
                // original_rate is cleared first, so a rate left from the boxes or an earlier row
                // is not kept.
                original_rate = "";
                // A null or zero rate on the row is skipped, so the sale rate is used only when
                // base_rate gives nothing.
                if (!(stockvalues.base_rate == null || stockvalues.base_rate == 0))
                {
                    BaseRate = Convert.ToDecimal(stockvalues.base_rate);
                    original_rate = BaseRate.ToString();
                }
                if (!(stockvalues.Wolesale_Credit_Sale_Rate == null || stockvalues.Wolesale_Credit_Sale_Rate == 0))
                {
                    BaseRate = Convert.ToDecimal(stockvalues.Wolesale_Credit_Sale_Rate);
                    if (original_rate == "")
                    {
                        original_rate = BaseRate.ToString();
                    }
                }
                // For a row, DisAmt and SchemeAmt are the only amounts here that survive, as fixed
                // deductions when their percentage is 0. VATAmt, ExpAmt and the GST and cess
                // amounts are all replaced further down.
                VATAmt = Convert.ToDecimal(stockvalues.VATAmt);
                CGSTAmt = Convert.ToDecimal(stockvalues.CGST_in_per);
                SGSTAmt = Convert.ToDecimal(stockvalues.SGST_in_per);
                IGSTAmt = Convert.ToDecimal(stockvalues.IGST_in_per);
                CessAmt = Convert.ToDecimal(stockvalues.Cess_in_per);
                VATPer = Convert.ToDecimal(stockvalues.Vat_in_Per);
                CGSTPer = Convert.ToDecimal(stockvalues.CGST_in_per);
                SGSTPer = Convert.ToDecimal(stockvalues.SGST_in_per);
                IGSTPer = Convert.ToDecimal(stockvalues.IGST_in_per);
                CessPer = Convert.ToDecimal(stockvalues.Cess_in_per);
                DisPer = Convert.ToDecimal(stockvalues.Disc_in_Per);
                DisAmt = Convert.ToDecimal(stockvalues.DisAmt);
                SchemePer = Convert.ToDecimal(stockvalues.SchemePer);
                SchemeAmt = Convert.ToDecimal(stockvalues.SchemeAmt);
                ExpPer = Convert.ToDecimal(stockvalues.ExpPer);
                ExpAmt = Convert.ToDecimal(stockvalues.ExpAmt);
            }
            // With no rate at all the gross becomes 0 and no rate is written back.
            if (original_rate == "")
            {
                original_rate = "0";
            }
            else
            {
                if (stockvalues == null)
                {
                    // The rate box gets original_rate, so when base_rate is set the sale rate box
                    // is reset to it on each recalculation. The handler is detached so this write
                    // does not run txtStock_TextChanged.
                    txtStock[rateboxnumber].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                    if (rateboxnumber != 0 && Qty != 0) { txtStock[rateboxnumber].Text = System.Convert.ToString(original_rate); }
                    txtStock[rateboxnumber].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                }
                else if (rateboxnumber != 0 && Qty != 0)
                {
                    // The row's sale rate likewise becomes original_rate, which is its base_rate
                    // when that is non-zero.
                    stockvalues.Wolesale_Credit_Sale_Rate = Convert.ToDecimal(original_rate);
                }
            }
            // Gross line amount, for example 10 × 100 = 1000. Every later step works on this
            // value.
            decimal mesurements = Qty * Convert.ToDecimal(original_rate);
            Rate = mesurements;
            // Only the entry row can take the tax-inclusive branch; rows always use the forward
            // calculation below.
            if (chkIncludeVat.IsChecked == true && stockvalues == null)
            {
                // Strips GST and cess out of the inclusive gross. For example, 1180 with CGST 9
                // and SGST 9 gives 1180 × 100 / 118 = 1000. Eight decimals keep precision for the
                // later steps, while the tax amounts are rounded to 2.
                decimal gstcalcvalue = Math.Round(((100 * Rate) / (100 + CGSTPer + SGSTPer + IGSTPer + CessPer)), 8);
                // Each tax is taken on the stripped base: 1000 × 9 / 100 = 90 for CGST.
                decimal gstcalculateCGSTAmt = Math.Round(gstcalcvalue * CGSTPer / 100, 2);
                decimal gstcalculateSGSTAmt = Math.Round(gstcalcvalue * SGSTPer / 100, 2);
                decimal gstcalculateIGSTAmt = Math.Round(gstcalcvalue * IGSTPer / 100, 2);
                decimal gstcalculateCessAmt = Math.Round(gstcalcvalue * CessPer / 100, 2);

                if (VATPer != 0)
                {
                    // A VAT percentage divides VAT out of the remainder, for example 1000 → 1000 ×
                    // 100 / 105 ≈ 952.38. With no percentage, a fixed VAT amount is subtracted
                    // instead. Expense is charged on the same base as VAT, so it comes out in the
                    // same step: a percentage in the divisor, a fixed ExpAmt first.
                    decimal beforeVatTax = Math.Round((100 * (ExpPer != 0 ? gstcalcvalue : gstcalcvalue - ExpAmt)) / (100 + VATPer + ExpPer), 8);
                    VATAmt = Math.Round(beforeVatTax * VATPer / 100, 2);
                    gstcalcvalue = beforeVatTax;
                }
                else
                {
                    // No VAT percentage, so the fixed VATAmt read earlier is taken off as it is.
                    gstcalcvalue = gstcalcvalue - VATAmt;
                }

                if (ExpPer != 0)
                {
                    // Without a VAT percentage, the expense percentage is divided out the same way
                    // as VAT; a fixed ExpAmt is subtracted when there is no percentage.
                    decimal beforeExpTax = VATPer != 0 ? gstcalcvalue : Math.Round((100 * gstcalcvalue) / (100 + ExpPer), 8);
                    ExpAmt = Math.Round(beforeExpTax * ExpPer / 100, 2);
                    gstcalcvalue = beforeExpTax;
                }
                else if (VATPer == 0)
                {
                    // With a VAT percentage, a fixed ExpAmt was already removed in the VAT step,
                    // so it is subtracted here only when VATPer is 0.
                    gstcalcvalue = gstcalcvalue - ExpAmt;
                }


                if (SchemePer != 0)
                {
                    // Grosses the value back up to before the scheme deduction: 950 with 5 gives
                    // 950 / 95 = 10, so SchemeAmt is 50 and the value is 1000. SchemePer must stay
                    // below 100, because at exactly 100 the decimal division throws.
                    decimal beforeSchemeTax = Math.Round((gstcalcvalue) / (100 - SchemePer), 8);
                    SchemeAmt = Math.Round(beforeSchemeTax * (SchemePer), 2);
                    gstcalcvalue = beforeSchemeTax * 100;
                }
                else
                {
                    // A fixed scheme amount is added back as it is.
                    gstcalcvalue = gstcalcvalue + SchemeAmt;
                }

                if (DisPer != 0)
                {
                    // Same gross-up for the discount: 1000 with 10 gives 11.11111111, so DisAmt is
                    // 111.11 and the value is 1111.111111. The forward order is discount, scheme,
                    // VAT and expense, then GST, so this branch undoes them in reverse.
                    decimal beforeDisc = Math.Round(gstcalcvalue / (100 - DisPer), 8);
                    DisAmt = Math.Round(beforeDisc * (DisPer), 2);
                    gstcalcvalue = beforeDisc * 100;
                }
                else
                {
                    gstcalcvalue = gstcalcvalue + DisAmt;
                }

                // Each found amount box has its handler detached before its computed value is
                // written and reattached afterwards. Removing a new delegate instance works
                // because delegates compare equal on target and method.
                if (txtVATAmt != 0) txtStock[txtVATAmt].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                if (txtExpAmt != 0) txtStock[txtExpAmt].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                if (txtCGSTAmt != 0) txtStock[txtCGSTAmt].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                if (txtSGSTAmt != 0) txtStock[txtSGSTAmt].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                if (txtIGSTAmt != 0) txtStock[txtIGSTAmt].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                if (txtCessAmt != 0) txtStock[txtCessAmt].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                if (txtDisAmt != 0) txtStock[txtDisAmt].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                if (txtSchemeAmt != 0) txtStock[txtSchemeAmt].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                // The boxes receive the amounts derived backwards, and the GST and cess amounts
                // are taken on the stripped base.
                if (txtDisAmt != 0) { txtStock[txtDisAmt].Text = DisAmt.ToString(); }
                if (txtVATAmt != 0) { txtStock[txtVATAmt].Text = VATAmt.ToString(); }
                if (txtExpAmt != 0) { txtStock[txtExpAmt].Text = ExpAmt.ToString(); }
                if (txtCGSTAmt != 0) { txtStock[txtCGSTAmt].Text = gstcalculateCGSTAmt.ToString(); }
                if (txtSGSTAmt != 0) { txtStock[txtSGSTAmt].Text = gstcalculateSGSTAmt.ToString(); }
                if (txtIGSTAmt != 0) { txtStock[txtIGSTAmt].Text = gstcalculateIGSTAmt.ToString(); }
                if (txtCessAmt != 0) { txtStock[txtCessAmt].Text = gstcalculateCessAmt.ToString(); }
                if (txtSchemeAmt != 0) { txtStock[txtSchemeAmt].Text = SchemeAmt.ToString(); }
                if (txtSchemeAmt != 0) txtStock[txtSchemeAmt].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                if (txtCGSTAmt != 0) txtStock[txtCGSTAmt].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                if (txtVATAmt != 0) txtStock[txtVATAmt].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                if (txtExpAmt != 0) txtStock[txtExpAmt].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                if (txtCessAmt != 0) txtStock[txtCessAmt].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                if (txtIGSTAmt != 0) txtStock[txtIGSTAmt].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                if (txtSGSTAmt != 0) txtStock[txtSGSTAmt].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                if (txtDisAmt != 0) txtStock[txtDisAmt].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[rateboxnumber].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                // The rate box gets the pre-discount, pre-tax unit rate: 1111.111111 / 10 gives
                // 111.11. The Total written at the end stays the entered inclusive gross, because
                // Rate is not changed in this branch.
                if (rateboxnumber != 0 && Qty != 0) { txtStock[rateboxnumber].Text = System.Convert.ToString(System.Math.Round((gstcalcvalue / Qty), 2)); }
                txtStock[rateboxnumber].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
            }
            else
            {
                // Forward order: the discount comes off the gross first. A percentage gives 1000 ×
                // 10 / 100 = 100, leaving 900. Without one, the fixed DisAmt is deducted.
                if (DisPer != 0)
                {
                    DisAmt = Math.Round((Rate * DisPer) / 100, 2);
                }
                Rate = Rate - DisAmt;
                if (SchemePer != 0)
                {
                    // The scheme applies to the discounted amount: 900 × 5 / 100 = 45, leaving
                    // 855.
                    SchemeAmt = Math.Round((Rate * SchemePer) / 100, 2);
                }
                Rate = Rate - SchemeAmt;
                // ratebeff is the base for both VAT and the entry row's expense, so neither is
                // charged on the other. VAT at 5 gives 855 × 5 / 100 = 42.75.
                decimal ratebeff = Rate;
                if (VATPer != 0)
                {
                    VATAmt = Math.Round((ratebeff * VATPer) / 100, 2);
                }

                // For a stockvalues row, ExpAmt is the line's share of net freight from the
                // particulars, and VATAmt is reused for its share of net hamali. Both replace any
                // computed VAT and expense. Example: freight 100 over a total quantity of 50, for
                // a 10-unit line, gives 20. A total of zero gives a share of 0.
                if (stockvalues != null)
                {
                    tot2 = tot2 ?? 0;
                    decimal? frightperkg = 0;
                    // Net freight is the "+" particulars minus the "-" ones, matched by a
                    // case-sensitive Contains on the particular text. The null-coalescing operator
                    // turns an empty result into 0.
                    decimal? frightplus = perticular_tran_list1.Where(r => r.perticular.Contains("Fright") && r.plusminus == "+").Sum(r => r.amount) ?? 0;
                    decimal? frightminus = perticular_tran_list1.Where(r => r.perticular.Contains("Fright") && r.plusminus == "-").Sum(r => r.amount) ?? 0;
                    frightperkg = frightplus - frightminus;
                    decimal? frightperkgvalue = 0;
                    // The line's share uses the same basis as tot2. Example by value: 110 over a
                    // tot2 of 1100 for a 10 × 50 line gives 0.1 × 500 = 50.
                    if (fright == 0)
                    { frightperkgvalue = (tot2 == 0 ? 0m : frightperkg / tot2) * (Qty * BaseRate); }
                    else
                    { frightperkgvalue = (tot2 == 0 ? 0m : frightperkg / tot2) * Qty; }
                    ExpAmt = Math.Round(Convert.ToDecimal(frightperkgvalue), 2);

                    tot = tot ?? 0;
                    decimal? hamaliperkg = 0;
                    decimal? hamaliplus = perticular_tran_list1.Where(r => r.perticular.Contains("Hamali") && r.plusminus == "+").Sum(r => r.amount) ?? 0;
                    decimal? hamaliminus = perticular_tran_list1.Where(r => r.perticular.Contains("Hamali") && r.plusminus == "-").Sum(r => r.amount) ?? 0;
                    hamaliperkg = hamaliplus - hamaliminus;
                    decimal? hamaliperkgvalue = 0;
                    // Hamali follows the same rule against tot. Its share is stored in VATAmt, so
                    // a row's VATAmt holds hamali, not VAT.
                    if (hamali == 0)
                    { hamaliperkgvalue = (tot == 0 ? 0m : hamaliperkg / tot) * (Qty * BaseRate); }
                    else
                    { hamaliperkgvalue = (tot == 0 ? 0m : hamaliperkg / tot) * Qty; }
                    VATAmt = Math.Round(Convert.ToDecimal(hamaliperkgvalue), 2);
                    // Both shares are added before GST, so GST and cess are charged on them too.
                    Rate = Rate + VATAmt;
                    Rate = Rate + ExpAmt;
                }
                else
                {
                    // Entry row: VAT is added, and an expense percentage is taken on ratebeff;
                    // otherwise the fixed ExpAmt is added.
                    Rate = Rate + VATAmt;
                    if (ExpPer != 0)
                    {
                        ExpAmt = Math.Round((ratebeff * ExpPer) / 100, 2);
                    }
                    Rate = Rate + ExpAmt;
                }

                // GST and cess are taken on the amount including VAT and expense: 897.75 × 9 / 100
                // = 80.7975, which rounds to 80.80. Math.Round defaults to round-half-to-even, so
                // an exact half such as 0.125 becomes 0.12.
                CGSTAmt = Math.Round((Rate * CGSTPer / 100), 2);
                SGSTAmt = Math.Round((Rate * SGSTPer / 100), 2);
                IGSTAmt = Math.Round((Rate * IGSTPer / 100), 2);
                CessAmt = Math.Round((Rate * CessPer / 100), 2);
                // Line total: 897.75 + 80.80 + 80.80 = 1059.35 in the running example.
                Rate = Rate + CGSTAmt + SGSTAmt + IGSTAmt + CessAmt;
                if (stockvalues != null)
                {
                    // The row keeps every computed amount, with VATAmt and ExpAmt holding the
                    // hamali and freight shares.
                    stockvalues.SchemeAmt = SchemeAmt;
                    stockvalues.DisAmt = DisAmt;
                    stockvalues.VATAmt = VATAmt;
                    stockvalues.ExpAmt = ExpAmt;
                    stockvalues.Cess_in_Amt = CessAmt;
                    stockvalues.CGST_in_Amt = CGSTAmt;
                    stockvalues.SGST_in_Amt = SGSTAmt;
                    stockvalues.IGST_in_Amt = IGSTAmt;
                }
                else
                {
                    // Each box write is wrapped in a detach and reattach of txtStock_TextChanged
                    // so that setting Text does not run the handler.
                    txtStock[txtSchemeAmt].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                    if (txtSchemeAmt != 0) { txtStock[txtSchemeAmt].Text = SchemeAmt.ToString(); }
                    txtStock[txtSchemeAmt].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                    txtStock[txtDisAmt].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                    if (txtDisAmt != 0) { txtStock[txtDisAmt].Text = DisAmt.ToString(); }
                    txtStock[txtDisAmt].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                    txtStock[txtVATAmt].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                    if (txtVATAmt != 0) { txtStock[txtVATAmt].Text = VATAmt.ToString(); }
                    txtStock[txtVATAmt].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                    txtStock[txtExpAmt].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                    if (txtExpAmt != 0) { txtStock[txtExpAmt].Text = ExpAmt.ToString(); }
                    txtStock[txtExpAmt].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                    txtStock[txtCGSTAmt].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                    if (txtCGSTAmt != 0) { txtStock[txtCGSTAmt].Text = CGSTAmt.ToString(); }
                    txtStock[txtCGSTAmt].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                    txtStock[txtSGSTAmt].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                    if (txtSGSTAmt != 0) { txtStock[txtSGSTAmt].Text = SGSTAmt.ToString(); }
                    txtStock[txtSGSTAmt].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                    txtStock[txtIGSTAmt].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                    if (txtIGSTAmt != 0) { txtStock[txtIGSTAmt].Text = IGSTAmt.ToString(); }
                    txtStock[txtIGSTAmt].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                    txtStock[txtCessAmt].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                    if (txtCessAmt != 0) { txtStock[txtCessAmt].Text = CessAmt.ToString(); }
                    txtStock[txtCessAmt].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                }
            }
            if (stockvalues != null)
            {
                // A row gets a Total only when the entry form has a Total box, because txttotal
                // comes from the box scan.
                if (txttotal != 0)
                {
                    stockvalues.Total = Math.Round(Rate, 2);
                }
            }
            else if (txttotal != 0)
            {
                // The Total box shows the rounded line total, or the inclusive gross in the
                // include-VAT branch. It is written with its handler detached.
                txtStock[txttotal].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                if (txttotal != 0)
                    txtStock[txttotal].Text = Math.Round(Rate, 2).ToString();
                txtStock[txttotal].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
            }
        }
    }
}
