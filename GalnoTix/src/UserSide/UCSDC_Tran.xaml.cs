/*
 * Works out an invoice's total, net and gross amounts from the vw_SDC rows and writes them to
 * three text boxes. calculate sums the row totals, then runs them through two helpers that add or
 * subtract the percentage or fixed adjustments held in perticular_tran_list and
 * perticular_tran_list1. Each helper passes its running amount on to the next, so adjustment order
 * matters. The helpers also write computed percentage amounts back onto the list items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.XlsIO;
using Syncfusion.UI.Xaml.Grid.Converter;
using GalnoTix.model;
using Brushes = System.Windows.Media.Brushes;
using Image = System.Windows.Controls.Image;
using System.Data;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCSDC_Tran.xaml
    /// </summary>
    public partial class UCSDCTran : UserControl
    {
        void calculate()
        {
            // Reset the boxes first so an exception further down leaves zeros rather than stale
            // figures.
            txt_total_amount.Text = "0";
            txt_net_amount.Text = "0";
            txt_gross_amount.Text = "0";

            decimal? total = 0;

            if (txtid.Text != "")
            {
                long id = Convert.ToInt64(txtid.Text);
            }

            foreach (var item in vw_SDC.ToList())
            {
                // Lifted decimal? addition: one null Total makes the whole total null, and so
                // every later figure.
                total = total + item.Total;
            }
            txt_total_amount.Text = total.ToString();

            decimal? sum = total;
            string on = "Total Amount";
            // Total-amount adjustments come first, and net-amount ones then apply to that result.
            sum = Perticular_list_sum(sum, on);

            on = "Net Amount";
            sum = Perticular_list_sum(sum, on);

            txt_net_amount.Text = sum.ToString();
            // Net-amount entries in the second list change the gross figure only, because the net
            // box has already been written.
            sum = Perticular_list1_sum(sum, on);

            on = "Gross Amount";
            sum = Perticular_list1_sum(sum, on);

            Load_Perticular();
            Load_Perticular1();

            if (chk_manual.IsChecked == true)
            {
                if (txt_round_off.Text != "")
                {
                    decimal round_off;
                    // Text that does not parse as a decimal is ignored without any message.
                    if (decimal.TryParse(txt_round_off.Text, out round_off))
                        sum = (sum + round_off);
                }
            }
            txt_gross_amount.Text = sum.ToString();

            if (chkIncGST.IsChecked == true)
            {
                // With GST included, the gross box shows the net figure, and round-off and
                // second-list adjustments are dropped.
                txt_gross_amount.Text = txt_net_amount.Text;
            }

            Load_Perticular();
            Load_Perticular1();

        }
        private decimal? Perticular_list1_sum(decimal? sum, string on)
        {
            var list = perticular_tran_list1.Where(r => r.perticular_on == on).ToList();
            foreach (var item in list)
            {
                if (item.percent != 0)
                {
                    // The percentage applies to the running sum, so entries compound. For example,
                    // 1000 with +5% gives 1050, then -2% takes off 21.00, leaving 1029.
                    item.amount = Convert.ToDecimal(Math.Round(Convert.ToDecimal((sum * item.percent) / 100), 2));
                }
                if (item.plusminus == "+")
                {
                    sum = (sum + item.amount);
                }
                else
                {
                    // Any sign other than "+" subtracts.
                    sum = (sum - item.amount);
                }
            }
            return sum;
        }
        private decimal? Perticular_list_sum(decimal? sum, string on)
        {
            var list = perticular_tran_list.Where(r => r.perticular_on == on).ToList();
            foreach (var item in list)
            {
                // A zero percent keeps the item's stored amount as a fixed adjustment.
                if (item.percent != 0)
                {
                    item.amount = Convert.ToDecimal(Math.Round(Convert.ToDecimal((sum * item.percent) / 100), 2));
                }
                if (item.plusminus == "+")
                {
                    sum = (sum + item.amount);
                }
                else
                {
                    sum = (sum - item.amount);
                }
            }
            return sum;
        }
    }
}
