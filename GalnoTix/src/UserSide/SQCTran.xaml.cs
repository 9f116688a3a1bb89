/*
 * Works out the amounts and total for one stock line, either from the entry form's text boxes or
 * from a record passed in. Two rows from GST_Setting_tbl decide whether the net freight and Hamali
 * charges are spread across vw_SQC by value or by quantity. A scan of txtStock by box Name
 * collects the rates, percentages and amounts, and records where each output box sits. When a
 * record is given, its properties replace the box values and the results are written back onto it.
 * Otherwise the results go into the boxes, with txtStock_TextChanged detached around each write.
 * With chkIncludeVat checked and no record, the rate is treated as tax-inclusive and worked
 * backwards.
 */
using System;
using System.Linq;
using GalnoTix.model;
using System.Windows.Controls;
using System.Windows;


namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for SQCTran.xaml
    /// </summary>
    public partial class UCSQCTran : UserControl
    {
        /// <summary>
        /// Pass null to calculate from the form and write the results into txtStock. Pass a record
        /// to read Qty, the rates, percents and amounts from its properties and write the computed
        /// amounts and Total onto it. The form's boxes are still scanned in both cases, because
        /// their indexes decide what gets written.
        /// </summary>
        private void populate_item_total(dynamic stockvalues=null)
        {
            // These are the total weights over all vw_SQC rows. The net freight and Hamali amounts
            // are prorated against them in the record path.
            decimal? hamali_base = 0;
            decimal? fright_base = 0;
            long? hamali = 0;
            // If there is no "Hamali" row, hamali stays 0, which selects value weighting below.
            GST_Setting_tbl gstsettinghamali = vm.GST_Setting_tbl.FirstOrDefault(r => r.name == "Hamali");
            if (gstsettinghamali != null)
            {
                hamali = gstsettinghamali.value;
            }
            long? fright = 0;
            GST_Setting_tbl gstsettingfright = vm.GST_Setting_tbl.FirstOrDefault(r => r.name == "Fright");
            if (gstsettingfright != null)
            {
                fright = gstsettingfright.value;
            }
            // A setting value of 0 makes the base the sum of Qty × Credit_Sale_Rate. Any other
            // value makes it the sum of Qty. For rows (Qty 10, rate 5) and (Qty 20, rate 2), the
            // value base is 90 and the quantity base is 30.
            if (hamali == 0)
            {
                hamali_base = vw_SQC.Sum(r => r.Qty * r.Credit_Sale_Rate);
            }
            else
            {
                hamali_base = vw_SQC.Sum(r => r.Qty);
            }
            // Freight follows the same rule, driven by its own "Fright" setting.
            if (fright == 0)
            {
                fright_base = vw_SQC.Sum(r => r.Qty * r.Credit_Sale_Rate);
            }
            else
            {
                fright_base = vw_SQC.Sum(r => r.Qty);
            }
            // Every figure starts at 0, so a box that is missing or blank counts as zero in the
            // arithmetic below.
            decimal qty = 0;
            decimal vatper = 0;
            decimal cgst = 0;
            decimal sgst = 0;
            decimal igst = 0;
            decimal cess = 0;
            decimal VatAmt = 0;
            decimal CGSTAmt = 0;
            decimal SGSTAmt = 0;
            decimal IGSTAmt = 0;
            decimal CessAmt = 0;
            decimal baserate = 0;
            decimal discper = 0;
            decimal discamt = 0;
            decimal schemeper = 0;
            decimal schemeamt = 0;
            decimal expper = 0;
            decimal expamt = 0;
            // These hold txtStock indexes of the boxes that get written later. The rate box index
            // is kept in rateboxnumber.
            int totalnumber=0;
            int vatnumber=0;
            int cgstnumber=0;
            int sgstnumber=0;
            int igstnumber=0;
            int cessnumber=0;
            int discamtnumber=0;
            int schemeamtnumber=0;
            int expamtnumber=0;
            decimal baseamount = 0;
            // Each box is matched by its Name. If two boxes share a Name, the later one's value
            // and index win.
            for (int i = 0; i < countTxtStockController; i++)
            {
                if (txtStock[i].Name == "Qty")
                {
                    if(!String.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        // ParseBoxDecimal turns text that will not parse into 0, so a stray
                        // character zeroes the quantity rather than throwing.
                        qty = ParseBoxDecimal(txtStock[i].Text);
                    }
                }
                if (txtStock[i].Name == "base_rate")
                {
                    if (!String.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        baserate = ParseBoxDecimal(txtStock[i].Text);
                        original_rate = baserate.ToString();
                    }
                    // Box indexes stay 0 when a field is absent, and 0 is treated as "not found"
                    // wherever a box is written. A field at index 0 is never written. Unhooking
                    // and rehooking on index 0 is skipped or done in matched pairs.
                    baserateboxnumber = i;
                }
                // A filled Credit_Sale_Rate box replaces baserate. original_rate takes it only
                // while still empty, so a filled base_rate box keeps priority for the amount
                // calculation.
                if (txtStock[i].Name == "Credit_Sale_Rate")
                {
                    if (!String.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        baserate = ParseBoxDecimal(txtStock[i].Text);
                        if (original_rate == "")
                        {
                            original_rate = baserate.ToString();
                        }
                    }
                    // This is the box that receives the recomputed per-unit rate.
                    rateboxnumber = i;
                }
                
                if (txtStock[i].Name == "VATAmt")
                {
                    if (!String.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        VatAmt = ParseBoxDecimal(txtStock[i].Text);
                    }
                    vatnumber = i;
                }
                if (txtStock[i].Name == "CGST_in_Amt")
                {
                    if (!String.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        CGSTAmt = ParseBoxDecimal(txtStock[i].Text);
                    }
                    cgstnumber = i;
                }
                if (txtStock[i].Name == "SGST_in_Amt")
                {
                    if (!String.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        SGSTAmt = ParseBoxDecimal(txtStock[i].Text);
                    }
                    sgstnumber = i;
                }
                if (txtStock[i].Name == "IGST_in_Amt")
                {
                    if (!String.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        IGSTAmt = ParseBoxDecimal(txtStock[i].Text);
                    }
                    igstnumber = i;
                }
                if (txtStock[i].Name == "Cess_in_Amt")
                {
                    if (!String.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        CessAmt = ParseBoxDecimal(txtStock[i].Text);
                    }
                    cessnumber = i;
                }
                // The percent boxes are only read, never written, so no index is kept for them.
                if (txtStock[i].Name == "Vat_in_Per")
                {
                    if (!String.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        vatper = ParseBoxDecimal(txtStock[i].Text);
                    }
                }
                if (txtStock[i].Name == "CGST_in_per")
                {
                    if (!String.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        cgst = ParseBoxDecimal(txtStock[i].Text);
                    }
                }
                if (txtStock[i].Name == "SGST_in_per")
                {
                    if (!String.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        sgst = ParseBoxDecimal(txtStock[i].Text);
                    }
                }
                if (txtStock[i].Name == "IGST_in_per")
                {
                    if (!String.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        igst = ParseBoxDecimal(txtStock[i].Text);
                    }
                }
                if (txtStock[i].Name == "Cess_in_per")
                {
                    if (!String.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        cess = ParseBoxDecimal(txtStock[i].Text);
                    }
                }
                if (txtStock[i].Name == "Disc_in_Per")
                {
                    if (!String.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        discper = ParseBoxDecimal(txtStock[i].Text);
                    }
                }
                if (txtStock[i].Name == "DisAmt")
                {
                    if (!String.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        discamt = ParseBoxDecimal(txtStock[i].Text);
                    }
                    discamtnumber = i;
                }
                if (txtStock[i].Name == "SchemePer")
                {
                    if (!String.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        schemeper = ParseBoxDecimal(txtStock[i].Text);
                    }
                }
                if (txtStock[i].Name == "SchemeAmt")
                {
                    if (!String.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        schemeamt = ParseBoxDecimal(txtStock[i].Text);
                    }
                    schemeamtnumber = i;
                }
                if (txtStock[i].Name == "ExpPer")
                {
                    if (!String.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        expper = ParseBoxDecimal(txtStock[i].Text);
                    }
                }
                if (txtStock[i].Name == "ExpAmt")
                {
                    if (!String.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        expamt = ParseBoxDecimal(txtStock[i].Text);
                    }
                    expamtnumber = i;
                }
                // The Total box is only ever written, so its text is not read.
                if (txtStock[i].Name == "Total")
                {
                    totalnumber = i;
                }

            }
            // In the record path, every figure read from the boxes is replaced with the record's
            // values. Only the box indexes from the scan are still used.
            if (stockvalues != null)
            {
                qty = Convert.ToDecimal(stockvalues.Qty);
                // A record rate of null or 0 is ignored. original_rate is cleared first, so a rate
                // left from the boxes or an earlier row is not kept.
                original_rate = "";
                if (!(stockvalues.base_rate == null || stockvalues.base_rate == 0))
                {
                    baserate = Convert.ToDecimal(stockvalues.base_rate);
                    original_rate = baserate.ToString();
                }
                if (!(stockvalues.Credit_Sale_Rate == null || stockvalues.Credit_Sale_Rate == 0))
                {
                    baserate = Convert.ToDecimal(stockvalues.Credit_Sale_Rate);
                    if (original_rate == "")
                    {
                        original_rate = baserate.ToString();
                    }
                }
                VatAmt = Convert.ToDecimal(stockvalues.VATAmt);
                CGSTAmt = Convert.ToDecimal(stockvalues.CGST_in_per);
                SGSTAmt = Convert.ToDecimal(stockvalues.SGST_in_per);
                IGSTAmt = Convert.ToDecimal(stockvalues.IGST_in_per);
                CessAmt = Convert.ToDecimal(stockvalues.Cess_in_per);
                vatper = Convert.ToDecimal(stockvalues.Vat_in_Per);
                cgst = Convert.ToDecimal(stockvalues.CGST_in_per);
                sgst = Convert.ToDecimal(stockvalues.SGST_in_per);
                igst = Convert.ToDecimal(stockvalues.IGST_in_per);
                cess = Convert.ToDecimal(stockvalues.Cess_in_per);
                discper = Convert.ToDecimal(stockvalues.Disc_in_Per);
                discamt = Convert.ToDecimal(stockvalues.DisAmt);
                schemeper = Convert.ToDecimal(stockvalues.SchemePer);
                schemeamt = Convert.ToDecimal(stockvalues.SchemeAmt);
                expper = Convert.ToDecimal(stockvalues.ExpPer);
                expamt = Convert.ToDecimal(stockvalues.ExpAmt);
            }
            // With no rate from any source, original_rate becomes "0" so that Convert.ToDecimal
            // below yields a base amount of 0.
            if (original_rate == "")
            {
                original_rate = "0";
            }
            else
            {
                // In the form path, the chosen rate is written back into the Credit_Sale_Rate box,
                // so a base_rate value replaces whatever that box held. This is skipped when qty
                // is 0. In the record path, the record's Credit_Sale_Rate is set instead.
                if (stockvalues == null)
                {
                    txtStock[rateboxnumber].TextChanged -= new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);
                    if (rateboxnumber != 0 && qty != 0)
                    {
                        txtStock[rateboxnumber].Text = Convert.ToString(original_rate);
                    }
                    txtStock[rateboxnumber].TextChanged += new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);
                }
                else if (rateboxnumber != 0 && qty != 0)
                {
                    stockvalues.Credit_Sale_Rate = Convert.ToDecimal(original_rate);
                }
            }
            // For example, quantity 10 at rate 50 gives 500. The branches below treat this either
            // as the gross inclusive amount or as the starting amount before deductions and
            // charges.
            baseamount = qty * Convert.ToDecimal(original_rate);
            decimal Taxableamount = baseamount;

            // The inclusive reversal runs only for the form. Records always take the forward
            // calculation below.
            if (chkIncludeVat.IsChecked == true && stockvalues == null)
            {
                // The GST percents are backed out of the gross amount. For 1180 with CGST 9 and
                // SGST 9, onepercent becomes 100 × 1180 / 118 = 1000, and each tax amount becomes
                // 90. Intermediate values keep 8 decimals; the amounts keep 2.
                decimal onepercent = Math.Round(Convert.ToDecimal(100 * Taxableamount / (100 + cgst + sgst + igst + cess)), 8);
                decimal CGSTInAmt = Math.Round(Convert.ToDecimal( onepercent * cgst / 100),2);
                decimal SGSTInAmt = Math.Round(Convert.ToDecimal(onepercent * sgst / 100),2);
                decimal IGSTInAmt = Math.Round(Convert.ToDecimal(onepercent * igst / 100),2);
                decimal CessInAmt = Math.Round(Convert.ToDecimal(onepercent * cess / 100),2);
                // With a VAT percent, VAT and the expense percent are removed together. If there
                // is no expense percent, the typed expense amount is taken off first. For 1000
                // with VAT 5, that gives 952.38095238 and a VAT amount of 47.62. Without a VAT
                // percent, the typed VAT amount is simply subtracted.
                if (vatper!= decimal.Zero)
                {
                    decimal newonepercent = Math.Round(Convert.ToDecimal(100 * (expper != decimal.Zero ? onepercent : onepercent - expamt) / (100 + vatper + expper)),8);
                    VatAmt = Math.Round(Convert.ToDecimal(newonepercent * vatper / 100),2);
                    onepercent = newonepercent;
                }
                else
                {
                    onepercent = onepercent - VatAmt;
                }
                if (expper != decimal.Zero)
                {
                    // Expenses share VAT's base, so with a VAT percent that base was already
                    // backed out above; otherwise they are reversed the same way as VAT.
                    decimal newonepercent = vatper != decimal.Zero ? onepercent : Math.Round(Convert.ToDecimal(100 * onepercent / (100 + expper)), 8);
                    expamt = Math.Round(Convert.ToDecimal(newonepercent * expper / 100), 2);
                    onepercent = newonepercent;
                }
                else if (vatper == decimal.Zero)
                {
                    onepercent = onepercent - expamt;
                }
                // Scheme is grossed back up. For 900 at 10%, 900 / 90 = 10 per percent, so the
                // scheme amount is 100 and the amount becomes 1000. A percent of exactly 100 makes
                // the divisor zero, and decimal division then throws DivideByZeroException.
                if (schemeper!= decimal.Zero)
                {
                    decimal newonepercent = Math.Round(Convert.ToDecimal(onepercent / (100 - schemeper)), 8);
                    schemeamt = Math.Round(Convert.ToDecimal(newonepercent * schemeper), 2);
                    onepercent = Convert.ToDecimal(newonepercent * 100);
                }
                else
                {
                    // Without a scheme percent, the typed scheme amount is added back unchanged.
                    onepercent = onepercent + schemeamt;
                }
                // Discount is reversed after scheme, the opposite of the forward order, where
                // discount comes off first. Grossing up works the same way as for scheme.
                if (discper != decimal.Zero)
                {
                    decimal newonepercent = Math.Round(Convert.ToDecimal(onepercent / (100 - discper)), 8);
                    discamt = Math.Round(Convert.ToDecimal(newonepercent * discper), 2);
                    onepercent = Convert.ToDecimal(newonepercent * 100);
                }
                else
                {
                    onepercent = onepercent + discamt;
                }
                // Each output box is detached before it is written, so setting Text does not raise
                // txtStock_TextChanged for these writes. They are re-attached after all the
                // writes.
                if (vatnumber != 0) txtStock[vatnumber].TextChanged -= new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);
                if (expamtnumber != 0) txtStock[expamtnumber].TextChanged -= new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);
                if (cgstnumber != 0) txtStock[cgstnumber].TextChanged -= new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);
                if (sgstnumber != 0) txtStock[sgstnumber].TextChanged -= new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);
                if (igstnumber != 0) txtStock[igstnumber].TextChanged -= new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);
                if (cessnumber != 0) txtStock[cessnumber].TextChanged -= new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);
                if (discamtnumber != 0) txtStock[discamtnumber].TextChanged -= new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);
                if (schemeamtnumber != 0) txtStock[schemeamtnumber].TextChanged -= new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);
                if (discamtnumber != 0)
                {
                    txtStock[discamtnumber].Text = discamt.ToString();
                }
                if (vatnumber != 0)
                {
                    txtStock[vatnumber].Text = VatAmt.ToString();
                }
                if (expamtnumber != 0)
                {
                    txtStock[expamtnumber].Text = expamt.ToString();
                }
                if (cgstnumber != 0)
                {
                    txtStock[cgstnumber].Text = CGSTInAmt.ToString();
                }
                if (sgstnumber != 0)
                {
                    txtStock[sgstnumber].Text = SGSTInAmt.ToString();
                }
                if (igstnumber != 0)
                {
                    txtStock[igstnumber].Text = IGSTInAmt.ToString();
                }
                if (cessnumber != 0)
                {
                    txtStock[cessnumber].Text = CessInAmt.ToString();
                }
                if (schemeamtnumber != 0)
                {
                    txtStock[schemeamtnumber].Text = schemeamt.ToString();
                }
                if (schemeamtnumber != 0) txtStock[schemeamtnumber].TextChanged += new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);
                if (expamtnumber != 0) txtStock[expamtnumber].TextChanged += new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);
                if (vatnumber != 0) txtStock[vatnumber].TextChanged += new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);
                if (cgstnumber != 0) txtStock[cgstnumber].TextChanged += new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);
                if (sgstnumber != 0) txtStock[sgstnumber].TextChanged += new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);
                if (igstnumber != 0) txtStock[igstnumber].TextChanged += new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);
                if (cessnumber != 0) txtStock[cessnumber].TextChanged += new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);
                if (discamtnumber != 0) txtStock[discamtnumber].TextChanged += new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);
                // The recovered pre-discount amount is divided by qty to give the per-unit rate.
                // For 1000 over 10 units, that is 100.00. Skipping the write when qty is 0 avoids
                // a division by zero.
                txtStock[rateboxnumber].TextChanged -= new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);
                if (rateboxnumber != 0 && qty != 0)
                {
                    txtStock[rateboxnumber].Text = Convert.ToString(Math.Round((onepercent / qty), 2));

                }
                txtStock[rateboxnumber].TextChanged += new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);
            }
            else
            {
                // In the forward calculation, discount comes off first and scheme applies to what
                // remains. For 1000 with 10% discount, that leaves 900; 5% scheme then takes 45,
                // leaving 855. A zero percent means the typed or stored amount is subtracted as
                // is.
                if (discper!= decimal.Zero)
                {
                    discamt = Math.Round(Convert.ToDecimal((baseamount * discper) / 100), 2);
                }
                baseamount = Convert.ToDecimal(baseamount - discamt);
                if (schemeper != decimal.Zero)
                {
                    schemeamt = Math.Round(Convert.ToDecimal((baseamount * schemeper) / 100), 2);
                }
                baseamount = Convert.ToDecimal(baseamount - schemeamt);
                // copy holds the post-scheme amount. VAT and the expense percent are both taken
                // from it, so they do not compound on each other.
                decimal copy = baseamount;
                if (vatper!= decimal.Zero)
                {
                    VatAmt = Math.Round(Convert.ToDecimal((copy * vatper) / 100), 2);
                }
                // For a record, the percent-based expense is not used. expamt becomes the line's
                // freight share and VatAmt becomes its Hamali share, replacing the VAT computed
                // just above. Both shares are then added to the base.
                if (stockvalues != null)
                {
                    fright_base = fright_base ?? 0;
                    // The net freight is the sum of "+" particulars minus the sum of "-"
                    // particulars whose name contains "Fright". That net is prorated onto this
                    // line. For example, net 300 over a total quantity of 60, with this line at
                    // 20, gives 100. A total of zero gives a share of 0.
                    decimal? frightsum = perticular_tran_list1.Where(r => r.perticular.Contains("Fright") && r.plusminus == "+").Sum(r => r.amount);
                    frightsum = frightsum ?? 0;
                    decimal? negativefrightsum = perticular_tran_list1.Where(r => r.perticular.Contains("Fright") && r.plusminus == "-").Sum(r => r.amount);
                    negativefrightsum = negativefrightsum ?? 0;
                    decimal? splitrate1 = frightsum - negativefrightsum;
                    decimal? frightshare = Convert.ToDecimal(0);
                    if (fright == 0)
                    {
                        // Here baserate, not original_rate, is the line's weight. It has to use
                        // the same kind of figure that built fright_base.
                        frightshare = (fright_base == 0 ? 0m : splitrate1 / fright_base) * (qty * baserate);
                    }
                    else
                    {
                        frightshare = (fright_base == 0 ? 0m : splitrate1 / fright_base) * qty;
                    }
                    // The prorated share keeps 2 decimals. For the example above, 100 stays
                    // 100.00.
                    expamt = Math.Round(Convert.ToDecimal(frightshare), 2);

                    hamali_base = hamali_base ?? 0;
                    // Loading charges are netted and prorated the same way as freight, against
                    // hamali_base.
                    decimal? hamalisum = perticular_tran_list1.Where(r => r.perticular.Contains("Hamali") && r.plusminus == "+").Sum(r => r.amount);
                    hamalisum = hamalisum ?? 0;
                    decimal? negativehamalisum = perticular_tran_list1.Where(r => r.perticular.Contains("Hamali") && r.plusminus == "-").Sum(r => r.amount);
                    negativehamalisum = negativehamalisum ?? 0;
                    decimal? splitrate = hamalisum - negativehamalisum;
                    decimal? hamalishare = Convert.ToDecimal(0);
                    if (hamali == 0)
                    {
                        hamalishare = (hamali_base == 0 ? 0m : splitrate / hamali_base) * (qty * baserate);
                    }
                    else
                    {
                        hamalishare = (hamali_base == 0 ? 0m : splitrate / hamali_base) * qty;
                    }
                    // The Hamali share is stored in VatAmt, which is what reaches the record's
                    // VATAmt property below.
                    VatAmt = Math.Round(Convert.ToDecimal(hamalishare), 2);
                    baseamount += VatAmt;
                    baseamount += expamt;
                }
                else
                {
                    // In the form path, VAT is added first. The expense is then computed on the
                    // same post-scheme copy and added.
                    baseamount += VatAmt;
                    if (expper!= decimal.Zero)
                    {
                        expamt = Math.Round(Convert.ToDecimal((copy * expper) / 100), 2);
                    }
                    baseamount += expamt;
                }
                // GST is charged on the amount after discount, scheme, VAT or Hamali, and expense
                // or freight. For 855 + 42.75 VAT with CGST 9, the CGST is 80.80.
                CGSTAmt = Math.Round(Convert.ToDecimal((baseamount * cgst) / 100), 2);
                SGSTAmt = Math.Round(Convert.ToDecimal((baseamount * sgst) / 100), 2);
                IGSTAmt = Math.Round(Convert.ToDecimal((baseamount * igst) / 100), 2);
                CessAmt = Math.Round(Convert.ToDecimal((baseamount * cess) / 100), 2);
                // The line total is the taxable amount plus every GST and cess amount.
                baseamount = baseamount + CGSTAmt + SGSTAmt + IGSTAmt + CessAmt;
                // A record receives every computed amount. Its Total is set further below.
                if (stockvalues != null)
                {
                    stockvalues.SchemeAmt = schemeamt;
                    stockvalues.DisAmt = discamt;
                    stockvalues.VATAmt = VatAmt;
                    stockvalues.ExpAmt = expamt;
                    stockvalues.Cess_in_Amt = CessAmt;
                    stockvalues.CGST_in_Amt = CGSTAmt;
                    stockvalues.SGST_in_Amt = SGSTAmt;
                    stockvalues.IGST_in_Amt = IGSTAmt;
                }
                else
                {

                    txtStock[schemeamtnumber].TextChanged -= new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);
                    if (schemeamtnumber != 0)
                    {
                        txtStock[schemeamtnumber].Text = schemeamt.ToString();
                    }
                    txtStock[schemeamtnumber].TextChanged += new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);

                    txtStock[discamtnumber].TextChanged -= new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);
                    if (discamtnumber != 0)
                    {
                        txtStock[discamtnumber].Text = discamt.ToString();
                    }
                    txtStock[discamtnumber].TextChanged += new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);

                    txtStock[vatnumber].TextChanged -= new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);
                    if (vatnumber != 0)
                    {
                        txtStock[vatnumber].Text = VatAmt.ToString();
                    }
                    txtStock[vatnumber].TextChanged += new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);

                    txtStock[expamtnumber].TextChanged -= new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);
                    if (expamtnumber != 0)
                    {
                        txtStock[expamtnumber].Text = expamt.ToString();
                    }
                    txtStock[expamtnumber].TextChanged += new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);

                    txtStock[cgstnumber].TextChanged -= new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);
                    if (cgstnumber != 0)
                    {
                        txtStock[cgstnumber].Text = CGSTAmt.ToString();
                    }
                    txtStock[cgstnumber].TextChanged += new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);

                    txtStock[sgstnumber].TextChanged -= new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);
                    if (sgstnumber != 0)
                    {
                        txtStock[sgstnumber].Text = SGSTAmt.ToString();
                    }
                    txtStock[sgstnumber].TextChanged += new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);

                    txtStock[igstnumber].TextChanged -= new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);
                    if (igstnumber != 0)
                    {
                        txtStock[igstnumber].Text = IGSTAmt.ToString();
                    }
                    txtStock[igstnumber].TextChanged += new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);

                    txtStock[cessnumber].TextChanged -= new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);
                    if (cessnumber != 0)
                    {
                        txtStock[cessnumber].Text = CessAmt.ToString();
                    }
                    txtStock[cessnumber].TextChanged += new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);
                }
            }

            // A record's Total is set only when the form has a Total box at a nonzero index. The
            // scan of the boxes therefore also governs the record path.
            if (stockvalues != null)
            {
                if (totalnumber != 0)
                {
                    stockvalues.Total = Math.Round(baseamount, 2);
                }
            }
            else
            {
                if (totalnumber != 0)
                {
                    // The Total box is detached while it is written, just like the other output
                    // boxes.
                    txtStock[totalnumber].TextChanged -= new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);
                    txtStock[totalnumber].Text = Math.Round(baseamount, 2).ToString();
                    txtStock[totalnumber].TextChanged += new System.Windows.Controls.TextChangedEventHandler(txtStock_TextChanged);
                }
            }
        }

        /// <summary>
        /// This turns box text into a decimal using the current culture's number format. Empty or
        /// unparsable text, such as "abc", gives 0 instead of throwing.
        /// </summary>
        private static decimal ParseBoxDecimal(string text)
        {
            decimal value;
            return decimal.TryParse(text, out value) ? value : 0;
        }
    }
}
