using GalnoTix.model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Fixed assets: asset_master_tbl from asset_master_field_setting_tbl, uid from the
    /// "assetmaster" counter; the two valuations are rate × qty.
    /// </summary>
    public class UCAssetMaster : UCMasterForm
    {
        public UCAssetMaster()
        {
            Start("asset_master_tbl", "Asset Master", Settings("asset_master_field_setting_tbl"), "uid", "assetmaster");
        }

        protected override void Store(object r)
        {
            var a = (asset_master_tbl)r;
            a.total_purchase_valuation = a.purchase_rate_per_unit * a.qty;
            a.total_current_valuation = a.current_rate_per_unit * a.qty;
            base.Store(r);
        }
    }

    /// <summary>
    /// Account groups: ac_group_master_tbl under an ac_under_tbl head, with a nature of group
    /// (taken from the head when left empty; the Expense voucher lists groups of nature 2).
    /// </summary>
    public class UCGroupMaster : UCMasterForm
    {
        public UCGroupMaster()
        {
            Start("ac_group_master_tbl", "Group Master", new[] {
                new Field("name", "Group Name", "txt", null, true),
                new Field("ac_under", "Under", "cmb", "ac_under_tbl", true),
                new Field("nature_of_group", "Nature of Group", "cmb", "ac_nature_of_group_tbl", false) });
        }

        protected override IEnumerable Source(string table)
        {
            return table == "ac_nature_of_group_tbl" ? vm.ac_nature_of_group_tbl.ToList().Select(n => new cmbDummy { id = n.id, name = n.name }).ToList() : base.Source(table);
        }

        protected override void Store(object r)
        {
            var g = (ac_group_master_tbl)r;
            g.nature_of_group = g.nature_of_group ?? vm.ac_under_tbl.Find(g.ac_under)?.nature_of_group;
            base.Store(r);
        }

        protected override string Used(object r)
        {
            var g = (ac_group_master_tbl)r;
            if (g.System_Ac == 1)
                return "This is a system group, so it can not be deleted.";
            return vm.ac_master_tbl.Any(a => a.ac_group_master == g.id) ? "Accounts are under this group, so it can not be deleted." : null;
        }
    }

    /// <summary>
    /// Voucher types: the billing series of the working year in cs_billing_configration_tbl that
    /// PopupVoucherTypeSales and the sales screens offer. type 0 serves every sales screen, 1 sales,
    /// 2 whole sales, 3 cash sales, 4 whole sales cash. A new series starts its counters just below
    /// bill_start_from_no.
    /// </summary>
    public class UCVoucherType : UCMasterForm
    {
        public UCVoucherType()
        {
            Start("cs_billing_configration_tbl", "Voucher Type Master", new[] {
                new Field("name", "Name", "txt", null, true),
                new Field("abbr", "Abbreviation", "txt", null, true),
                new Field("type", "Voucher Type", "cmb", "voucher_type", true),
                new Field("bill_start_from_no", "Bill Start From", "txt", null, false) });
        }

        protected override IEnumerable Source(string table)
        {
            return new[] { "All", "Sales", "Whole Sales", "Cash Sales", "Whole Sales Cash" }.Select((n, i) => new cmbDummy { id = i, name = n }).ToList();
        }

        protected override IEnumerable<cmbDummy> Rows()
        {
            int year = PropGetSet.CurrentYear;
            return vm.cs_billing_configration_tbl.Where(r => r.year == year).ToList().Select(r => new cmbDummy { id = r.id, name = r.name });
        }

        protected override void Store(object r)
        {
            var c = (cs_billing_configration_tbl)r;
            if (c.id == 0)
            {
                c.year = PropGetSet.CurrentYear;
                c.status = 1;
                c.current_billing = c.current_wholesale_billing = c.current_cash_sales_billing = c.current_wcash_sales_billing = (c.bill_start_from_no ?? 1) - 1;
            }
            base.Store(r);
        }

        protected override string Used(object r)
        {
            var c = (cs_billing_configration_tbl)r;
            return Math.Max(c.current_billing ?? 0, c.current_wholesale_billing ?? 0) >= (c.bill_start_from_no ?? 1) ? "Bills are made with this voucher type, so it can not be deleted." : null;
        }
    }

    /// <summary>
    /// The simple name lists of the General Master menu, one screen chosen by code; MainWindow
    /// sets lblHeader after building it.
    /// </summary>
    public class UCCompanyForItemBrand : UCMasterForm
    {
        static readonly Dictionary<string, string> tables = new Dictionary<string, string> {
            { "cfib", "company_for_item_brand_tbl" }, { "itmt", "item_type_master_tbl" }, { "ioct", "item_of_company_tbl" },
            { "u1t", "unit_1_tbl" }, { "u2t", "unit_2_tbl" }, { "atm", "asset_type_tbl" },
            { "am", "area_or_branch_master_tbl" }, { "gm", "godown_master_tbl" }, { "place", "place_master_tbl" } };
        readonly string table;

        public UCCompanyForItemBrand(string code)
        {
            table = tables[code];
            Start(table, "", new[] { new Field("name", "Name", "txt", null, true) });
        }

        protected override IEnumerable<cmbDummy> Rows()
        {
            return vm.GetTable(table);
        }
    }
}
