/*
 * Works out the amounts and total for one stock line of the QC transaction. The inputs come either
 * from the on-screen entry boxes in txtStock or from a row object that is passed in. Discount,
 * scheme, VAT, expense, GST and cess are derived in a fixed order and written back to the boxes or
 * the row. With the tax-inclusive check box on, on-screen entry runs the other way: a pre-tax rate
 * is worked back out of the entered rate. For a row, the Fright and Hamali charges in
 * perticular_tran_list1 are spread across every line in vw_QC. The fields original_rate and
 * rateboxnumber carry state between calls.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GalnoTix.model;
using Syncfusion.SfGrid.WPF;
using Syncfusion.Windows.Controls.Input;
using Sendsms;
using System.Net.Mail;
using log4net;
using Syncfusion.Windows.Shared;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCQCTran.xaml
    /// </summary>
    public partial class UCQCTran : UserControl
    {
        /// <summary>
        /// When stockvalues is null, inputs are read from the boxes and results go back to them.
        /// Otherwise stockvalues is a dynamic row whose Qty, base_rate, Pur_Rate, percentage and
        /// amount members are read and then overwritten with the results. Because the row is
        /// dynamic, its members are bound at runtime, so a member the row lacks fails only when
        /// this method runs.
        /// </summary>
        private void populate_item_total(dynamic stockvalues = null)
        {

            // hamali_base and fright_base are the denominators used later to spread the Hamali and
            // Fright charges over the lines. They are nullable because they hold the result of the
            // Sum calls below.
            var hamali_base = default(decimal?);
            hamali_base = 0;
            var fright_base = default(decimal?);
            fright_base = 0;




            var hamali_setting = default(long?);

            hamali_setting = 0;
            // The GST_Setting_tbl row named "Hamali" chooses how Hamali is spread. A value of 0,
            // or no such row, spreads it by line value; any other value spreads it by quantity.
            var gsthamali = vm.GST_Setting_tbl.FirstOrDefault(r => r.name == "Hamali");
            if (gsthamali != null)
            {
                hamali_setting = gsthamali.value;
            }

            var fright_setting = default(long?);
            fright_setting = 0;
            // The "Fright" row works the same way for the Fright charge, using its own value.
            var gstfright = vm.GST_Setting_tbl.FirstOrDefault(r => r.name == "Fright");
            if (gstfright != null)
            {
                fright_setting = gstfright.value;
            }

           



            // The base is taken over all lines in vw_QC, not just this one. For example, lines of
            // 10 at 100 and 5 at 300 give a value base of 2500 or a quantity base of 15.
            if (hamali_setting==0)
            {
                hamali_base=  vw_QC.Sum(r => r.Qty * r.Pur_Rate);
            }
            else
            {
                hamali_base= vw_QC.Sum(r => r.Qty);
            }
            if (fright_setting == 0)
            {
                fright_base = vw_QC.Sum(r => r.Qty * r.Pur_Rate);
            }
            else
            {
                fright_base = vw_QC.Sum(r => r.Qty);
            }

            // Every input starts at 0, so a field with no box and no row value counts as zero in
            // the sums below.
            decimal Qty = 0, base_rate_ = 0, VATAmt = 0, CGST_in_Amt = 0, SGST_in_Amt = 0, IGST_in_Amt = 0, Cess_in_Amt = 0, Vat_in_Per = 0, CGST_in_per = 0, SGST_in_per = 0, IGST_in_per = 0;
            decimal Cess_in_per = 0;

            decimal Disc_in_Per = 0;
            decimal DisAmt = 0;

            decimal SchemePer = 0;
            decimal SchemeAmt = 0;

            decimal ExpPer = 0;
            decimal ExpAmt = 0;
            int vat_index = 0, cgst_index = 0, sgst_index = 0, igst_index = 0, cess_index = 0;
            int disc_index = 0, scheme_index = 0, exp_index = 0;

            int total_index = 0;

            decimal item_total = 0;




            // The boxes are matched by control Name, so order doesn't matter. An index stays 0
            // when no box with that name exists, and the writes further down are skipped when
            // their index is 0. Text that isn't numeric reads as 0.
            for (int text_box_number = 0; text_box_number < countTxtStockController; text_box_number++)
            {
                if ((txtStock[text_box_number].Name == "Qty"))
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[text_box_number].Text))
                    {
                        decimal.TryParse(txtStock[text_box_number].Text, out Qty);
                    }
                }
                if ((txtStock[text_box_number].Name == "base_rate"))
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[text_box_number].Text))
                    {
                        decimal.TryParse(txtStock[text_box_number].Text, out base_rate_);
                        // A filled base_rate box always sets original_rate. A filled Pur_Rate box
                        // sets it only while it is still empty, so base_rate wins when both are
                        // filled.
                        original_rate = base_rate_.ToString();
                    }
                    // baserateboxnumber is recorded even when the box is empty, and it keeps its
                    // value after this call returns.
                    baserateboxnumber = text_box_number;
                }
                if ((txtStock[text_box_number].Name == "Pur_Rate"))
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[text_box_number].Text))
                    {
                        decimal.TryParse(txtStock[text_box_number].Text, out base_rate_);
                        if (original_rate == "")
                        {
                            original_rate = base_rate_.ToString();
                        }
                    }
                    // rateboxnumber is remembered so the computed rate can be written back into
                    // the Pur_Rate box further down. It is used on both the screen path and the
                    // row path.
                    rateboxnumber = text_box_number;
                }
                if ((txtStock[text_box_number].Name == "VATAmt"))
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[text_box_number].Text))
                    {
                        decimal.TryParse(txtStock[text_box_number].Text, out VATAmt);
                    }
                    vat_index = text_box_number;
                }
                if ((txtStock[text_box_number].Name == "CGST_in_Amt"))
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[text_box_number].Text))
                    {
                        decimal.TryParse(txtStock[text_box_number].Text, out CGST_in_Amt);
                    }
                    cgst_index = text_box_number;
                }
                if ((txtStock[text_box_number].Name == "SGST_in_Amt"))
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[text_box_number].Text))
                    {
                        decimal.TryParse(txtStock[text_box_number].Text, out SGST_in_Amt);
                    }
                    sgst_index = text_box_number;
                }
                if ((txtStock[text_box_number].Name == "IGST_in_Amt"))
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[text_box_number].Text))
                    {
                        decimal.TryParse(txtStock[text_box_number].Text, out IGST_in_Amt);
                    }
                    igst_index = text_box_number;
                }
                if ((txtStock[text_box_number].Name == "Cess_in_Amt"))
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[text_box_number].Text))
                    {
                        decimal.TryParse(txtStock[text_box_number].Text, out Cess_in_Amt);
                    }
                    cess_index = text_box_number;
                }

                if ((txtStock[text_box_number].Name == "Vat_in_Per"))
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[text_box_number].Text))
                    {
                        decimal.TryParse(txtStock[text_box_number].Text, out Vat_in_Per);
                    }
                }
                if ((txtStock[text_box_number].Name == "CGST_in_per"))
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[text_box_number].Text))
                    {
                        decimal.TryParse(txtStock[text_box_number].Text, out CGST_in_per);
                    }
                }
                if ((txtStock[text_box_number].Name == "SGST_in_per"))
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[text_box_number].Text))
                    {
                        decimal.TryParse(txtStock[text_box_number].Text, out SGST_in_per);
                    }
                }
                if ((txtStock[text_box_number].Name == "IGST_in_per"))
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[text_box_number].Text))
                    {
                        decimal.TryParse(txtStock[text_box_number].Text, out IGST_in_per);
                    }
                }
                if ((txtStock[text_box_number].Name == "Cess_in_per"))
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[text_box_number].Text))
                    {
                        decimal.TryParse(txtStock[text_box_number].Text, out Cess_in_per);
                    }
                }
                if ((txtStock[text_box_number].Name == "Disc_in_Per"))
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[text_box_number].Text))
                    {
                        decimal.TryParse(txtStock[text_box_number].Text, out Disc_in_Per);
                    }
                }

                if ((txtStock[text_box_number].Name == "DisAmt"))
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[text_box_number].Text))
                    {
                        decimal.TryParse(txtStock[text_box_number].Text, out DisAmt);
                    }
                    disc_index = text_box_number;
                }

                if ((txtStock[text_box_number].Name == "SchemePer"))
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[text_box_number].Text))
                    {
                        decimal.TryParse(txtStock[text_box_number].Text, out SchemePer);
                    }
                }

                if ((txtStock[text_box_number].Name == "SchemeAmt"))
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[text_box_number].Text))
                    {
                        decimal.TryParse(txtStock[text_box_number].Text, out SchemeAmt);
                    }
                    scheme_index = text_box_number;
                }

                if ((txtStock[text_box_number].Name == "ExpPer"))
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[text_box_number].Text))
                    {
                        decimal.TryParse(txtStock[text_box_number].Text, out ExpPer);
                    }
                }


                if ((txtStock[text_box_number].Name == "ExpAmt"))
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[text_box_number].Text))
                    {
                        decimal.TryParse(txtStock[text_box_number].Text, out ExpAmt);
                    }
                    exp_index = text_box_number;
                }




                // Nothing is read from the Total box. Only its position is kept so the final total
                // can be written into it.
                if ((txtStock[text_box_number].Name == "Total"))
                {
                    total_index = text_box_number;
                }

            }

            // Values from the row replace anything read from the boxes. A null or zero rate in the
            // row is skipped; original_rate is cleared first, so a rate left from the boxes or an
            // earlier row is not used.
            if ((stockvalues != null))
            {

                Qty = Convert.ToDecimal(stockvalues.Qty);
                original_rate = "";

                // A base_rate of 0 is treated the same as a missing one. The rate then falls
                // through to Pur_Rate, or, if Pur_Rate is also null or zero, original_rate stays
                // empty and becomes "0" below.
                if (!(stockvalues.base_rate == null || stockvalues.base_rate == 0))
                {
                    base_rate_ = Convert.ToDecimal(stockvalues.base_rate);
                    original_rate = base_rate_.ToString();
                }

                if (!(stockvalues.Pur_Rate == null || stockvalues.Pur_Rate == 0))
                {
                    base_rate_ = Convert.ToDecimal(stockvalues.Pur_Rate);
                    if (original_rate == "")
                    {
                        original_rate = base_rate_.ToString();
                    }
                }

                VATAmt = Convert.ToDecimal(stockvalues.VATAmt);
                CGST_in_Amt = Convert.ToDecimal(stockvalues.CGST_in_per);
                SGST_in_Amt = Convert.ToDecimal(stockvalues.SGST_in_per);
                IGST_in_Amt = Convert.ToDecimal(stockvalues.IGST_in_per);
                Cess_in_Amt = Convert.ToDecimal(stockvalues.Cess_in_per);
                Vat_in_Per = Convert.ToDecimal(stockvalues.Vat_in_Per);
                CGST_in_per = Convert.ToDecimal(stockvalues.CGST_in_per);
                SGST_in_per = Convert.ToDecimal(stockvalues.SGST_in_per);
                IGST_in_per = Convert.ToDecimal(stockvalues.IGST_in_per);
                Cess_in_per = Convert.ToDecimal(stockvalues.Cess_in_per);
                Disc_in_Per = Convert.ToDecimal(stockvalues.Disc_in_Per);
                DisAmt = Convert.ToDecimal(stockvalues.DisAmt);
                SchemePer = Convert.ToDecimal(stockvalues.SchemePer);
                SchemeAmt = Convert.ToDecimal(stockvalues.SchemeAmt);
                ExpPer = Convert.ToDecimal(stockvalues.ExpPer);
                ExpAmt = Convert.ToDecimal(stockvalues.ExpAmt);

            }

            // An empty original_rate becomes "0" so the conversion at the item_total line gives a
            // zero total instead of failing.
            if (original_rate == "")
            {
                original_rate = "0";
            }
            else
            {
                // On screen, the chosen rate is put back into the rate box while its handler is
                // unhooked. For a row, it overwrites stockvalues.Pur_Rate instead, so a base_rate
                // of 90 with a Pur_Rate of 100 leaves Pur_Rate at 90. Both writes are skipped when
                // Qty is 0 or no rate box was found.
                if (stockvalues == null)
                {
                    txtStock[rateboxnumber].TextChanged -= txtStock_TextChanged;
                    if ((rateboxnumber != 0))
                    {
                        if ((Qty != decimal.Zero))
                        {
                            txtStock[rateboxnumber].Text = Convert.ToString(original_rate);
                        }
                    }
                    txtStock[rateboxnumber].TextChanged += txtStock_TextChanged;
                }
                else
                {
                    if ((rateboxnumber != 0))
                    {
                        if ((Qty != decimal.Zero))
                        {
                            stockvalues.Pur_Rate = Convert.ToDecimal(original_rate);
                        }
                    }
                }
            }

            // This is the gross before any charges. For example, Qty 10 at rate 100 gives 1000. In
            // tax-inclusive mode it is treated as the amount that already includes every charge.
            item_total = Qty * Convert.ToDecimal(original_rate);



            // Tax-inclusive mode runs only for on-screen entry. It peels the charges off in
            // reverse order: GST and cess, then VAT and expense together, then scheme, then
            // discount. The result is the pre-discount gross, and that gross divided by Qty
            // becomes the new rate.
            if ((chkIncludeVat.IsChecked == true && stockvalues == null))
            {
                // GST and cess are taken off first, kept to 8 decimal places. For example, 1180
                // with CGST 9 and SGST 9 gives 100*1180/118 = 1000, and each of cgst and sgst
                // comes to 90.00.
                var ckh_include_rate = Math.Round((new decimal(100) * item_total) / (new decimal(100) + CGST_in_per + SGST_in_per + IGST_in_per + Cess_in_per), 8);
                var cgst = Math.Round((ckh_include_rate * CGST_in_per) / new decimal(100), 2);
                var sgst = Math.Round((ckh_include_rate * SGST_in_per) / new decimal(100), 2);
                var igst = Math.Round((ckh_include_rate * IGST_in_per) / new decimal(100), 2);
                var cess = Math.Round((ckh_include_rate * Cess_in_per) / new decimal(100), 2);
                // When a VAT or expense percentage is 0, any amount already entered is a flat
                // figure and is taken off directly rather than divided out.
                if ((Vat_in_Per == decimal.Zero))
                {
                    ckh_include_rate = ckh_include_rate - VATAmt;
                }
                if ((ExpPer == decimal.Zero))
                {
                    ckh_include_rate = ckh_include_rate - ExpAmt;
                }
                // VAT and expense are both worked out on the same base going forward, so their
                // percentages are taken off together.
                var vat_exp_base = Math.Round((new decimal(100) * ckh_include_rate) / (new decimal(100) + Vat_in_Per + ExpPer), 8);
                // Only charges that have a percentage are recomputed from vat_exp_base. A flat
                // VATAmt or ExpAmt keeps the value that was entered.
                if ((Vat_in_Per != decimal.Zero))
                {
                    VATAmt = Math.Round((vat_exp_base * Vat_in_Per) / new decimal(100), 2);
                }
                if ((ExpPer != decimal.Zero))
                {
                    ExpAmt = Math.Round((vat_exp_base * ExpPer) / new decimal(100), 2);
                }
                ckh_include_rate = vat_exp_base;
                if ((SchemePer != decimal.Zero))
                {
                    // Here the value is the after-scheme figure, so it is divided by (100 -
                    // SchemePer). For example, 950 with a 5% scheme gives 9.5 per percent, so
                    // SchemeAmt is 47.50 and the pre-scheme value is 950. Without a percentage,
                    // the flat SchemeAmt is added back instead.
                    var base_rate = Math.Round((ckh_include_rate) / (new decimal(100) - SchemePer), 8);
                    SchemeAmt = Math.Round((base_rate * SchemePer), 2);
                    ckh_include_rate = base_rate * new decimal(100);
                }
                else
                {
                    ckh_include_rate = ckh_include_rate + SchemeAmt;
                }
                if ((Disc_in_Per != decimal.Zero))
                {
                    // Discount is undone the same way. For example, 900 with 10% gives 10 per
                    // percent, so DisAmt is 100.00 and the gross is 1000.
                    var base_rate = Math.Round((ckh_include_rate) / (new decimal(100) - Disc_in_Per), 8);
                    DisAmt = Math.Round((base_rate * Disc_in_Per), 2);
                    ckh_include_rate = base_rate * new decimal(100);
                }
                else
                {
                    ckh_include_rate = ckh_include_rate + DisAmt;
                }
                // Each box being written is unhooked first so the writes don't fire
                // txtStock_TextChanged and recalculate mid-update. Every -= here is matched by a
                // += after the writes, each taking its own -= first, so box 0, which stands for
                // every absent field, still ends with one handler.
                txtStock[vat_index].TextChanged -= txtStock_TextChanged;
                txtStock[exp_index].TextChanged -= txtStock_TextChanged;
                txtStock[cgst_index].TextChanged -= txtStock_TextChanged;
                txtStock[sgst_index].TextChanged -= txtStock_TextChanged;
                txtStock[igst_index].TextChanged -= txtStock_TextChanged;
                txtStock[cess_index].TextChanged -= txtStock_TextChanged;
                txtStock[disc_index].TextChanged -= txtStock_TextChanged;
                txtStock[scheme_index].TextChanged -= txtStock_TextChanged;
                // The GST and cess boxes get the cgst, sgst, igst and cess values worked out on
                // the pre-tax amount. The Total box later receives item_total, which in this
                // branch is still Qty times the entered rate.
                if ((disc_index != 0))
                {
                    txtStock[disc_index].Text = DisAmt.ToString();
                }
                if ((vat_index != 0))
                {
                    txtStock[vat_index].Text = VATAmt.ToString();
                }
                if ((exp_index != 0))
                {
                    txtStock[exp_index].Text = ExpAmt.ToString();
                }
                if ((cgst_index != 0))
                {
                    txtStock[cgst_index].Text = cgst.ToString();
                }
                if ((sgst_index != 0))
                {
                    txtStock[sgst_index].Text = sgst.ToString();
                }
                if ((igst_index != 0))
                {
                    txtStock[igst_index].Text = igst.ToString();
                }
                if ((cess_index != 0))
                {
                    txtStock[cess_index].Text = cess.ToString();
                }
                if ((scheme_index != 0))
                {
                    txtStock[scheme_index].Text = SchemeAmt.ToString();
                }
                // Calling -= before each += means a box reached through several indices, such as
                // box 0, ends up with exactly one handler and not several.
                txtStock[scheme_index].TextChanged -= txtStock_TextChanged;
                txtStock[scheme_index].TextChanged += txtStock_TextChanged;
                txtStock[exp_index].TextChanged -= txtStock_TextChanged;
                txtStock[exp_index].TextChanged += txtStock_TextChanged;
                txtStock[vat_index].TextChanged -= txtStock_TextChanged;
                txtStock[vat_index].TextChanged += txtStock_TextChanged;
                txtStock[cgst_index].TextChanged -= txtStock_TextChanged;
                txtStock[cgst_index].TextChanged += txtStock_TextChanged;
                txtStock[sgst_index].TextChanged -= txtStock_TextChanged;
                txtStock[sgst_index].TextChanged += txtStock_TextChanged;
                txtStock[igst_index].TextChanged -= txtStock_TextChanged;
                txtStock[igst_index].TextChanged += txtStock_TextChanged;
                txtStock[cess_index].TextChanged -= txtStock_TextChanged;
                txtStock[cess_index].TextChanged += txtStock_TextChanged;
                txtStock[disc_index].TextChanged -= txtStock_TextChanged;
                txtStock[disc_index].TextChanged += txtStock_TextChanged;
                // The rate box is written last, with the recovered gross divided by Qty and
                // rounded to 2 places. For example, a gross of 1000 and Qty 10 give 100.00. The
                // write is skipped when Qty is 0, which avoids dividing by zero.
                txtStock[rateboxnumber].TextChanged -= txtStock_TextChanged;
                if ((rateboxnumber != 0))
                {
                    if ((Qty != decimal.Zero))
                    {
                        txtStock[rateboxnumber].Text = Convert.ToString(Math.Round(ckh_include_rate / Qty, 2));
                    }
                }
                txtStock[rateboxnumber].TextChanged += txtStock_TextChanged;
            }
            else
            {
                // In exclusive mode, discount is taken from the gross and scheme from what is left
                // after discount. For example, 1000 with 10% discount leaves 900, and a 5% scheme
                // then takes 45.00, leaving 855. A percentage of 0 keeps any flat amount that was
                // entered.
                if ((Disc_in_Per != decimal.Zero))
                {
                    DisAmt = Math.Round((item_total * Disc_in_Per) / new decimal(100), 2);
                }
                item_total = item_total - DisAmt;
                if ((SchemePer != decimal.Zero))
                {
                    SchemeAmt = Math.Round((item_total * SchemePer) / new decimal(100), 2);
                }
                item_total = item_total - SchemeAmt;


                // amt holds the value after discount and scheme. It is the base for the VAT and
                // expense percentages, so neither of those charges is charged on the other.
                var amt = item_total;


                if ((Vat_in_Per != decimal.Zero))
                {
                    VATAmt = Math.Round((amt * Vat_in_Per) / new decimal(100), 2);
                }

                // On the row path, the VATAmt and ExpAmt just worked out are replaced by the
                // spread Hamali and Fright shares, whatever their percentages are.
                if (stockvalues != null)
                {
                    if ((fright_base) == null)
                    {
                        fright_base = decimal.Zero;
                    }

                    // The net Fright charge is the sum of "+" entries whose perticular contains
                    // "Fright", minus the "-" ones. Contains is case-sensitive, and ?? 0 covers a
                    // null sum.
                    var qty_list = perticular_tran_list1.Where(r => r.perticular.Contains("Fright") & r.plusminus == "+").Sum(r => r.amount) ?? 0 ;
                    var qty_list1 = perticular_tran_list1.Where(r => r.perticular.Contains("Fright") & r.plusminus == "-").Sum(r => r.amount) ?? 0;
                    var qty_list2 = qty_list - qty_list1;

                    var stockAdditionalExpRate = default(decimal?);
                    stockAdditionalExpRate = 0;

                    // When the Fright setting is 0 the share follows line value, otherwise it
                    // follows quantity. For example, net freight of 200, an order value of 10000
                    // and a line value of 2500 give 200/10000*2500 = 50. If fright_base is 0,
                    // the share is 0.
                    if (fright_base == decimal.Zero)
                    {
                        stockAdditionalExpRate = 0;
                    }
                    else if (fright_setting == 0)
                    {
                        stockAdditionalExpRate = qty_list2 / fright_base * (Qty * base_rate_);
                    }
                    else
                    {
                        stockAdditionalExpRate = qty_list2 / fright_base * Qty;
                    }
                    // The share is rounded to 2 places per line, so the shares of all lines may
                    // not add up exactly to the net charge.
                    ExpAmt = Math.Round(Convert.ToDecimal(stockAdditionalExpRate), 2);

                    if ((hamali_base) == null)
                    {
                        hamali_base = decimal.Zero;
                    }

                    // The net Hamali charge is found the same way as for Fright, from entries
                    // whose perticular contains "Hamali".
                    var qty_list3 = perticular_tran_list1.Where(r => r.perticular.Contains("Hamali") & r.plusminus == "+").Sum(r => r.amount) ?? 0;
                    var qty_list11 = perticular_tran_list1.Where(r => r.perticular.Contains("Hamali") & r.plusminus == "-").Sum(r => r.amount) ?? 0;

                    var  qty_list21 = qty_list3 - qty_list11;

                    var stockAdditionalExpRate1 = default(decimal?);
                    stockAdditionalExpRate1 = 0;

                    // Hamali is spread the same way, using the Hamali setting and hamali_base as
                    // the denominator. Its share is stored in VATAmt and added to the total.
                    if (hamali_base == decimal.Zero)
                    {
                        stockAdditionalExpRate1 = 0;
                    }
                    else if (hamali_setting == 0)
                    {
                        // In quantity mode, for example, a net Hamali of 150, a base of 15 and a
                        // line Qty of 10 give 150/15*10 = 100.
                        stockAdditionalExpRate1 = qty_list21 / hamali_base * (Qty * base_rate_);
                    }
                    else
                    {
                        stockAdditionalExpRate1 = qty_list21 / hamali_base * Qty;
                    }


                    VATAmt = Math.Round(Convert.ToDecimal(stockAdditionalExpRate1), 2);



                    // Both shares are added to the net value before GST, so GST and cess are also
                    // charged on them.
                    item_total = item_total + VATAmt;
                    item_total = item_total + ExpAmt;
                }
                else
                {
                    // On screen, VAT is added first and then the expense, both worked out on amt.
                    // For example, amt 855 with VAT 5% and expense 2% gives 42.75 and 17.10, for a
                    // total of 914.85.
                    item_total = Convert.ToDecimal(item_total + VATAmt);
                    if ((ExpPer != decimal.Zero))
                    {
                        ExpAmt = Math.Round((amt * ExpPer) / new decimal(100), 2);
                    }
                    item_total = Convert.ToDecimal(item_total + ExpAmt);
                }
                // GST and cess are worked out on the total after VAT and expense, and each is
                // rounded to 2 places on its own. For example, 914.85 at 9% is 82.3365, which
                // becomes 82.34.
                CGST_in_Amt = Math.Round(((Convert.ToDecimal(item_total)) * CGST_in_per) / new decimal(100), 2);
                SGST_in_Amt = (Math.Round((Convert.ToDecimal(item_total)* SGST_in_per) / new decimal(100),2));
                IGST_in_Amt = Math.Round((Convert.ToDecimal(item_total) * IGST_in_per) / new decimal(100),2);
                Cess_in_Amt = (Math.Round((Convert.ToDecimal(item_total) * Cess_in_per) / new decimal(100),2));
                item_total = (Convert.ToDecimal(item_total)+ CGST_in_Amt + SGST_in_Amt + IGST_in_Amt+ Cess_in_Amt);
                // The row takes back every derived amount. Its Total is set only in the block
                // below.
                if (stockvalues != null)
                {
                    stockvalues.SchemeAmt = SchemeAmt;
                    stockvalues.DisAmt = DisAmt;
                    stockvalues.VATAmt = VATAmt;
                    stockvalues.ExpAmt = ExpAmt;
                    stockvalues.Cess_in_Amt = Cess_in_Amt;
                    stockvalues.CGST_in_Amt = CGST_in_Amt;
                    stockvalues.SGST_in_Amt = SGST_in_Amt;
                    stockvalues.IGST_in_Amt = IGST_in_Amt;
                }
                else
                {
                    // Each box is unhooked, written only if it exists, and hooked again. This way
                    // none of these writes starts a new calculation.
                    txtStock[scheme_index].TextChanged -= txtStock_TextChanged;
                    if ((scheme_index != 0))
                    {
                        txtStock[scheme_index].Text = SchemeAmt.ToString();
                    }
                    txtStock[scheme_index].TextChanged += txtStock_TextChanged;
                    txtStock[disc_index].TextChanged -= txtStock_TextChanged;
                    if ((disc_index != 0))
                    {
                        txtStock[disc_index].Text = DisAmt.ToString();
                    }
                    txtStock[disc_index].TextChanged += txtStock_TextChanged;
                    txtStock[vat_index].TextChanged -= txtStock_TextChanged;
                    if ((vat_index != 0))
                    {
                        txtStock[vat_index].Text = VATAmt.ToString();
                    }
                    txtStock[vat_index].TextChanged += txtStock_TextChanged;
                    txtStock[exp_index].TextChanged -= txtStock_TextChanged;
                    if ((exp_index != 0))
                    {
                        txtStock[exp_index].Text = ExpAmt.ToString();
                    }
                    txtStock[exp_index].TextChanged += txtStock_TextChanged;
                    txtStock[cgst_index].TextChanged -= txtStock_TextChanged;
                    if ((cgst_index != 0))
                    {
                        txtStock[cgst_index].Text = CGST_in_Amt.ToString();
                    }
                    txtStock[cgst_index].TextChanged += txtStock_TextChanged;
                    txtStock[sgst_index].TextChanged -= txtStock_TextChanged;
                    if ((sgst_index != 0))
                    {
                        txtStock[sgst_index].Text = SGST_in_Amt.ToString();
                    }
                    txtStock[sgst_index].TextChanged += txtStock_TextChanged;
                    txtStock[igst_index].TextChanged -= txtStock_TextChanged;
                    if ((igst_index != 0))
                    {
                        txtStock[igst_index].Text = IGST_in_Amt.ToString();
                    }
                    txtStock[igst_index].TextChanged += txtStock_TextChanged;
                    txtStock[cess_index].TextChanged -= txtStock_TextChanged;
                    if ((cess_index != 0))
                    {
                        txtStock[cess_index].Text = Cess_in_Amt.ToString();
                    }
                    txtStock[cess_index].TextChanged += txtStock_TextChanged;
                }
            }
            // The row's Total is set only when a Total box exists on screen, so a screen without
            // one leaves the row's Total unchanged.
            if (stockvalues != null)
            {
                if ((total_index != 0))
                {
                    stockvalues.Total = Math.Round(item_total, 2);
                    return;
                }
            }
            else
            {
                if ((total_index != 0))
                {
                    // The final total, rounded to 2 places, is written with the handler unhooked.
                    // In tax-inclusive mode it is the entered Qty times rate.
                    txtStock[total_index].TextChanged -= txtStock_TextChanged;
                    if ((total_index != 0))
                    {
                        txtStock[total_index].Text = Math.Round(item_total, 2).ToString();
                    }
                    txtStock[total_index].TextChanged += txtStock_TextChanged;
                }
            }

        }

    }
}
