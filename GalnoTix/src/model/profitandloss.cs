/*
 * Defines two plain row shapes with no keys and no length caps. Each shape holds two
 * text-and-amount pairs side by side: profitandloss uses Perticular with Amount and Perticular1
 * with Amount1, and BalanceSheet uses Liabilities with Amount and Assets with Amount1.
 */
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model
{
    public class profitandloss
    {

        public string Perticular { get; set; }
        public decimal? Amount { get; set; }
        public string Perticular1 { get; set; }
        public decimal? Amount1 { get; set; }
    }

    public class BalanceSheet
    {

        public string Liabilities { get; set; }
        public decimal? Amount { get; set; }
        public string Assets { get; set; }
        public decimal? Amount1 { get; set; }

    }
}
