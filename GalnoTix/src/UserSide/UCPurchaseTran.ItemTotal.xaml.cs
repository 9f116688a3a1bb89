/*
 * Computes one purchase line's discount, scheme, VAT, extra-expense, GST and cess amounts and its
 * total, either for the line being typed into the txtStock boxes or for an existing row object
 * passed in. It first scans the boxes by Name to read their values and record each box's index,
 * then, for a row, replaces the read values with the row's own. With Include VAT checked on typed
 * entry it works backwards from the typed inclusive rate to a pre-discount rate; otherwise it
 * works forwards from quantity times rate. Results go back into the boxes, with
 * txtStock_TextChanged detached while writing, or into the row's properties, and that row is
 * returned. It shares the fields original_rate, rateboxnumber and baserateboxnumber with the rest
 * of the class.
 */
using GalnoTix.model;
using Syncfusion.Pdf.Parsing;
using System;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCPurchaseTran.xaml
    /// </summary>
    public partial class UCPurchaseTran : UserControl
    {

        /// <summary>
        /// Pass null to work on the entry boxes, or a row object exposing Qty, base_rate, Pur_Rate
        /// and the percent and amount properties to recompute and update that row; the return value
        /// is that same row, or null for the boxes.
        /// </summary>
        private dynamic populate_item_total(dynamic stockvalues = null)
        {
            // Totals over every vw_purchase row, used in row mode as the denominators when freight
            // and hamali charges are shared out across rows.
            decimal? frighttotalamount = 0, hamalitotalamount = 0;
            // Taken from the GST settings: 0, or a missing setting, shares a charge by row value
            // (Qty times Pur_Rate); any other value shares it by quantity.
            long? fright_sign = 0, hamali_sign = 0;
            decimal qty = 0, discount_per = 0,
                vat_per = 0, vat_amt = 0, cgst_per = 0, cgst_amt = 0, sgst_per = 0, sgst_amt = 0, igst_per = 0,
                igst_amt = 0, cess_per = 0, cess_amt = 0, discount_amt = 0, rate = 0, scheme_per = 0,
                scheme_amt = 0, extraexp_per = 0, extraexp_amt = 0, base_rate_amount = 0;
            decimal base_amount = 0, tmpcalrate;
            // Indices of the matching boxes in txtStock. Index 0 doubles as not found, so each
            // write below is skipped for a box at index 0, while the handler detach and attach for
            // a missing box fall on txtStock[0].
            int totalboxnumber = 0, vatamountboxnumber = 0, cgstamountboxnumber = 0, sgstamountboxnumber = 0,
                igstamountboxnumber = 0, discountamountboxnumber = 0, schemeamountboxnumber = 0,
                extraexpamountboxnumber = 0, cessamountboxnumber = 0;

            var hamail_value = vm.GST_Setting_tbl.FirstOrDefault(r => r.name == "Hamali");
            if (hamail_value != null)
                hamali_sign = hamail_value.value;
            var fright_value = vm.GST_Setting_tbl.FirstOrDefault(r => r.name == "Fright");
            if (fright_value != null)
                fright_sign = fright_value.value;
            // Example: rows of 10 at 50, 5 at 20 and 2 at 100 give 800 on the value basis and 17
            // on the quantity basis.
            if (hamali_sign == 0)
                hamalitotalamount = vw_purchase.Sum(r => r.Qty * r.Pur_Rate);
            else
                hamalitotalamount = vw_purchase.Sum(r => r.Qty);

            if (fright_sign == 0)
                frighttotalamount = vw_purchase.Sum(r => r.Qty * r.Pur_Rate);
            else
                frighttotalamount = vw_purchase.Sum(r => r.Qty);


            // The scan runs in both modes, since the box indices it records are needed even when a
            // row supplies the values. A failed TryParse leaves the value at 0, and a blank box
            // keeps its starting 0.
            for (int i = 0; i < countTxtStockController; i++)
            {

                if (txtStock[i].Name == "Qty")
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out qty);
                // A non-blank base_rate always sets original_rate, while Pur_Rate only fills
                // original_rate when it is still empty, so base_rate takes priority as the rate
                // the amount is built on; rate itself ends with whichever of the two boxes comes
                // later in txtStock.
                if (txtStock[i].Name == "base_rate")
                {
                    if (!String.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out rate);
                        original_rate = rate.ToString();
                    }
                    baserateboxnumber = i;
                }
                if (txtStock[i].Name == "Pur_Rate")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                    {
                        decimal.TryParse(txtStock[i].Text, out rate);
                        if (original_rate == "")
                            original_rate = rate.ToString();
                    }
                    rateboxnumber = i;
                }
                if (txtStock[i].Name == "VATAmt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out vat_amt);
                    vatamountboxnumber = i;
                }
                if (txtStock[i].Name == "CGST_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out cgst_amt);
                    cgstamountboxnumber = i;
                }
                if (txtStock[i].Name == "SGST_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out sgst_amt);
                    sgstamountboxnumber = i;
                }
                if (txtStock[i].Name == "IGST_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out igst_amt);
                    igstamountboxnumber = i;
                }
                if (txtStock[i].Name == "Cess_in_Amt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out cess_amt);
                    cessamountboxnumber = i;
                }
                if (txtStock[i].Name == "Vat_in_Per")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out vat_per);
                }
                if (txtStock[i].Name == "CGST_in_per")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out cgst_per);
                }
                if (txtStock[i].Name == "SGST_in_per")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out sgst_per);
                }
                if (txtStock[i].Name == "IGST_in_per")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out igst_per);
                }
                if (txtStock[i].Name == "Cess_in_per")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out cess_per);
                }


                if (txtStock[i].Name == "Disc_in_Per")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out discount_per);
                }
                if (txtStock[i].Name == "DisAmt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out discount_amt);
                    discountamountboxnumber = i;
                }
                if (txtStock[i].Name == "SchemePer")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out scheme_per);
                }
                if (txtStock[i].Name == "SchemeAmt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out scheme_amt);
                    schemeamountboxnumber = i;
                }
                if (txtStock[i].Name == "ExpPer")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out extraexp_per);
                }
                if (txtStock[i].Name == "ExpAmt")
                {
                    if (!string.IsNullOrWhiteSpace(txtStock[i].Text))
                        decimal.TryParse(txtStock[i].Text, out extraexp_amt);
                    extraexpamountboxnumber = i;
                }
                if (txtStock[i].Name == "Total")
                {
                    totalboxnumber = i;
                }
            }
            if (stockvalues != null)
            {
                qty = Convert.ToDecimal(stockvalues.Qty);
                // A null or zero rate on the row is ignored. original_rate is cleared first, so a
                // rate left from the boxes or an earlier row is not kept.
                original_rate = "";
                // As in the box scan, base_rate wins for original_rate and Pur_Rate is only a
                // fallback, though rate ends as Pur_Rate when both are set, and rate is what the
                // freight and hamali shares use.
                if (!(stockvalues.base_rate == null || stockvalues.base_rate == 0))
                {
                    rate = Convert.ToDecimal(stockvalues.base_rate);
                    original_rate = rate.ToString();
                }
                if (!(stockvalues.Pur_Rate == null || stockvalues.Pur_Rate == 0))
                {
                    rate = Convert.ToDecimal(stockvalues.Pur_Rate);
                    if (original_rate == "")
                        original_rate = rate.ToString();
                }
                vat_amt = Convert.ToDecimal(stockvalues.VATAmt);
                cgst_amt = Convert.ToDecimal(stockvalues.CGST_in_per);
                sgst_amt = Convert.ToDecimal(stockvalues.SGST_in_per);
                igst_amt = Convert.ToDecimal(stockvalues.IGST_in_per);
                cess_amt = Convert.ToDecimal(stockvalues.Cess_in_per);
                vat_per = Convert.ToDecimal(stockvalues.Vat_in_Per);
                cgst_per = Convert.ToDecimal(stockvalues.CGST_in_per);
                sgst_per = Convert.ToDecimal(stockvalues.SGST_in_per);
                igst_per = Convert.ToDecimal(stockvalues.IGST_in_per);
                cess_per = Convert.ToDecimal(stockvalues.Cess_in_per);
                discount_per = Convert.ToDecimal(stockvalues.Disc_in_Per);
                discount_amt = Convert.ToDecimal(stockvalues.DisAmt);
                scheme_per = Convert.ToDecimal(stockvalues.SchemePer);
                scheme_amt = Convert.ToDecimal(stockvalues.SchemeAmt);
                extraexp_per = Convert.ToDecimal(stockvalues.ExpPer);
                extraexp_amt = Convert.ToDecimal(stockvalues.ExpAmt);
            }
            // With no rate found the amount is built on 0. Otherwise the chosen rate is written
            // back: into the Pur_Rate box for typed entry, with the handler detached so the write
            // raises no txtStock_TextChanged, or into the row's Pur_Rate. Both writes need a
            // located Pur_Rate box and a nonzero quantity.
            if (original_rate == "")
                original_rate = "0";
            else if (stockvalues == null)
            {
                txtStock[rateboxnumber].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                if (rateboxnumber != 0 && qty != 0)
                    txtStock[rateboxnumber].Text = Convert.ToString(original_rate);
                txtStock[rateboxnumber].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
            }
            else
                if (rateboxnumber != 0 && qty != 0)
                stockvalues.Pur_Rate = Convert.ToDecimal(original_rate);
            // Example: qty 10 at rate 50 gives 500. With Include VAT this is the tax-inclusive
            // amount; otherwise it is the gross before discount.
            base_amount = qty * Convert.ToDecimal(original_rate);

            base_rate_amount = base_amount;
            // Include VAT applies only to typed entry. The steps peel charges off in reverse of
            // the forward order: GST and cess, then VAT and extra expense, then scheme, then
            // discount, ending at the amount before discount.
            if (chkIncludeVat.IsChecked == true && stockvalues == null)
            {
                // Example: 500 with CGST 9 and SGST 9 gives 100 * 500 / 118 = 423.72881356, so
                // CGST and SGST are 38.14 each.
                decimal base_with_tax = System.Math.Round(100 * base_rate_amount / (100 + cgst_per + sgst_per + igst_per + cess_per), 8);
                decimal cgst_in_amt = System.Math.Round(base_with_tax * cgst_per / 100, 2);
                decimal sgst_in_amt = System.Math.Round(base_with_tax * sgst_per / 100, 2);
                decimal igst_in_amt = System.Math.Round(base_with_tax * igst_per / 100, 2);
                decimal cess_in_amt = System.Math.Round(base_with_tax * cess_per / 100, 2);
                if (vat_per != 0)
                {
                    // VAT and extra expense were both on top of the post-scheme base, so they are
                    // backed out together the same way as GST. When a percent is zero, its typed
                    // fixed amount is subtracted instead.
                    tmpcalrate = System.Math.Round(100 * (extraexp_per != 0 ? base_with_tax : base_with_tax - extraexp_amt) / (100 + vat_per + extraexp_per), 8);
                    vat_amt = System.Math.Round(tmpcalrate * vat_per / 100, 2);
                    base_with_tax = tmpcalrate;
                }
                else
                    base_with_tax =  base_with_tax - vat_amt;

                if (extraexp_per != 0)
                {
                    // When VAT was nonzero the joint back-out above already removed the extra
                    // expense, so its amount is just taken from that result; otherwise the percent
                    // is backed out alone or, with no percent, the typed fixed amount is
                    // subtracted.
                    tmpcalrate = vat_per != 0 ? base_with_tax : System.Math.Round(100 * base_with_tax / (100 + extraexp_per), 8);
                    extraexp_amt = System.Math.Round(tmpcalrate * extraexp_per / 100, 2);
                    base_with_tax = tmpcalrate;
                }
                else if (vat_per == 0)
                    base_with_tax =  base_with_tax - extraexp_amt;
                // Scheme and discount are added back rather than removed: for a percent p the
                // pre-charge amount is x * 100 / (100 - p), and the charge is the difference.
                // Example: 423.73 with a 10 percent scheme gives tmpcalrate 4.70811111, scheme
                // 47.08 and a pre-scheme amount of 470.81. With no percent the typed fixed amount
                // is added back.
                if (scheme_per != 0)
                {
                    tmpcalrate = System.Math.Round(base_with_tax / (100 - scheme_per), 8);
                    scheme_amt = System.Math.Round(tmpcalrate * scheme_per, 2);
                    base_with_tax = tmpcalrate * 100;
                }
                else
                    base_with_tax = base_with_tax +  scheme_amt;
                if (discount_per != 0)
                {
                    tmpcalrate = System.Math.Round(base_with_tax / (100 - discount_per), 8);
                    discount_amt = System.Math.Round(tmpcalrate * discount_per, 2);
                    base_with_tax = tmpcalrate * 100;
                }
                else
                    base_with_tax = base_with_tax +  discount_amt;

                // Handlers are detached from every amount box before any is written, so filling
                // one box raises no txtStock_TextChanged while the others still hold old values.
                txtStock[vatamountboxnumber].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[extraexpamountboxnumber].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[cgstamountboxnumber].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[sgstamountboxnumber].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[igstamountboxnumber].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[cessamountboxnumber].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[discountamountboxnumber].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[schemeamountboxnumber].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                if (discountamountboxnumber != 0)
                    txtStock[discountamountboxnumber].Text = discount_amt.ToString();
                if (vatamountboxnumber != 0)
                    txtStock[vatamountboxnumber].Text = vat_amt.ToString();
                if (extraexpamountboxnumber != 0)
                    txtStock[extraexpamountboxnumber].Text = extraexp_amt.ToString();
                if (cgstamountboxnumber != 0)
                    txtStock[cgstamountboxnumber].Text = cgst_in_amt.ToString();
                if (sgstamountboxnumber != 0)
                    txtStock[sgstamountboxnumber].Text = sgst_in_amt.ToString();
                if (igstamountboxnumber != 0)
                    txtStock[igstamountboxnumber].Text = igst_in_amt.ToString();
                if (cessamountboxnumber != 0)
                    txtStock[cessamountboxnumber].Text = cess_in_amt.ToString();
                if (schemeamountboxnumber != 0)
                    txtStock[schemeamountboxnumber].Text = scheme_amt.ToString();
                // Each reattach is preceded by another removal. When several indices fall back to
                // 0, txtStock[0] was detached several times above; the remove-then-add pairs leave
                // it, like every other box, with the handler attached once.
                txtStock[schemeamountboxnumber].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[schemeamountboxnumber].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[extraexpamountboxnumber].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[extraexpamountboxnumber].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[vatamountboxnumber].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[vatamountboxnumber].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[cgstamountboxnumber].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[cgstamountboxnumber].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[sgstamountboxnumber].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[sgstamountboxnumber].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[igstamountboxnumber].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[igstamountboxnumber].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[cessamountboxnumber].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[cessamountboxnumber].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[discountamountboxnumber].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[discountamountboxnumber].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                txtStock[rateboxnumber].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                // The rate box gets the pre-discount per-unit rate, e.g. 470.81 / 10 = 47.08 when
                // there is no discount. The Total box below still shows qty times the typed rate,
                // since base_amount is not changed in this branch.
                if (rateboxnumber != 0 && qty != 0)
                    txtStock[rateboxnumber].Text = Convert.ToString(System.Math.Round(base_with_tax / qty, 2));
                txtStock[rateboxnumber].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
            }
            else
            {
                // Forward order: discount comes off the gross, scheme off what remains, and VAT
                // and extra expense are charged on the post-scheme amount. A zero percent keeps
                // the typed or stored fixed amount. Example: 500 with a 5 percent discount gives
                // 25, leaving 475.
                if (discount_per != 0)
                    discount_amt = System.Math.Round(base_amount * discount_per / 100, 2);
                base_amount = base_amount - discount_amt;

                if (scheme_per != 0)
                    scheme_amt = System.Math.Round(base_amount * scheme_per / 100, 2);
                base_amount = base_amount - scheme_amt;
                // Kept so extra expense is charged on the post-scheme amount, not on the amount
                // after VAT is added.
                decimal baseforexp = base_amount;
                if (vat_per != 0)
                    vat_amt = System.Math.Round(baseforexp * vat_per / 100, 2);

                // Row mode gives this row its part of the purchase's freight and hamali charges.
                // The net charge is the '+' entries minus the '-' entries of perticular_tran_list1
                // whose perticular contains the name.
                if (stockvalues != null)
                {
                    frighttotalamount = frighttotalamount ?? 0;
                    decimal? frighttaxesum = (perticular_tran_list1.Where(r => r.perticular.Contains("Fright") && r.plusminus == "+")?.Sum(r => r.amount) ?? 0) - (perticular_tran_list1.Where(r => r.perticular.Contains("Fright") && r.plusminus == "-")?.Sum(r => r.amount) ?? 0);
                    decimal? vatFrieghtAmount, ExpFrieghtAmount;
                    // A zero total gives a zero share and avoids dividing by zero. Example: net
                    // freight 200 over a value total of 10000, for a row of 10 at 50, gives 200 /
                    // 10000 * 500 = 10.00.
                    if (frighttotalamount == 0)
                        vatFrieghtAmount = 0;
                    else if (fright_sign == 0)
                        vatFrieghtAmount = (frighttaxesum / frighttotalamount) * (qty * rate);
                    else
                        vatFrieghtAmount = (frighttaxesum / frighttotalamount) * qty;
                    // The freight share is stored as the extra expense amount.
                    extraexp_amt = Math.Round(Convert.ToDecimal(vatFrieghtAmount), 2);

                    hamalitotalamount = hamalitotalamount ?? 0;
                    decimal? hamalitaxtotal = (perticular_tran_list1.Where(r => r.perticular.Contains("Hamali") && r.plusminus == "+")?.Sum(r => r.amount) ?? 0) - (perticular_tran_list1.Where(r => r.perticular.Contains("Hamali") && r.plusminus == "-")?.Sum(r => r.amount) ?? 0);
                    if (hamalitotalamount == 0)
                        ExpFrieghtAmount = 0;
                    else if (hamali_sign == 0)
                        ExpFrieghtAmount = (hamalitaxtotal / hamalitotalamount) * (qty * rate);
                    else
                        ExpFrieghtAmount = (hamalitaxtotal / hamalitotalamount) * qty;
                    // The hamali share replaces the VAT amount worked out from the VAT percent
                    // above; both shares are then added to the base.
                    vat_amt = Math.Round(Convert.ToDecimal(ExpFrieghtAmount), 2);
                    base_amount = base_amount + vat_amt;
                    base_amount = base_amount + extraexp_amt;
                }
                else
                {
                    // Typed entry: VAT, then extra expense from its percent or its fixed amount,
                    // are both charged on baseforexp.
                    base_amount = base_amount + vat_amt;
                    if (extraexp_per != 0)
                        extraexp_amt = System.Math.Round(baseforexp * extraexp_per / 100, 2);
                    base_amount = base_amount + extraexp_amt;
                }

                // GST and cess are charged on the amount after discount, scheme, VAT and extra
                // expense. Example: 475 with CGST 9 and SGST 9 adds 42.75 twice, for 560.50.
                cgst_amt = System.Math.Round(base_amount * cgst_per / 100, 2);
                sgst_amt = System.Math.Round(base_amount * sgst_per / 100, 2);
                igst_amt = System.Math.Round(base_amount * igst_per / 100, 2);
                cess_amt = System.Math.Round(base_amount * cess_per / 100, 2);
                base_amount = base_amount + cgst_amt + sgst_amt + igst_amt + cess_amt;

                // Row mode writes the amounts into the row, typed entry into the boxes with each
                // box's handler detached during its write; percents are never written back.
                if (stockvalues != null)
                {
                    stockvalues.SchemeAmt = scheme_amt;
                    stockvalues.DisAmt = discount_amt;
                    stockvalues.VATAmt = vat_amt;
                    stockvalues.ExpAmt = extraexp_amt;
                    stockvalues.Cess_in_Amt = cess_amt;
                    stockvalues.CGST_in_Amt = cgst_amt;
                    stockvalues.SGST_in_Amt = sgst_amt;
                    stockvalues.IGST_in_Amt = igst_amt;
                }
                else
                {
                    txtStock[schemeamountboxnumber].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                    if (schemeamountboxnumber != 0)
                        txtStock[schemeamountboxnumber].Text = scheme_amt.ToString();
                    txtStock[schemeamountboxnumber].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                    txtStock[discountamountboxnumber].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                    if (discountamountboxnumber != 0)
                        txtStock[discountamountboxnumber].Text = discount_amt.ToString();
                    txtStock[discountamountboxnumber].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                    txtStock[vatamountboxnumber].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                    if (vatamountboxnumber != 0)
                        txtStock[vatamountboxnumber].Text = vat_amt.ToString();
                    txtStock[vatamountboxnumber].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                    txtStock[extraexpamountboxnumber].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                    if (extraexpamountboxnumber != 0)
                        txtStock[extraexpamountboxnumber].Text = extraexp_amt.ToString();
                    txtStock[extraexpamountboxnumber].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                    txtStock[cgstamountboxnumber].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                    if (cgstamountboxnumber != 0)
                        txtStock[cgstamountboxnumber].Text = cgst_amt.ToString();
                    txtStock[cgstamountboxnumber].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                    txtStock[sgstamountboxnumber].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                    if (sgstamountboxnumber != 0)
                        txtStock[sgstamountboxnumber].Text = sgst_amt.ToString();
                    txtStock[sgstamountboxnumber].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                    txtStock[igstamountboxnumber].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                    if (igstamountboxnumber != 0)
                        txtStock[igstamountboxnumber].Text = igst_amt.ToString();
                    txtStock[igstamountboxnumber].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                    txtStock[cessamountboxnumber].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                    if (cessamountboxnumber != 0)
                        txtStock[cessamountboxnumber].Text = cess_amt.ToString();
                    txtStock[cessamountboxnumber].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
                }
            }
            // A row gets its Total only when the entry form has a Total box at a nonzero index,
            // since totalboxnumber comes from the box scan.
            if (stockvalues != null)
            {
                if (totalboxnumber != 0)
                {
                    stockvalues.Total = System.Math.Round(base_amount, 2);
                }

            }
            else if (totalboxnumber != 0)
            {
                txtStock[totalboxnumber].TextChanged -= new TextChangedEventHandler(txtStock_TextChanged);
                if (totalboxnumber != 0)
                    txtStock[totalboxnumber].Text = System.Math.Round(base_amount, 2).ToString();
                txtStock[totalboxnumber].TextChanged += new TextChangedEventHandler(txtStock_TextChanged);
            }

            // Null for typed entry; otherwise the same row object, now updated.
            return (stockvalues);
        }
    }
}
