using GalnoTix.model;
using log4net;
using Sendsms;
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;
using Image = System.Windows.Controls.Image;
using Syncfusion.Windows.Controls.Grid;
namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCSOTran.xaml
    /// </summary>
    public partial class UCSOTran
    {
        /// <summary>
        /// Works out one stock line. With no stockvalues it reads and writes the txtStock boxes.
        /// With a row it reads from the row and writes back to it. A box index of 0 means "box not
        /// found", so a box at index 0 is never written.
        /// </summary>
        private void populate_item_total(dynamic stockvalues = null)
        {
            decimal? qty = 00;
            decimal? total2 = 00;
            // A Hamali or Fright setting value of 0 shares that charge by line value (Qty ×
            // Credit_Sale_Rate). Any other value shares it by quantity. qty and total2 are the
            // matching totals over all vw_SO lines.
            GST_Setting_tbl hamali = vm.GST_Setting_tbl.FirstOrDefault(r => r.name == "Hamali");
            long? HamaliPercentage = 0;
            if (hamali != null)
            {
                HamaliPercentage = hamali.value;
            }
            GST_Setting_tbl fright = vm.GST_Setting_tbl.FirstOrDefault(r => r.name == "Fright");
            long? FrightPercentage = 0;
            if (fright != null)
            {
                FrightPercentage = fright.value;
            }
            if (HamaliPercentage == 0)
            {
                qty = vw_SO.Sum(r => r.Qty * r.Credit_Sale_Rate);
            }
            else
            {
                qty = vw_SO.Sum(r => r.Qty);
            }
            if (FrightPercentage == 0)
            {
                total2 = vw_SO.Sum(r => r.Qty * r.Credit_Sale_Rate);
            }
            else
            {
                total2 = vw_SO.Sum(r => r.Qty);
            }

            decimal rate = 0, Qty = 0, DisPer = 0, BaseAmount = 0, DiscountAmt = 0, VATAmt = 0, SchemePer = 0, SchemeAmt = 0, ExpPer = 0, ExpAmt = 0,
                     CUSTAmt = 0, SGSTAmt = 0, IGSTAmt = 0, CESSAmt = 0, VAT_in_Per = 0, CUST_in_Per = 0, SGST_in_Per = 0, IGST_in_Per = 0, CESS_in_Per = 0;
            int router = 0, VATTotal = 0, CUSTTotal = 0, SGSTTotal = 0, IGSTTotal = 0, Discounttotal = 0, SchemeTotal = 0, ExpTotal = 0, CESSTotal = 0;


            // Boxes are found by Name. The loop keeps each amount box's index so the results can
            // be written back later.
            for (int counter = 0; counter < countTxtStockController; counter++)
            {



                if (txtStock[counter].Name == "Qty")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[counter].Text.ToString()))
                    {
                        // A failed TryParse sets the value to 0.
                        decimal.TryParse(txtStock[counter].Text, out Qty);
                    }
                }
                if (txtStock[counter].Name == "base_rate")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[counter].Text.ToString()))
                    {
                        decimal.TryParse(txtStock[counter].Text, out rate);
                        original_rate = rate.ToString();

                    }
                    baserateboxnumber = counter;

                }
                // rate takes whichever rate box comes later in box order, but original_rate keeps
                // base_rate whenever base_rate is filled.
                if (txtStock[counter].Name == "Credit_Sale_Rate")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[counter].Text.ToString()))
                    {
                        decimal.TryParse(txtStock[counter].Text, out rate);
                        if (original_rate == "")
                        {
                            original_rate = rate.ToString();
                        }
                    }
                    rateboxnumber = counter;

                }
                if (txtStock[counter].Name == "VATAmt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[counter].Text.ToString()))
                    {
                        decimal.TryParse(txtStock[counter].Text, out VATAmt);
                    }
                    VATTotal = counter;
                }

                if (txtStock[counter].Name == "CGST_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[counter].Text.ToString()))
                    {
                        decimal.TryParse(txtStock[counter].Text, out CUSTAmt);
                    }
                    CUSTTotal = counter;
                }
                if (txtStock[counter].Name == "SGST_in_Amt")
                {

                    if (!string.IsNullOrWhiteSpace(txtStock[counter].Text.ToString()))
                    {
                        decimal.TryParse(txtStock[counter].Text, out SGSTAmt);
                    }
                    SGSTTotal = counter;
                }
                if (txtStock[counter].Name == "IGST_in_Amt")
                {

                    if (!string.IsNullOrWhiteSpace(txtStock[counter].Text.ToString()))
                    {
                        decimal.TryParse(txtStock[counter].Text, out IGSTAmt);
                    }
                    IGSTTotal = counter;
                }
                if (txtStock[counter].Name == "Cess_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[counter].Text.ToString()))
                    {
                        decimal.TryParse(txtStock[counter].Text, out CESSAmt);
                    }

                    CESSTotal = counter;
                }
                if (txtStock[counter].Name == "Vat_in_Per")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[counter].Text.ToString()))
                    {
                        decimal.TryParse(txtStock[counter].Text, out VAT_in_Per);
                    }

                }
                if (txtStock[counter].Name == "CGST_in_per")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[counter].Text.ToString()))
                    {
                        decimal.TryParse(txtStock[counter].Text, out CUST_in_Per);
                    }

                }
                if (txtStock[counter].Name == "SGST_in_per")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[counter].Text.ToString()))
                    {
                        decimal.TryParse(txtStock[counter].Text, out SGST_in_Per);
                    }

                }
                if (txtStock[counter].Name == "IGST_in_per")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[counter].Text.ToString()))
                    {
                        decimal.TryParse(txtStock[counter].Text, out IGST_in_Per);
                    }

                }
                if (txtStock[counter].Name == "Cess_in_per")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[counter].Text.ToString()))
                    {
                        decimal.TryParse(txtStock[counter].Text, out CESS_in_Per);
                    }

                }
                if (txtStock[counter].Name == "Disc_in_Per")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[counter].Text.ToString()))
                    {
                        decimal.TryParse(txtStock[counter].Text, out DisPer);
                    }

                }
                if (txtStock[counter].Name == "DisAmt")
                {

                    if (!string.IsNullOrWhiteSpace(txtStock[counter].Text.ToString()))
                    {
                        decimal.TryParse(txtStock[counter].Text, out DiscountAmt);
                    }
                    Discounttotal = counter;
                }

                if (txtStock[counter].Name == "SchemePer")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[counter].Text.ToString()))
                    {
                        decimal.TryParse(txtStock[counter].Text, out SchemePer);
                    }

                }
                if (txtStock[counter].Name == "SchemeAmt")
                {

                    if (!string.IsNullOrWhiteSpace(txtStock[counter].Text.ToString()))
                    {
                        decimal.TryParse(txtStock[counter].Text, out SchemeAmt);
                    }
                    SchemeTotal = counter;
                }
                if (txtStock[counter].Name == "ExpPer")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[counter].Text.ToString()))
                    {
                        decimal.TryParse(txtStock[counter].Text, out ExpPer);
                    }

                }
                if (txtStock[counter].Name == "ExpAmt")
                {

                    if (!string.IsNullOrWhiteSpace(txtStock[counter].Text.ToString()))
                    {
                        decimal.TryParse(txtStock[counter].Text, out ExpAmt);
                    }
                    ExpTotal = counter;
                }
                if (txtStock[counter].Name == "Total")
                {
                    router = counter;
                }

            }
            // Row values replace anything read from the boxes.
            if (stockvalues != null)
            {
                Qty = Convert.ToDecimal(stockvalues.Qty);
                // original_rate is cleared first, so a rate left from the boxes or an earlier row
                // is not kept.
                original_rate = "";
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
                VATAmt = Convert.ToDecimal(stockvalues.VATAmt);
                CUSTAmt = Convert.ToDecimal(stockvalues.CGST_in_per);
                SGSTAmt = Convert.ToDecimal(stockvalues.SGST_in_per);
                IGSTAmt = Convert.ToDecimal(stockvalues.IGST_in_per);
                CESSAmt = Convert.ToDecimal(stockvalues.Cess_in_per);
                VAT_in_Per = Convert.ToDecimal(stockvalues.Vat_in_Per);
                CUST_in_Per = Convert.ToDecimal(stockvalues.CGST_in_per);
                SGST_in_Per = Convert.ToDecimal(stockvalues.SGST_in_per);
                IGST_in_Per = Convert.ToDecimal(stockvalues.IGST_in_per);
                CESS_in_Per = Convert.ToDecimal(stockvalues.Cess_in_per);
                DisPer = Convert.ToDecimal(stockvalues.Disc_in_Per);
                DiscountAmt = Convert.ToDecimal(stockvalues.DisAmt);
                SchemePer = Convert.ToDecimal(stockvalues.SchemePer);
                SchemeAmt = Convert.ToDecimal(stockvalues.SchemeAmt);
                ExpPer = Convert.ToDecimal(stockvalues.ExpPer);
                ExpAmt = Convert.ToDecimal(stockvalues.ExpAmt);
            }
            // With no rate, the line works out on 0.
            if (original_rate == "")
            {
                original_rate = "0";
            }
            else
            {
                if (stockvalues == null)
                {
                    // The handler is detached while writing, so the write does not call this
                    // method again.
                    txtStock[rateboxnumber].TextChanged -= txtStock_TextChanged;
                    if (rateboxnumber != 0 && Qty != 0)
                    {
                        txtStock[rateboxnumber].Text = Convert.ToString(original_rate);
                    }
                    txtStock[rateboxnumber].TextChanged += txtStock_TextChanged;
                }
                else
                {
                    // A rate is written back only when a rate box exists and the quantity is not
                    // 0.
                    if (rateboxnumber != 0 && Qty != 0)
                        stockvalues.Credit_Sale_Rate = System.Convert.ToDecimal(original_rate);
                }
            }
            // For example, Qty 10 at rate 50 gives 500.
            BaseAmount = Qty * Convert.ToDecimal(original_rate);
            decimal TaxableAmt = BaseAmount;
            // Prices that include tax are worked backwards, and only for box entry. Rows always
            // take the forward path.
            if (chkIncludeVat.IsChecked == true && stockvalues == null)
            {
                // Takes out all GST parts at once. For example, 1180 with CGST 9 and SGST 9 gives
                // amt 1000 and 90.00 each.
                decimal amt = Math.Round(100 * TaxableAmt / (100 + CUST_in_Per + SGST_in_Per + IGST_in_Per + CESS_in_Per), 8);
                decimal CUST_in_Amount = Math.Round(amt * CUST_in_Per / 100, 2);
                decimal SGST_in_Amount = Math.Round(amt * SGST_in_Per / 100, 2);
                decimal IGST_in_Amount = Math.Round(amt * IGST_in_Per / 100, 2);
                decimal CESS_in_Amount = Math.Round(amt * CESS_in_Per / 100, 2);
                if (VAT_in_Per != 0)
                {
                    // With VAT set, VAT and the Exp percent are taken out together. A fixed ExpAmt
                    // is taken out first only when ExpPer is 0.
                    decimal VATinTotal = Math.Round(100 * (ExpPer != 0 ? amt : amt - ExpAmt) / (100 + VAT_in_Per + ExpPer), 8);
                    VATAmt = Math.Round(VATinTotal * VAT_in_Per / 100, 2);
                    amt = VATinTotal;
                }
                else
                {
                    amt -= VATAmt;
                }
                if (ExpPer != 0)
                {
                    decimal ExpinTotal = VAT_in_Per != 0 ? amt : Math.Round(100 * amt / (100 + ExpPer), 8);
                    ExpAmt = Math.Round(ExpinTotal * ExpPer / 100, 2);
                    amt = ExpinTotal;
                }
                else if (VAT_in_Per == 0)
                {
                    amt -= ExpAmt;
                }
                if (SchemePer != 0)
                {
                    // Rebuilds the amount before the scheme. For example, 900 at 10% gives 10 per
                    // percent, SchemeAmt 100 and amt 1000. SchemePer must stay below 100, because
                    // at 100 the decimal division throws.
                    decimal SchemeinTotal = Math.Round(amt / (100 - SchemePer), 8);
                    SchemeAmt = Math.Round(SchemeinTotal * SchemePer, 2);
                    amt = SchemeinTotal * 100;
                }
                else
                {
                    amt += SchemeAmt;
                }
                // Rebuilds the amount before the discount the same way, and DisPer must stay below
                // 100 too.
                if (DisPer != 0)
                {
                    decimal DiscinTotal = Math.Round(amt / (100 - DisPer), 8);
                    DiscountAmt = Math.Round(DiscinTotal * DisPer, 2);
                    amt = DiscinTotal * 100;
                }
                else
                {
                    amt += DiscountAmt;
                }

                // All amount boxes are detached before any is written, so no write sets off
                // another calculation partway through.
                if (VATTotal != 0) txtStock[VATTotal].TextChanged -= txtStock_TextChanged;
                if (ExpTotal != 0) txtStock[ExpTotal].TextChanged -= txtStock_TextChanged;
                if (CUSTTotal != 0) txtStock[CUSTTotal].TextChanged -= txtStock_TextChanged;
                if (SGSTTotal != 0) txtStock[SGSTTotal].TextChanged -= txtStock_TextChanged;
                if (IGSTTotal != 0) txtStock[IGSTTotal].TextChanged -= txtStock_TextChanged;
                if (CESSTotal != 0) txtStock[CESSTotal].TextChanged -= txtStock_TextChanged;
                if (Discounttotal != 0) txtStock[Discounttotal].TextChanged -= txtStock_TextChanged;
                if (SchemeTotal != 0) txtStock[SchemeTotal].TextChanged -= txtStock_TextChanged;
                if (Discounttotal != 0)
                {
                    txtStock[Discounttotal].Text = DiscountAmt.ToString();
                }
                if (VATTotal != 0)
                {
                    txtStock[VATTotal].Text = VATAmt.ToString();
                }
                if (ExpTotal != 0)
                {
                    txtStock[ExpTotal].Text = ExpAmt.ToString();
                }
                if (CUSTTotal != 0)
                {
                    txtStock[CUSTTotal].Text = CUST_in_Amount.ToString();
                }
                if (SGSTTotal != 0)
                {
                    txtStock[SGSTTotal].Text = SGST_in_Amount.ToString();
                }
                if (IGSTTotal != 0)
                {
                    txtStock[IGSTTotal].Text = IGST_in_Amount.ToString();
                }
                if (CESSTotal != 0)
                {
                    txtStock[CESSTotal].Text = CESS_in_Amount.ToString();
                }
                if (SchemeTotal != 0)
                {
                    txtStock[SchemeTotal].Text = SchemeAmt.ToString();
                }
                if (SchemeTotal != 0) txtStock[SchemeTotal].TextChanged += txtStock_TextChanged;
                if (ExpTotal != 0) txtStock[ExpTotal].TextChanged += txtStock_TextChanged;
                if (VATTotal != 0) txtStock[VATTotal].TextChanged += txtStock_TextChanged;
                if (CUSTTotal != 0) txtStock[CUSTTotal].TextChanged += txtStock_TextChanged;
                if (SGSTTotal != 0) txtStock[SGSTTotal].TextChanged += txtStock_TextChanged;
                if (IGSTTotal != 0) txtStock[IGSTTotal].TextChanged += txtStock_TextChanged;
                if (CESSTotal != 0) txtStock[CESSTotal].TextChanged += txtStock_TextChanged;
                if (Discounttotal != 0) txtStock[Discounttotal].TextChanged += txtStock_TextChanged;
                // The rate box then shows the untaxed, undiscounted unit rate. For example, amt
                // 1000 over Qty 10 gives 100.00.
                txtStock[rateboxnumber].TextChanged -= txtStock_TextChanged;
                if (rateboxnumber != 0 && Qty != 0)
                {
                    txtStock[rateboxnumber].Text = Convert.ToString(Math.Round(amt / Qty, 2));
                }
                txtStock[rateboxnumber].TextChanged += txtStock_TextChanged;
            }
            else
            {


                // The forward order is discount, then scheme on the discounted amount, then VAT.
                // For example, 1000 less 10% gives 900, and less 5% scheme (45) gives 855.
                if (DisPer != 0)
                {
                    DiscountAmt = Math.Round(BaseAmount * DisPer / 100, 2);
                }

                BaseAmount -= DiscountAmt;

                if (SchemePer != 0)
                {
                    SchemeAmt = Math.Round(BaseAmount * SchemePer / 100, 2);
                }

                BaseAmount -= SchemeAmt;
                // vatt holds the amount after discount and scheme. VAT, and Exp for box entry, are
                // worked out on it.
                decimal vatt = BaseAmount;

                if (VAT_in_Per != 0)
                {
                    VATAmt = Math.Round((vatt) * VAT_in_Per / 100, 2);
                }

                // For rows, VATAmt and ExpAmt are replaced by this line's share of the Hamali and
                // Freight particulars, counted net of "-" entries.
                if (stockvalues != null)
                {
                    total2 = total2 ?? 0;
                    decimal? plusFreight = perticular_tran_list1.Where(r => r.perticular.Contains("Fright") && r.plusminus == "+").Sum(r => r.amount) ?? 0;
                    decimal? minusFreight = perticular_tran_list1.Where(r => r.perticular.Contains("Fright") && r.plusminus == "-").Sum(r => r.amount) ?? 0;
                    decimal? FAmt = (plusFreight - minusFreight);
                    decimal? FreightShare = 0;
                    if (total2 == 0)
                    {
                        FreightShare = 0;
                    }
                    else if (FrightPercentage == 0)
                    {
                        // For example, net freight 200 over a total line value of 10000 gives a
                        // line worth 2500 a share of 50.00. A zero total gives no share.
                        FreightShare = FAmt / total2 * (Qty * rate);
                    }
                    else
                    {
                        FreightShare = FAmt / total2 * Qty;
                    }
                    ExpAmt = Math.Round(Convert.ToDecimal(FreightShare), 2);
                    qty = qty ?? 0;
                    decimal? plusHamali = perticular_tran_list1.Where(r => r.perticular.Contains("Hamali") && r.plusminus == "+").Sum(r => r.amount) ?? 0;
                    decimal? minusHamali = perticular_tran_list1.Where(r => r.perticular.Contains("Hamali") && r.plusminus == "-").Sum(r => r.amount) ?? 0;
                    decimal? TaxableAmt1 = (plusHamali - minusHamali);
                    decimal? HamaliShare = 0;
                    if (qty == 0)
                    {
                        HamaliShare = 0;
                    }
                    else if (HamaliPercentage == 0)
                    {
                        HamaliShare = TaxableAmt1 / qty * (Qty * rate);
                    }
                    else
                    {
                        HamaliShare = TaxableAmt1 / qty * Qty;
                    }
                    VATAmt = Math.Round(Convert.ToDecimal(HamaliShare), 2);
                    BaseAmount += VATAmt;
                    BaseAmount += ExpAmt;
                }
                else
                {
                    BaseAmount += VATAmt;
                    if (ExpPer != 0)
                    {
                        ExpAmt = Math.Round((vatt) * ExpPer / 100, 2);
                    }
                    BaseAmount += ExpAmt;
                }

                // GST is charged on the amount after discount and scheme, plus VAT or Hamali and
                // Exp or freight. For example, 9% of 855 is 76.95.
                CUSTAmt = Math.Round(BaseAmount * CUST_in_Per / 100, 2);
                SGSTAmt = Math.Round(BaseAmount * SGST_in_Per / 100, 2);
                IGSTAmt = Math.Round(BaseAmount * IGST_in_Per / 100, 2);
                CESSAmt = Math.Round(BaseAmount * CESS_in_Per / 100, 2);
                BaseAmount = BaseAmount + CUSTAmt + SGSTAmt + IGSTAmt + CESSAmt;

                if (stockvalues != null)
                {
                    stockvalues.SchemeAmt = SchemeAmt;
                    stockvalues.DisAmt = DiscountAmt;
                    stockvalues.VATAmt = VATAmt;
                    stockvalues.ExpAmt = ExpAmt;
                    stockvalues.Cess_in_Amt = CESSAmt;
                    stockvalues.CGST_in_Amt = CUSTAmt;
                    stockvalues.SGST_in_Amt = SGSTAmt;
                    stockvalues.IGST_in_Amt = IGSTAmt;
                }
                else
                {
                    txtStock[SchemeTotal].TextChanged -= txtStock_TextChanged;
                    if (SchemeTotal != 0)
                    {
                        txtStock[SchemeTotal].Text = SchemeAmt.ToString();
                    }
                    txtStock[SchemeTotal].TextChanged += txtStock_TextChanged;

                    txtStock[Discounttotal].TextChanged -= txtStock_TextChanged;
                    if (Discounttotal != 0)
                    {
                        txtStock[Discounttotal].Text = DiscountAmt.ToString();
                    }
                    txtStock[Discounttotal].TextChanged += txtStock_TextChanged;

                    txtStock[VATTotal].TextChanged -= txtStock_TextChanged;
                    if (VATTotal != 0)
                    {
                        txtStock[VATTotal].Text = VATAmt.ToString();
                    }
                    txtStock[VATTotal].TextChanged += txtStock_TextChanged;

                    txtStock[ExpTotal].TextChanged -= txtStock_TextChanged;
                    if (ExpTotal != 0)
                    {
                        txtStock[ExpTotal].Text = ExpAmt.ToString();
                    }
                    txtStock[ExpTotal].TextChanged += txtStock_TextChanged;

                    txtStock[CUSTTotal].TextChanged -= txtStock_TextChanged;
                    if (CUSTTotal != 0)
                    {
                        txtStock[CUSTTotal].Text = CUSTAmt.ToString();
                    }
                    txtStock[CUSTTotal].TextChanged += txtStock_TextChanged;

                    txtStock[SGSTTotal].TextChanged -= txtStock_TextChanged;
                    if (SGSTTotal != 0)
                    {
                        txtStock[SGSTTotal].Text = SGSTAmt.ToString();
                    }
                    txtStock[SGSTTotal].TextChanged += txtStock_TextChanged;

                    txtStock[IGSTTotal].TextChanged -= txtStock_TextChanged;
                    if (IGSTTotal != 0)
                    {
                        txtStock[IGSTTotal].Text = IGSTAmt.ToString();
                    }
                    txtStock[IGSTTotal].TextChanged += txtStock_TextChanged;

                    txtStock[CESSTotal].TextChanged -= txtStock_TextChanged;
                    if (CESSTotal != 0)
                    {
                        txtStock[CESSTotal].Text = CESSAmt.ToString();
                    }
                    txtStock[CESSTotal].TextChanged += txtStock_TextChanged;
                }
            }

            // On the inclusive path BaseAmount is still Qty × rate as entered, so Total equals the
            // amount typed.
            if (stockvalues != null)
            {
                if (router != 0)
                {
                    stockvalues.Total = Math.Round(BaseAmount, 2);
                }
            }
            else if (router != 0)
            {
                // router 0 means there is no Total box.
                txtStock[router].TextChanged -= txtStock_TextChanged;
                if (router != 0)
                    txtStock[router].Text = Math.Round(BaseAmount, 2).ToString();
                txtStock[router].TextChanged += txtStock_TextChanged;
            }
        }
    }

}
