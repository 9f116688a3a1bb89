/*
 * Works out the amounts and total for one stock line, reading its inputs either from the txtStock
 * edit boxes or from a dynamic row object. Two settings rows, Hamali and Fright, decide whether
 * their charges are shared out across the vw_SDC rows by value or by quantity. A first pass over
 * the boxes matches each box by Name, parses its number and records its index. When chkIncludeVat
 * is ticked in box mode, taxes are backed out of Qty times rate to get a net rate. Otherwise
 * discount, scheme, VAT, expense and GST are added forward. The results go back to the boxes, with
 * txtStock_TextChanged detached during each write, or onto the row object. The method shares the
 * fields original_rate, rateboxnumber and baserateboxnumber with the rest of the class.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Windows.Controls;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCSDCTran.xaml
    /// </summary>
    public partial class UCSDCTran : UserControl
    {
        /// <summary>
        /// With stockvalues null it works on the edit boxes; otherwise it reads and writes the
        /// given row object. Only the Total box is written in both modes.
        /// </summary>
        private void populate_item_total(dynamic stockvalues = null)
        {
            // The Hamali denominator: the sum of Qty times Credit_Sale_Rate over vw_SDC when the
            // Hamali setting is 0, or the sum of Qty otherwise. If the setting row is missing,
            // Hamali stays 0, so the value basis is used.
            decimal? TotalHamaliVRate = 0;
            long? Hamali = 0;
            var HamaliSetting = vm.GST_Setting_tbl.FirstOrDefault(r => r.name == "Hamali");
            if (HamaliSetting != null)
            {
                Hamali = HamaliSetting.value;
            }
            // The Fright denominator, chosen in the same way as the Hamali one but from the Fright
            // setting.
            decimal? TotalFrightVRate = 0;
            long? Fright = 0;
            var FrightSetting = vm.GST_Setting_tbl.FirstOrDefault(r => r.name == "Fright");
            if (FrightSetting != null)
            {
                Fright = FrightSetting.value;
            }
            if (Hamali == 0)
            {
                TotalHamaliVRate = vw_SDC.Sum(r => r.Qty * r.Credit_Sale_Rate);
            }
            else
            {
                TotalHamaliVRate = vw_SDC.Sum(r => r.Qty);
            }
            if (Fright == 0)
            {
                TotalFrightVRate = vw_SDC.Sum(r => r.Qty * r.Credit_Sale_Rate);
            }
            else
            {
                TotalFrightVRate = vw_SDC.Sum(r => r.Qty);
            }
            // decimal.TryParse sets its out value to 0 when parsing fails, so text that does not
            // parse counts as 0 rather than keeping an earlier value.
            decimal QtySum = 0, rtper = 0, igst_in_per = 0, cgst_in_per = 0, sgst_in_per = 0, cess_in_per = 0, vat_in_per = 0, vat_amt = 0, cgst_in_amt = 0, sgst_in_amt = 0, igst_in_amt = 0, cess_in_amt = 0, discper = 0, discamt = 0, schper = 0, schamt = 0, ExpPer = 0, ExpAmt = 0;
            // Box indexes start at 0, and 0 is later read as "no such box". A box at index 0 is
            // therefore never written by this method.
            int totalrow = 0, vatamtrow = 0, cgstamtrow = 0, sgstamtrow = 0, igstamtrow = 0, cessamtrow = 0, discamtrow = 0, schamtrow = 0, exmamtrow = 0;

            // Each box is matched by Name. If two boxes share a Name, the later one wins.
            for (int k = 0; k < countTxtStockController; k++)
            {
                if (txtStock[k].Name == "Qty" && !string.IsNullOrWhiteSpace(txtStock[k].Text))
                {
                    decimal.TryParse(txtStock[k].Text, out QtySum);
                }
                // A non-blank base_rate always sets original_rate. Credit_Sale_Rate below only
                // fills it while it is still empty, so base_rate takes precedence in either box
                // order. rtper, however, takes whichever of the two boxes comes last.
                if (txtStock[k].Name == "base_rate")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[k].Text))
                    {
                        decimal.TryParse(txtStock[k].Text, out rtper);
                        original_rate = rtper.ToString();
                    }
                    // The index is recorded even when the box is blank.
                    baserateboxnumber = k;
                }
                if (txtStock[k].Name == "Credit_Sale_Rate")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[k].Text))
                    {
                        decimal.TryParse(txtStock[k].Text, out rtper);
                        if (original_rate == "")
                        {
                            original_rate = rtper.ToString();
                        }
                    }
                    // This index marks the box that receives the rate computed later. It is
                    // recorded whether or not the box has text.
                    rateboxnumber = k;
                }

                if (txtStock[k].Name == "VATAmt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[k].Text))
                    {
                        decimal.TryParse(txtStock[k].Text, out vat_amt);
                    }

                    // Each amount box index is kept so the recomputed amount can be written back
                    // to it after the calculation.
                    vatamtrow = k;
                }
                if (txtStock[k].Name == "CGST_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[k].Text))
                    {
                        decimal.TryParse(txtStock[k].Text, out cgst_in_amt);
                    }

                    cgstamtrow = k;
                }
                if (txtStock[k].Name == "SGST_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[k].Text))
                    {
                        decimal.TryParse(txtStock[k].Text, out sgst_in_amt);
                    }

                    sgstamtrow = k;
                }
                if (txtStock[k].Name == "IGST_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[k].Text))
                    {
                        decimal.TryParse(txtStock[k].Text, out igst_in_amt);
                    }

                    igstamtrow = k;
                }
                if (txtStock[k].Name == "Cess_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[k].Text))
                    {
                        decimal.TryParse(txtStock[k].Text, out cess_in_amt);
                    }

                    cessamtrow = k;
                }

                // Percentage boxes only supply values; their indexes are not kept because this
                // method never writes them.
                if (txtStock[k].Name == "Vat_in_Per" && !string.IsNullOrWhiteSpace(txtStock[k].Text))
                {
                    decimal.TryParse(txtStock[k].Text, out vat_in_per);
                }
                if (txtStock[k].Name == "CGST_in_per" && !string.IsNullOrWhiteSpace(txtStock[k].Text))
                {
                    decimal.TryParse(txtStock[k].Text, out cgst_in_per);
                }
                if (txtStock[k].Name == "SGST_in_per" && !string.IsNullOrWhiteSpace(txtStock[k].Text))
                {
                    decimal.TryParse(txtStock[k].Text, out sgst_in_per);
                }
                if (txtStock[k].Name == "IGST_in_per" && !string.IsNullOrWhiteSpace(txtStock[k].Text))
                {
                    decimal.TryParse(txtStock[k].Text, out igst_in_per);
                }
                if (txtStock[k].Name == "Cess_in_per" && !string.IsNullOrWhiteSpace(txtStock[k].Text))
                {
                    decimal.TryParse(txtStock[k].Text, out cess_in_per);
                }

                if (txtStock[k].Name == "Disc_in_Per" && !string.IsNullOrWhiteSpace(txtStock[k].Text))
                {
                    decimal.TryParse(txtStock[k].Text, out discper);
                }
                if (txtStock[k].Name == "DisAmt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[k].Text))
                    {
                        decimal.TryParse(txtStock[k].Text, out discamt);
                    }

                    discamtrow = k;
                }
                if (txtStock[k].Name == "SchemePer" && !string.IsNullOrWhiteSpace(txtStock[k].Text))
                {
                    decimal.TryParse(txtStock[k].Text, out schper);
                }
                if (txtStock[k].Name == "SchemeAmt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[k].Text))
                    {
                        decimal.TryParse(txtStock[k].Text, out schamt);
                    }

                    schamtrow = k;
                }
                if (txtStock[k].Name == "ExpPer" && !string.IsNullOrWhiteSpace(txtStock[k].Text))
                {
                    decimal.TryParse(txtStock[k].Text, out ExpPer);
                }
                if (txtStock[k].Name == "ExpAmt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[k].Text))
                    {
                        decimal.TryParse(txtStock[k].Text, out ExpAmt);
                    }

                    exmamtrow = k;
                }

                // The Total box is only located here; its text is not read.
                if (txtStock[k].Name == "Total")
                {
                    totalrow = k;
                }
            }
            // In row mode every value parsed from the boxes above is replaced by the row's fields.
            // The boxes still provide the row indexes.
            if (stockvalues != null)
            {
                QtySum = Convert.ToDecimal(stockvalues.Qty);
                // original_rate is cleared first, so a rate left from the boxes or an earlier row
                // is not kept.
                original_rate = "";
                // A null or zero base_rate is skipped. For example, base_rate 0 with
                // Credit_Sale_Rate 120 gives original_rate "120".
                if (!(stockvalues.base_rate == null || stockvalues.base_rate == 0))
                {
                    rtper = Convert.ToDecimal(stockvalues.base_rate);
                    original_rate = rtper.ToString();
                }
                if (!(stockvalues.Credit_Sale_Rate == null || stockvalues.Credit_Sale_Rate == 0))
                {
                    rtper = Convert.ToDecimal(stockvalues.Credit_Sale_Rate);
                    if (original_rate == "")
                    {
                        original_rate = rtper.ToString();
                    }
                }
                vat_amt = Convert.ToDecimal(stockvalues.VATAmt);
                cgst_in_amt = Convert.ToDecimal(stockvalues.CGST_in_per);
                sgst_in_amt = Convert.ToDecimal(stockvalues.SGST_in_per);
                igst_in_amt = Convert.ToDecimal(stockvalues.IGST_in_per);
                cess_in_amt = Convert.ToDecimal(stockvalues.Cess_in_per);
                vat_in_per = Convert.ToDecimal(stockvalues.Vat_in_Per);
                cgst_in_per = Convert.ToDecimal(stockvalues.CGST_in_per);
                sgst_in_per = Convert.ToDecimal(stockvalues.SGST_in_per);
                igst_in_per = Convert.ToDecimal(stockvalues.IGST_in_per);
                cess_in_per = Convert.ToDecimal(stockvalues.Cess_in_per);
                discper = Convert.ToDecimal(stockvalues.Disc_in_Per);
                discamt = Convert.ToDecimal(stockvalues.DisAmt);
                schper = Convert.ToDecimal(stockvalues.SchemePer);
                schamt = Convert.ToDecimal(stockvalues.SchemeAmt);
                ExpPer = Convert.ToDecimal(stockvalues.ExpPer);
                ExpAmt = Convert.ToDecimal(stockvalues.ExpAmt);
            }

            // With no rate found, "0" lets Convert.ToDecimal below give a total of 0.
            if (original_rate == "")
            {
                original_rate = "0";
            }
            else
            {
                if (stockvalues == null)
                {
                    // The handler is detached so that setting the rate text does not re-enter
                    // txtStock_TextChanged. The write happens only when the rate box was found and
                    // Qty is non-zero.
                    txtStock[rateboxnumber].TextChanged -= txtStock_TextChanged;
                    if (rateboxnumber != 0 && QtySum != 0)
                    {
                        txtStock[rateboxnumber].Text = Convert.ToString(original_rate);

                    }
                    txtStock[rateboxnumber].TextChanged += txtStock_TextChanged;
                }
                else if (rateboxnumber != 0 && QtySum != 0)
                {
                    // In row mode the chosen rate is stored back on the row as its
                    // Credit_Sale_Rate.
                    stockvalues.Credit_Sale_Rate = Convert.ToDecimal(original_rate);
                }
            }
            // The gross line value. For example, Qty 10 at rate 100 gives 1000.
            decimal total = QtySum * Convert.ToDecimal(original_rate);
            decimal partotal = total;
            // The tax-inclusive path runs only in box mode. Row objects always take the forward
            // path below.
            if (chkIncludeVat.IsChecked == true && stockvalues == null)
            {
                // GST percentages are divided out together. For example, 1180 with CGST 9 and SGST
                // 9 gives 100*1180/118 = 1000, so each GST amount is 90.
                decimal totalwithouttaxes = Math.Round((100 * partotal) / (100 + cgst_in_per + sgst_in_per + igst_in_per + cess_in_per), 8);

                cgst_in_amt = Math.Round(((totalwithouttaxes * cgst_in_per) / 100), 2);
                sgst_in_amt = Math.Round(((totalwithouttaxes * sgst_in_per) / 100), 2);
                igst_in_amt = Math.Round(((totalwithouttaxes * igst_in_per) / 100), 2);
                cess_in_amt = Math.Round(((totalwithouttaxes * cess_in_per) / 100), 2);

                if (vat_in_per != 0)
                {
                    // VAT comes out of the amount that is already net of GST. Example: 1050 at 5%
                    // gives 1000, so VAT is 50. Expense is charged on the same base, so it comes
                    // out in the same step: a percentage in the divisor, a fixed ExpAmt first.
                    decimal baseamounttemp = Math.Round((100 * (ExpPer != 0 ? totalwithouttaxes : totalwithouttaxes - ExpAmt)) / (100 + vat_in_per + ExpPer), 8);
                    // The VAT amount is taken on the reduced base, and that base replaces the
                    // running net value.
                    vat_amt = Math.Round(((baseamounttemp * vat_in_per) / 100), 2);
                    totalwithouttaxes = baseamounttemp;
                }
                else
                {
                    // With no VAT percentage, the VAT amount typed in the box is subtracted as a
                    // fixed figure.
                    totalwithouttaxes = totalwithouttaxes - vat_amt;
                }
                // Without a VAT percentage, expense is handled the same way as VAT: a percentage is
                // divided out, or a fixed ExpAmt is subtracted.
                if (ExpPer != 0)
                {
                    // When VAT was divided out above, the expense percentage already left the
                    // amount in that same division, so the base is reused and only ExpAmt is
                    // computed from it.
                    decimal baseamounttemp = vat_in_per != 0 ? totalwithouttaxes : Math.Round((100 * totalwithouttaxes) / (100 + ExpPer), 8);
                    ExpAmt = Math.Round(((baseamounttemp * ExpPer) / 100), 2);
                    totalwithouttaxes = baseamounttemp;
                }
                else if (vat_in_per == 0)
                {
                    totalwithouttaxes = totalwithouttaxes - ExpAmt;
                }
                // The scheme is grossed back up. For example, net 855 with 5% gives 855/95 = 9,
                // scheme amount 45, and a base of 900.
                if (schper != 0)
                {
                    decimal baseamounttemp = Math.Round((totalwithouttaxes) / (100 - schper), 8);
                    schamt = Math.Round(((baseamounttemp * schper)), 2);
                    totalwithouttaxes = (baseamounttemp) * 100;
                }
                else
                {
                    totalwithouttaxes = totalwithouttaxes + schamt;
                }

                // The discount is reversed after the scheme, so its base includes the scheme.
                // Continuing the example: 900 at 10% gives 900/90 = 10, discount 100, and a base
                // of 1000.
                if (discper != 0)
                {
                    decimal baseamounttemp = Math.Round((totalwithouttaxes) / (100 - discper), 8);
                    discamt = Math.Round((baseamounttemp * discper), 2);
                    totalwithouttaxes = (baseamounttemp) * 100;
                }
                else
                {
                    totalwithouttaxes = totalwithouttaxes + discamt;
                }

                // All amount handlers are detached before any box is written, so no write can
                // trigger a recalculation part-way through.
                if (vatamtrow != 0) txtStock[vatamtrow].TextChanged -= txtStock_TextChanged;
                if (exmamtrow != 0) txtStock[exmamtrow].TextChanged -= txtStock_TextChanged;
                if (cgstamtrow != 0) txtStock[cgstamtrow].TextChanged -= txtStock_TextChanged;
                if (sgstamtrow != 0) txtStock[sgstamtrow].TextChanged -= txtStock_TextChanged;
                if (igstamtrow != 0) txtStock[igstamtrow].TextChanged -= txtStock_TextChanged;
                if (cessamtrow != 0) txtStock[cessamtrow].TextChanged -= txtStock_TextChanged;
                if (discamtrow != 0) txtStock[discamtrow].TextChanged -= txtStock_TextChanged;
                if (schamtrow != 0) txtStock[schamtrow].TextChanged -= txtStock_TextChanged;

                if (discamtrow != 0)
                {
                    txtStock[discamtrow].Text = discamt.ToString();
                }
                if (vatamtrow != 0)
                {
                    txtStock[vatamtrow].Text = vat_amt.ToString();
                }
                if (exmamtrow != 0)
                {
                    txtStock[exmamtrow].Text = ExpAmt.ToString();
                }
                if (cgstamtrow != 0)
                {
                    txtStock[cgstamtrow].Text = cgst_in_amt.ToString();
                }
                if (sgstamtrow != 0)
                {
                    txtStock[sgstamtrow].Text = sgst_in_amt.ToString();
                }
                if (igstamtrow != 0)
                {
                    txtStock[igstamtrow].Text = igst_in_amt.ToString();
                }
                if (cessamtrow != 0)
                {
                    txtStock[cessamtrow].Text = cess_in_amt.ToString();
                }
                if (schamtrow != 0)
                {
                    txtStock[schamtrow].Text = schamt.ToString();
                }
                // The handlers are reattached only after every amount box has its new text.
                if (schamtrow != 0) txtStock[schamtrow].TextChanged += txtStock_TextChanged;
                if (exmamtrow != 0) txtStock[exmamtrow].TextChanged += txtStock_TextChanged;
                if (vatamtrow != 0) txtStock[vatamtrow].TextChanged += txtStock_TextChanged;
                if (cgstamtrow != 0) txtStock[cgstamtrow].TextChanged += txtStock_TextChanged;
                if (sgstamtrow != 0) txtStock[sgstamtrow].TextChanged += txtStock_TextChanged;
                if (igstamtrow != 0) txtStock[igstamtrow].TextChanged += txtStock_TextChanged;
                if (cessamtrow != 0) txtStock[cessamtrow].TextChanged += txtStock_TextChanged;
                if (discamtrow != 0) txtStock[discamtrow].TextChanged += txtStock_TextChanged;
                txtStock[rateboxnumber].TextChanged -= txtStock_TextChanged;
                if (rateboxnumber != 0 && QtySum != 0)
                {
                    // The rate box receives the rebuilt base per unit. For example, 1000 over Qty
                    // 10 gives 100.00. Math.Round here uses .NET's default round-half-to-even.
                    txtStock[rateboxnumber].Text = Convert.ToString(Math.Round(totalwithouttaxes / QtySum, 2));

                }
                txtStock[rateboxnumber].TextChanged += txtStock_TextChanged;
            }
            else
            {
                // The forward path applies discount to the gross value, then scheme to what
                // remains. A zero percentage keeps the amount already supplied. For example, 1000
                // at 10% gives 100 off, leaving 900; a 5% scheme then takes 45, leaving 855.
                if (discper != 0)
                {
                    discamt = Math.Round(((total) * discper) / 100, 2);
                }
                total = total - discamt;
                if (schper != 0)
                {
                    schamt = Math.Round(((total) * schper) / 100, 2);
                }
                total = total - schamt;
                // ptemp keeps the value after discount and scheme, the base for VAT and for the
                // box-mode expense percentage. For example, 855 at 5% VAT gives 42.75.
                decimal ptemp = total;
                if (vat_in_per != 0)
                {
                    vat_amt = Math.Round((ptemp * vat_in_per) / 100, 2);
                }

                // In row mode the expense and VAT amounts are not taken from percentages. They are
                // this row's shares of the Fright and Hamali entries in perticular_tran_list1.
                if (stockvalues != null)
                {
                    TotalFrightVRate = TotalFrightVRate ?? 0;
                    // The Sum over nullable amounts skips nulls, and ?? 0 covers the null result.
                    // Entries whose perticular contains Fright count as positive for "+" and
                    // negative for "-".
                    decimal? IncreaseFrightAmt = perticular_tran_list1.Where(r => r.perticular.Contains("Fright") && r.plusminus == "+")
                        .Sum(r => r.amount) ?? 0;
                    decimal? DecreaseFrightAmt = perticular_tran_list1.Where(r => r.perticular.Contains("Fright") && r.plusminus == "-")
                        .Sum(r => r.amount) ?? 0;
                    decimal? FrightAmount = (IncreaseFrightAmt - DecreaseFrightAmt);
                    decimal? FrightAmt = 0;

                    if (Fright == 0)
                    {
                        // On the value basis the row gets Fright amount divided by the total
                        // value, times its own value. For example, 200 over 10000 times 1000 gives
                        // 20. On the quantity basis, 200 over 50 units times Qty 10 gives 40. A
                        // zero denominator gives 0.
                        FrightAmt = (TotalFrightVRate == 0 ? 0m : FrightAmount / TotalFrightVRate) * (QtySum * rtper);
                    }
                    else
                    {
                        FrightAmt = (TotalFrightVRate == 0 ? 0m : FrightAmount / TotalFrightVRate) * QtySum;
                    }
                    // The Fright share becomes the expense amount for this row.
                    ExpAmt = Math.Round(Convert.ToDecimal(FrightAmt), 2);

                    TotalHamaliVRate = TotalHamaliVRate ?? 0;
                    decimal? IncreaseHamaliAmt = perticular_tran_list1.Where(r => r.perticular.Contains("Hamali") && r.plusminus == "+")
                        .Sum(r => r.amount) ?? 0;
                    decimal? DecreaseHamaliAmt = perticular_tran_list1.Where(r => r.perticular.Contains("Hamali") && r.plusminus == "-")
                        .Sum(r => r.amount) ?? 0;
                    decimal? HamaliAmount = (IncreaseHamaliAmt - DecreaseHamaliAmt);
                    decimal? HamaliAmt = 0;

                    if (Hamali == 0)
                    {
                        HamaliAmt = (TotalHamaliVRate == 0 ? 0m : HamaliAmount / TotalHamaliVRate) * (QtySum * rtper);
                    }
                    else
                    {
                        HamaliAmt = (TotalHamaliVRate == 0 ? 0m : HamaliAmount / TotalHamaliVRate) * QtySum;
                    }
                    // The Hamali share, computed the same way as the Fright share, is stored in
                    // vat_amt. It is then added to the total with the expense.
                    vat_amt = Math.Round(Convert.ToDecimal(HamaliAmt), 2);
                    total += vat_amt;
                    total += ExpAmt;
                }
                else
                {
                    total += vat_amt;
                    // In box mode the expense percentage is taken on ptemp, so VAT is not part of
                    // its base.
                    if (ExpPer != 0)
                    {
                        ExpAmt = Math.Round(ptemp * ExpPer / 100, 2);
                    }
                    total += ExpAmt;
                }

                // GST is charged on the total after VAT and expense. For example, 897.75 at CGST 9
                // and SGST 9 gives 80.80 each and a total of 1059.35.
                cgst_in_amt = Math.Round((total * cgst_in_per) / 100, 2);
                sgst_in_amt = Math.Round((total * sgst_in_per) / 100, 2);
                igst_in_amt = Math.Round((total * igst_in_per) / 100, 2);
                cess_in_amt = Math.Round((total * cess_in_per) / 100, 2);
                total = total + cgst_in_amt + sgst_in_amt + igst_in_amt + cess_in_amt;

                // In row mode the computed amounts go back onto the row object, while the boxes
                // are left untouched.
                if (stockvalues != null)
                {
                    stockvalues.SchemeAmt = schamt;
                    stockvalues.DisAmt = discamt;
                    stockvalues.VATAmt = vat_amt;
                    stockvalues.ExpAmt = ExpAmt;
                    stockvalues.Cess_in_Amt = cess_in_amt;
                    stockvalues.CGST_in_Amt = cgst_in_amt;
                    stockvalues.SGST_in_Amt = sgst_in_amt;
                    stockvalues.IGST_in_Amt = igst_in_amt;
                }
                else
                {
                    // Each amount box is written with its own handler detached and then
                    // reattached, in the same way as the rate box.
                    txtStock[schamtrow].TextChanged -= txtStock_TextChanged;
                    if (schamtrow != 0)
                    {
                        txtStock[schamtrow].Text = schamt.ToString();
                    }
                    txtStock[schamtrow].TextChanged += txtStock_TextChanged;
                    txtStock[discamtrow].TextChanged -= txtStock_TextChanged;
                    if (discamtrow != 0)
                    {
                        txtStock[discamtrow].Text = discamt.ToString();
                    }
                    txtStock[discamtrow].TextChanged += txtStock_TextChanged;

                    txtStock[vatamtrow].TextChanged -= txtStock_TextChanged;
                    if (vatamtrow != 0)
                    {
                        txtStock[vatamtrow].Text = vat_amt.ToString();
                    }
                    txtStock[vatamtrow].TextChanged += txtStock_TextChanged;

                    txtStock[exmamtrow].TextChanged -= txtStock_TextChanged;
                    if (exmamtrow != 0)
                    {
                        txtStock[exmamtrow].Text = ExpAmt.ToString();
                    }
                    txtStock[exmamtrow].TextChanged += txtStock_TextChanged;
                    txtStock[cgstamtrow].TextChanged -= txtStock_TextChanged;
                    if (cgstamtrow != 0)
                    {
                        txtStock[cgstamtrow].Text = cgst_in_amt.ToString();
                    }
                    txtStock[cgstamtrow].TextChanged += txtStock_TextChanged;
                    txtStock[sgstamtrow].TextChanged -= txtStock_TextChanged;
                    if (sgstamtrow != 0)
                    {
                        txtStock[sgstamtrow].Text = sgst_in_amt.ToString();
                    }
                    txtStock[sgstamtrow].TextChanged += txtStock_TextChanged;
                    txtStock[igstamtrow].TextChanged -= txtStock_TextChanged;
                    if (igstamtrow != 0)
                    {
                        txtStock[igstamtrow].Text = igst_in_amt.ToString();
                    }
                    txtStock[igstamtrow].TextChanged += txtStock_TextChanged;
                    txtStock[cessamtrow].TextChanged -= txtStock_TextChanged;
                    if (cessamtrow != 0)
                    {
                        txtStock[cessamtrow].Text = cess_in_amt.ToString();
                    }
                    txtStock[cessamtrow].TextChanged += txtStock_TextChanged;
                }
            }

            // The total is set only when a Total box exists, even in row mode. It is rounded to
            // two places.
            if (stockvalues != null)
            {
                if (totalrow != 0)
                {
                    stockvalues.Total = Math.Round(total, 2);
                }
            }
            else if (totalrow != 0)
            {
                // The handler is detached so that showing the total does not start another
                // recalculation.
                txtStock[totalrow].TextChanged -= txtStock_TextChanged;
                if (totalrow != 0)
                {
                    txtStock[totalrow].Text = Math.Round(total, 2).ToString();
                }
                txtStock[totalrow].TextChanged += txtStock_TextChanged;
            }
        }
    }
}
