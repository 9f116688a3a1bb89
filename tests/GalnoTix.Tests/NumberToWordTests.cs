/*
 * Checks NumberToWord.WordConvert on decimals parsed from text as the vouchers do, covering Indian
 * lakh and crore grouping, paise, zero and negatives.
 */
using System;
using GalnoTix.model_cs;
using Xunit;

namespace GalnoTix.Tests
{
    public class NumberToWordTests
    {
        // The vouchers spell their gross amount as the screens do: WordConvert(Convert.ToDecimal(text box)).
        [Fact]
        public void Voucher_amount_in_words()
        {
            // Worked case: 123456.78 splits into 1 lakh, 23 thousand, 456, and 78 paise.
            Assert.Equal("Rupees One Lakh Twenty Three Thousand Four Hundred Fifty Six and Seventy Eight Paise Only",
                NumberToWord.WordConvert(Convert.ToDecimal("123456.78")));
        }

        /// <summary>
        /// 1005.999 rounds up into rupees with no paise left, and a negative amount gains a leading
        /// "Minus".
        /// </summary>
        [Theory]
        [InlineData("0", "Rupees Zero Only")]
        [InlineData("19", "Rupees Nineteen Only")]
        [InlineData("100000", "Rupees One Lakh Only")]
        [InlineData("25000000.5", "Rupees Two Crore Fifty Lakh and Fifty Paise Only")]
        [InlineData("1005.999", "Rupees One Thousand Six Only")]
        [InlineData("-40", "Minus Rupees Forty Only")]
        public void Grouping_paise_and_sign(string amount, string words)
        {
            Assert.Equal(words, NumberToWord.WordConvert(Convert.ToDecimal(amount)));
        }
    }
}
