/*
 * Carries one account row for reporting: group, id text, name, opening balance, debit and credit
 * totals, a day count and contact fields. The only logic is Balance_Amount, which nets the debit
 * total against the credit total.
 */
using System.ComponentModel.DataAnnotations;

namespace GalnoTix
{
    public class vw_account_report
    {
        public long id { get; set; }
        public long?ac_group_master { get; set; }
        [StringLength(50)]
        public string Ac_Id {  get; set; }
        [StringLength(100)]
        public string Name {  get; set; }
        public decimal? Opening_Balance {  get; set; }
        public decimal? Dr_Amount {  get; set; }
        public decimal? Cr_Amount {  get; set; }
        /// <summary>
        /// Reading this replaces a null debit or credit total with 0 in place, so a get changes the
        /// stored values. For example, Dr 500 and Cr 200 give 300, while Dr null and Cr 150 set
        /// Dr_Amount to 0 and give -150. Opening_Balance takes no part in the result.
        /// </summary>
        public decimal?Balance_Amount
        {
            get
            {
                if (Cr_Amount ==  null)
                {
                    Cr_Amount = 0;
                }
                if (Dr_Amount == null)
                {
                    Dr_Amount = 0;
                }
                if (Dr_Amount != null && Cr_Amount != null)
                {
                    return Dr_Amount - Cr_Amount;
                }
                return null;
            }
        }
        public long?Days {  get; set; }
        [StringLength(100)]
        public string Area { get; set; }
        [StringLength(15)]
        public string Phone { get; set; }
        [StringLength(15)]
        public string Mobile { get; set; }
        [StringLength(200)]
        public string Detailed_Address { get; set; }
    }
 }
