using GalnoTix.model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCMasterForm.xaml: the one screen behind every master (accounts, item,
    /// asset, group, voucher type, lookup lists). A subclass names the table, the fields and the
    /// numbering counter, and overrides only what its table needs beyond Save, Edit, Delete and Close.
    /// </summary>
    public partial class UCMasterForm : UserControl
    {
        protected KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        /// <summary>
        /// The add popups set FromMain to 1 just before they build the screen. It is read once here
        /// and cleared, so a later screen opened from the menu is not taken for a popup.
        /// </summary>
        protected readonly bool fromMain = PropGetSet.FromMain == 1;
        protected object row;
        FieldSet form;
        Type type;
        string refField, numName;

        protected UCMasterForm()
        {
            PropGetSet.FromMain = 0;
            InitializeComponent();
        }

        /// <summary>
        /// refField is the column that keeps the reference number, proposed by PropGetSet.GetMax
        /// from the numName counter; a field setting row of that column is left to the Ref No box.
        /// </summary>
        protected void Start(string table, string header, IEnumerable<Field> fields, string refField = null, string numName = null)
        {
            type = vm.GetType().GetProperty(table).PropertyType.GetGenericArguments()[0];
            lblHeader.Content = header;
            this.refField = refField;
            this.numName = numName;
            pnlRef.Visibility = refField == null ? Visibility.Collapsed : Visibility.Visible;
            form = new FieldSet(vm, type, fields.Where(f => f.Name != refField), pnlFields, Source);
            Show(0);
        }

        /// <summary>
        /// The rows of a field-setting table (any *_field_setting_tbl DbSet named by table).
        /// </summary>
        protected IEnumerable<Field> Settings(string table)
        {
            return FieldSet.From((IEnumerable<object>)vm.GetType().GetProperty(table).GetValue(vm));
        }

        protected static long Id(object r)
        {
            return Convert.ToInt64(FieldSet.Get(r, "id"));
        }

        protected virtual IEnumerable Source(string table)
        {
            return vm.GetTable(table);
        }

        protected virtual IEnumerable<cmbDummy> Rows()
        {
            return ((IEnumerable)vm.Set(type)).Cast<object>().ToList().Select(r => new cmbDummy { id = Id(r), name = Convert.ToString(FieldSet.Get(r, "Name") ?? FieldSet.Get(r, "name")) });
        }

        /// <summary>
        /// Refuses a second row with the same name (case and outer spaces ignored) among Rows().
        /// </summary>
        protected virtual string Check(object r)
        {
            string name = Convert.ToString(FieldSet.Get(r, "Name") ?? FieldSet.Get(r, "name")).Trim();
            return name != "" && Rows().Any(x => x.id != Id(r) && string.Equals((x.name ?? "").Trim(), name, StringComparison.OrdinalIgnoreCase)) ? "This name already exists." : null;
        }

        protected void Stamp(object r)
        {
            if (Id(r) == 0)
            {
                FieldSet.Put(r, "insert_date", DateTime.Now);
                FieldSet.Put(r, "creater_user_id", (long)PropGetSet.UserId);
            }
            FieldSet.Put(r, "modify_date", DateTime.Now);
        }

        protected virtual void Store(object r)
        {
            Stamp(r);
            if (Id(r) == 0)
                vm.Set(type).Add(r);
            vm.SaveChanges();
        }

        /// <summary>
        /// A message when the row must not be deleted, else null.
        /// </summary>
        protected virtual string Used(object r)
        {
            return null;
        }

        protected virtual void Remove(object r)
        {
            vm.Set(type).Remove(r);
            vm.SaveChanges();
        }

        protected virtual void HandBack(long id)
        {
        }

        protected virtual void Shown(object r)
        {
        }

        /// <summary>
        /// Opens the row with this id for editing, or a new row for 0. A fresh context drops any
        /// change left on a row whose save was refused.
        /// </summary>
        protected void Show(long id)
        {
            vm = new KDEDBContext(PropGetSet.Server);
            row = (id == 0 ? null : vm.Set(type).Find(id)) ?? Activator.CreateInstance(type);
            form.Fill(row);
            txt_ref_no.Text = refField == null ? "" : Id(row) == 0 ? PropGetSet.GetMax(numName) : Convert.ToString(FieldSet.Get(row, refField));
            if (Id(row) == 0)
                cmbEdit.ItemsSource = Rows().ToList();
            Shown(row);
        }

        private void cmbEdit_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmbEdit.SelectedValue != null)
                Show((long)cmbEdit.SelectedValue);
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            string msg = form.Read(row);
            if (msg == null && refField != null)
            {
                if (txt_ref_no.Text.Trim() == "")
                    msg = "Please fill the value in Ref No";
                else
                    FieldSet.Put(row, refField, txt_ref_no.Text.Trim());
            }
            msg = msg ?? Check(row);
            if (msg != null)
            {
                MessageBox.Show(msg);
                return;
            }
            Store(row);
            long no;
            if (refField != null && long.TryParse(txt_ref_no.Text.Trim(), out no))
                PropGetSet.CheckInsertMax(numName, no);
            MessageBox.Show("Record Saved Successfully");
            // Opened from a voucher's add popup: the new id goes back through PropGetSet and the
            // popup closes, so the voucher can select it.
            if (fromMain)
            {
                HandBack(Id(row));
                Window.GetWindow(this).Close();
            }
            else
                Show(0);
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (Id(row) == 0)
                return;
            string msg = Used(row);
            if (msg != null)
                MessageBox.Show(msg);
            else if (MessageBox.Show("Are you sure you want to delete this record?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                Remove(row);
                Show(0);
            }
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            Show(0);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) != MessageBoxResult.Yes)
                return;
            if (fromMain)
                Window.GetWindow(this).Close();
            else
                ((ContentControl)this.Parent).Content = null;
        }
    }

    /// <summary>
    /// One form field as a field-setting row describes it: column name, caption, controller type
    /// ("txt", "cmb" with its source_table, "date") and whether it must be filled.
    /// </summary>
    public class Field
    {
        public string Name, Title, Kind, Source;
        public bool Required;

        public Field(string name, string title, string kind, string source, bool required)
        {
            Name = name; Title = title; Kind = kind; Source = source; Required = required;
        }
    }

    /// <summary>
    /// Builds a label and a box per field into a panel, fills the boxes from a row and copies them
    /// back by column name. Fields that are no column of the row type are left out.
    /// </summary>
    public class FieldSet
    {
        readonly KDEDBContext vm;
        readonly List<Field> fields;
        readonly List<Control> boxes = new List<Control>();
        readonly Func<string, IEnumerable> source;

        public FieldSet(KDEDBContext vm, Type type, IEnumerable<Field> fields, Panel panel, Func<string, IEnumerable> source)
        {
            this.vm = vm;
            this.fields = fields.Where(f => f.Name != null && type.GetProperty(f.Name) != null).ToList();
            this.source = source;
            foreach (var f in this.fields)
            {
                Control c = f.Kind == "cmb" ? new ComboBox { IsEditable = true, DisplayMemberPath = "name", SelectedValuePath = "id" }
                    : f.Kind == "date" ? new DatePicker() : (Control)new TextBox();
                c.Width = 200;
                panel.Children.Add(new StackPanel { Margin = new Thickness(5), Children = { new Label { Content = f.Title }, c } });
                boxes.Add(c);
            }
        }

        /// <summary>
        /// Visible rows in sequence order. A field must be filled where allow_null is 0: the setting
        /// screens show the flag as "Allow Null".
        /// </summary>
        public static List<Field> From(IEnumerable<object> settings)
        {
            return settings.Where(s => Convert.ToInt64(Get(s, "is_visible")) == 1).OrderBy(s => Convert.ToInt64(Get(s, "sequence")))
                .Select(s => new Field((string)Get(s, "field_name"), (string)Get(s, "name"), (string)Get(s, "controller_type"), (string)Get(s, "source_table"), Equals(Get(s, "allow_null"), 0L))).ToList();
        }

        public static object Get(object o, string name)
        {
            return o.GetType().GetProperty(name)?.GetValue(o);
        }

        public static void Put(object o, string name, object value)
        {
            o.GetType().GetProperty(name)?.SetValue(o, value);
        }

        static string Text(Control c)
        {
            return c is ComboBox b ? b.Text : c is DatePicker d ? Convert.ToString(d.SelectedDate) : ((TextBox)c).Text;
        }

        public bool Filled
        {
            get { return boxes.Any(c => Text(c).Trim() != ""); }
        }

        public void Fill(object row)
        {
            for (int i = 0; i < fields.Count; i++)
            {
                object v = Get(row, fields[i].Name);
                if (boxes[i] is ComboBox b)
                {
                    b.ItemsSource = source(fields[i].Source);
                    b.Text = "";
                    // Some id columns are text (Area); the combo's ids are numbers.
                    b.SelectedValue = v is string s && long.TryParse(s, out long n) ? n : v;
                }
                else if (boxes[i] is DatePicker d)
                    d.SelectedDate = v as DateTime?;
                else
                    ((TextBox)boxes[i]).Text = Convert.ToString(v);
            }
        }

        /// <summary>
        /// Checks every box first and writes the row only when all pass; returns the message of the
        /// first failing field. Text typed into a combo that matches no entry is added to its
        /// source table through cmbInsertNewEntry, as the voucher screens do.
        /// </summary>
        public string Read(object row)
        {
            var values = new object[fields.Count];
            for (int i = 0; i < fields.Count; i++)
            {
                Field f = fields[i];
                string t = Text(boxes[i]).Trim();
                var p = row.GetType().GetProperty(f.Name);
                if (t == "" && f.Required)
                    return "Please fill the value in " + f.Title;
                if (t == "")
                    continue;
                object v = t;
                if (boxes[i] is DatePicker d)
                    v = d.SelectedDate;
                if (boxes[i] is ComboBox b && (v = b.SelectedValue) == null && (v = vm.cmbInsertNewEntry(f.Source, t)).Equals(0L))
                    return "Please select the value in " + f.Title;
                try
                {
                    values[i] = Convert.ChangeType(v, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType);
                }
                catch (Exception)
                {
                    return "Please fill a valid value in " + f.Title;
                }
            }
            for (int i = 0; i < fields.Count; i++)
                Put(row, fields[i].Name, values[i]);
            return null;
        }
    }
}
