/*
 * Holds process-wide session state in static members: login and connection details, the chosen
 * company and user, reorder defaults, and the ids of the master or transaction record a screen is
 * working on, which one window sets and another reads. It also checks strings, hashes and verifies
 * passwords with a salted PBKDF2, reads and raises reference-number counters, works out ledger
 * balances and looks up the working and closed years. Each database helper except DeleteStock
 * builds its own KDEDBContext from Server. GetMax and CheckInsertMax read CurrentYear to pick
 * year-scoped numbering rows.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;
using GalnoTix.model;
using System.Data.Entity.Core.EntityClient;
using GalnoTix.model_cs;
using System.Xml.XPath;


namespace GalnoTix
{
    partial class PropGetSet
    {
        /// <summary>
        /// Static backing fields are shared by every caller in the process and keep their value
        /// until something overwrites them.
        /// </summary>
        private static string _UserName, _Initial, _pwd, _Key, _Uid, _Spwd, _Server, _Database, _Schema, _ErrLogPath, _CompanyName;
        private static int _UserId, _ItemId, _UserType, _SetCompanyLimit,_SetCompanyId;
        private static double _ReorderLeavl, _ReorderQty;
        private static long _Item_master_id, _Account_Id, _CountOfFolderLogo1, _CountOfFolderLogo2;
        public static int isMessage { get; set; }
       
        public static string Password { get; set; }
        public static long Item_master_id
        {
            get { return _Item_master_id; }
            set { _Item_master_id = value; }
        }
        public static long CountOfFolderLogo1
        {
            get { return _CountOfFolderLogo1; }
            set { _CountOfFolderLogo1 = value; }
        }
        public static long CountOfFolderLogo2
        {
            get { return _CountOfFolderLogo2; }
            set { _CountOfFolderLogo2 = value; }
        }
        public static string SerialKey { get; set; }
        public static int UserType
        {
            get { return _UserType; }
            set { _UserType = value; }
        }
        public static int SetCompanyId
        {
            get { return _SetCompanyId; }
            set { _SetCompanyId = value; }
        }
        public static int SetCompanyLimit
        {
            get { return _SetCompanyLimit; }
            set { _SetCompanyLimit = value; }
        }

        public static int UserId
        {
            get { return _UserId; }
            set { _UserId = value; }
        }

        public static string CompanyName
        {
            get { return _CompanyName; }
            set { _CompanyName = value; }
        }
        public static string ErrLogPath
        {
            get { return _ErrLogPath; }
            set { _ErrLogPath = value; }
        }
        public static string UserName
        {
            get { return _UserName; }
            set { _UserName = value; }
        }
        public static string pwd
        {
            get { return _pwd; }
            set { _pwd = value; }
        }
        public static string Uid
        {
            get { return _Uid; }
            set { _Uid = value; }
        }
        public static string Spwd
        {
            get { return _Spwd; }
            set { _Spwd = value; }
        }
        public static string Key
        {
            get { return _Key; }
            set { _Key = value; }
        }
        public static string Server
        {
            get { return _Server; }
            set { _Server = value; }
        }
        public static string Database
        {
            get { return _Database; }
            set { _Database = value; }
        }
        public static string Schema
        {
            get { return _Schema; }
            set { _Schema = value; }
        }

        public static double ReorderLeavl
        {
            get { return _ReorderLeavl; }
            set { _ReorderLeavl = value; }
        }
        public static double ReorderQty
        {
            get { return _ReorderQty; }
            set { _ReorderQty = value; }
        }

        public static long Account_Id
        {
            get { return _Account_Id; }
            set { _Account_Id = value; }
        }
        public static long FromPrintButton { get; set; }
        public static long FromMain { get; set; }
        public static long Mid { get; set; }
        public static List<int> Close { get; set; }
        public static int LedgerCount { get; set; }
        public static long Employee_Account_Id { get; set; }
        public static long Purchase_tran_main_id { get; set; }
        public static long PO_tran_main_id { get; set; }
        /// <summary>
        /// Each List property starts as null, so a caller must assign a list before adding ids to
        /// it.
        /// </summary>
        public static List<long> PO_ids { get; set; }
        public static long QC_tran_main_id { get; set; }
        public static List<long> QC_ids { get; set; }
        public static long DC_tran_main_id { get; set; }
        public static List<long> DC_ids { get; set; }
        public static long PR_tran_main_id { get; set; }
        public static List<long> PR_ids { get; set; }
        public static long sales_tran_main_id { get; set; }
        public static long SO_tran_main_id { get; set; }
        public static List<long> SO_ids { get; set; }
        public static long SQC_tran_main_id { get; set; }
        public static List<long> SQC_ids { get; set; }
        public static long SDC_tran_main_id { get; set; }
        public static List<long> SDC_ids { get; set; }
        public static long SR_tran_main_id { get; set; }
        public static List<long> SR_ids { get; set; }
        public static long wholesales_tran_main_id { get; set; }
        public static List<long> wholesales_ids { get; set; }
        public static long cash_sales_tran_main_id { get; set; }
        public static List<long> cash_sales_ids { get; set; }
        public static long wcash_sales_tran_main_id { get; set; }
        public static List<long> wcash_sales_ids { get; set; }
        public static long voucher_id { get; set; }
        public static long itemwise_debitnote_tran_main_id { get; set; }
        public static long itemwise_creditnote_tran_main_id { get; set; }
        public static long journal_main_id { get; set; }
        public static long salary_main_id { get; set; }
        public static long unit_convert_tran_main_id { get; set; }
        public static long stock_transfer_tran_main_id { get; set; }
        public static long petty_cash_main_id { get; set; }
        public static long ledger_main_id { get; set; }
        public static long stock_Item_master_id { get; set; }
        public static long stock_tran_id { get; set; }
        public static long stock_current_tran_id { get; set; }
        public static long voucher_type_id { get; set; }
        public static string ReportSave { get; set; }

        /// <summary>
        /// An empty string returns true, because All is true for no elements. char.IsDigit also
        /// accepts non-ASCII decimal digits, while a sign or decimal point gives false, so "-5" and
        /// "1.5" fail.
        /// </summary>
        public static bool IsNumber(string s)
        {
            return s.All(char.IsDigit);
        }
        /// <summary>
        /// As with IsNumber, an empty string passes, and a space or punctuation fails.
        /// </summary>
        public static bool ISAlphaNumberic(string s)
        {
            return s.All(char.IsLetterOrDigit);
        }
        /// <summary>
        /// What the login tables store for a password: a random 16-byte salt and 20 bytes of
        /// PBKDF2 (SHA-256, 100000 rounds), in base64. The 48 characters fit the 50 of pwd.
        /// </summary>
        public static string HashPassword(string password)
        {
            // A fresh random salt per call means the same password gives a different string each
            // time, so stored values can only be checked through VerifyPassword, not by comparing
            // strings.
            byte[] salt = new byte[16];
            using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(salt);
            // The layout is salt in bytes 0 to 15 followed by the derived key in bytes 16 to 35,
            // which VerifyPassword relies on when it splits the decoded value.
            return Convert.ToBase64String(salt.Concat(Pbkdf2(password, salt)).ToArray());
        }
        /// <summary>
        /// True when password gives the stored hash with the stored salt; false for anything
        /// HashPassword did not make.
        /// </summary>
        public static bool VerifyPassword(string password, string stored)
        {
            byte[] data;
            // A null stored value is treated as empty, which decodes to zero bytes and then fails
            // the length check.
            try { data = Convert.FromBase64String(stored ?? ""); }
            catch (FormatException) { return false; }
            // 36 is the 16-byte salt plus the 20-byte key.
            if (data.Length != 36) return false;
            // The salt is read back from the stored value so the same derivation can be repeated
            // for the candidate password.
            byte[] hash = Pbkdf2(password, data.Take(16).ToArray());
            int diff = 0;
            // Every byte difference is ORed into diff with no early exit, so the time taken does
            // not depend on where the first mismatch is.
            for (int i = 0; i < hash.Length; i++) diff |= hash[i] ^ data[16 + i];
            return diff == 0;
        }
        static byte[] Pbkdf2(string password, byte[] salt)
        {
            // Salt, round count, algorithm and output length must stay as they are; changing any
            // of them makes every stored hash stop matching, and a new length would also fail the
            // 36-byte check.
            using (var kdf = new Rfc2898DeriveBytes(password, salt, 100000, HashAlgorithmName.SHA256))
                return kdf.GetBytes(20);
        }
        /// <summary>
        /// Returns the next number as text, counter plus one, or "" when no counter row matches.
        /// </summary>
        public static string GetMax(string name, Int64 id = 0)
        {

            KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
            int year = CurrentYear;
            // The per-configuration wholesale counter is used only when the current year has more
            // than one billing configuration and the caller passes an id. For example,
            // current_wholesale_billing 41 gives "42". If that id has no row, the method falls
            // through to the numbering table.
            if (vm.cs_billing_configration_tbl.Where(r => r.year == year).Count() > 1 && id != 0)
            {
                var mm = vm.cs_billing_configration_tbl.Where(r => r.id == id).FirstOrDefault();
                if (mm != null)
                    return Convert.ToString(mm.current_wholesale_billing + 1);
            }

            ref_numbering_setting_tbl ins = null;
            // These master-record names have a single counter across all years; every other name
            // is looked up for the current working year only.
            if (name == "customer" || name == "supplier" || name == "assetmaster" || name == "bankloan" || name == "bankmaster" || name == "employee" || name == "expenses" || name == "item" || name == "loan")
                ins = vm.ref_numbering_setting_tbl.Where(r => r.name == name).FirstOrDefault();
            else
                ins = vm.ref_numbering_setting_tbl.Where(r => r.name == name && r.year == year).FirstOrDefault();
            if (ins != null)
                return Convert.ToString(ins.current_no + 1);
            return "";
        }
        /// <summary>
        /// Records that a number has been used so that later GetMax calls return a higher one; the
        /// counter is only raised, never lowered. For example, with current_no 10, passing 8 leaves
        /// it at 10, and passing 12 sets it to 12 so GetMax then returns "13".
        /// </summary>
        public static void CheckInsertMax(string name, Int64 no, Int64 id = 0)
        {
            KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
            int year = CurrentYear;
            ref_numbering_setting_tbl ins = null;
            if (vm.cs_billing_configration_tbl.Where(r => r.year == year).Count() > 1 && id != 0)
            {
                var mm = vm.cs_billing_configration_tbl.Where(r => r.id == id).FirstOrDefault();
                if (mm != null)
                {
                    // When no is not above the configuration counter, nothing is saved here and
                    // the method goes on to the numbering-table counter for name.
                    if (no> mm.current_wholesale_billing)
                    {
                        mm.current_wholesale_billing = no;
                        vm.SaveChanges();
                        // Returning here leaves the numbering-table counter untouched once the
                        // configuration counter has been raised.
                        return;
                    }
                }
            }
            if (name == "customer" || name == "supplier" || name == "assetmaster" || name == "bankloan" || name == "bankmaster" || name == "employee" || name == "expenses" || name == "item" || name == "loan")
                ins = vm.ref_numbering_setting_tbl.Where(r => r.name == name).FirstOrDefault();
            else
                ins = vm.ref_numbering_setting_tbl.Where(r => r.name == name && r.year == year).FirstOrDefault();
            if (ins != null)
            {
                if (no > ins.current_no)
                {
                    ins.current_no = no;
                }
            }
            vm.SaveChanges();            
        }
        /// <summary>
        /// Balance is debit minus credit over the opening balance and the cleared entries
        /// (is_clear == 1). It returns 0 when the account has no non-opening entries, even if it
        /// has an opening balance.
        /// </summary>
        public static decimal? GetLedgerBalance(Int64 ac_id)
        {
            int sign = -1;
            KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
            List<vw_ledger_tran> list = new List<vw_ledger_tran>();
            DateTime from = Convert.ToDateTime("2011-01-01");
            DateTime to = Convert.ToDateTime("9999-01-01");
            // Every non-opening entry (entity_type_id other than 2) in the date range is loaded,
            // cleared or not; only this list decides whether any balance is computed.
            var balist = vm.vw_ledger_tran.Where(r => r.AccId == ac_id && r.EntryDate >= from && r.EntryDate <= to && r.entity_type_id != 2).ToList();
            decimal? balans = 0;
            if (balist != null && balist.Count != 0)
            {
                list = balist.ToList();
                // Because && binds tighter than ||, this selects opening-type entries in range or
                // any entry before from, and then limits them to the account.
                var opening = vm.vw_ledger_tran.Where(r => r.EntryDate >= from && r.EntryDate <= to && r.entity_type_id == 2 || r.EntryDate < from).Where(r => r.AccId == ac_id);
                vw_ledger_tran openingRow = new vw_ledger_tran();
                openingRow.EntryType = "Opening";
                openingRow.EntryDate = from;
                openingRow.Perticular = "Opening Balance";
                openingRow.is_clear = 1;
                var cr = opening.Where(r => r.is_clear == 1).Sum(r => r.CR);
                if (cr == null) cr = 0;
                var dr = opening.Where(r => r.is_clear == 1).Sum(r => r.DR);
                if (dr == null) dr = 0;
                var bal = dr - cr;
                // For example, opening DR 500 and CR 200 give 300 on the debit side; DR 100 and CR
                // 400 give -300, which sign turns into CR 300. A zero balance lands on the credit
                // side as 0.
                if (bal > 0)
                {
                    openingRow.DR = bal == null ? 0 : bal;
                }
                else
                {
                    openingRow.CR = bal == null ? 0 : (bal * sign);
                }
                // The opening row's other side stays null, and LINQ's nullable Sum skips nulls, so
                // it adds to only one total.
                list.Insert(0, openingRow);
                vw_ledger_tran totalRow = new vw_ledger_tran();
                // totalRow is never added to list; it only carries the sums.
                totalRow.EntryDate = DateTime.Now;
                totalRow.Perticular = "Total";
                // The opening row is marked cleared here, so these totals count it together with
                // the cleared transaction rows.
                totalRow.CR = list.Where(r => r.is_clear == 1).Sum(r => r.CR);
                totalRow.DR = list.Where(r => r.is_clear == 1).Sum(r => r.DR);
                // For example, an opening DR 300 with cleared rows DR 1000 and CR 400 gives 1300 -
                // 400 = 900.
                bal = totalRow.DR - totalRow.CR;

                if (bal == null) bal = 0;
                // balans is still 0 here, so the result is just the debit-minus-credit total.
                decimal? total = bal + balans;
                balans = total == null ? 0 : total;
            }
            return balans;
        }
        public static int CurrentCloseYear
        {
            get
            {
                KDEDBContext vm1 = new KDEDBContext(PropGetSet.Server);
                // The first row is taken with no ordering, so the table is read as holding one
                // row; an empty table makes r null and the next line throws
                // NullReferenceException.
                var r = vm1.year_closed_tbl.FirstOrDefault();
                return Convert.ToInt32(r.current_year);
            }
        }

        public static int CurrentYear
        {
            get
            {
                KDEDBContext vm1 = new KDEDBContext(PropGetSet.Server);
                // Each read runs a new query with a new context, and it throws
                // NullReferenceException when no row has status 1. GetMax and CheckInsertMax read
                // it once into a local.
                return Convert.ToInt32(vm1.working_year_tbl.FirstOrDefault(r => r.status == 1).working_year);
            }
        }

        /// <summary>
        /// Marks the stock rows for this entity and master record as inactive (status 0) rather
        /// than removing them. Nothing is saved here, so the caller must call SaveChanges on the
        /// same vm for the change to persist.
        /// </summary>
        public static void DeleteStock(Int64? entity, Int64? main_id, KDEDBContext vm)
        {
            var list = vm.stock_tran_tbl.Where(r => r.entity == entity && r.entity_master_id == main_id);
            if (list != null)
            {
                foreach (stock_tran_tbl r in list)
                {
                    r.status = 0;
                }
            }
        }
    }
}
