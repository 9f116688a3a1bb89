/*
 * Computes the cash-sale totals shown on this control. The Total of every row in vw_cash_sales is
 * summed, then run through two lists of extra charges. Each list only applies rows whose
 * perticular_on matches the label passed in, and each row adds to or subtracts from a running sum.
 * The results are written to the total, net and gross amount text boxes.
 */
namespace GalnoTix.UserSide
{
    using System;
    using System.Linq;
    using System.Windows.Controls;
    using System.Windows;
    using GalnoTix.model;
    using System.Reflection;

    /// <summary>
    /// Interaction logic for UCCash_SalesTran.xaml
    /// </summary>
    public partial class UCCash_SalesTran : UserControl
    {
        private void calculate()
        {

            Logging lg = new Logging(this.GetType().Name, MethodBase.GetCurrentMethod().Name, "Calculat", null, null, null, null, null);
            PropGetSet.log.Info(lg.ToString());

            // Reset first so each recalculation starts from zero rather than from the last values
            // shown.
            txt_total_amount.Text = "0";
            txt_net_amount.Text = "0";
            txt_gross_amount.Text = "0";

            decimal? t_amt;
            string lbl_text;
            t_amt = 0;
            if (txtid.Text != "")
            {
                Convert.ToInt64(txtid.Text);
            }
            foreach (vw_cash_sales_tran lst in vw_cash_sales.ToList())
            {
                t_amt = t_amt + lst.Total;

            }
            txt_total_amount.Text = t_amt.ToString();
            lbl_text = "Total Amount";
            // The order matters: "Total Amount" rows of the first list apply before its "Net
            // Amount" rows, and the result after both is the net amount.
            t_amt = Perticular_list_sum(t_amt, lbl_text);
            lbl_text = "Net Amount";
            t_amt = Perticular_list_sum(t_amt, lbl_text);
            txt_net_amount.Text = t_amt.ToString();
            // The second list starts from the net amount, with its "Net Amount" rows applied
            // before its "Gross Amount" rows.
            t_amt = Perticular_list1_sum(t_amt, lbl_text);
            lbl_text = "Gross Amount";
            t_amt = Perticular_list1_sum(t_amt, lbl_text);
            Load_Perticular();
            Load_Perticular1();

            if (chk_manual.IsChecked == true)
            {
                decimal round_off;
                // A manual round-off that fails to parse is ignored and leaves the gross
                // unchanged.
                if (decimal.TryParse(txt_round_off.Text, out round_off))
                    t_amt = t_amt + round_off;
            }
            txt_gross_amount.Text = t_amt.ToString();



            // With GST-inclusive checked, the gross box shows the net amount and the computed
            // gross is discarded.
            if (chkIncGST.IsChecked == true)
            {
                txt_gross_amount.Text = txt_net_amount.Text;
            }
            Load_Perticular();
            Load_Perticular1();

            lg = new Logging(this.GetType().Name, MethodBase.GetCurrentMethod().Name, "Calculate End", t_amt, txtid.Text, null, null, null);
            PropGetSet.log.Info(lg.ToString());

        }

        private decimal? Perticular_list1_sum(decimal? sum, string on)
        {
            foreach (vw_purchase_taxes_tran_tbl item in perticular_tran_list1.Where(r => r.perticular_on == on))
            {
                // A non-zero percent is taken of the running sum, so earlier rows compound. For
                // example, a sum of 1000 at 5 percent gives 50.00.
                if (item.percent != 0)
                    item.amount = Convert.ToDecimal(Math.Round(Convert.ToDecimal(sum * item.percent) / 100, 2));
                // Any sign other than "+" subtracts.
                if (item.plusminus == "+")
                    sum = sum + item.amount;
                else
                    sum = sum - item.amount;
            }
            return sum;
        }

        private decimal? Perticular_list_sum(decimal? sum, string on)
        {
            foreach (vw_purchase_taxes_tran_tbl item in perticular_tran_list.Where(r => r.perticular_on == on))
            {
                if (item.percent != 0)
                    item.amount = Convert.ToDecimal(Math.Round(Convert.ToDecimal(sum * item.percent) / 100, 2));
                if (item.plusminus == "+")
                    sum = sum + item.amount;
                else
                    sum = sum - item.amount;
            }
            return sum;
        }
    }
}
