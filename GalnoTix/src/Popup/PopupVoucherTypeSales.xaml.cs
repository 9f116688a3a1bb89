/*
 * Lists the billing configurations for PropGetSet.CurrentYear and the window's Type and lets the
 * user choose one, writing its id to PropGetSet.voucher_type_id before closing. The list is filled
 * in the Loaded handler, so Type must be set in the constructor first. A choice can be made with
 * the Select button, a double-click or Enter in the parameterless form, while Cancel writes 0
 * instead.
 */
using GalnoTix.model;

using System;


using System.Linq;


using System.Windows;

using System.Windows.Controls;



using System.Windows.Input;






namespace GalnoTix.Popup

{
    /// <summary>

    /// Interaction logic for PopupVoucherTypeSales.xaml

    /// </summary>

    public partial class PopupVoucherTypeSales : Window

    {

        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);

        /// <summary>
        /// Filters the configurations by their type column; the parameterless constructor leaves it
        /// at 0.
        /// </summary>
        public long Type;



        public PopupVoucherTypeSales()

        {

            InitializeComponent();

            this.Loaded += new RoutedEventHandler(PopupVoucherTypeSales_Loaded);

            // Only this constructor hooks up keyboard navigation.
            this.PreviewKeyUp += new KeyEventHandler(PopupVoucherTypeSales_PreviewKeyUp);



        }



        /// <summary>
        /// Up and Down move the selection on key release and Enter commits the choice like the
        /// Select button.
        /// </summary>
        private void PopupVoucherTypeSales_PreviewKeyUp(object sender, KeyEventArgs e)

        {

            if (e.Key == Key.Up)

            {

                // At index 0, or with no selection, the selection stays put.
                if (lstboxvoucher.SelectedIndex > 0)

                {

                    lstboxvoucher.SelectedIndex = lstboxvoucher.SelectedIndex - 1;

                }

            }



            if (e.Key == Key.Down)

            {

                // Down moves until the last item is selected.
                if (lstboxvoucher.SelectedIndex < lstboxvoucher.Items.Count - 1)

                {

                    lstboxvoucher.SelectedIndex = lstboxvoucher.SelectedIndex + 1;

                }

            }



            if (e.Key == Key.Enter)

            {

                if (lstboxvoucher.SelectedIndex == -1)

                {

                    return;

                }

                // SelectedValue holds the id column because Loaded sets SelectedValuePath to "id".
                PropGetSet.voucher_type_id = Convert.ToInt64(lstboxvoucher.SelectedValue);

                this.Close();

            }

        }



        /// <summary>
        /// This form does not hook PreviewKeyUp, so the Up, Down and Enter handling above is not
        /// attached here.
        /// </summary>
        public PopupVoucherTypeSales(long type)

        {

            InitializeComponent();

            this.Loaded += new RoutedEventHandler(PopupVoucherTypeSales_Loaded);

            Type = type;



        }



        /// <summary>
        /// Runs once the window loads, after either constructor has set Type.
        /// </summary>
        void PopupVoucherTypeSales_Loaded(object sender, RoutedEventArgs e)

        {

            int year = PropGetSet.CurrentYear;

            var cs = from r in vm.cs_billing_configration_tbl where r.year == year && r.type == Type select r;

            lstboxvoucher.ItemsSource = cs.ToList();

            lstboxvoucher.SelectedValuePath = "id";

            lstboxvoucher.DisplayMemberPath = "name";



            // The first entry is preselected and focused so the keyboard acts on the list at once.
            lstboxvoucher.SelectedIndex = 0;

            lstboxvoucher.Focus();

        }



        private void btnSelect_Click(object sender, RoutedEventArgs e)

        {

            if (lstboxvoucher.SelectedIndex == -1)

            {

                System.Windows.MessageBox.Show("Please select the  voucher type.");

                return;

            }



            PropGetSet.voucher_type_id = Convert.ToInt64(lstboxvoucher.SelectedValue);

            this.Close();

        }



        private void btnCancle_Click(object sender, RoutedEventArgs e)

        {

            // After Cancel, voucher_type_id reads 0, so a caller can tell that no type was chosen.
            PropGetSet.voucher_type_id = 0;

            this.Close();

        }



        private void lstboxvoucher_MouseDoubleClick(object sender, MouseButtonEventArgs e)

        {

            if (lstboxvoucher.SelectedIndex == -1)

            {

                return;

            }



            PropGetSet.voucher_type_id = Convert.ToInt64(lstboxvoucher.SelectedValue);

            this.Close();

        }

        private void lstboxvoucher_MouseDown(object sender, MouseButtonEventArgs e)
        {
            MessageBox.Show(lstboxvoucher.SelectedIndex.ToString());
        }
        private void lstboxvoucher_KeyUp(object sender, KeyEventArgs e)
        {

        }

        private void Grid_KeyDown(object sender, KeyEventArgs e)

        {

        }





    }

}
