/*
 * Carries one account's outstanding position: group, id text, name, opening balance, debit and
 * credit totals, contact fields, an interest figure and a sent flag. Balance_Amount nets debit
 * against credit in the same way as vw_account_report.
 */
using System.ComponentModel.DataAnnotations;

namespace GalnoTix
{
    public class vw_outstanding_report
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
        /// A get replaces a null Cr_Amount or Dr_Amount with 0 in place. For example, Dr 1000 and
        /// Cr null give 1000 and set Cr_Amount to 0. Neither Opening_Balance nor Interest enters
        /// the result.
        /// </summary>
        public decimal? Balance_Amount
        {
            get
            {
                if (Cr_Amount == null)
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
        [StringLength(100)]
        public string Area { get; set; }
        [StringLength(15)]
        public string Phone { get; set; }
        [StringLength(15)]
        public string Mobile { get; set; }
        public decimal? Interest {  get; set; }

        /// <summary>
        /// isSend is bool?, so it holds three states: true, false and null for unset.
        /// </summary>
        public bool? isSend { get; set; }

    }
}
