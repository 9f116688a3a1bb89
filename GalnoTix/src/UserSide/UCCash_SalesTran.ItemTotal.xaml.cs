/*
 * Works out the charges and total for one cash-sale line, either from the entry text boxes in
 * txtStock (stockvalues null) or from a dynamic grid row passed in. It first reads the "Hamali"
 * and "Fright" settings from vm.GST_Setting_tbl, which decide whether those charges are shared
 * across vw_cash_sales by value or by quantity. It then collects each figure from the boxes by
 * Name and remembers the index of every box it will later write back. When chkIncludeVat is
 * checked and no row is given, it works backwards from a tax-inclusive amount; otherwise it
 * applies discount, scheme, VAT, expense and GST forwards. Results go to the boxes, with
 * txtStock_TextChanged detached around each write, or onto the row's properties, using the shared
 * fields original_rate and rateboxnumber along the way.
 */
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
        /// With stockvalues null the boxes are both the input and the output. Otherwise the row's
        /// members are read and written by name at runtime, so the row must carry every member used
        /// below or the call fails when it reaches it.
        /// </summary>
        private void populate_item_total(dynamic stockvalues = null)
        {

            // totalqty and totalamt become the denominators for the freight and hamali shares in
            // the row path. A missing setting leaves its rate at 0, the same as a setting of 0.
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
            // A Hamali rate of 0 shares hamali by value, so totalamt is the sum of Qty ×
            // Cash_Sale_Rate over all rows. Any other rate shares it by quantity. E.g. rows 10 @
            // 50 and 5 @ 20 give 600 by value and 15 by quantity.
            if (hamalirate == 0)
                totalamt = vw_cash_sales.Sum(r => r.Qty * r.Cash_Sale_Rate);
            else
                totalamt = vw_cash_sales.Sum(r => r.Qty);

            // Makes the same choice for Fright, so totalqty holds a value sum when freightrate is
            // 0 and a quantity sum otherwise.
            if (freightrate == 0)
            {
                totalqty = vw_cash_sales.Sum(r => r.Qty * r.Cash_Sale_Rate);
            }
            else
            {
                totalqty = vw_cash_sales.Sum(r => r.Qty);
            }

            // Every figure starts at 0. A box that is absent or blank leaves it at 0, and text
            // that decimal.TryParse rejects also yields 0.
            decimal Qty = 0;
            decimal BaseRate = 0;
            decimal CGSTAmt = 0;
            decimal IGSTAmt = 0;
            decimal SGSTAmt = 0;
            decimal CessAmt = 0;
            decimal VATPer = 0;
            decimal CGSTPer = 0;
            decimal VATAmt = 0;
            decimal SGSTPer = 0;
            decimal IGSTPer = 0;
            decimal CessPer = 0;
            // Indexes of the boxes found. 0 doubles as "not found", so the later writes skip index
            // 0 and a box at position 0 is never written to.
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
            decimal ExpPer = 0;
            decimal SchemePer = 0;
            decimal SchemeAmt = 0;
            decimal DisPer = 0;
            decimal expamt = 0;
            // Each Name test is independent, so the loop visits every box and a later box with a
            // matching Name overwrites an earlier value.
            for (int i = 0; i < countTxtStockController; i++)
            {

                if (txtStock[i].Name == "Qty")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out Qty);

                }
                // base_rate fills original_rate whenever it has text. Cash_Sale_Rate below fills
                // it only while it is still empty, so a base_rate read earlier in the loop, or a
                // value already in the field on entry, takes precedence. BaseRate keeps whichever
                // of the two was parsed last.
                if (txtStock[i].Name == "base_rate")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out BaseRate);
                        original_rate = BaseRate.ToString();
                    }
                    baserateboxnumber = i;
                }
                if (txtStock[i].Name == "Cash_Sale_Rate")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out BaseRate);
                        if (original_rate == "")
                            original_rate = BaseRate.ToString();
                    }
                    // rateboxnumber is the box the chosen rate, or the rate recovered from a
                    // tax-inclusive amount, is written back to.
                    rateboxnumber = i;
                }

                if (txtStock[i].Name == "VATAmt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out VATAmt);
                    VatAmtboxnumber = i;
                }

                if (txtStock[i].Name == "CGST_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out CGSTAmt);
                    CGSTboxnumber = i;
                }
                if (txtStock[i].Name == "SGST_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out SGSTAmt);
                    SGSTboxnumber = i;
                }

                if (txtStock[i].Name == "IGST_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out IGSTAmt);
                    IGSTboxnumber = i;
                }
                if (txtStock[i].Name == "Cess_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out CessAmt);
                    CessAmtboxnumber = i;
                }

                if (txtStock[i].Name == "Vat_in_Per")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out VATPer);
                }
                if (txtStock[i].Name == "CGST_in_per")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out CGSTPer);
                }

                if (txtStock[i].Name == "SGST_in_per")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out SGSTPer);
                }

                if (txtStock[i].Name == "IGST_in_per")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out IGSTPer);
                }
                if (txtStock[i].Name == "Cess_in_per")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out CessPer);
                }

                if (txtStock[i].Name == "Disc_in_Per")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out DisPer);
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
                        decimal.TryParse(txtStock[i].Text, out SchemePer);
                }
                if (txtStock[i].Name == "SchemeAmt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out SchemeAmt);
                    Schememtboxnumber = i;
                }
                if (txtStock[i].Name == "ExpPer")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out ExpPer);
                }
                // The ExpAmt box index is kept as hamaliboxnumber, and that box receives expamt in
                // every write-back.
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

            // Row values replace anything the boxes supplied. Only the rate and the Total index
            // from the box loop still matter.
            if (stockvalues != null)
            {
                Qty = Convert.ToDecimal(stockvalues.Qty);
                // A null or zero rate on the row is ignored. original_rate is cleared first, so a
                // rate left from the boxes or an earlier row is not kept.
                original_rate = "";
                if (stockvalues.base_rate != null && stockvalues.base_rate != 0)
                {
                    BaseRate = Convert.ToDecimal(stockvalues.base_rate);
                    original_rate = BaseRate.ToString();
                }
                if (stockvalues.Cash_Sale_Rate != null && stockvalues.Cash_Sale_Rate != 0)
                {
                    BaseRate = Convert.ToDecimal(stockvalues.Cash_Sale_Rate);
                    if (original_rate == "")
                        original_rate = BaseRate.ToString();
                }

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
                expamt = Convert.ToDecimal(stockvalues.ExpAmt);
            }
            // With no rate found, original_rate becomes "0" and the line total starts at 0.
            // Otherwise the chosen rate is written back, to the rate box or to the row.
            if (original_rate == "")
            {
                original_rate = "0";
            }
            else
            {
                if (stockvalues == null)
                {
                    // The handler is detached so that setting Text does not raise
                    // txtStock_TextChanged, and it is reattached straight after.
                    txtStock[rateboxnumber].TextChanged -= txtStock_TextChanged;
                    if (rateboxnumber != 0 && Qty != 0)
                        txtStock[rateboxnumber].Text = Convert.ToString(original_rate);
                    txtStock[rateboxnumber].TextChanged += txtStock_TextChanged;
                }

                else if (rateboxnumber != 0 && Qty != 0)
                {
                    // This gives a row that carried only base_rate a Cash_Sale_Rate equal to it.
                    stockvalues.Cash_Sale_Rate = Convert.ToDecimal(original_rate);
                }
            }

            // The gross line amount, e.g. 10 × 118 = 1180. In the inclusive path this is the
            // tax-inclusive figure to unwind.
            decimal totrate = Qty * Convert.ToDecimal(original_rate);
            decimal totl = totrate;

            // Rows always take the forward path below. The inclusive path only ever runs on the
            // boxes.
            if (chkIncludeVat.IsChecked == true && stockvalues == null)
            {
                // Strips the GST and cess percentages from a tax-inclusive amount. E.g. 1180 with
                // CGST 9 and SGST 9 gives 100 × 1180 / 118 = 1000, and gstcalculateCGSTAmt = 90.
                // Eight places are kept so later steps do not drift before the final two-place
                // rounding.
                decimal includeVatbyrate = Math.Round(((100 * totl) / (100 + CGSTPer + SGSTPer + IGSTPer + CessPer)), 8);
                // GST and cess amounts come from the net figure after those taxes are removed,
                // before VAT, expense, scheme or discount are unwound.
                decimal gstcalculateCGSTAmt = Math.Round(((includeVatbyrate * CGSTPer) / 100), 2);
                decimal gstcalculateSGSTAmt = Math.Round(((includeVatbyrate * SGSTPer) / 100), 2);
                decimal gstcalculateIGSTAmt = Math.Round(((includeVatbyrate * IGSTPer) / 100), 2);
                decimal gstcalculateCessAmt = Math.Round(((includeVatbyrate * CessPer) / 100), 2);
                // A typed VAT or expense amount (no percentage) is subtracted as a fixed figure
                // first. VAT and expense percentages are both taken on the same net figure, so
                // they are removed together in one step.
                if (VATPer == 0)
                    includeVatbyrate -= VATAmt;
                if (ExpPer == 0)
                    includeVatbyrate -= expamt;
                if (VATPer != 0 || ExpPer != 0)
                {
                    // E.g. 1000 with VATPer 2 and ExpPer 3 gives mn = 100000 / 105 = 952.38095238,
                    // VAT 19.05 and expense 28.57.
                    decimal mn = Math.Round(((100 * includeVatbyrate) / (100 + VATPer + ExpPer)), 8);
                    if (VATPer != 0)
                        VATAmt = Math.Round(((mn * VATPer) / 100), 2);
                    if (ExpPer != 0)
                        expamt = Math.Round(((mn * ExpPer) / 100), 2);
                    includeVatbyrate = mn;
                }

                if (SchemePer != 0)
                {
                    // A scheme leaves (100 − SchemePer)% of the pre-scheme amount, so rh is one
                    // percent of it. E.g. 950 with SchemePer 5 gives rh 10, SchemeAmt 50 and 1000
                    // restored. A SchemePer of 100 divides by zero.
                    decimal rh = Math.Round((includeVatbyrate / (100 - SchemePer)), 8);
                    SchemeAmt = Math.Round(rh * SchemePer, 2);
                    // Uses the unrounded rh, so the restored amount may differ from the rounded
                    // SchemeAmt plus the input by a fraction.
                    includeVatbyrate = rh * 100;
                }
                else
                {
                    // A scheme given only as an amount is added back as a fixed figure. Scheme is
                    // undone before discount, the reverse of the forward path, which deducts
                    // discount first.
                    includeVatbyrate = includeVatbyrate + SchemeAmt;
                }
                if (DisPer != 0)
                {
                    // Same unwinding as the scheme. E.g. 900 with DisPer 10 gives rh 10, DisAmt
                    // 100, and 1000 restored. A DisPer of 100 divides by zero.
                    decimal rh = Math.Round((includeVatbyrate / (100 - DisPer)), 8);
                    DisAmt = Math.Round(rh * DisPer, 2);
                    includeVatbyrate = rh * 100;
                }
                else
                {
                    includeVatbyrate = includeVatbyrate + DisAmt;
                }

                // All the target boxes lose the handler before any write, so none of the eight
                // writes below raises txtStock_TextChanged. They all get it back once the writes
                // are done.
                if (VatAmtboxnumber != 0) txtStock[VatAmtboxnumber].TextChanged -= txtStock_TextChanged;
                if (Schememtboxnumber != 0) txtStock[Schememtboxnumber].TextChanged -= txtStock_TextChanged;
                if (CGSTboxnumber != 0) txtStock[CGSTboxnumber].TextChanged -= txtStock_TextChanged;
                if (SGSTboxnumber != 0) txtStock[SGSTboxnumber].TextChanged -= txtStock_TextChanged;
                if (IGSTboxnumber != 0) txtStock[IGSTboxnumber].TextChanged -= txtStock_TextChanged;
                if (CessAmtboxnumber != 0) txtStock[CessAmtboxnumber].TextChanged -= txtStock_TextChanged;
                if (DiscAmtboxnumber != 0) txtStock[DiscAmtboxnumber].TextChanged -= txtStock_TextChanged;
                if (hamaliboxnumber != 0) txtStock[hamaliboxnumber].TextChanged -= txtStock_TextChanged;

                // The GST and cess boxes show the amounts worked out on the net figure, not the
                // CGSTAmt-style values read from the boxes.
                if (DiscAmtboxnumber != 0)
                    txtStock[DiscAmtboxnumber].Text = DisAmt.ToString();
                if (VatAmtboxnumber != 0)
                    txtStock[VatAmtboxnumber].Text = VATAmt.ToString();
                if (Schememtboxnumber != 0)
                    txtStock[Schememtboxnumber].Text = SchemeAmt.ToString();
                if (hamaliboxnumber != 0)
                    txtStock[hamaliboxnumber].Text = expamt.ToString();
                if (CGSTboxnumber != 0)
                    txtStock[CGSTboxnumber].Text = gstcalculateCGSTAmt.ToString();
                if (SGSTboxnumber != 0)
                    txtStock[SGSTboxnumber].Text = gstcalculateSGSTAmt.ToString();
                if (IGSTboxnumber != 0)
                    txtStock[IGSTboxnumber].Text = gstcalculateIGSTAmt.ToString();
                if (CessAmtboxnumber != 0)
                    txtStock[CessAmtboxnumber].Text = gstcalculateCessAmt.ToString();
                if (hamaliboxnumber != 0) txtStock[hamaliboxnumber].TextChanged += txtStock_TextChanged;
                if (VatAmtboxnumber != 0) txtStock[VatAmtboxnumber].TextChanged += txtStock_TextChanged;
                if (DiscAmtboxnumber != 0) txtStock[DiscAmtboxnumber].TextChanged += txtStock_TextChanged;
                if (CGSTboxnumber != 0) txtStock[CGSTboxnumber].TextChanged += txtStock_TextChanged;
                if (SGSTboxnumber != 0) txtStock[SGSTboxnumber].TextChanged += txtStock_TextChanged;
                if (IGSTboxnumber != 0) txtStock[IGSTboxnumber].TextChanged += txtStock_TextChanged;
                if (CessAmtboxnumber != 0) txtStock[CessAmtboxnumber].TextChanged += txtStock_TextChanged;
                if (Schememtboxnumber != 0) txtStock[Schememtboxnumber].TextChanged += txtStock_TextChanged;

                // The recovered pre-discount total divided by quantity becomes the rate shown.
                // E.g. 1000 / 10 = 100.00. With Qty zero the box is left alone, which avoids a
                // division by zero.
                txtStock[rateboxnumber].TextChanged -= txtStock_TextChanged;
                if (rateboxnumber != 0 && Qty != 0)
                    txtStock[rateboxnumber].Text = Convert.ToString(Math.Round(includeVatbyrate / Qty, 2));
                txtStock[rateboxnumber].TextChanged += txtStock_TextChanged;
            }
            else
            {
                // Forward path, used for rows and for boxes when tax is not included.
                if (DisPer != 0)
                {
                    // E.g. 1000 at 10% gives DisAmt 100, and the scheme at 5% then gives 45 on 900.
                    // Without a percentage, the existing DisAmt and SchemeAmt are deducted as fixed
                    // amounts.
                    DisAmt = Math.Round(((totrate * DisPer) / 100), 2);
                }
                totrate -= DisAmt;
                if (SchemePer != 0)
                {
                    SchemeAmt = Math.Round(((totrate * SchemePer) / 100), 2);
                }

                totrate -= SchemeAmt;
                // fnlrte is the net after discount and scheme. VAT and expense percentages are
                // both taken on it, so neither includes the other.
                decimal fnlrte = totrate;
                if (VATPer != 0)
                {
                    VATAmt = Math.Round(((fnlrte * VATPer) / 100), 2);
                }
                // For a row, the VAT and expense amounts are replaced by the row's share of the
                // hamali and freight charges listed in perticular_tran_list1.
                if (stockvalues != null)
                {
                    totalqty = totalqty ?? 0;
                    // Net freight is the sum of "+" entries minus the sum of "-" entries whose
                    // perticular contains "Fright". An empty set sums to 0.
                    decimal? freightplus = perticular_tran_list1.Where(r => r.perticular.Contains("Fright") && r.plusminus == "+").Sum(r => r.amount) ?? 0;
                    decimal? freightminus = perticular_tran_list1.Where(r => r.perticular.Contains("Fright") && r.plusminus == "-").Sum(r => r.amount) ?? 0;
                    decimal? freight = freightplus - freightminus;
                    decimal? freightshare = 0;
                    // A zero denominator gives a zero share instead of dividing by zero. By value,
                    // freight 60 over 600 for a row of 10 × 50 gives 60 / 600 × 500 = 50. By
                    // quantity, 60 over 15 for Qty 10 gives 40. BaseRate here is the rate taken
                    // last from the row.
                    if (totalqty == 0)
                        freightshare = 0;
                    else if (freightrate == 0)
                        freightshare = freight / totalqty * (Qty * BaseRate);
                    else
                        freightshare = freight / totalqty * Qty;
                    expamt = Math.Round(Convert.ToDecimal(freightshare), 2);

                    totalamt = totalamt ?? 0;
                    decimal? hamaliplus = perticular_tran_list1.Where(r => r.perticular.Contains("Hamali") && r.plusminus == "+").Sum(r => r.amount) ?? 0;
                    decimal? hamaliminus = perticular_tran_list1.Where(r => r.perticular.Contains("Hamali") && r.plusminus == "-").Sum(r => r.amount) ?? 0;
                    decimal? hamali = hamaliplus - hamaliminus;
                    decimal? hamalishare = 0;
                    // The hamali share is split the same way, using totalamt as the denominator.
                    if (totalamt == 0)
                        hamalishare = 0;
                    else if (hamalirate == 0)
                        hamalishare = hamali / totalamt * (Qty * BaseRate);
                    else
                        hamalishare = hamali / totalamt * Qty;
                    // The hamali share goes into VATAmt, so it is both added to the total and saved
                    // as VATAmt.
                    VATAmt = Math.Round(Convert.ToDecimal(hamalishare), 2);
                    totrate += VATAmt;
                    totrate += expamt;
                }
                else
                {
                    // Expense by percentage is taken on fnlrte, so it never includes VAT. Without
                    // ExpPer, the existing expamt is added unchanged.
                    totrate += VATAmt;
                    if (ExpPer != 0)
                    {
                        expamt = Math.Round(((fnlrte * ExpPer) / 100), 2);
                    }
                    totrate += expamt;
                }


                // GST and cess are charged on the amount after VAT and expense (or the hamali and
                // freight shares) are added. E.g. 1000 at CGST 9 gives 90. Each is rounded on its
                // own before being added.
                CGSTAmt = Math.Round(totrate * CGSTPer / 100, 2);
                SGSTAmt = Math.Round(totrate * SGSTPer / 100, 2);
                IGSTAmt = Math.Round(totrate * IGSTPer / 100, 2);
                CessAmt = Math.Round(totrate * CessPer / 100, 2);
                totrate = totrate + CGSTAmt + SGSTAmt + IGSTAmt + CessAmt;
                if (stockvalues != null)
                {
                    // The row gets every derived amount, including the hamali share as VATAmt and
                    // the freight share as ExpAmt.
                    stockvalues.SchemeAmt = SchemeAmt;
                    stockvalues.DisAmt = DisAmt;
                    stockvalues.VATAmt = VATAmt;
                    stockvalues.ExpAmt = expamt;
                    stockvalues.Cess_in_Amt = CessAmt;
                    stockvalues.CGST_in_Amt = CGSTAmt;
                    stockvalues.SGST_in_Amt = SGSTAmt;
                    stockvalues.IGST_in_Amt = IGSTAmt;
                }
                else
                {
                    // Detach and reattach run even when the index is 0. That leaves box 0's
                    // handler as it was, and only the Text write is skipped.
                    txtStock[Schememtboxnumber].TextChanged -= txtStock_TextChanged;
                    if (Schememtboxnumber != 0)
                        txtStock[Schememtboxnumber].Text = SchemeAmt.ToString();
                    txtStock[Schememtboxnumber].TextChanged += txtStock_TextChanged;

                    txtStock[DiscAmtboxnumber].TextChanged -= txtStock_TextChanged;
                    if (DiscAmtboxnumber != 0)
                        txtStock[DiscAmtboxnumber].Text = DisAmt.ToString();
                    txtStock[DiscAmtboxnumber].TextChanged += txtStock_TextChanged;

                    txtStock[VatAmtboxnumber].TextChanged -= txtStock_TextChanged;
                    if (VatAmtboxnumber != 0)
                        txtStock[VatAmtboxnumber].Text = VATAmt.ToString();
                    txtStock[VatAmtboxnumber].TextChanged += txtStock_TextChanged;

                    txtStock[hamaliboxnumber].TextChanged -= txtStock_TextChanged;
                    if (hamaliboxnumber != 0)
                        txtStock[hamaliboxnumber].Text = expamt.ToString();
                    txtStock[hamaliboxnumber].TextChanged += txtStock_TextChanged;

                    txtStock[CGSTboxnumber].TextChanged -= txtStock_TextChanged;
                    if (CGSTboxnumber != 0)
                        txtStock[CGSTboxnumber].Text = CGSTAmt.ToString();
                    txtStock[CGSTboxnumber].TextChanged += txtStock_TextChanged;

                    txtStock[SGSTboxnumber].TextChanged -= txtStock_TextChanged;
                    if (SGSTboxnumber != 0)
                        txtStock[SGSTboxnumber].Text = SGSTAmt.ToString();
                    txtStock[SGSTboxnumber].TextChanged += txtStock_TextChanged;

                    txtStock[IGSTboxnumber].TextChanged -= txtStock_TextChanged;
                    if (IGSTboxnumber != 0)
                        txtStock[IGSTboxnumber].Text = IGSTAmt.ToString();
                    txtStock[IGSTboxnumber].TextChanged += txtStock_TextChanged;

                    txtStock[CessAmtboxnumber].TextChanged -= txtStock_TextChanged;
                    if (CessAmtboxnumber != 0)
                        txtStock[CessAmtboxnumber].Text = CessAmt.ToString();
                    txtStock[CessAmtboxnumber].TextChanged += txtStock_TextChanged;
                }
            }
            // The total is rounded to two places. A row gets Total only when the box loop found a
            // Total box, because the same index check guards both branches.
            if (stockvalues == null)
            {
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
