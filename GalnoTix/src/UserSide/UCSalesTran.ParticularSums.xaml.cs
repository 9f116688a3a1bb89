/*
 * Works out a sales transaction's totals and shows them in the total, net and gross boxes. The
 * line totals in vw_sales are summed, and the sum is then adjusted by entries in two particular
 * lists, matched on a stage label. Each matching entry adds or subtracts its amount, and
 * percentage entries first recompute that amount from the running sum. A manual round-off and the
 * GST-inclusive option then shape the gross figure.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GalnoTix.model;
using System.Data.OleDb;
using System.Data;
using System.Linq;
using log4net;
using Syncfusion.XlsIO;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Converter;
using Syncfusion.Windows.Controls.Input;

namespace GalnoTix.UserSide
{
    public partial class UCSalesTran : UserControl
    {

        private void calculate()
        {
            txt_total_amount.Text = "0";
            txt_net_amount.Text = "0";
            txt_gross_amount.Text = "0";
            decimal? total = 0;
            string on;

            if (txtid.Text != "")
            {
                Int64 id= Convert.ToInt64(txtid.Text);
            }

            
            // The total is nullable, so one null line Total makes the whole sum null.
            foreach (vw_sales_tran r in vw_sales.ToList())
            {
                total += r.Total;
            }
            txt_total_amount.Text = total.ToString();
            on = "Total Amount";
            // The first list applies its "Total Amount" entries and then its "Net Amount" entries,
            // and that result is shown as the net amount.
            total = Perticular_list_sum(total, on);
            on = "Net Amount";
            total = Perticular_list_sum(total, on);
            txt_net_amount.Text = total.ToString();
            total = Perticular_list1_sum(total, on);
            on = "Gross Amount";
            total = Perticular_list1_sum(total, on);
            Load_Perticular();
            Load_Perticular1();
            // The round-off is added only when manual is checked and the text parses; any other
            // text is ignored.
            if (chk_manual.IsChecked == true && txt_round_off.Text != "")
            {
                decimal tomatch;
                if (decimal.TryParse(txt_round_off.Text, out tomatch))
                {
                    total = total + tomatch;
                }
            }

            txt_gross_amount.Text = total.ToString();
            // With GST included, the gross box shows the net figure, dropping later adjustments
            // and the round-off.
            if (chkIncGST.IsChecked == true)
            {
                txt_gross_amount.Text = txt_net_amount.Text;
            }
            Load_Perticular();
            Load_Perticular1();
        }

        private decimal? Perticular_list1_sum(decimal? sum,string on)
        {
            foreach (vw_purchase_taxes_tran_tbl r in perticular_tran_list1.Where(r => r.perticular_on == on))
            {
                if (r.percent != 0)
                {
                    // For example, a sum of 1000 at 18 percent gives 180.00. The amount is stored
                    // on the entry itself.
                    r.amount = Convert.ToDecimal(Math.Round(Convert.ToDecimal(sum * r.percent) / 100, 2));
                }
                // Any value other than "+" subtracts.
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
            // Each entry sees the sum left by the earlier ones, so two 10% entries on 100 give 10
            // and then 11.
            foreach (vw_purchase_taxes_tran_tbl r in perticular_tran_list.Where(r => r.perticular_on == on))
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
