/*
 * Works out the money amounts of one stock line: discount, scheme, VAT, expense, CGST, SGST, IGST,
 * cess and total. With no row passed in, it reads the txtStock boxes by Name and writes the
 * results back into them. While it writes, txtStock_TextChanged is detached, so the writes do not
 * raise it. When chkIncludeVat is checked, it instead backs the taxes out of the entered amount
 * and rewrites the rate box. With a dynamic row passed in, it takes the row's fields, spreads the
 * net Fright and Hamali charges from perticular_tran_list1 over the lines of vw_SR, and stores the
 * results on the row. The fields original_rate, rateboxnumber and baserateboxnumber are set here
 * and keep their values between calls.
 */
using GalnoTix.model;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using log4net.Util;
using GalnoTix.UserSide;
using Syncfusion.XlsIO;
using System.Xml.Serialization;
using log4net;
using Syncfusion.Windows.PdfViewer;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for uc_sr_tran.xaml
    /// </summary>
    public partial class UCSRTran : UserControl
    {


        /// <summary>
        /// stockvalues picks the mode: null means the boxes are both input and output, otherwise
        /// the dynamic row is. Most amounts are rounded to 2 places as they are made, so a total is
        /// a sum of parts that were already rounded.
        /// </summary>
        private void populate_item_total(dynamic stockvalues = null)
        {
            // Every percent and amount starts at 0 and stays 0 unless a box or the row supplies
            // one, so a missing box means no charge of that kind.
            decimal stqty, igstamt, discamt, igstper, vatper, cgstper, sgstper, cessper, cgstamt, sgstamt, cessamt, vatamt, schamt, schper, discper, expamt, expper;
            decimal? fright_base = 0;
            long? hamali_setting = 0;
            decimal? hamali_base = 0;

            // Settings are matched by exact name. If no Hamali or Fright row exists, the setting
            // stays 0, which selects the by-value spread below. Both bases are computed on every
            // call, but only the row path uses them.
            var hamali_row = vm.GST_Setting_tbl.FirstOrDefault(r => r.name == "Hamali");
            if (hamali_row != null)
            {
                hamali_setting = hamali_row.value;
            }
            long? fright_setting = 0;
            var fright_row = vm.GST_Setting_tbl.FirstOrDefault(r => r.name == "Fright");
            if (fright_row != null)
            {
                fright_setting = fright_row.value;
            }

            // A Hamali setting of 0 spreads Hamali by line value (Qty * Credit_Sale_Rate); any
            // other value spreads it by quantity. hamali_base is the denominator for that spread
            // over all lines in vw_SR.
            if (hamali_setting == 0)
            {
                hamali_base = vw_SR.Sum(r => (r.Qty) * (r.Credit_Sale_Rate));
            }
            else
            {
                hamali_base = vw_SR.Sum(r => r.Qty);
            }
            // Same choice for freight: 0 spreads by value, anything else by quantity;
            // fright_base is the denominator.
            if (fright_setting == 0)
            {
                fright_base = vw_SR.Sum(r => (r.Qty) * (r.Credit_Sale_Rate));
            }
            else
            {
                fright_base = vw_SR.Sum(r => r.Qty);
            }

            // Everything is reset here, so apart from the settings just read, only the fields
            // original_rate, rateboxnumber and baserateboxnumber carry anything over from an
            // earlier call.
            stqty = 0; vatamt = 0; cgstamt = 0; sgstamt = 0; igstamt = 0;
            vatper = 0; cgstper = 0; sgstper = 0; igstper = 0; cessper = 0; discamt = 0; discper = 0; cessamt = 0; schamt = 0; schper = 0; expamt = 0; expper = 0;
            // These hold indexes into txtStock for the boxes that get written back. 0 is the
            // not-found value: each write below is skipped while its index is still 0.
            int txtExpAmt = 0, txtSchemeAmt = 0, txtDisAmt = 0, txtVATAmt = 0, txtCGSTAmt = 0, txtSGSTAmt = 0, txtIGSTAmt = 0, txtCessAmt = 0, txttotal = 0;
            decimal rate = 0;
            // Each box is matched by its Name. decimal.TryParse leaves 0 in its target when the
            // text does not parse, so bad input counts as zero rather than raising an error.
            for (int i = 0; i < countTxtStockController; i++)
            {
                if (txtStock[i].Name == "Qty" && !string.IsNullOrWhiteSpace(txtStock[i].Text))
                {
                    decimal.TryParse(txtStock[i].Text, out stqty);

                }
                // A filled base_rate always sets original_rate, so it wins over Credit_Sale_Rate
                // whichever order the two boxes come in. rate ends up holding whichever of the two
                // was parsed last.
                if (txtStock[i].Name == "base_rate")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out rate);
                        original_rate = rate.ToString();
                    }
                    baserateboxnumber = i;
                }
                // original_rate is a field and is not cleared on the box path. If base_rate is
                // blank, a rate left by an earlier call is kept and this box does not replace it.
                // rateboxnumber marks this box as the one rewritten later.
                if (txtStock[i].Name == "Credit_Sale_Rate")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out rate);

                        if (original_rate == "")
                        {
                            original_rate = rate.ToString();
                        }
                    }
                    rateboxnumber = i;
                }
                // An amount box records its index even when blank, so it can still be filled in
                // further down.
                if (txtStock[i].Name == "VATAmt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out vatamt);
                    }
                    txtVATAmt = i;
                }
                if (txtStock[i].Name == "CGST_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out cgstamt);
                    }
                    txtCGSTAmt = i;
                }
                if (txtStock[i].Name == "SGST_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out sgstamt);
                    }
                    txtSGSTAmt = i;
                }
                if (txtStock[i].Name == "IGST_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out igstamt);
                    }
                    txtIGSTAmt = i;
                }
                if (txtStock[i].Name == "Cess_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out cessamt);
                    }
                    txtCessAmt = i;
                }
                if (txtStock[i].Name == "Vat_in_Per" && !string.IsNullOrWhiteSpace(txtStock[i].Text))
                {
                    decimal.TryParse(txtStock[i].Text, out vatper);

                }
                if (txtStock[i].Name == "CGST_in_per" && !string.IsNullOrWhiteSpace(txtStock[i].Text))
                {
                    decimal.TryParse(txtStock[i].Text, out cgstper);

                }
                if (txtStock[i].Name == "SGST_in_per" && !string.IsNullOrWhiteSpace(txtStock[i].Text))
                {
                    decimal.TryParse(txtStock[i].Text, out sgstper);

                }
                if (txtStock[i].Name == "IGST_in_per" && !string.IsNullOrWhiteSpace(txtStock[i].Text))
                {
                    decimal.TryParse(txtStock[i].Text, out igstper);

                }
                if (txtStock[i].Name == "Cess_in_per" && !string.IsNullOrWhiteSpace(txtStock[i].Text))
                {
                    decimal.TryParse(txtStock[i].Text, out cessper);

                }

                if (txtStock[i].Name == "Disc_in_Per" && !string.IsNullOrWhiteSpace(txtStock[i].Text))
                {
                    decimal.TryParse(txtStock[i].Text, out discper);

                }

                if (txtStock[i].Name == "DisAmt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out discamt);
                    }
                    txtDisAmt = i;
                }

                if (txtStock[i].Name == "SchemePer" && !string.IsNullOrWhiteSpace(txtStock[i].Text))
                {
                    decimal.TryParse(txtStock[i].Text, out schper);

                }


                if (txtStock[i].Name == "SchemeAmt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out schamt);
                    }
                    txtSchemeAmt = i;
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
                    txtExpAmt = i;
                }
                // The Total box is only located here; its text is never read.
                if (txtStock[i].Name == "Total")
                {
                    txttotal = i;

                }
            }


            // A row's fields replace whatever the boxes gave. The box loop has already run, so the
            // box indexes, including txttotal, are still set and still gate some steps.
            if (stockvalues != null)
            {
                stqty = Convert.ToDecimal(stockvalues.Qty);
                // original_rate is cleared first, so a rate left from the boxes or an earlier row
                // is not kept.
                original_rate = "";
                // A null or zero rate counts as absent. As on the box path, base_rate wins for
                // original_rate, while rate keeps the Credit_Sale_Rate value when both are set.
                if (!(stockvalues.base_rate == null || stockvalues.base_rate == 0))
                {
                    rate = Convert.ToDecimal(stockvalues.base_rate);
                    original_rate = rate.ToString();
                }

                if (!(stockvalues.Credit_Sale_Rate == null || stockvalues.Credit_Sale_Rate == 0))
                {
                    rate = Convert.ToDecimal(stockvalues.Credit_Sale_Rate);
                    if (original_rate == "")
                    {
                        original_rate = rate.ToString();
                    }
                }

                // Of the amounts read here, only DisAmt and SchemeAmt can reach the result, and
                // only when their percent is 0. A row always takes the tax-exclusive branch, where
                // VAT, expense and tax amounts are all recomputed.
                vatamt = Convert.ToDecimal(stockvalues.VATAmt);
                cgstamt = Convert.ToDecimal(stockvalues.CGST_in_per);
                sgstamt = Convert.ToDecimal(stockvalues.SGST_in_per);
                igstamt = Convert.ToDecimal(stockvalues.IGST_in_per);
                cessamt = Convert.ToDecimal(stockvalues.Cess_in_per);
                vatper = Convert.ToDecimal(stockvalues.Vat_in_Per);
                cgstper = Convert.ToDecimal(stockvalues.CGST_in_per);
                sgstper = Convert.ToDecimal(stockvalues.SGST_in_per);
                igstper = Convert.ToDecimal(stockvalues.IGST_in_per);
                cessper = Convert.ToDecimal(stockvalues.Cess_in_per);
                discper = Convert.ToDecimal(stockvalues.Disc_in_Per);
                discamt = Convert.ToDecimal(stockvalues.DisAmt);
                schper = Convert.ToDecimal(stockvalues.SchemePer);
                schamt = Convert.ToDecimal(stockvalues.SchemeAmt);
                expper = Convert.ToDecimal(stockvalues.ExpPer);
                expamt = Convert.ToDecimal(stockvalues.ExpAmt);
            }


            // An empty rate becomes "0", which makes the taxable amount 0.
            if (original_rate == "")
            {
                original_rate = "0";
            }
            else
            {
                if (stockvalues == null)
                {
                    // The handler is detached so that writing the chosen rate into the
                    // Credit_Sale_Rate box does not raise txtStock_TextChanged; it is reattached
                    // right after. The write is skipped when quantity is 0.
                    txtStock[rateboxnumber].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                    if (rateboxnumber != 0 && stqty != 0)
                    {
                        txtStock[rateboxnumber].Text = Convert.ToString(original_rate);

                    }
                    txtStock[rateboxnumber].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                }
                else if (rateboxnumber != 0 && stqty != 0)
                {
                    // On the row, the chosen rate replaces Credit_Sale_Rate, so a base_rate value
                    // overrides it. This happens only when the Credit_Sale_Rate box was found and
                    // quantity is nonzero.
                    stockvalues.Credit_Sale_Rate = Convert.ToDecimal(original_rate);
                }
            }
            // This is the gross line amount and the start of both branches: quantity 10 at rate 50
            // gives 500.
            decimal taxableamt = (stqty) * Convert.ToDecimal(original_rate);
            decimal taxableamt2 = taxableamt;
            
            // The inclusive mode applies only to the boxes. The entered rate is taken to include
            // every tax and charge, and these are removed in order: GST, then VAT and expense,
            // then scheme, then discount, leaving the pre-discount rate. taxableamt is not changed
            // here, so Total keeps the gross amount entered.
            if (chkIncludeVat.IsChecked == true && stockvalues == null)
            {
                decimal baseamt, cgst1, igst1, sgst1, cess1;
                // GST and cess are divided out together. 1180 with CGST 9 and SGST 9 gives
                // 100*1180/118 = 1000, and then 90 each. The base is kept to 8 places so that
                // later divisions lose little.
                baseamt = Math.Round((100 * taxableamt2) / (100 + cgstper + igstper + sgstper + cessper), 8);
                cgst1 = Math.Round((baseamt * cgstper / 100), 2);
                igst1 = Math.Round((baseamt * igstper) / 100, 2);
                sgst1 = Math.Round((baseamt * sgstper) / 100, 2);
                cess1 = Math.Round((baseamt * cessper) / 100, 2);
                if (vatper != 0)
                {
                    // Expense is charged on the same base as VAT, so it comes out in the same
                    // step: a percentage in the divisor, a fixed expamt first.
                    decimal basevat = Math.Round((100 * (expper != 0 ? baseamt : baseamt - expamt)) / (100 + vatper + expper), 8);
                    vatamt = Math.Round((basevat * vatper) / 100, 2);
                    baseamt = basevat;
                }
                else
                {
                    // With no VAT percent, a fixed VATAmt from the box is simply subtracted.
                    baseamt -= vatamt;
                }
                // Without a VAT percent, expense is backed out the same way as VAT: a percentage
                // is divided out, or a fixed expamt is subtracted.
                if (expper != 0)
                {
                    decimal baseexp = vatper != 0 ? baseamt : Math.Round((100 * baseamt) / (100 + expper), 8);
                    expamt = Math.Round((baseexp * expper) / 100, 2);
                    baseamt = baseexp;
                }
                else if (vatper == 0)
                {
                    baseamt -= expamt;
                }
                // Scheme is a percent of the amount before it, so it is added back by dividing by
                // (100 - percent). With 950 and scheme 5, basesch is 950/95 = 10, schamt is 50 and
                // the base becomes 1000. A percent of 100 throws DivideByZeroException.
                if (schper != 0)
                {
                    decimal basesch = Math.Round((baseamt) / (100 - schper), 8);
                    schamt = Math.Round((basesch) * (schper), 2);
                    baseamt = basesch * 100;
                }
                else
                {
                    // A fixed scheme amount is added back as entered.
                    baseamt += schamt;
                }

                // Discount is undone the same way, after scheme, so it is treated as the first
                // deduction from the gross.
                if (discper != 0)
                {
                    decimal basedisc = Math.Round((baseamt) / (100 - discper), 8);
                    discamt = Math.Round((basedisc) * (discper), 2);
                    baseamt = basedisc * 100;
                }
                else
                {
                    baseamt += discamt;
                }



                // Every amount box is detached before any is written, so filling one does not
                // raise txtStock_TextChanged while the others still hold old values.
                if (txtVATAmt != 0) txtStock[txtVATAmt].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                if (txtExpAmt != 0) txtStock[txtExpAmt].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                if (txtCGSTAmt != 0) txtStock[txtCGSTAmt].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                if (txtSGSTAmt != 0) txtStock[txtSGSTAmt].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                if (txtIGSTAmt != 0) txtStock[txtIGSTAmt].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                if (txtCessAmt != 0) txtStock[txtCessAmt].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                if (txtDisAmt != 0) txtStock[txtDisAmt].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                if (txtSchemeAmt != 0) txtStock[txtSchemeAmt].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                if (txtDisAmt != 0)
                {
                    txtStock[txtDisAmt].Text = discamt.ToString();
                }
                if (txtVATAmt != 0)
                {
                    txtStock[txtVATAmt].Text = vatamt.ToString();
                }
                if (txtExpAmt != 0)
                {
                    txtStock[txtExpAmt].Text = expamt.ToString();
                }
                if (txtCGSTAmt != 0)
                {
                    // The GST and cess amounts written here come from the base taken right after
                    // GST was divided out, before VAT, expense, scheme and discount were removed.
                    txtStock[txtCGSTAmt].Text = cgst1.ToString();

                }
                if (txtSGSTAmt != 0)
                {
                    txtStock[txtSGSTAmt].Text = sgst1.ToString();
                }
                if (txtIGSTAmt != 0)
                {
                    txtStock[txtIGSTAmt].Text = igst1.ToString();
                }
                if (txtCessAmt != 0)
                {
                    txtStock[txtCessAmt].Text = cess1.ToString();
                }
                if (txtSchemeAmt != 0)
                {
                    txtStock[txtSchemeAmt].Text = schamt.ToString();
                }
                if (txtSchemeAmt != 0) txtStock[txtSchemeAmt].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                if (txtExpAmt != 0) txtStock[txtExpAmt].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                if (txtVATAmt != 0) txtStock[txtVATAmt].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                if (txtCGSTAmt != 0) txtStock[txtCGSTAmt].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                if (txtSGSTAmt != 0) txtStock[txtSGSTAmt].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                if (txtIGSTAmt != 0) txtStock[txtIGSTAmt].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                if (txtCessAmt != 0) txtStock[txtCessAmt].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                if (txtDisAmt != 0) txtStock[txtDisAmt].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                // Last, the rate box gets the recovered pre-discount amount per unit: 1000 over
                // quantity 10 gives 100. Quantity 0 skips this and avoids dividing by zero.
                txtStock[rateboxnumber].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                if (rateboxnumber != 0 && stqty != 0)
                {
                    txtStock[rateboxnumber].Text = Convert.ToString(Math.Round(baseamt / stqty, 2));
                }

                txtStock[rateboxnumber].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
            }
            else
            {
                // This exclusive branch runs for every row, and for the boxes when chkIncludeVat
                // is off. Discount comes off the gross first, then scheme comes off what is left.
                // With no percent, a fixed amount from the box or row is subtracted instead.
                if (discper != 0)
                {
                    discamt = Math.Round((taxableamt * discper) / 100, 2);
                }
                taxableamt -= discamt;
                if (schper != 0)
                {
                    // 1000 with discount 10 loses 100, leaving 900; scheme 5 then takes 45,
                    // leaving 855.
                    schamt = Math.Round((taxableamt * schper) / 100, 2);
                }
                taxableamt -= schamt;
                var baseamt = taxableamt;
                // VAT is charged on the net amount left after discount and scheme.
                if (vatper != 0)
                {
                    vatamt = Math.Round((baseamt * vatper) / 100, 2);
                }
                // On a row, the expense and VAT slots carry shares of charges instead: net Fright
                // goes into expamt and net Hamali into vatamt, replacing the VAT computed just
                // above.
                if (stockvalues != null)
                {
                    fright_base = fright_base ?? 0;
                    decimal? fright = 0;
                    // Net Fright is the sum of '+' entries in perticular_tran_list1 whose
                    // perticular contains "Fright", minus the sum of the '-' ones.
                    decimal? frightplus = perticular_tran_list1.Where(r => r.perticular.Contains("Fright") && r.plusminus == "+").Sum(r => r.amount) ?? 0;
                    decimal? frightminus = perticular_tran_list1.Where(r => r.perticular.Contains("Fright") && r.plusminus == "-").Sum(r => r.amount) ?? 0;
                    fright = frightplus - frightminus;
                    decimal? frightamt = 0;
                    if (fright_setting == 0)
                    {
                        // Share of the net freight for this line. With 300 freight over a total
                        // value of 3000, a line worth 500 gets 50. A zero denominator gives a
                        // share of 0.
                        frightamt = (fright_base == 0 ? 0m : fright / fright_base) * (stqty * rate);
                    }
                    else
                    {
                        frightamt = (fright_base == 0 ? 0m : fright / fright_base) * stqty;
                    }
                    // Each share is rounded to 2 places, so the shares across all lines can differ
                    // from the charge total by rounding.
                    expamt = Math.Round(Convert.ToDecimal(frightamt), 2);

                    decimal? hamali = 0;
                    hamali_base = hamali_base ?? 0;
                    decimal? hamaliplus = perticular_tran_list1.Where(r => r.perticular.Contains("Hamali") && r.plusminus == "+").Sum(r => r.amount) ?? 0;
                    decimal? hamaliminus = perticular_tran_list1.Where(r => r.perticular.Contains("Hamali") && r.plusminus == "-").Sum(r => r.amount) ?? 0;
                    hamali = hamaliplus - hamaliminus;
                    decimal? hamaliamt = 0;
                    if (hamali_setting == 0)
                    {
                        // Hamali is shared the same way. By quantity, 100 over a base of 40 units
                        // gives a line of 10 units a share of 25.
                        hamaliamt = (hamali_base == 0 ? 0m : hamali / hamali_base) * (stqty * rate);
                    }
                    else
                    {
                        hamaliamt = (hamali_base == 0 ? 0m : hamali / hamali_base) * stqty;
                    }
                    vatamt = Math.Round(Convert.ToDecimal(hamaliamt), 2);
                    // Both shares are added to the taxable amount, so GST is charged on them too.
                    taxableamt += vatamt;
                    taxableamt += expamt;
                }
                else
                {
                    if (expper != 0)
                    {
                        // On the box path, expense is a percent of the net after discount and
                        // scheme, or the fixed ExpAmt when that percent is 0.
                        expamt = Math.Round((baseamt * expper) / 100, 2);
                    }
                    taxableamt += vatamt;
                    taxableamt += expamt;
                }

                // Each GST part and cess is a percent of the amount that includes VAT and expense.
                // 855 with CGST 9 and SGST 9 gives 76.95 each, for a total of 1008.90.
                cgstamt = Math.Round((taxableamt * cgstper) / 100, 2);
                sgstamt = Math.Round((taxableamt * sgstper) / 100, 2);
                igstamt = Math.Round((taxableamt * igstper) / 100, 2);
                cessamt = Math.Round((taxableamt * cessper) / 100, 2);

                taxableamt = taxableamt + cgstamt + sgstamt + igstamt + cessamt;

                if (stockvalues != null)
                {
                    // The results go onto the row instead of the boxes; Total is set further down.
                    stockvalues.SchemeAmt = schamt;
                    stockvalues.DisAmt = discamt;
                    stockvalues.VATAmt = vatamt;
                    stockvalues.ExpAmt = expamt;
                    stockvalues.Cess_in_Amt = cessamt;
                    stockvalues.CGST_in_Amt = cgstamt;
                    stockvalues.SGST_in_Amt = sgstamt;
                    stockvalues.IGST_in_Amt = igstamt;
                }
                else
                {
                    // Each box is detached, written and reattached in turn, so its write does not
                    // raise txtStock_TextChanged.
                    txtStock[txtSchemeAmt].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                    if (txtSchemeAmt != 0)
                    {
                        txtStock[txtSchemeAmt].Text = schamt.ToString();
                    }
                    txtStock[txtSchemeAmt].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                    txtStock[txtDisAmt].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                    if (txtDisAmt != 0)
                    {
                        txtStock[txtDisAmt].Text = discamt.ToString();
                    }
                    txtStock[txtDisAmt].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                    txtStock[txtVATAmt].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                    if (txtVATAmt != 0)
                    {
                        txtStock[txtVATAmt].Text = vatamt.ToString();
                    }
                    txtStock[txtVATAmt].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                    txtStock[txtExpAmt].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                    if (txtExpAmt != 0)
                    {
                        txtStock[txtExpAmt].Text = expamt.ToString();
                    }
                    txtStock[txtExpAmt].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                    txtStock[txtCGSTAmt].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                    if (txtCGSTAmt != 0)
                    {
                        txtStock[txtCGSTAmt].Text = cgstamt.ToString();
                    }
                    txtStock[txtCGSTAmt].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                    txtStock[txtSGSTAmt].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                    if (txtSGSTAmt != 0)
                    {
                        txtStock[txtSGSTAmt].Text = sgstamt.ToString();
                    }
                    txtStock[txtSGSTAmt].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                    txtStock[txtIGSTAmt].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                    if (txtIGSTAmt != 0)
                    {
                        txtStock[txtIGSTAmt].Text = igstamt.ToString();
                    }
                    txtStock[txtIGSTAmt].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                    txtStock[txtCessAmt].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                    if (txtCessAmt != 0)
                    {
                        txtStock[txtCessAmt].Text = cessamt.ToString();
                    }
                    txtStock[txtCessAmt].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                }
            }
            // A row's Total is set only when a Total box was found in txtStock, because txttotal
            // comes from the box loop.
            if (stockvalues != null)
            {
                if (txttotal != 0)
                {
                    stockvalues.Total = Math.Round(taxableamt, 2);
                }
            }
            else
            {
                if (txttotal != 0)
                {
                    txtStock[txttotal].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                    if (txttotal != 0)
                    {
                        // Total is the gross amount on the inclusive branch, or the net plus VAT,
                        // expense and taxes on the exclusive branch.
                        txtStock[txttotal].Text = Math.Round(taxableamt, 2).ToString();
                    }

                    txtStock[txttotal].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                }
            }

        }

    }
}
