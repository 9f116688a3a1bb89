/*
 * Works out the total, net and gross amounts of a transaction from its rows and two lists of
 * particular charges. calculate adds up the Total of each row in vw_DC, then passes that running
 * sum through Perticular_list_sum and Perticular_list1_sum for each stage name. Both helpers
 * change the amount stored on percentage entries, so calculate reloads both lists afterwards to
 * show the new values.
 */
using GalnoTix.model;
using Syncfusion.UI.Xaml.Grid;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCDCTran.xaml
    /// </summary>
    public partial class UCDCTran : UserControl
    {
        private void calculate()
        {
            txt_total_amount.Text = "0";
            txt_net_amount.Text = "0";
            txt_gross_amount.Text = "0";
                    decimal? totalAmount = 0;
            string on;

            if (this.txtid.Text != "")
            {
                Convert.ToInt64(this.txtid.Text); 
                
            }

            
            // A null Total on any row makes the nullable sum null, and it stays null through every
            // later stage.
            foreach (var r in vw_DC.ToList())
            {
                totalAmount = totalAmount + r.Total;
            }

            txt_total_amount.Text = totalAmount.ToString();

            on = "Total Amount";
            // Order matters here, because each stage works out its percentages from the running
            // sum left by the stage before it.
            totalAmount = Perticular_list_sum(totalAmount, on);
            on = "Net Amount";
            totalAmount = Perticular_list_sum(totalAmount, on);

            txt_net_amount.Text = totalAmount.ToString();
            totalAmount = Perticular_list1_sum(totalAmount, on);


            on = "Gross Amount";
            totalAmount = Perticular_list1_sum(totalAmount, on);

            Load_Perticular();
            Load_Perticular1();


            // The round-off is added only when manual mode is checked and the text parses as a
            // decimal; anything else is ignored.
            if (chk_manual.IsChecked == true)
            {
                if (txt_round_off.Text != "")
                {
                    decimal t;
                    if (decimal.TryParse(txt_round_off.Text, out t))
                    {
                        totalAmount = totalAmount + t;
                    }

                }
            }
            txt_gross_amount.Text = totalAmount.ToString();


            if (chkIncGST.IsChecked == true)
            {
                // When GST is included, gross shows the net value instead, so the later charges
                // and the round-off do not appear.
                txt_gross_amount.Text = txt_net_amount.Text;
            }

            Load_Perticular();
            Load_Perticular1();
        }

        private decimal? Perticular_list1_sum(decimal? sum, string on)
        {
            // Matching entries are applied one after another, and each percentage is taken of the
            // sum as changed by the entries before it.
            foreach (var r in perticular_tran_list1.Where(w => w.perticular_on == on))
            {
                if (r.percent != 0)
                {
                    // For example, a sum of 1000 at 18 percent stores an amount of 180.00. A
                    // percent of zero keeps the stored amount as a fixed charge.
                    r.amount = Convert.ToDecimal(Math.Round(Convert.ToDecimal(sum * r.percent) / 100, 2));
                }
                if (r.plusminus == "+")
                {
                    sum = sum + r.amount;
                }
                else
                {
                    sum = sum - r.amount;
                }
            }

            return sum;
        }
        private decimal? Perticular_list_sum(decimal? sum, string on)
        {
            foreach (var r in perticular_tran_list.Where(w => w.perticular_on == on))
            {
                if (r.percent != 0)
                {
                    r.amount = Convert.ToDecimal(Math.Round(Convert.ToDecimal(sum * r.percent) / 100, 2));
                }
                if (r.plusminus == "+")
                {
                    sum = sum + r.amount;
                }
                else
                {
                    sum = sum - r.amount;
                }
            }
            return sum;
        }
    }
}
