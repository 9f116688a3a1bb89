using GalnoTix.model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Account masters: each keeps ac_master_tbl rows of one kind (Is_cust_supp_other), with its
    /// form from its field-setting table and its account number from its ref_numbering counter.
    /// The opening balance is posted to the ledger as an opening entry (entity type 2) dated on
    /// the first day of the working year it is first saved in: debit, or credit when CRDR is 2.
    /// </summary>
    public class UCAccountMaster : UCMasterForm
    {
        readonly string kind;

        protected UCAccountMaster(string kind, string header, string settings, string numName)
        {
            this.kind = kind;
            Start("ac_master_tbl", header, Settings(settings), "ac_supp_cust_id", numName);
        }

        protected override IEnumerable<cmbDummy> Rows()
        {
            return vm.ac_master_tbl.Where(r => r.Is_cust_supp_other == kind).ToList().Select(r => new cmbDummy { id = r.id, name = r.Name });
        }

        protected override void Store(object r)
        {
            var a = (ac_master_tbl)r;
            a.Is_cust_supp_other = kind;
            // Left empty, the group is the one marked for this kind (Sundry Debtors for customers...).
            a.ac_group_master = a.ac_group_master ?? vm.ac_group_master_tbl.FirstOrDefault(g => g.Is_cust_supp_other == kind)?.id;
            // An employee added through a voucher's add-salesman prompt is in Sales (1), where the vouchers list salesmen.
            a.Department = fromMain && kind == "employee" ? a.Department ?? 1 : a.Department;
            base.Store(r);
            var lst = new List<ledger_tran_tbl>();
            if ((a.Opening_Balance ?? 0) != 0)
                lst.Add(PropGetSet.InsertLedgerList(2, a.id, a.Opening_Balance, a.ac_supp_cust_id, a.ac_supp_cust_id, vm.ledger_tran_tbl.FirstOrDefault(l => l.entity_type_id == 2 && l.tran_main_id == a.id)?.date ?? new DateTime(PropGetSet.CurrentYear, 4, 1), a.id, a.id, a.CRDR != 2, "Opening Balance"));
            // Replaces the account's earlier opening entry; an empty list just removes it.
            PropGetSet.LedgerEntry(2, lst, a.id);
        }

        protected override string Used(object r)
        {
            var a = (ac_master_tbl)r;
            if (a.System_Ac == 1)
                return "This is a system account, so it can not be deleted.";
            return vm.ledger_tran_tbl.Any(l => l.account_id == a.id && l.entity_type_id != 2) ? "This account is used in transactions, so it can not be deleted." : null;
        }

        protected override void Remove(object r)
        {
            PropGetSet.LedgerEntry(2, new List<ledger_tran_tbl>(), Id(r));
            base.Remove(r);
        }

        protected override void HandBack(long id)
        {
            if (kind == "employee")
                PropGetSet.Employee_Account_Id = id;
            else
                PropGetSet.Account_Id = id;
        }
    }

    public class UCSupplier : UCAccountMaster
    {
        public UCSupplier() : base("supplier", "Supplier Master", "supplier_field_setting_tbl", "supplier") { }
    }

    public class UCCustomer : UCAccountMaster
    {
        public UCCustomer() : base("customer", "Customer Master", "customer_field_setting_tbl", "customer") { }
    }

    public class UCBankMaster : UCAccountMaster
    {
        public UCBankMaster() : base("bank", "Bank Master", "bank_field_setting_tbl", "bankmaster") { }
    }

    public class UCBankLoanMaster : UCAccountMaster
    {
        public UCBankLoanMaster() : base("bankloan", "Bank Loan Master", "bank_loan_field_setting_tbl", "bankloan") { }
    }

    public class UCAcAccountMaster : UCAccountMaster
    {
        public UCAcAccountMaster() : base("other", "Account Master", "ac_account_field_setting_tbl", "account") { }
    }

    public class UCEmployee : UCAccountMaster
    {
        public UCEmployee() : base("employee", "Employee Master", "employee_field_setting_tbl", "employee") { }
    }

    public class UCExpenseMaster : UCAccountMaster
    {
        public UCExpenseMaster() : base("expense", "Expense Master", "ac_expense_master_field_setting_tbl", "expenses") { }
    }

    public class UCUnsecuredLoanMaster : UCAccountMaster
    {
        public UCUnsecuredLoanMaster() : base("loan", "Unsecured Loan Master", "unsecured_loan_field_setting_tbl", "loan") { }
    }
}
