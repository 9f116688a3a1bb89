/*
 * Builds, in code, the visual tree of a transaction-entry user control. The fields below start out
 * null, and InitializeComponent fills each one, attaches its event handlers (methods of this
 * partial class) and adds the controls to a row-less root Grid. The form holds header numbers and
 * dates, account and salesman pickers, two particulars grids, amount boxes, a tax panel and action
 * buttons. InitializeComponent must run before any field is read.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using GalnoTix.model;
using System.Windows.Threading;
using System.Data.Entity.Core.Objects;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Windows.Automation.Peers;
namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for SDC.xaml
    /// </summary>
    public partial class UCSDCTran : UserControl
    {
        /// <summary>
        /// The root Grid has no rows or columns, so children added later in the list draw on top of
        /// earlier ones.
        /// </summary>
        internal TextBox txtid;
        /// <summary>
        /// Holds grdstockdetail as its only child, so the root Grid receives this wrapper rather
        /// than the DataGrid itself.
        /// </summary>
        internal Grid tblstock;
        internal DataGrid grdstockdetail;
        internal TextBox txtitemstockid;
        /// <summary>
        /// Its Click runs btnadd_Click.
        /// </summary>
        internal Button btnadd_Copy;
        internal Label label4;
        internal DatePicker txt_due_date;
        internal Label label;
        internal TextBox txt_tr_no;
        internal Label label1;
        internal TextBox txt_ref_no;
        internal DatePicker txt_tran_date;
        internal Label label2;
        internal TextBox txt_order_no;
        internal DatePicker txt_order_date;
        /// <summary>
        /// A TextBlock built around hypPullOrder, so clicks are handled by the inline Hyperlink and
        /// not by this TextBlock.
        /// </summary>
        internal TextBlock btnPullOrder;
        internal Hyperlink hypPullOrder;
        internal Label label3;
        /// <summary>
        /// Handles both SelectionChanged and LostFocus, so leaving the box triggers its handler
        /// even when the selection did not change.
        /// </summary>
        internal ComboBox cmb_account;
        internal Label lblBalance;
        internal Label label2_Copy;
        internal TextBox txt_dc_no;
        internal DatePicker txt_dc_date;
        internal TextBlock button_Copy;
        internal Hyperlink hyperlink1;
        internal Label label5;
        internal TextBox txt_total_amount;
        internal Button btn_add_perticular;
        internal TextBox textBox4;
        internal TextBox textBox4_Copy;
        internal TextBox textBox4_Copy1;
        internal TextBox textBox4_Copy2;
        internal TextBox textBox4_Copy3;
        /// <summary>
        /// This grid and datagrid_perticular_1 each get their own column-generation and mouse-down
        /// handlers, so their columns and clicks can be handled separately.
        /// </summary>
        internal DataGrid datagrid_perticular;
        internal DataGrid datagrid_perticular_1;
        internal Label label5_Copy;
        internal TextBox txt_net_amount;
        internal Label lbl_godown;
        internal ComboBox cmb_godown;
        internal Button btn_pertcular_1;
        /// <summary>
        /// Wired to Click, not Checked, so the handler runs on both checking and unchecking;
        /// chkAllAccount and chkIncGST work the same way.
        /// </summary>
        internal CheckBox chk_manual;
        internal Label label5_Copy1;
        /// <summary>
        /// Shares the PreviewTextInput filter with txt_cash_paid.
        /// </summary>
        internal TextBox txt_round_off;
        internal Label label5_Copy2;
        internal TextBox txt_gross_amount;
        internal Label label5_Copy3;
        /// <summary>
        /// Unlike txt_round_off, this box gets only the PreviewTextInput filter, with no KeyDown or
        /// LostFocus handler.
        /// </summary>
        internal TextBox txt_cash_paid;
        internal Button btn_save;
        internal Label label2_Copy1;
        internal TextBox txt_quatation_no;
        internal DatePicker txt_quatation_date;
        internal TextBlock button_Copy1;
        internal Hyperlink hyperlink2;
        internal TextBlock button_Copy2;
        internal Hyperlink hypAddNewItem;
        internal TextBlock button_Copy3;
        internal Hyperlink hypAddNewAccount;
        /// <summary>
        /// Wired to Checked only, so unchecking never invokes its handler.
        /// </summary>
        internal CheckBox chkIncludeVat;
        internal TextBox txt_tax;
        /// <summary>
        /// Wired like cmb_account, with both SelectionChanged and LostFocus handlers.
        /// </summary>
        internal ComboBox cmb_account_no;
        internal TextBlock btnAdditionalInfo;
        internal Hyperlink hypAdditionDetail;
        /// <summary>
        /// The tax-entry controls sit in their own grid inside this border and are never added to
        /// the root directly.
        /// </summary>
        internal Border borderTaxes;
        internal Label label7;
        internal Label label8;
        /// <summary>
        /// taxGrid also has no rows or columns, so the tax controls added after this one draw over
        /// it in list order.
        /// </summary>
        internal ComboBox cmb_perticular;
        internal Label label8_Copy;
        internal ComboBox cmb_on;
        internal Label label8_Copy1;
        internal ComboBox cmb_plusminus;
        internal Label label8_Copy2;
        internal TextBox txt_per;
        internal Label lable9;
        /// <summary>
        /// The only tax-panel input with an event handler, LostFocus.
        /// </summary>
        internal TextBox txt_amount;
        internal Button btn_tax_close;
        internal Button btn_tax_add;
        /// <summary>
        /// Added to taxGrid along with the visible tax inputs, so it shows or hides together with
        /// borderTaxes.
        /// </summary>
        internal TextBox txt_hid_perticular;
        internal Button btn_view;
        internal CheckBox chkAllAccount;
        /// <summary>
        /// Only LostFocus is handled here, so a new selection runs no code until focus leaves the
        /// box.
        /// </summary>
        internal ComboBox cmbSalesman;
        internal Label label4_Copy;
        /// <summary>
        /// Added to the root with no handlers attached here.
        /// </summary>
        internal UCStockGrid Remaining_stock;
        internal CheckBox chkIncGST;
        internal Button btnClear;
        /// <summary>
        /// Despite the name, this button runs btn_print_Click.
        /// </summary>
        internal Button btn_save_Copy;
        internal Button btnClose;
        /// <summary>
        /// Its Click runs btn_email_Click.
        /// </summary>
        internal Button btnEmail;

        /// <summary>
        /// Set before any control is created, so a build that throws partway is never retried by a
        /// later call.
        /// </summary>
        private bool _contentLoaded;

        /// <summary>
        /// Builds the whole visual tree in code. The _contentLoaded check makes any second call
        /// return at once, so handlers are never attached twice and no control is added to a second
        /// parent.
        /// </summary>
        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;
            _contentLoaded = true;

            Grid root = new Grid();
            root.PreviewKeyUp += Grid_PreviewKeyUp;

            txtid = new TextBox();

            Image imgClose = new Image();
            imgClose.MouseLeftButtonDown += Image_MouseLeftButtonDown;

            grdstockdetail = new DataGrid();
            grdstockdetail.LoadingRow += DataGrid_LoadingRow;
            grdstockdetail.AutoGeneratingColumn += grdstockdetail_AutoGeneratingColumn;
            grdstockdetail.MouseLeftButtonDown += grdstockdetail_MouseLeftButtonDown;
            grdstockdetail.AutoGeneratedColumns += grdstockdetail_AutoGeneratedColumns;
            tblstock = new Grid();
            tblstock.Children.Add(grdstockdetail);

            txtitemstockid = new TextBox();
            btnadd_Copy = new Button();
            btnadd_Copy.Click += btnadd_Click;
            label4 = new Label();
            txt_due_date = new DatePicker();
            label = new Label();
            txt_tr_no = new TextBox();
            label1 = new Label();
            txt_ref_no = new TextBox();
            txt_tran_date = new DatePicker();
            label2 = new Label();
            txt_order_no = new TextBox();
            txt_order_date = new DatePicker();

            hypPullOrder = new Hyperlink();
            hypPullOrder.Click += hypPullOrder_Click;
            btnPullOrder = new TextBlock(hypPullOrder);

            label3 = new Label();
            cmb_account = new ComboBox();
            cmb_account.SelectionChanged += cmb_account_SelectionChanged;
            cmb_account.LostFocus += cmb_account_LostFocus;
            lblBalance = new Label();
            label2_Copy = new Label();
            txt_dc_no = new TextBox();
            txt_dc_date = new DatePicker();

            hyperlink1 = new Hyperlink();
            button_Copy = new TextBlock(hyperlink1);

            label5 = new Label();
            txt_total_amount = new TextBox();
            btn_add_perticular = new Button();
            btn_add_perticular.Click += btn_add_perticular_Click;
            textBox4 = new TextBox();
            textBox4_Copy = new TextBox();
            textBox4_Copy1 = new TextBox();
            textBox4_Copy2 = new TextBox();
            textBox4_Copy3 = new TextBox();

            datagrid_perticular = new DataGrid();
            datagrid_perticular.MouseLeftButtonDown += datagrid_perticular_MouseLeftButtonDown;
            datagrid_perticular.AutoGeneratingColumn += datagrid_perticular_AutoGeneratingColumn;
            datagrid_perticular_1 = new DataGrid();
            datagrid_perticular_1.AutoGeneratingColumn += datagrid_perticular_1_AutoGeneratingColumn;
            datagrid_perticular_1.MouseLeftButtonDown += datagrid_perticular_1_MouseLeftButtonDown;

            label5_Copy = new Label();
            txt_net_amount = new TextBox();
            lbl_godown = new Label();
            cmb_godown = new ComboBox();
            btn_pertcular_1 = new Button();
            btn_pertcular_1.Click += btn_pertcular_1_Click;
            chk_manual = new CheckBox();
            chk_manual.Click += chk_manual_Checked;
            label5_Copy1 = new Label();
            txt_round_off = new TextBox();
            txt_round_off.KeyDown += txt_round_off_KeyDown;
            txt_round_off.PreviewTextInput += txtStock_PreviewTextInput;
            txt_round_off.LostFocus += txt_round_off_LostFocus;
            label5_Copy2 = new Label();
            txt_gross_amount = new TextBox();
            label5_Copy3 = new Label();
            txt_cash_paid = new TextBox();
            txt_cash_paid.PreviewTextInput += txtStock_PreviewTextInput;
            btn_save = new Button();
            btn_save.Click += btn_save_Click;
            label2_Copy1 = new Label();
            txt_quatation_no = new TextBox();
            txt_quatation_date = new DatePicker();

            hyperlink2 = new Hyperlink();
            button_Copy1 = new TextBlock(hyperlink2);

            hypAddNewItem = new Hyperlink();
            hypAddNewItem.Click += hypAddNewItem_Click;
            button_Copy2 = new TextBlock(hypAddNewItem);

            hypAddNewAccount = new Hyperlink();
            hypAddNewAccount.Click += hypAddNewAccount_Click;
            button_Copy3 = new TextBlock(hypAddNewAccount);

            chkIncludeVat = new CheckBox();
            chkIncludeVat.Checked += chkIncludeVat_Checked;
            txt_tax = new TextBox();
            cmb_account_no = new ComboBox();
            cmb_account_no.SelectionChanged += cmb_account_no_SelectionChanged;
            cmb_account_no.LostFocus += cmb_account_no_LostFocus;

            hypAdditionDetail = new Hyperlink();
            hypAdditionDetail.Click += hypAdditionDetail_Click;
            btnAdditionalInfo = new TextBlock(hypAdditionDetail);

            label7 = new Label();
            label8 = new Label();
            cmb_perticular = new ComboBox();
            label8_Copy = new Label();
            cmb_on = new ComboBox();
            label8_Copy1 = new Label();
            cmb_plusminus = new ComboBox();
            label8_Copy2 = new Label();
            txt_per = new TextBox();
            lable9 = new Label();
            txt_amount = new TextBox();
            txt_amount.LostFocus += txt_amount_LostFocus;
            btn_tax_close = new Button();
            btn_tax_close.Click += btn_tax_close_Click;
            btn_tax_add = new Button();
            btn_tax_add.Click += btn_tax_add_Click;
            txt_hid_perticular = new TextBox();

            Grid taxGrid = new Grid();
            foreach (UIElement element in new UIElement[] { label7, label8, cmb_perticular, label8_Copy, cmb_on, label8_Copy1, cmb_plusminus, label8_Copy2, txt_per, lable9, txt_amount, btn_tax_close, btn_tax_add, txt_hid_perticular })
                taxGrid.Children.Add(element);
            borderTaxes = new Border();
            borderTaxes.Child = taxGrid;

            btn_view = new Button();
            btn_view.Click += btn_view_Click;
            chkAllAccount = new CheckBox();
            chkAllAccount.Click += chkAllAccount_Checked;
            cmbSalesman = new ComboBox();
            cmbSalesman.LostFocus += cmbSalesman_LostFocus;
            label4_Copy = new Label();
            Remaining_stock = new UCStockGrid();
            chkIncGST = new CheckBox();
            chkIncGST.Click += chkIncGST_Click;
            btnClear = new Button();
            btnClear.Click += btnClear_Click;
            btn_save_Copy = new Button();
            btn_save_Copy.Click += btn_print_Click;
            btnClose = new Button();
            btnClose.Click += btnClose_Click;
            btnEmail = new Button();
            btnEmail.Click += btn_email_Click;

            foreach (UIElement element in new UIElement[]
            {
                txtid, imgClose, tblstock, txtitemstockid, btnadd_Copy, label4, txt_due_date, label, txt_tr_no,
                label1, txt_ref_no, txt_tran_date, label2, txt_order_no, txt_order_date, btnPullOrder, label3,
                cmb_account, lblBalance, label2_Copy, txt_dc_no, txt_dc_date, button_Copy, label5, txt_total_amount,
                btn_add_perticular, textBox4, textBox4_Copy, textBox4_Copy1, textBox4_Copy2, textBox4_Copy3,
                datagrid_perticular, datagrid_perticular_1, label5_Copy, txt_net_amount, lbl_godown, cmb_godown,
                btn_pertcular_1, chk_manual, label5_Copy1, txt_round_off, label5_Copy2, txt_gross_amount,
                label5_Copy3, txt_cash_paid, btn_save, label2_Copy1, txt_quatation_no, txt_quatation_date,
                button_Copy1, button_Copy2, button_Copy3, chkIncludeVat, txt_tax, cmb_account_no, btnAdditionalInfo,
                borderTaxes, btn_view, chkAllAccount, cmbSalesman, label4_Copy, Remaining_stock, chkIncGST,
                btnClear, btn_save_Copy, btnClose, btnEmail
            })
                root.Children.Add(element);

            Content = root;
        }
    }
}
