/*
 * Recalculates one purchase line's discount, scheme, VAT, expense, GST parts, cess and total,
 * either from the txtStock entry boxes or, when a stockvalues object is passed, from and back into
 * that object. A single pass over txtStock both parses values and records where each amount box
 * sits. Results are then written into those boxes with txtStock_TextChanged detached, so the
 * writes do not raise it. With the include-tax box checked in box mode, the entered amount is
 * treated as gross and taxes are peeled off to derive the pre-tax rate; otherwise taxes build up
 * from the rate. In object mode, freight and hamali particulars are spread over the line in
 * proportion to totals taken across vw_PR.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GalnoTix.model;
using System.Linq;
namespace GalnoTix.UserSide {
    public partial class UCPRTran : UserControl {
        /// <summary>
        /// Pass null to work on the on-screen boxes, or an object with Qty, base_rate, Pur_Rate and
        /// the percent and amount members read below to work on it instead; its members are bound
        /// at run time, so a missing one throws. The txtStock loop runs in both modes, so box
        /// indices are always refreshed from the screen.
        /// </summary>
        private void populate_item_total(dynamic stockvalues = null) {
            decimal? hamali_base = 0;
            decimal? fright_base = 0;
            long? isHamali = 0;
            // A setting value of 0, or no "Hamali" row at all, spreads hamali by line value (Qty x
            // Pur_Rate); any other value spreads it by quantity.
            var hamal = vm.GST_Setting_tbl.FirstOrDefault(r => r.name == "Hamali");
            if (hamal != null) {
                isHamali = hamal.value;
            }
            long? isFright = 0;
            // Freight follows the same rule using the "Fright" setting row.
            GST_Setting_tbl fright = vm.GST_Setting_tbl.FirstOrDefault(r => r.name == "Fright");
            if (fright != null) {
                isFright = fright.value;
            }
            // These totals are the denominators used when spreading charges, so they must cover
            // every row in vw_PR, not just this line. For example, two rows of 10 x 50 and 20 x 25
            // give 1000 by value or 30 by quantity.
            if (isHamali == 0) {
                hamali_base = vw_PR.Sum(r => r.Qty * r.Pur_Rate);
            } else {
                hamali_base = vw_PR.Sum(r => r.Qty);
            }
            if (isFright == 0) {
                fright_base = vw_PR.Sum(r => r.Qty * r.Pur_Rate);
            } else {
                fright_base = vw_PR.Sum(r => r.Qty);
            }
            // Every amount and percent stays 0 when its box is missing or blank, and TryParse also
            // leaves 0 when the text does not parse.
            decimal Qty = 0, base_rate = 0, VATamt = 0, CGST_in_Amt = 0, SGST_in_Amt = 0, IGST_in_Amt = 0, cessamt = 0;
            decimal VatPer = 0, CGST_in_per = 0, SGST_in_per = 0, IGST_in_per = 0, cess_per = 0, Disc_in_Per = 0, DisAmt = 0, SchePer = 0, SchemeAmt = 0, ExpPer = 0, ExpAmt = 0;
            // These hold the txtStock index of each amount box, and Total is an index too, not an
            // amount. 0 doubles as "not found", so every write below is guarded by a != 0 check
            // and a box at index 0 is never written.
            int VatAmtnumber = 0, cgstboxnumber = 0, SgstAmtnumber = 0, IgstAmtnumber = 0, CessAmtnumber = 0, DiscAmtnumber = 0, SchemeAmtnumber = 0, ExpAmtnumber = 0, Total = 0;
            // Fields are matched by control Name, so their order in txtStock does not matter; if
            // two boxes share a name, the later one wins.
            for (int i = 0; i < countTxtStockController; i++) {
                if (txtStock[i].Name == "Qty" && !string.IsNullOrWhiteSpace(txtStock[i].Text)) {
                    decimal.TryParse(txtStock[i].Text, out Qty);
                }
                // A filled base_rate box sets original_rate, and it wins over Pur_Rate in either
                // order, because Pur_Rate only fills original_rate while it is still empty. The
                // local base_rate ends up holding whichever of the two boxes comes later.
                if (txtStock[i].Name == "base_rate") {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text)) {
                        decimal.TryParse(txtStock[i].Text, out base_rate);
                        original_rate = base_rate.ToString();
                    }
                    baserateboxnumber = i;
                }
                if (txtStock[i].Name == "Pur_Rate") {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text)) {
                        decimal.TryParse(txtStock[i].Text, out base_rate);
                        if(original_rate=="") {
                            original_rate = base_rate.ToString();
                        }
                    }
                    // rateboxnumber records the box that later receives the derived or restored
                    // rate.
                    rateboxnumber = i;
                }
                if (txtStock[i].Name == "VATAmt") {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text)) {
                        decimal.TryParse(txtStock[i].Text, out VATamt);
                    }
                    VatAmtnumber = i;
                }
                if (txtStock[i].Name == "CGST_in_Amt") {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text)) {
                        decimal.TryParse(txtStock[i].Text, out CGST_in_Amt);
                    }
                    cgstboxnumber = i;
                }
                if (txtStock[i].Name == "SGST_in_Amt") {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text)) {
                        decimal.TryParse(txtStock[i].Text, out SGST_in_Amt);
                    }
                    SgstAmtnumber = i;
                }
                if (txtStock[i].Name == "IGST_in_Amt") {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text)) {
                        decimal.TryParse(txtStock[i].Text, out IGST_in_Amt);
                    }
                    IgstAmtnumber = i;
                }
                if (txtStock[i].Name == "Cess_in_Amt") {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text)) {
                        decimal.TryParse(txtStock[i].Text, out cessamt);
                    }
                    CessAmtnumber = i;
                }
                if (txtStock[i].Name == "Vat_in_Per" && !string.IsNullOrWhiteSpace(txtStock[i].Text)) {
                    decimal.TryParse(txtStock[i].Text, out VatPer);
                }
                if (txtStock[i].Name == "CGST_in_per" && !string.IsNullOrWhiteSpace(txtStock[i].Text)) {
                    decimal.TryParse(txtStock[i].Text, out CGST_in_per);
                }
                if (txtStock[i].Name == "SGST_in_per" && !string.IsNullOrWhiteSpace(txtStock[i].Text)) {
                    decimal.TryParse(txtStock[i].Text, out SGST_in_per);
                }
                if (txtStock[i].Name == "IGST_in_per" && !string.IsNullOrWhiteSpace(txtStock[i].Text)) {
                    decimal.TryParse(txtStock[i].Text, out IGST_in_per);
                }
                if (txtStock[i].Name == "Cess_in_per" && !string.IsNullOrWhiteSpace(txtStock[i].Text)) {
                    decimal.TryParse(txtStock[i].Text, out cess_per);
                }
                if (txtStock[i].Name == "Disc_in_Per" && !string.IsNullOrWhiteSpace(txtStock[i].Text)) {
                    decimal.TryParse(txtStock[i].Text, out Disc_in_Per);
                }
                if (txtStock[i].Name == "DisAmt") {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text)) {
                        decimal.TryParse(txtStock[i].Text, out DisAmt);
                    }
                    DiscAmtnumber = i;
                }
                if (txtStock[i].Name == "SchemePer" && !string.IsNullOrWhiteSpace(txtStock[i].Text)) {
                    decimal.TryParse(txtStock[i].Text, out SchePer);
                }
                if (txtStock[i].Name == "SchemeAmt") {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text)) {
                        decimal.TryParse(txtStock[i].Text, out SchemeAmt);
                    }
                    SchemeAmtnumber = i;
                }
                if (txtStock[i].Name == "ExpPer" && !string.IsNullOrWhiteSpace(txtStock[i].Text)) {
                    decimal.TryParse(txtStock[i].Text, out ExpPer);
                }
                if (txtStock[i].Name == "ExpAmt") {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text)) {
                        decimal.TryParse(txtStock[i].Text, out ExpAmt);
                    }
                    ExpAmtnumber = i;
                }
                if (txtStock[i].Name == "Total") {
                    Total = i;
                }
            }
            //for avg price 
            if (stockvalues != null) {
                // Object mode replaces the parsed box values with the object's own; only the box
                // indices from the loop are kept.
                Qty = Convert.ToDecimal(stockvalues.Qty);
                // Rates are taken only when non-null and non-zero, so a zero rate in the object
                // leaves the value found in the boxes.
                if (!(stockvalues.base_rate == null || stockvalues.base_rate == 0)) {
                    base_rate = Convert.ToDecimal(stockvalues.base_rate);
                    original_rate = base_rate.ToString();
                }
                // Pur_Rate overrides base_rate for the freight and hamali shares, but
                // original_rate keeps base_rate when the object has one. For example, base_rate 60
                // with Pur_Rate 50 gives base_rate 50 and original_rate "60".
                if (!(stockvalues.Pur_Rate == null || stockvalues.Pur_Rate == 0)) {
                    base_rate = Convert.ToDecimal(stockvalues.Pur_Rate);
                    if (stockvalues.base_rate == null || stockvalues.base_rate == 0) {
                        original_rate = base_rate.ToString();
                    }
                }
                VATamt = Convert.ToDecimal(stockvalues.VATAmt);
                CGST_in_Amt = Convert.ToDecimal(stockvalues.CGST_in_per);
                SGST_in_Amt = Convert.ToDecimal(stockvalues.SGST_in_per);
                IGST_in_Amt = Convert.ToDecimal(stockvalues.IGST_in_per);
                cessamt = Convert.ToDecimal(stockvalues.Cess_in_per);
                VatPer = Convert.ToDecimal(stockvalues.Vat_in_Per);
                CGST_in_per = Convert.ToDecimal(stockvalues.CGST_in_per);
                SGST_in_per = Convert.ToDecimal(stockvalues.SGST_in_per);
                IGST_in_per = Convert.ToDecimal(stockvalues.IGST_in_per);
                cess_per = Convert.ToDecimal(stockvalues.Cess_in_per);
                Disc_in_Per = Convert.ToDecimal(stockvalues.Disc_in_Per);
                DisAmt = Convert.ToDecimal(stockvalues.DisAmt);
                SchePer = Convert.ToDecimal(stockvalues.SchemePer);
                SchemeAmt = Convert.ToDecimal(stockvalues.SchemeAmt);
                ExpPer = Convert.ToDecimal(stockvalues.ExpPer);
                ExpAmt = Convert.ToDecimal(stockvalues.ExpAmt);
            }

            //for avg price 
            if (original_rate == "") {
                original_rate = "0";
            } else {
                if (stockvalues == null) {
                    // The rate box is detached while it is rewritten so that setting Text does not
                    // raise txtStock_TextChanged, then reattached.
                    txtStock[rateboxnumber].TextChanged -= txtStock_TextChanged;
                    // Writes original_rate back so a rate taken from base_rate shows in the rate
                    // box. This is skipped for quantity 0 or when no rate box was found.
                    if (rateboxnumber != 0 && Qty != 0) {
                        txtStock[rateboxnumber].Text = Convert.ToString(original_rate);
                    }
                    txtStock[rateboxnumber].TextChanged += txtStock_TextChanged;
                } else {
                    if (rateboxnumber != 0 && Qty != 0) {
                        // In object mode the same rate goes into the object's Pur_Rate instead.
                        stockvalues.Pur_Rate = Convert.ToDecimal(original_rate);
                    }
                }
            }
            // Example: Qty 10 at rate 118 gives base_total 1180.
            decimal base_total = Qty * Convert.ToDecimal(original_rate);
            //for gst exclusive or inclusive check
            if (chkIncludeVat.IsChecked == true && stockvalues == null) {
                // Backs GST and cess out of the gross amount. For example, 1180 with CGST 9 and
                // SGST 9 gives 100 x 1180 / 118 = 1000, then 90 each. res is kept to 8 places so
                // that later steps do not compound rounding, while tax amounts go to 2 places;
                // Math.Round rounds halves to even by default.
                decimal res = Math.Round((100 * base_total) / (100 + CGST_in_per + SGST_in_per + IGST_in_per + cess_per), 8);
                decimal CGST_TAX = Math.Round((res * CGST_in_per) / 100, 2);
                decimal SGST_TAX = Math.Round((res * SGST_in_per) / 100, 2);
                decimal IGST_TAX = Math.Round((res * IGST_in_per) / 100, 2);
                decimal cess_TAX = Math.Round((res * cess_per) / 100, 2);
                //vat remove step :2
                // VAT and expense share one base going forward, so a VAT percent comes out
                // together with the expense percent, or after a fixed expense amount.
                if (VatPer != 0) {
                    // With res 1000, VatPer 5 and no expense, 100 x 1000 / 105 = 952.38095238 and
                    // VATamt is 47.62. Adding ExpPer 2 makes the divisor 107, giving 934.57943925
                    // as the shared base.
                    decimal beforeVatTax = Math.Round((100 * (ExpPer != 0 ? res : res - ExpAmt)) / (100 + VatPer + ExpPer), 8);
                    VATamt = Math.Round((beforeVatTax * VatPer) / 100, 2);
                    res = beforeVatTax;
                } else {
                    // With no VAT percent, the fixed amount from the VAT box is subtracted
                    // instead.
                    res = res - VATamt;
                }
                //expense remove step :3
                if (ExpPer != 0) {
                    // When VatPer is set, res is already net of the expense percent from step 2
                    // and is reused as is. In the 107 example, ExpAmt is 2% of 934.57943925, which
                    // is 18.69.
                    decimal beforeExpTax = VatPer != 0 ? res : Math.Round((100 * res) / (100 + ExpPer), 8);
                    ExpAmt = Math.Round((beforeExpTax * ExpPer) / 100, 2);
                    res = beforeExpTax;
                } else if (VatPer == 0) {
                    res = res - ExpAmt;
                }
                //scheme discount remove step :4
                if (SchePer != 0) {
                    // Grosses res back up to the amount before the scheme: res / (100 - SchePer) x
                    // 100. For example, 900 with SchePer 10 gives 10 per point, SchemeAmt 100 and
                    // res 1000. SchePer must stay below 100; at 100 the divisor is zero and
                    // decimal division throws.
                    decimal beforeScemeTax = Math.Round((res) / (100 - SchePer), 8);
                    SchemeAmt = Math.Round((beforeScemeTax * SchePer), 2);
                    res = (beforeScemeTax) * 100;
                } else {
                    // A fixed scheme amount is simply added back.
                    res += SchemeAmt;
                }
                //discount remove step :5
                if (Disc_in_Per != 0) {
                    // The trade discount is unwound the same way, after the scheme, which reverses
                    // the order in which the exclusive branch below takes them off.
                    decimal beforeDisc = Math.Round((res) / (100 - Disc_in_Per), 8);
                    DisAmt = Math.Round((beforeDisc * Disc_in_Per), 2);
                    res = (beforeDisc) * 100;
                } else {
                    res = res + DisAmt;
                }

                // All derived amount boxes are detached before any of them is written, so none of
                // these writes raises txtStock_TextChanged.
                txtStock[VatAmtnumber].TextChanged -= txtStock_TextChanged;
                txtStock[ExpAmtnumber].TextChanged -= txtStock_TextChanged;
                txtStock[cgstboxnumber].TextChanged -= txtStock_TextChanged;
                txtStock[SgstAmtnumber].TextChanged -= txtStock_TextChanged;
                txtStock[IgstAmtnumber].TextChanged -= txtStock_TextChanged;
                txtStock[CessAmtnumber].TextChanged -= txtStock_TextChanged;
                txtStock[DiscAmtnumber].TextChanged -= txtStock_TextChanged;
                txtStock[SchemeAmtnumber].TextChanged -= txtStock_TextChanged;
                if (DiscAmtnumber != 0) {
                    txtStock[DiscAmtnumber].Text = DisAmt.ToString();
                }
                if (VatAmtnumber != 0) {
                    txtStock[VatAmtnumber].Text = VATamt.ToString();
                }
                if (ExpAmtnumber != 0) {
                    txtStock[ExpAmtnumber].Text = ExpAmt.ToString();
                }
                if (cgstboxnumber != 0) {
                    txtStock[cgstboxnumber].Text = CGST_TAX.ToString();
                }
                if (SgstAmtnumber != 0) {
                    txtStock[SgstAmtnumber].Text = SGST_TAX.ToString();
                }
                if (IgstAmtnumber != 0) {
                    txtStock[IgstAmtnumber].Text = IGST_TAX.ToString();
                }
                if (CessAmtnumber != 0) {
                    txtStock[CessAmtnumber].Text = cess_TAX.ToString();
                }
                if (SchemeAmtnumber != 0) {
                    txtStock[SchemeAmtnumber].Text = SchemeAmt.ToString();
                }
                // Removing each handler before adding it keeps a box from being subscribed twice,
                // since removing a handler that is not attached does nothing.
                txtStock[SchemeAmtnumber].TextChanged -= txtStock_TextChanged;
                txtStock[SchemeAmtnumber].TextChanged += txtStock_TextChanged;
                txtStock[ExpAmtnumber].TextChanged -= txtStock_TextChanged;
                txtStock[ExpAmtnumber].TextChanged += txtStock_TextChanged;
                txtStock[VatAmtnumber].TextChanged -= txtStock_TextChanged;
                txtStock[VatAmtnumber].TextChanged += txtStock_TextChanged;
                txtStock[cgstboxnumber].TextChanged -= txtStock_TextChanged;
                txtStock[cgstboxnumber].TextChanged += txtStock_TextChanged;
                txtStock[SgstAmtnumber].TextChanged -= txtStock_TextChanged;
                txtStock[SgstAmtnumber].TextChanged += txtStock_TextChanged;
                txtStock[IgstAmtnumber].TextChanged -= txtStock_TextChanged;
                txtStock[IgstAmtnumber].TextChanged += txtStock_TextChanged;
                txtStock[CessAmtnumber].TextChanged -= txtStock_TextChanged;
                txtStock[CessAmtnumber].TextChanged += txtStock_TextChanged;
                txtStock[DiscAmtnumber].TextChanged -= txtStock_TextChanged;
                txtStock[DiscAmtnumber].TextChanged += txtStock_TextChanged;
                txtStock[rateboxnumber].TextChanged -= txtStock_TextChanged;
                if (rateboxnumber != 0 && Qty != 0) {

                    // The rate box gets the pre-discount, pre-tax amount per unit, rounded to 2
                    // places; for example, res 1000 over Qty 10 gives 100.
                    txtStock[rateboxnumber].Text = Convert.ToString(Math.Round(res / Qty, 2));
                }
                txtStock[rateboxnumber].TextChanged += txtStock_TextChanged;
            } else {
                // This is the exclusive path, and it is taken on every object-mode call. Discount
                // and then scheme come off the total, each percent applied to what the previous
                // step left, and a zero percent keeps the fixed amount already read. For example,
                // 1000 with Disc 10 and Scheme 5 gives DisAmt 100, then 5% of 900 is 45, leaving
                // 855.
                if (Disc_in_Per != 0)
                    DisAmt = Math.Round((base_total * Disc_in_Per) / 100, 2);

                base_total = base_total - DisAmt;
                if (SchePer != 0)
                    SchemeAmt = Math.Round((base_total * SchePer) / 100, 2);
                base_total = base_total - SchemeAmt;
                // afterFirstCalc is the post-discount base shared by the VAT and expense percents,
                // so expense is never charged on VAT; 5% VAT on 855 is 42.75.
                decimal afterFirstCalc = base_total;
                if (VatPer != 0) {
                    VATamt = Math.Round((afterFirstCalc * VatPer) / 100, 2);
                }

                if (stockvalues != null) {
                    fright_base = fright_base ?? 0;
                    // Net freight for the receipt is the "+" particulars whose name contains
                    // "Fright" less the "-" ones.
                    var tot_plus_frt = perticular_tran_list1.Where(r => r.perticular.Contains("Fright") && r.plusminus == "+").Sum(r => r.amount) ?? 0;
                    var tot_minus_frt = perticular_tran_list1.Where(r => r.perticular.Contains("Fright") && r.plusminus == "-").Sum(r => r.amount) ?? 0;
                    decimal? tot_Frt_result = tot_plus_frt - tot_minus_frt;
                    decimal? PerkgbasedFrt = 0;

                    // The line's share is net freight / fright_base x the line's value or
                    // quantity. For example, 300 freight over a value base of 1000 for a 10 x 50
                    // line gives 300 / 1000 x 500 = 150. A zero base yields no share instead of
                    // dividing by zero.
                    if (fright_base == 0) {
                        PerkgbasedFrt = 0;
                    } else if (isFright == 0) {
                        PerkgbasedFrt = (tot_Frt_result / fright_base) * (Qty * base_rate);
                    } else {
                        PerkgbasedFrt = (tot_Frt_result / fright_base) * Qty;
                    }
                    // In object mode the freight share replaces any expense amount or percent read
                    // earlier.
                    ExpAmt = Math.Round(Convert.ToDecimal(PerkgbasedFrt), 2);
                    hamali_base = hamali_base ?? 0;
                    // Hamali is shared out in the same way, using the "Hamali" particulars and its
                    // own base.
                    decimal? tot_plus_Hamal = perticular_tran_list1.Where(r => r.perticular.Contains("Hamali") && r.plusminus == "+").Sum(r => r.amount) ?? 0;
                    decimal? tot_minus_Hamal = perticular_tran_list1.Where(r => r.perticular.Contains("Hamali") && r.plusminus == "-").Sum(r => r.amount) ?? 0;
                    decimal? tot_Hamal_result = (tot_plus_Hamal - tot_minus_Hamal);
                    decimal? Perkgbased = 0;

                    if (hamali_base == 0) {
                        Perkgbased = 0;
                    } else if (isHamali == 0) {
                        Perkgbased = (tot_Hamal_result / hamali_base) * (Qty * base_rate);
                    } else {
                        Perkgbased = (tot_Hamal_result / hamali_base) * Qty;
                    }
                    // The hamali share is stored in VATamt, replacing the amount computed from
                    // VatPer above, and both shares are then added to the taxable amount.
                    VATamt = Math.Round(Convert.ToDecimal(Perkgbased), 2);
                    base_total += VATamt;
                    base_total += ExpAmt;
                } else {
                    // In box mode, VAT is added and the expense percent is taken of
                    // afterFirstCalc, not of the VAT-inclusive amount. With no ExpPer, the fixed
                    // ExpAmt from the box is added instead.
                    base_total += VATamt;

                    if (ExpPer != 0) {
                        ExpAmt = Math.Round((afterFirstCalc * ExpPer) / 100, 2);
                    }
                    base_total += ExpAmt;
                }

                // GST and cess are charged on the amount after VAT and expense. For example, 855 +
                // 42.75 = 897.75 at CGST 9 gives 80.7975, which rounds to 80.80.
                CGST_in_Amt = Math.Round((base_total * CGST_in_per) / 100, 2);
                SGST_in_Amt = Math.Round((base_total * SGST_in_per) / 100, 2);
                IGST_in_Amt = Math.Round((base_total * IGST_in_per) / 100, 2);
                cessamt = Math.Round((base_total * cess_per) / 100, 2);

                // The line total is the taxable amount plus all tax parts; it is rounded only when
                // stored.
                base_total = base_total + CGST_in_Amt + SGST_in_Amt + IGST_in_Amt + cessamt;
                if (stockvalues != null) {
                    // Object mode writes the computed amounts back to the object, and no box is
                    // touched.
                    stockvalues.SchemeAmt = SchemeAmt;
                    stockvalues.DisAmt = DisAmt;
                    stockvalues.VATAmt = VATamt;
                    stockvalues.ExpAmt = ExpAmt;
                    stockvalues.Cess_in_Amt = cessamt;
                    stockvalues.CGST_in_Amt = CGST_in_Amt;
                    stockvalues.SGST_in_Amt = SGST_in_Amt;
                    stockvalues.IGST_in_Amt = IGST_in_Amt;
                } else {
                    // Each box is detached, written only if it was found, and then reattached, one
                    // at a time.
                    txtStock[SchemeAmtnumber].TextChanged -= txtStock_TextChanged;
                    if (SchemeAmtnumber != 0) {
                        txtStock[SchemeAmtnumber].Text = SchemeAmt.ToString();
                    }
                    txtStock[SchemeAmtnumber].TextChanged += txtStock_TextChanged;
                    txtStock[DiscAmtnumber].TextChanged -= txtStock_TextChanged;
                    if (DiscAmtnumber != 0) {
                        txtStock[DiscAmtnumber].Text = DisAmt.ToString();
                    }
                    txtStock[DiscAmtnumber].TextChanged += txtStock_TextChanged;

                    txtStock[VatAmtnumber].TextChanged -= txtStock_TextChanged;
                    if (VatAmtnumber != 0) {
                        txtStock[VatAmtnumber].Text = VATamt.ToString();
                    }
                    txtStock[VatAmtnumber].TextChanged += txtStock_TextChanged;
                    txtStock[ExpAmtnumber].TextChanged -= txtStock_TextChanged;
                    if (ExpAmtnumber != 0) {
                        txtStock[ExpAmtnumber].Text = ExpAmt.ToString();
                    }
                    txtStock[ExpAmtnumber].TextChanged += txtStock_TextChanged;
                    txtStock[cgstboxnumber].TextChanged -= txtStock_TextChanged;
                    if (cgstboxnumber != 0) {
                        txtStock[cgstboxnumber].Text = CGST_in_Amt.ToString();
                    }
                    txtStock[cgstboxnumber].TextChanged += txtStock_TextChanged;
                    txtStock[SgstAmtnumber].TextChanged -= txtStock_TextChanged;
                    if (SgstAmtnumber != 0) {
                        txtStock[SgstAmtnumber].Text = SGST_in_Amt.ToString();
                    }
                    txtStock[SgstAmtnumber].TextChanged += txtStock_TextChanged;
                    txtStock[IgstAmtnumber].TextChanged -= txtStock_TextChanged;
                    if (IgstAmtnumber != 0) {
                        txtStock[IgstAmtnumber].Text = IGST_in_Amt.ToString();
                    }
                    txtStock[IgstAmtnumber].TextChanged += txtStock_TextChanged; 
                    txtStock[CessAmtnumber].TextChanged -= txtStock_TextChanged;
                    if (CessAmtnumber != 0) {
                        txtStock[CessAmtnumber].Text = cessamt.ToString();
                    }
                    txtStock[CessAmtnumber].TextChanged += txtStock_TextChanged;
                }
            }
            if (stockvalues != null) {
                // Total is the index of the Total box, so object mode stores the total only when
                // that box exists in txtStock.
                if (Total != 0) {
                    stockvalues.Total = Math.Round(base_total, 2);
                }
            } else {
                if (Total != 0) {
                    // The total box is detached while it is written so that setting Text does not
                    // raise txtStock_TextChanged.
                    txtStock[Total].TextChanged -= txtStock_TextChanged;
                    if (Total != 0) {
                        txtStock[Total].Text = Math.Round(base_total, 2).ToString();
                    }
                    txtStock[Total].TextChanged += txtStock_TextChanged;
                }
            }
        }
    }
}
