/*
 * Works out a wholesale transaction's total, net and gross amounts and writes them to the text
 * boxes. It sums each row's Total, then applies two lists of percentage or fixed adjustments in
 * stages keyed by their perticular_on label, applying the first list before the net amount and the
 * second before the gross amount. An optional manual round-off comes last.
 */
using GalnoTix.model;
using Syncfusion.UI.Xaml.Grid;
using System;
using System.Linq;
using System.Windows.Controls;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCWholesalesTran.xaml
    /// </summary>
    public partial class UCWholeSalesTran : UserControl
    {
        void calculate()
        {
            txt_total_amount.Text = "0";
            txt_net_amount.Text = "0";
            txt_gross_amount.Text = "0";
            decimal? sum = 0;

            if (txtid.Text != "")
            {
                long org_tran_id = Convert.ToInt64(txtid.Text);
            }

            foreach (var r in vw_wholesales)
            {
                // A null Total makes sum null from then on, because lifted decimal addition yields
                // null.
                sum = sum + r.Total;
            }

            txt_total_amount.Text = sum.ToString();

            string title = "Total Amount";
            // Each stage works on the running sum, so net-stage adjustments compound on top of
            // total-stage ones.
            sum = Perticular_list_sum(sum, title);

            title = "Net Amount";
            sum = Perticular_list_sum(sum, title);
            txt_net_amount.Text = sum.ToString();

            // Second-list entries tagged "Net Amount" run after the net box is filled, so they
            // change only the gross figure.
            sum = Perticular_list1_sum(sum, title);
            title = "Gross Amount";
            sum = Perticular_list1_sum(sum, title);

            Load_Perticular();
            Load_Perticular1();

            // The round-off is added only when manual mode is on and the text parses as a decimal;
            // otherwise it is silently ignored.
            if (chk_manual.IsChecked == true && txt_round_off.Text != "")
            {
                decimal val;
                if (decimal.TryParse(txt_round_off.Text, out val))
                {
                    sum = sum + val;
                }
            }

            txt_gross_amount.Text = sum.ToString();
            
            if (chkIncGST.IsChecked == true)
            {
                // With GST included, the shown gross is replaced by the net amount, though sum was
                // still computed.
                txt_gross_amount.Text = txt_net_amount.Text;
            }
            Load_Perticular();
            Load_Perticular1();
        }

        private decimal? Perticular_list1_sum(decimal? sum,string on)
        {
            foreach (vw_purchase_taxes_tran_tbl g in perticular_tran_list1.Where(r => r.perticular_on == on))
            {
                if (g.percent != 0)
                {
                    // Percent entries are recalculated from the running sum, e.g. 5% of 1000 gives
                    // 50.00, making sum 1050, so the next 2% entry gives 21.00. Zero-percent
                    // entries keep their stored fixed amount.
                    g.amount = Convert.ToDecimal(Math.Round(Convert.ToDecimal(((sum * g.percent) / 100)), 2));
                }

                if (g.plusminus == "+")
                {
                    sum = sum + g.amount;
                }
                else
                {
                    sum = sum - g.amount;
                }
            }
            return sum;
        }

        private decimal? Perticular_list_sum(decimal? sum, string on)
        {
            foreach (vw_purchase_taxes_tran_tbl g in perticular_tran_list.Where(r => r.perticular_on == on))
            {
                if (g.percent != 0)
                {
                    g.amount = Convert.ToDecimal(Math.Round(Convert.ToDecimal(((sum * g.percent) / 100)), 2));
                }

                if (g.plusminus == "+")
                {
                    sum = sum + g.amount;
                }
                else
                {
                    sum = sum - g.amount;
                }
            }
            return sum;
        }
    }
}
