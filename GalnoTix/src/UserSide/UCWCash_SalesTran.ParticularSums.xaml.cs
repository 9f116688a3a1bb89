/*
 * Works out a sales transaction's totals by summing the line totals, then passing the running sum
 * through charge rows from two particular lists, one stage per "perticular_on" value. The figure
 * is written to the total, net and gross boxes as it goes. Stage order matters because each charge
 * is worked out on the sum left by the one before.
 */
using System;
using System.Linq;
using GalnoTix.model;

namespace GalnoTix.UserSide
{
    public partial class UCWCash_SalesTran
    {
        void calculate()
        {
            string on;
            decimal? sum = 0;
            txt_total_amount.Text = "0";
            txt_net_amount.Text = "0";
            txt_gross_amount.Text = "0";
                if (txtid.Text != "")
                {
                    Convert.ToInt64(txtid.Text);
                }
                // A null Total makes the nullable sum null for every later step.
                foreach (vw_wcash_sales_tran list in vw_wcash_sales.ToList())
                {
                    sum = sum + list.Total;
                }
                txt_total_amount.Text = sum.ToString();
                on = "Total Amount";
                sum = Perticular_list_sum(sum, on);
                on = "Net Amount";
                sum = Perticular_list_sum(sum, on);
                txt_net_amount.Text = sum.ToString();
                // The net figure is captured before these stages, so list1's "Net Amount" and
                // "Gross Amount" rows change only the gross.
                sum = Perticular_list1_sum(sum, on);
                on = "Gross Amount";
                sum = Perticular_list1_sum(sum, on);
            Load_Perticular();
            Load_Perticular1();
                // A manual round-off is added only when its text parses as a decimal.
                if (chk_manual.IsChecked == true && txt_round_off.Text != "")
                {
                    decimal all;
                    if (decimal.TryParse(txt_round_off.Text, out all))
                        sum = sum + all;
                }
                txt_gross_amount.Text = sum.ToString();
                // When GST is included, gross shows the net figure instead.
                if (chkIncGST.IsChecked == true)
                {
                    txt_gross_amount.Text = txt_net_amount.Text;
                }

                Load_Perticular();
                Load_Perticular1();
        }

        private decimal? Perticular_list1_sum(decimal? sum, string on)
        {
            foreach (vw_purchase_taxes_tran_tbl list in perticular_tran_list1.Where(r => r.perticular_on == on))
            {
                // Percent rows overwrite their stored amount, e.g. sum 1000 at 5% gives 50.00;
                // zero-percent rows keep their fixed amount. "+" adds it, any other sign
                // subtracts.
                if (list.percent != 0)
                    list.amount = Convert.ToDecimal(Math.Round((Convert.ToDecimal(sum * list.percent) / 100), 2));
                if (list.plusminus == "+")
                    sum = sum + list.amount;
                else
                    sum = sum - list.amount;
            }
            return sum;
        }
        /// <summary>
        /// Same as the method above, but over perticular_tran_list.
        /// </summary>
        private decimal? Perticular_list_sum(decimal? sum, string on)
        {
            foreach (vw_purchase_taxes_tran_tbl list in perticular_tran_list.Where(r => r.perticular_on == on))
            {
                if (list.percent != 0)
                    list.amount = Convert.ToDecimal(Math.Round((Convert.ToDecimal(sum * list.percent) / 100), 2));
                if (list.plusminus == "+")
                    sum = sum + list.amount;
                else
                    sum = sum - list.amount;
            }
            return sum;
        }
    }
}
