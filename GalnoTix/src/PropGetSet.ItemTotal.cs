/*
 * Prices one line item on a dynamic record. The total is quantity times rate, minus a percentage
 * discount and then a scheme percentage, plus VAT, CGST, SGST and IGST. Each of these amounts is
 * rounded to two places and stored on the record.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using GalnoTix;
using Sendsms;

namespace GalnoTix
{
    partial class PropGetSet
    {


        /// <summary>
        /// Members are bound at run time, so p must carry these fields, and the same object is
        /// updated and returned.
        /// </summary>
        public static dynamic Populate_total_for_item(dynamic p, decimal? rate)
        {
        p.Total = p.Qty * rate;

        {
          if (p.Disc_in_Per != null )
          { 
              p.DisAmt = Convert.ToDecimal(Math.Round(Convert.ToDouble(p.Total * p.Disc_in_Per / 100), 2));
              p.Total = p.Total - p.DisAmt;
          }

          // The scheme applies to the already discounted total: Qty 2, rate 50 and a 10% discount
          // give 90, then a 5% scheme gives 4.5, leaving 85.5.
          if (p.SchemePer != null )
          { 
              p.SchemeAmt = Convert.ToDecimal(Math.Round(Convert.ToDouble(p.Total * p.SchemePer / 100), 2));
              p.Total = p.Total - p.SchemeAmt;
          }

          // Every tax uses this same base without compounding, and a null rate stores zero.
          if (p.Vat_in_Per != null )
          {
              p.VATAmt = Convert.ToDecimal(Math.Round(Convert.ToDouble(p.Total * p.Vat_in_Per / 100), 2));     
          }
          else
          {
              p.VATAmt = 0;
          }

          if (p.CGST_in_per != null )
          {
              p.CGST_in_Amt = Convert.ToDecimal(Math.Round(Convert.ToDouble(p.Total * p.CGST_in_per / 100), 2));
          }
          else
          {
              p.CGST_in_Amt = 0;
          }

          if (p.SGST_in_per != null )
          {
              p.SGST_in_Amt = Convert.ToDecimal(Math.Round(Convert.ToDouble(p.Total * p.SGST_in_per / 100), 2));
          }
          else
          {
              p.SGST_in_Amt = 0;
          }

          if (p.IGST_in_per != null )
          {
              p.IGST_in_Amt = Convert.ToDecimal(Math.Round(Convert.ToDouble(p.Total * p.IGST_in_per / 100), 2));     
          }
          else
          {
              p.IGST_in_Amt = 0;
          }

          // With CGST and SGST at 6% each: 85.5 + 5.13 + 5.13 = 95.76.
          p.Total = p.Total + p.VATAmt + p.CGST_in_Amt + p.SGST_in_Amt + p.IGST_in_Amt;
        }

          return p;
        }

    }
}
