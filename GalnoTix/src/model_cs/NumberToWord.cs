using System;

namespace GalnoTix.model_cs
{
    /// <summary>
    /// Spells an amount the way the vouchers print it, in the Indian grouping (thousand, lakh,
    /// crore) with the paise rounded to two places: 123456.78 gives "Rupees One Lakh Twenty Three
    /// Thousand Four Hundred Fifty Six and Seventy Eight Paise Only".
    /// </summary>
    public static class NumberToWord
    {
        private static readonly string[] ones = { "Zero", "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine", "Ten",
            "Eleven", "Twelve", "Thirteen", "Fourteen", "Fifteen", "Sixteen", "Seventeen", "Eighteen", "Nineteen" };
        private static readonly string[] tens = { "", "", "Twenty", "Thirty", "Forty", "Fifty", "Sixty", "Seventy", "Eighty", "Ninety" };

        public static string WordConvert(decimal amount)
        {
            decimal abs = Math.Round(Math.Abs(amount), 2, MidpointRounding.AwayFromZero);
            long rupees = (long)decimal.Truncate(abs);
            long paise = (long)((abs - rupees) * 100);
            return (amount < 0 ? "Minus " : "") + "Rupees " + Words(rupees) + (paise > 0 ? " and " + Words(paise) + " Paise" : "") + " Only";
        }

        private static string Words(long n)
        {
            if (n < 20) return ones[n];
            if (n < 100) return tens[n / 10] + (n % 10 > 0 ? " " + ones[n % 10] : "");
            if (n < 1000) return Part(n, 100, "Hundred");
            if (n < 100000) return Part(n, 1000, "Thousand");
            if (n < 10000000) return Part(n, 100000, "Lakh");
            return Part(n, 10000000, "Crore");
        }

        private static string Part(long n, long unit, string name)
        {
            return Words(n / unit) + " " + name + (n % unit > 0 ? " " + Words(n % unit) : "");
        }
    }
}
