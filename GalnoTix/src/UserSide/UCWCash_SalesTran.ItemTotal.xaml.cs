/*
 * Recomputes the money figures of one wholesale cash sale line: quantity times rate, then
 * discount, scheme, VAT, expense, CGST, SGST, IGST and cess, ending in a line total. The single
 * method runs in one of two modes. With no argument it reads the txtStock entry boxes by their
 * Name, notes where the boxes it will overwrite sit, and writes results back with
 * txtStock_TextChanged detached around each write. Given a row object it reads and writes that
 * row's properties instead, and spreads freight and hamali charges from perticular_tran_list1
 * across all lines. The field original_rate carries the chosen rate between steps and from one
 * call to the next.
 */
using GalnoTix.model;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GalnoTix.UserSide
{
    public partial class UCWCash_SalesTran : UserControl

    {
        /// <summary>
        /// stockvalues is bound dynamically, so it must carry Qty, base_rate,
        /// Wolesale_Cash_Sale_Rate, the percentage and amount properties read below, and Total; a
        /// missing one fails only at run time. Null makes the on-screen boxes both the source and
        /// the target.
        /// </summary>
        private void populate_item_total(dynamic stockvalues = null)
        {
            // Denominators for splitting freight and hamali over every line in vw_wcash_sales;
            // they are only used in row mode further down.
            decimal? totalhamalibase = 0;
            decimal? totalfrightbase = 0;
            long? hamaliseting = 0;
            // A setting value of 0 means the charge is split by line value, Qty times
            // Wolesale_Cash_Sale_Rate; any other value splits it by quantity. A missing setting
            // row counts as 0.
            GST_Setting_tbl hmsetting = vm.GST_Setting_tbl.Where(r => r.name == "Hamali").FirstOrDefault();
            if (hmsetting != null)
            {
                hamaliseting = hmsetting.value;
            }
            long? frightseting = 0;
            GST_Setting_tbl frtsetting = vm.GST_Setting_tbl.Where(r => r.name == "Fright").FirstOrDefault();
            if (frtsetting != null)
            {
                frightseting = frtsetting.value;
            }
            // Example: lines of 10 at 100 and 20 at 50 give a value base of 2000 or a quantity
            // base of 30.
            if (hamaliseting == 0)
            {
                totalhamalibase = vw_wcash_sales.Sum(r => r.Qty * r.Wolesale_Cash_Sale_Rate);
            }
            else
            {
                totalhamalibase = vw_wcash_sales.Sum(r => r.Qty);
            }
            if (frightseting == 0)
            {
                totalfrightbase = vw_wcash_sales.Sum(r => r.Qty * r.Wolesale_Cash_Sale_Rate);
            }
            else
            {
                totalfrightbase = vw_wcash_sales.Sum(r => r.Qty);
            }

            // Percentages and amounts for the line, filled from the boxes or from stockvalues; an
            // amount with a non-zero rate beside it is recomputed below, otherwise it is used as
            // typed.
            decimal qty = 0;
            decimal baserate = 0;
            decimal cgst = 0;
            decimal igst = 0;
            decimal sgst = 0;
            decimal cess = 0;
            decimal vatper = 0;
            decimal cgstper = 0;
            decimal sgstper = 0;
            decimal igstper = 0;
            decimal cessper = 0;
            // Positions in txtStock of the boxes this method writes back. 0 doubles as not found,
            // so the writes below are guarded by a non-zero check and a box at position 0 is not
            // written.
            int totalnumber = 0;
            int vatnumber = 0;
            int cgstnumber = 0;
            int sgstnumber = 0;
            int igstnumber = 0;
            int discountnumber = 0;
            int schemenumber = 0;
            int expnumber = 0;
            int cessnumber = 0;
            decimal amt = 0;
            decimal discper = 0;
            decimal disc = 0;
            decimal schemeper = 0;
            decimal schemeamt = 0;
            decimal vat = 0;
            decimal expper = 0;
            decimal expamt = 0;

            // Every box is matched by Name against each field; a later box with the same Name
            // overwrites the earlier value and position.
            for (int i = 0; i < countTxtStockController; i++)
            {

                if (txtStock[i].Name == "Qty")
                {
                    // A blank or non-numeric box reads as 0.
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out qty);
                    }
                }

                // A non-blank base_rate box always replaces original_rate, so it wins over the
                // sale rate box whatever their order. When it is blank, original_rate keeps what
                // it held before, possibly from an earlier call.
                if (txtStock[i].Name == "base_rate")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out baserate);
                        original_rate = baserate.ToString();
                    }
                    baserateboxnumber = i;
                }
                if (txtStock[i].Name == "Wolesale_Cash_Sale_Rate")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        // baserate ends up holding whichever rate box comes last, while
                        // original_rate keeps the first rate set; only original_rate feeds the
                        // line amount.
                        decimal.TryParse(txtStock[i].Text, out baserate);
                        if (original_rate == "") { original_rate = baserate.ToString(); }
                    }
                    rateboxnumber = i;
                }
                if (txtStock[i].Name == "VATAmt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out vat);
                    }
                    vatnumber = i;
                }
                if (txtStock[i].Name == "CGST_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out cgst);
                    }
                    cgstnumber = i;
                }
                if (txtStock[i].Name == "SGST_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out sgst);
                    }
                    sgstnumber = i;
                }
                if (txtStock[i].Name == "IGST_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out igst);
                    }
                    igstnumber = i;
                }
                if (txtStock[i].Name == "Cess_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out cess);
                    }
                    cessnumber = i;
                }
                if (txtStock[i].Name == "Vat_in_Per")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out vatper);
                    }
                }
                if (txtStock[i].Name == "CGST_in_per")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out cgstper);
                    }
                }
                if (txtStock[i].Name == "SGST_in_per")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out sgstper);
                    }
                }
                if (txtStock[i].Name == "IGST_in_per")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out igstper);
                    }
                }
                if (txtStock[i].Name == "Cess_in_per")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out cessper);
                    }
                }
                if (txtStock[i].Name == "Disc_in_Per")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out discper);
                    }
                }
                if (txtStock[i].Name == "DisAmt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out disc);
                    }
                    discountnumber = i;
                }
                if (txtStock[i].Name == "SchemePer")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out schemeper);
                    }
                }
                if (txtStock[i].Name == "SchemeAmt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out schemeamt);
                    }
                    schemenumber = i;
                }
                if (txtStock[i].Name == "ExpPer")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out expper);
                    }
                }
                if (txtStock[i].Name == "ExpAmt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out expamt);
                    }
                    expnumber = i;
                }
                // Only the position of the Total box is needed; its text is never read.
                if (txtStock[i].Name == "Total")
                {
                    totalnumber = i;
                }
            }

            if (stockvalues != null)
            {
                // Row mode overrides every value read from the boxes. The box scan above still
                // matters, because rateboxnumber and totalnumber from it gate the row writes
                // below.
                qty = Convert.ToDecimal(stockvalues.Qty);
                // original_rate is cleared first, so a rate left from the boxes or an earlier row
                // is not kept.
                original_rate = "";
                // A null or zero rate on the row is skipped, so a zero base_rate lets
                // Wolesale_Cash_Sale_Rate supply original_rate; if both are zero or null,
                // original_rate stays empty and becomes "0" below.
                if (!(stockvalues.base_rate == null || stockvalues.base_rate == 0))
                {
                    baserate = Convert.ToDecimal(stockvalues.base_rate);
                    original_rate = baserate.ToString();
                }
                if (!(stockvalues.Wolesale_Cash_Sale_Rate == null || stockvalues.Wolesale_Cash_Sale_Rate == 0))
                {
                    baserate = Convert.ToDecimal(stockvalues.Wolesale_Cash_Sale_Rate);
                    if (original_rate == "") { original_rate = baserate.ToString(); }
                }
                // Of the amounts read here, DisAmt and SchemeAmt survive only when their
                // percentage is 0; the VAT, expense and tax amounts are always recomputed in the
                // forward path.
                vat = Convert.ToDecimal(stockvalues.VATAmt);
                cgst = Convert.ToDecimal(stockvalues.CGST_in_per);
                sgst = Convert.ToDecimal(stockvalues.SGST_in_per);
                igst = Convert.ToDecimal(stockvalues.IGST_in_per);
                cess = Convert.ToDecimal(stockvalues.Cess_in_per);
                vatper = Convert.ToDecimal(stockvalues.Vat_in_Per);
                cgstper = Convert.ToDecimal(stockvalues.CGST_in_per);
                sgstper = Convert.ToDecimal(stockvalues.SGST_in_per);
                igstper = Convert.ToDecimal(stockvalues.IGST_in_per);
                cessper = Convert.ToDecimal(stockvalues.Cess_in_per);
                discper = Convert.ToDecimal(stockvalues.Disc_in_Per);
                disc = Convert.ToDecimal(stockvalues.DisAmt);
                schemeper = Convert.ToDecimal(stockvalues.SchemePer);
                schemeamt = Convert.ToDecimal(stockvalues.SchemeAmt);
                expper = Convert.ToDecimal(stockvalues.ExpPer);
                expamt = Convert.ToDecimal(stockvalues.ExpAmt);
            }
            // An empty original_rate means neither source gave a rate; setting "0" lets the
            // conversion below yield a line amount of 0.
            if (original_rate == "")
            {
                original_rate = "0";
            }
            else
            {
                // In box mode the sale rate box is reset to original_rate, so it shows the rate
                // the amount is computed from even if an earlier tax-inclusive pass rewrote it.
                // Detaching the handler keeps this write from running txtStock_TextChanged.
                if (stockvalues == null)
                {
                    txtStock[rateboxnumber].TextChanged -= txtStock_TextChanged;
                    // Nothing is written when the quantity is 0 or no sale rate box was found.
                    if (rateboxnumber != 0 && qty != 0)
                    {
                        txtStock[rateboxnumber].Text = Convert.ToString(original_rate);
                    }
                    txtStock[rateboxnumber].TextChanged += txtStock_TextChanged;
                }
                else if (rateboxnumber != 0 && qty != 0)
                {
                    // Row mode applies the same rule by copying the chosen rate onto the row.
                    stockvalues.Wolesale_Cash_Sale_Rate = Convert.ToDecimal(original_rate);
                }
            }
            // Example: qty 10 at rate 118 gives 1180.
            amt = (qty * Convert.ToDecimal(original_rate));
            // tempinsertamt is the running amount and ends as the line total.
            decimal tempinsertamt = amt;

            // Tax-inclusive mode, for the boxes only: amt is taken as the final total and each
            // charge is peeled off in the reverse order of the forward path (taxes, then VAT and
            // expense, then scheme, then discount) to reach the pre-discount amount and from it a
            // new rate.
            if (chkIncludeVat.IsChecked == true && stockvalues == null)
            {
                // Example: 1180 with CGST 9% and SGST 9% gives 1000 and tax amounts of 90 each.
                // The taxes are fixed on this amount, which still holds VAT and expense, the same
                // amount the forward path taxes; 8 places are kept so the later divisions lose
                // little.
                decimal ReverseBaseAmt = Math.Round((100 * tempinsertamt) / (100 + cgstper + sgstper + igstper + cessper), 8);
                decimal Reversecgstamt = Math.Round(ReverseBaseAmt * cgstper / 100, 2);
                decimal Reversesgstamt = Math.Round(ReverseBaseAmt * sgstper / 100, 2);
                decimal Reverseigstamt = Math.Round(ReverseBaseAmt * igstper / 100, 2);
                decimal Reversecessamt = Math.Round(ReverseBaseAmt * cessper / 100, 2);

                // With no VAT or expense rate, the amount already in its box is taken off as a
                // flat sum first.
                if (vatper == 0)
                {
                    ReverseBaseAmt -= vat;
                }
                if (expper == 0)
                {
                    ReverseBaseAmt -= expamt;
                }

                if (vatper != 0 || expper != 0)
                {
                    // VAT and expense rates are peeled off the same way, together in one step,
                    // since both are charged on the same amount. A base of 1050 at VAT 5% gives
                    // 1000 and VAT of 50; 1100 at VAT 5% and expense 5% gives 1000, 50 and 50.
                    decimal ReverseBaseAmtAfVat = Math.Round((100 * ReverseBaseAmt) / (100 + vatper + expper), 8);
                    if (vatper != 0)
                    {
                        vat = Math.Round(ReverseBaseAmtAfVat * vatper / 100, 2);
                    }
                    if (expper != 0)
                    {
                        expamt = Math.Round(ReverseBaseAmtAfVat * expper / 100, 2);
                    }
                    ReverseBaseAmt = ReverseBaseAmtAfVat;
                }

                // The forward path takes scheme off the after-discount amount, so scheme is undone
                // before discount. Dividing by (100 - schemeper) gives one percent of the
                // pre-scheme amount: 900 at 10% gives 10, a scheme amount of 100 and a base of
                // 1000.
                if (schemeper != 0)
                {
                    decimal ReverseBaseAmtAfterScheme = Math.Round((ReverseBaseAmt) / (100 - schemeper), 8);
                    schemeamt = Math.Round(ReverseBaseAmtAfterScheme * schemeper, 2);
                    ReverseBaseAmt = ReverseBaseAmtAfterScheme * 100;
                }
                else
                {
                    // With no scheme rate the typed flat scheme amount is added back.
                    ReverseBaseAmt += schemeamt;
                }

                // Discount is undone the same way: 1000 at 20% gives 12.5, a discount of 250 and a
                // pre-discount amount of 1250.
                if (discper != 0)
                {
                    decimal ReverseBaseAmtAfDisc = Math.Round((ReverseBaseAmt) / (100 - discper), 8);
                    disc = Math.Round(ReverseBaseAmtAfDisc * discper, 2);
                    ReverseBaseAmt = ReverseBaseAmtAfDisc * 100;
                }
                else
                {
                    ReverseBaseAmt += disc;
                }

                // Handlers on the boxes about to be written are detached first and reattached
                // after all writes, so none of these changes runs txtStock_TextChanged.
                if (vatnumber != 0) { txtStock[vatnumber].TextChanged -= txtStock_TextChanged; }
                if (expnumber != 0) { txtStock[expnumber].TextChanged -= txtStock_TextChanged; }
                if (cgstnumber != 0) { txtStock[cgstnumber].TextChanged -= txtStock_TextChanged; }
                if (sgstnumber != 0) { txtStock[sgstnumber].TextChanged -= txtStock_TextChanged; }
                if (igstnumber != 0) { txtStock[igstnumber].TextChanged -= txtStock_TextChanged; }
                if (cessnumber != 0) { txtStock[cessnumber].TextChanged -= txtStock_TextChanged; }
                if (discountnumber != 0) { txtStock[discountnumber].TextChanged -= txtStock_TextChanged; }
                if (schemenumber != 0) { txtStock[schemenumber].TextChanged -= txtStock_TextChanged; }
                if (discountnumber != 0) { txtStock[discountnumber].Text = Convert.ToString(disc); }
                if (vatnumber != 0) { txtStock[vatnumber].Text = Convert.ToString(vat); }
                if (expnumber != 0) { txtStock[expnumber].Text = Convert.ToString(expamt); }
                // The tax boxes get the amounts peeled off the gross above, not amounts recomputed
                // from the new rate.
                if (cgstnumber != 0) { txtStock[cgstnumber].Text = Convert.ToString(Reversecgstamt); }
                if (sgstnumber != 0) { txtStock[sgstnumber].Text = Convert.ToString(Reversesgstamt); }
                if (igstnumber != 0) { txtStock[igstnumber].Text = Convert.ToString(Reverseigstamt); }
                if (cessnumber != 0) { txtStock[cessnumber].Text = Convert.ToString(Reversecessamt); }
                if (schemenumber != 0) { txtStock[schemenumber].Text = Convert.ToString(schemeamt); }

                if (schemenumber != 0) { txtStock[schemenumber].TextChanged += txtStock_TextChanged; }
                if (expnumber != 0) { txtStock[expnumber].TextChanged += txtStock_TextChanged; }
                if (vatnumber != 0) { txtStock[vatnumber].TextChanged += txtStock_TextChanged; }
                if (cgstnumber != 0) { txtStock[cgstnumber].TextChanged += txtStock_TextChanged; }
                if (sgstnumber != 0) { txtStock[sgstnumber].TextChanged += txtStock_TextChanged; }
                if (igstnumber != 0) { txtStock[igstnumber].TextChanged += txtStock_TextChanged; }
                if (cessnumber != 0) { txtStock[cessnumber].TextChanged += txtStock_TextChanged; }
                if (discountnumber != 0) { txtStock[discountnumber].TextChanged += txtStock_TextChanged; }

                // The new rate is the pre-discount amount over quantity: 1250 over 10 gives 125.
                // The total box still shows the amount entered, since tempinsertamt is unchanged
                // in this branch.
                txtStock[rateboxnumber].TextChanged -= txtStock_TextChanged;
                if (rateboxnumber != 0 && qty != 0)
                {
                    txtStock[rateboxnumber].Text = Convert.ToString(Math.Round(ReverseBaseAmt / qty, 2));
                }
                txtStock[rateboxnumber].TextChanged += txtStock_TextChanged;
            }
            else
            {
                // Forward path, used in row mode and whenever tax-inclusive is off. Example: 1000
                // with 10% discount gives 100 off and 900; 5% scheme gives 45 and 855; 5% VAT on
                // 855 gives 42.75; CGST and SGST at 9% on 897.75 give 80.80 each, for a total of
                // 1059.35.
                if (discper != 0)
                {
                    disc = Math.Round((tempinsertamt * discper) / 100, 2);
                }
                // With no discount rate, the typed discount amount is taken off as a flat sum;
                // scheme below follows the same rule.
                tempinsertamt = tempinsertamt - disc;

                if (schemeper != 0)
                {
                    schemeamt = Math.Round((tempinsertamt * schemeper) / 100, 2);
                }
                tempinsertamt = tempinsertamt - schemeamt;

                // AmtAfterDis is after both discount and scheme; VAT and expense rates are each
                // applied to this same amount.
                decimal AmtAfterDis = tempinsertamt;

                if (vatper != 0)
                {
                    vat = Math.Round((AmtAfterDis * vatper) / 100, 2);
                }

                // In row mode VAT and expense are not rates of the line: the expense slot takes
                // this line's share of net freight and the VAT slot its share of net hamali,
                // spread by the bases computed at the top.
                if (stockvalues != null)
                {
                    totalfrightbase = totalfrightbase ?? 0;
                    // Net charge is the sum of "+" entries less "-" entries whose perticular
                    // contains the word; a base of 0 gives a share of 0 instead of dividing.
                    decimal? frightplus = perticular_tran_list1.Where(r => r.perticular.Contains("Fright") && r.plusminus == "+").Sum(r => r.amount) ?? 0;
                    decimal? frightminus = perticular_tran_list1.Where(r => r.perticular.Contains("Fright") && r.plusminus == "-").Sum(r => r.amount) ?? 0;
                    decimal? frightamt = frightplus - frightminus;
                    decimal? frightshare = 0;
                    if (frightseting == 0)
                    {
                        // Example: net freight 300 over a value base of 2000, for a line of 10 at
                        // 100, gives 300 / 2000 * 1000 = 150; by quantity, over a base of 30, it
                        // gives 300 / 30 * 10 = 100. The line value uses baserate, the rate last
                        // taken from the row.
                        frightshare = totalfrightbase == 0 ? 0 : frightamt / totalfrightbase * (qty * baserate);
                    }
                    else
                    {
                        frightshare = totalfrightbase == 0 ? 0 : frightamt / totalfrightbase * qty;
                    }
                    expamt = Math.Round(Convert.ToDecimal(frightshare), 2);

                    totalhamalibase = totalhamalibase ?? 0;
                    decimal? hamaliplus = perticular_tran_list1.Where(r => r.perticular.Contains("Hamali") && r.plusminus == "+").Sum(r => r.amount) ?? 0;
                    decimal? hamaliminus = perticular_tran_list1.Where(r => r.perticular.Contains("Hamali") && r.plusminus == "-").Sum(r => r.amount) ?? 0;
                    decimal? hamaliamt = hamaliplus - hamaliminus;
                    decimal? hamalishare = 0;
                    if (hamaliseting == 0)
                    {
                        hamalishare = totalhamalibase == 0 ? 0 : hamaliamt / totalhamalibase * (qty * baserate);
                    }
                    else
                    {
                        hamalishare = totalhamalibase == 0 ? 0 : hamaliamt / totalhamalibase * qty;
                    }
                    // The hamali share is stored in vat and so ends up in the row's VATAmt.
                    vat = Math.Round(Convert.ToDecimal(hamalishare), 2);
                    tempinsertamt = tempinsertamt + vat;
                    tempinsertamt = tempinsertamt + expamt;
                }
                else
                {
                    tempinsertamt = tempinsertamt + vat;
                    // In box mode a typed expense amount is used as is unless an expense rate is
                    // set.
                    if (expper != 0)
                    {
                        expamt = Math.Round((AmtAfterDis * expper) / 100, 2);
                    }
                    tempinsertamt = tempinsertamt + expamt;
                }

                // Taxes are charged on the amount after discount and scheme plus VAT and expense,
                // each rounded to 2 places before adding.
                cgst = Math.Round((tempinsertamt * cgstper) / 100, 2);
                sgst = Math.Round((tempinsertamt * sgstper) / 100, 2);
                igst = Math.Round((tempinsertamt * igstper) / 100, 2);
                cess = Math.Round((tempinsertamt * cessper) / 100, 2);
                tempinsertamt = tempinsertamt + cgst + sgst + igst + cess;

                if (stockvalues == null)
                {
                    // Each box is written with its own handler detached, so the computed figures
                    // do not run txtStock_TextChanged.
                    txtStock[schemenumber].TextChanged -= txtStock_TextChanged;
                    if (schemenumber != 0) { txtStock[schemenumber].Text = Convert.ToString(schemeamt); }
                    txtStock[schemenumber].TextChanged += txtStock_TextChanged;
                    txtStock[discountnumber].TextChanged -= txtStock_TextChanged;
                    if (discountnumber != 0) { txtStock[discountnumber].Text = Convert.ToString(disc); }
                    txtStock[discountnumber].TextChanged += txtStock_TextChanged;
                    txtStock[vatnumber].TextChanged -= txtStock_TextChanged;
                    if (vatnumber != 0) { txtStock[vatnumber].Text = Convert.ToString(vat); }
                    txtStock[vatnumber].TextChanged += txtStock_TextChanged;
                    txtStock[expnumber].TextChanged -= txtStock_TextChanged;
                    if (expnumber != 0) { txtStock[expnumber].Text = Convert.ToString(expamt); }
                    txtStock[expnumber].TextChanged += txtStock_TextChanged;
                    txtStock[cgstnumber].TextChanged -= txtStock_TextChanged;
                    if (cgstnumber != 0) { txtStock[cgstnumber].Text = Convert.ToString(cgst); }
                    txtStock[cgstnumber].TextChanged += txtStock_TextChanged;
                    txtStock[sgstnumber].TextChanged -= txtStock_TextChanged;
                    if (sgstnumber != 0) { txtStock[sgstnumber].Text = Convert.ToString(sgst); }
                    txtStock[sgstnumber].TextChanged += txtStock_TextChanged;
                    txtStock[igstnumber].TextChanged -= txtStock_TextChanged;
                    if (igstnumber != 0) { txtStock[igstnumber].Text = Convert.ToString(igst); }
                    txtStock[igstnumber].TextChanged += txtStock_TextChanged;
                    txtStock[cessnumber].TextChanged -= txtStock_TextChanged;
                    if (cessnumber != 0) { txtStock[cessnumber].Text = Convert.ToString(cess); }
                    txtStock[cessnumber].TextChanged += txtStock_TextChanged;
                }
                else
                {
                    // Row mode writes the computed amounts onto the row; the percentage fields are
                    // left as read.
                    stockvalues.SchemeAmt = schemeamt;
                    stockvalues.DisAmt = disc;
                    stockvalues.VATAmt = vat;
                    stockvalues.ExpAmt = expamt;
                    stockvalues.Cess_in_Amt = cess;
                    stockvalues.CGST_in_Amt= cgst;
                    stockvalues.SGST_in_Amt = sgst;
                    stockvalues.IGST_in_Amt = igst;
                }
            }

            // The total is rounded to 2 places; in tax-inclusive mode it is the amount as entered,
            // qty times original_rate.
            if (stockvalues == null)
            {
                if (totalnumber != 0)
                {
                    txtStock[totalnumber].TextChanged -= txtStock_TextChanged;
                    if (totalnumber != 0) { txtStock[totalnumber].Text = Convert.ToString(Math.Round(tempinsertamt, 2)); }
                    txtStock[totalnumber].TextChanged += txtStock_TextChanged;
                }
            }
            else
            {
                // A row's Total is set only when the boxes include a Total box, since totalnumber
                // comes from the box scan.
                if (totalnumber != 0){
                    stockvalues.Total = Math.Round(tempinsertamt, 2);
                }
            }
        }
    }
}
