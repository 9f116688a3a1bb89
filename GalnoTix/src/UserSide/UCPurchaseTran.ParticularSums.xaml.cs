/*
 * Computes the purchase totals shown on the form by summing item totals, then letting tax rows
 * from two lists adjust a running amount in stages to give the net and gross figures. Each stage
 * passes the running sum to the next, and percentage rows have their stored amount rewritten from
 * it.
 */
using System;
using System.Linq;

namespace GalnoTix.UserSide {
    public partial class UCPurchaseTran : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        private void calculate() {
            txt_total_amount.Text = "0";
            txt_net_amount.Text = "0";
            txt_gross_amount.Text = "0";
            decimal? sum = new decimal?(0);
            string on;
            decimal temp;
            if (txtid.Text != "") {
                Convert.ToInt64(txtid.Text);
            }
            // A null Total makes sum null through lifted arithmetic, and the text boxes then show
            // an empty string.
            foreach (GalnoTix.model.vw_purchase_tran r in vw_purchase.ToList()) {
                sum = sum + r.Total;
            }
            txt_total_amount.Text = sum.ToString();
            on = "Total Amount";
            sum = Perticular_list_sum(sum, on);
            on = "Net Amount";
            sum = Perticular_list_sum(sum, on);
            txt_net_amount.Text = sum.ToString();
            // The net figure feeds the second list, so its rows apply to the amount left after all
            // first-list adjustments.
            sum = Perticular_list1_sum(sum, on);
            on = "Gross Amount";
            sum = Perticular_list1_sum(sum, on);
            Load_Perticular();
            Load_Perticular1();
            if ((chk_manual.IsChecked == true) && (txt_round_off.Text != "") && decimal.TryParse(txt_round_off.Text, out temp)) {
                sum = sum + temp;
            }
            txt_gross_amount.Text = sum.ToString();
            // With GST included, gross shows the net text and drops the second-list adjustments
            // and the round-off.
            if (chkIncGST.IsChecked == true) {
                txt_gross_amount.Text = txt_net_amount.Text;
            }
            Load_Perticular();
            Load_Perticular1();
        }
        private decimal? Perticular_list1_sum(decimal? sum, string on) {
            foreach (GalnoTix.model.vw_purchase_taxes_tran_tbl r in perticular_tran_list1.Where(r => r.perticular_on == on)) {
                // Percentages apply to the running sum, so rows compound: with sum 200 and percent
                // 18, amount becomes 36.00 and sum 236, and a later 10% row then takes 23.60.
                if (r.percent != 0) {
                    r.amount = Convert.ToDecimal(Math.Round(Convert.ToDecimal(sum * r.percent) / 100, 2));
                }
                // Any sign other than "+" subtracts.
                if (r.plusminus == "+") {
                    sum = sum + r.amount;
                } else {
                    sum = sum - r.amount;
                }
            }
            return sum;
        }
        /// <summary>
        /// Steps through rows the same way as Perticular_list1_sum, but over perticular_tran_list;
        /// rows with percent 0 keep their stored amount.
        /// </summary>
        private decimal? Perticular_list_sum(decimal? sum, string on) {
            foreach (GalnoTix.model.vw_purchase_taxes_tran_tbl r in perticular_tran_list.Where(r => r.perticular_on == on)) {
                if (r.percent != 0) {
                    r.amount = Convert.ToDecimal(Math.Round(Convert.ToDecimal(sum * r.percent) / 100, 2));
                }
                if (r.plusminus == "+") {
                    sum = sum + r.amount;
                } else {
                    sum = sum - r.amount;
                }
            }
            return sum;
        }
    }
}
