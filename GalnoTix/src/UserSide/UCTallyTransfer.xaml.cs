/*
 * Builds an XML master-data file from database views and XML templates, then writes it to a file
 * the user picks. Clicking export asks for the file name on the UI thread and hands it to a
 * BackgroundWorker. The worker loads TallyTemplate\Org_Master.xml and appends fragments under its
 * REQUESTDATA element in a fixed order: ledgers, units, godowns, stock groups, then stock items.
 * One running counter `i` passes through every step and drives the progress bar. Stock items also
 * get opening quantities, values and rates, computed from opening stock rows less quantities drawn
 * from them before 1 April of PropGetSet.CurrentYear.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using GalnoTix.model;
using System.Linq;
using System.Data;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCTallyTransfer.xaml
    /// </summary>
    public partial class UCTallyTransfer : UserControl
    {
        /// <summary>
        /// Every query in this control, including those the worker runs, goes through this one
        /// context built from PropGetSet.Server.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(GalnoTix.PropGetSet.Server);

        public UCTallyTransfer()
        {
            InitializeComponent();

            // The default range is the financial year, from 1 April of CurrentYear to 31 March of
            // the next year, written in the current culture's short date format.
            string dd = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = dd;
            string d = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = d;
            this.Loaded += UCTallyTransfer_Loaded;
        }

        private void UCTallyTransfer_Loaded(object sender, RoutedEventArgs e)
        {
            
            var history = vm.vw_Tally_Account;
            progressbar1.Value = 0;
            // Count() queries the view when the control loads, so the bar's maximum is the number
            // of vw_Tally_Account rows.
            progressbar1.Maximum = history.Count();
        }

        private void btn_export_Click(object sender, RoutedEventArgs e)
        {
            // The dialog opens here, on the UI thread, and its file name goes to the worker as its argument.
            Microsoft.Win32.SaveFileDialog saveFileDialog1 = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog1.FileName = "Master";
            saveFileDialog1.Filter = "XML file (*.xml)|*.xml";
            saveFileDialog1.InitialDirectory = @"C:\Program Files\Tally";
            // ShowDialog returns a nullable bool, so cancelling or closing the dialog gives a
            // non-true result and nothing is exported.
            bool? result = saveFileDialog1.ShowDialog();
            if (result != true)
                return;
            // Only DoWork and ProgressChanged are wired; the worker shows its own "Completed"
            // message when it ends.
            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            worker.DoWork += Worker_DoWork;
            worker.ProgressChanged += Worker_ProgressChanged;
            worker.RunWorkerAsync(saveFileDialog1.FileName);
        }


        private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // ProgressPercentage holds the running record count `i` passed to ReportProgress, not
            // a percentage.
            progressbar1.Value = e.ProgressPercentage;
            // on worker changed, report progress to UI. (Thread created in UI thread, so can step into UI.)
        }

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Opening values are multiplied by k, so they are written negated; a value of 300 is
            // written as -300.
            int k = -1;

            // Cut-off date; stock movements dated before 1 April of CurrentYear count toward the
            // opening balance.
            DateTime From_Date1 = new DateTime(PropGetSet.CurrentYear, 4, 1);
            // The file name picked in btn_export_Click.
            string fileName = (string)e.Argument;
            {
                XmlDocument newRequest = new XmlDocument();
                // The template path is relative, so it resolves against the process's current
                // directory.
                newRequest.Load(@"TallyTemplate\Org_Master.xml");
                // Every generated fragment is appended as content of the first REQUESTDATA element
                // found anywhere in the template.
                XmlNode newRequestRootElement = newRequest.DocumentElement.SelectSingleNode("//REQUESTDATA");

                #region Ledger

                // `i` counts exported records across all sections; Ledger takes it by ref, and the
                // other helpers return the advanced value.
                int i = 0;
                foreach (var item in vm.vw_Tally_Account)
                {
                    XmlDocument newRequestRows = Ledger(sender, ref i, item);
                    // Each append reassigns InnerXml, so the whole accumulated content is
                    // serialized and parsed again every time.
                    newRequestRootElement.InnerXml = newRequestRootElement.InnerXml + newRequestRows.InnerXml;
                }
                #endregion

                #region Unit

                i = Units(sender, newRequestRootElement, i);

                #endregion

                #region Godown

                i = Godown(sender, newRequestRootElement, i);

                #endregion

                #region Stock_Group

                i = StockGroup(sender, newRequestRootElement, i);

                #endregion

                #region Stock_Item

                var stock_item = vm.vw_Tally_Stock;
                // stock_index is 1-based, so only the first stock item has its name upper-cased.
                int stock_index = 0;
                foreach (var item in stock_item)
                {

                    stock_index += 1;

                    // Each stock item loads a fresh template, because batch fragments are appended
                    // into it and would otherwise pile up.
                    XmlDocument newRequestRows = new XmlDocument();
                    newRequestRows.Load(@"TallyTemplate\stockitem.xml");
                    i++;
                    (sender as BackgroundWorker).ReportProgress(i);
                    string Stock = "//STOCKITEM";

                    ((XmlAttribute)newRequestRows.SelectSingleNode(Stock + "/@NAME")).Value = stock_index == 1 ? item.Name.ToUpper() : item.Name;

                    newRequestRows.SelectSingleNode(Stock + "/LANGUAGENAME.LIST/NAME.LIST/NAME[1]").InnerText = stock_index == 1 ? item.Name.ToUpper() : item.Name;
                    newRequestRows.SelectSingleNode(Stock + "/PARENT").InnerText = item.type;
                    ((XmlAttribute)newRequestRows.SelectSingleNode("//STOCKGROUP/@NAME")).Value = item.type;
                    // The template's STOCKGROUP element is also named after the item's type, the
                    // same value as PARENT.
                    newRequestRows.SelectSingleNode("//STOCKGROUP/LANGUAGENAME.LIST/NAME.LIST/NAME").InnerText = item.type;
                    newRequestRows.SelectSingleNode(Stock + "/BASEUNITS").InnerText = item.unit_name;
                    // CurrentYear followed by "0401" gives 1 April of that year as year, month and
                    // day digits.
                    newRequestRows.SelectSingleNode(Stock + "/GSTDETAILS.LIST/APPLICABLEFROM").InnerText = PropGetSet.CurrentYear + "0401";
                    newRequestRows.SelectSingleNode(Stock + "/GSTDETAILS.LIST/HSNCODE").InnerText = item.HSN_ACS;
                    newRequestRows.SelectSingleNode(Stock + "/GSTDETAILS.LIST/HSN").InnerText = item.Item_Description;
                    // Rates go to RATEDETAILS.LIST nodes by position: 0 gets CGST, 1 SGST, 2 their
                    // sum, 3 Cess; later nodes keep the template values. For example, CGST 9 and
                    // SGST 9 put 18 in the third node.
                    XmlNodeList statewise = newRequestRows.SelectNodes(Stock + "/GSTDETAILS.LIST/STATEWISEDETAILS.LIST/RATEDETAILS.LIST");
                    int rate_index = 0;
                    foreach (XmlNode item1 in statewise)
                    {

                        if (rate_index == 0)
                            item1.SelectSingleNode("./GSTRATE").InnerText = Convert.ToString(item.CGST_in_per);
                        if (rate_index == 1)
                            item1.SelectSingleNode("./GSTRATE").InnerText = Convert.ToString(item.SGST_in_per);
                        if (rate_index == 2)
                            item1.SelectSingleNode("./GSTRATE").InnerText = Convert.ToString(item.CGST_in_per + item.SGST_in_per);
                        if (rate_index == 3)
                            item1.SelectSingleNode("./GSTRATE").InnerText = Convert.ToString(item.Cess_in_per);
                        rate_index += 1;
                    }
                    newRequestRows.SelectSingleNode(Stock + "/HASMFGDATE").InnerText = "No";


                    //NOGST

                    if (item.IGST_in_per == 0 && item.CGST_in_per == 0 && item.SGST_in_per == 0 && item.Cess_in_per == null)
                    {
                        // This branch runs when IGST, CGST and SGST are all 0 and Cess is null;
                        // "Applicable" in the template text becomes "Not Applicable".
                        XmlNode gst_applicable = newRequestRows.SelectSingleNode(Stock + "/GSTAPPLICABLE");
                        gst_applicable.InnerText = gst_applicable.InnerText.Replace("Applicable", "Not Applicable");
                        // GSTTYPEOFSUPPLY is built from the already replaced GSTAPPLICABLE text
                        // with "Goods" removed, not from its own template text.
                        newRequestRows.SelectSingleNode(Stock + "/GSTTYPEOFSUPPLY").InnerText = gst_applicable.InnerText.Replace("Goods", "");
                    }
                    newRequestRows.SelectSingleNode(Stock + "/ISPERISHABLEON").InnerText = "No";
                    newRequestRows.SelectSingleNode(Stock + "/ISBATCHWISEON").InnerText = "No";
                    // Opening rows for this item have status 1 and are dated before the cut-off or
                    // have entity 0 or 13. The query is deferred, so it runs again each time it is
                    // enumerated, including the Count() below.
                    var opening_rows = vm.vw_opening_stock.Where(r => r.status == 1 && (r.tran_date < From_Date1 || r.entity == 0 || r.entity == 13) && r.item_master_id == item.id);
                    decimal? opening_qty = 0; decimal? opening_value = 0;
                    // opening_rows is already limited to one item id, so this loop runs at most
                    // once per stock item.
                    foreach (var item4 in opening_rows.Select(r => new { r.item_master_id }).Distinct())
                    {
                        decimal? total_qty = 0; decimal? rate = 0; decimal? value = 0;
                        foreach (var opening_row in opening_rows)
                        {
                            // The drawn quantity is the sum of status-2 transactions whose self_id
                            // points at this opening row, dated before the cut-off or with entity
                            // 12. With no such rows the sum can be null, which becomes 0.
                            var drawn_qty = vm.stock_tran_tbl.Where(r => (r.tran_date < From_Date1 || r.entity == 12) && r.status == 2 && r.self_id == opening_row.id).Sum(r => r.qty);
                            if (drawn_qty == null || drawn_qty == 0)
                                drawn_qty = 0;
                            // Example: opening qty 10, drawn 4 gives pqty 6; at rate_inc 50 this
                            // adds 300 to value. A null qty makes pqty null, and nullable
                            // arithmetic then carries null into the totals.
                            decimal? pqty = opening_row.qty - drawn_qty;
                            total_qty = total_qty + pqty;
                            // Rates are summed across opening rows; the batch rate written below
                            // is value over quantity instead.
                            rate = rate + opening_row.rate_inc;
                            value = value + pqty * opening_row.rate_inc;
                        }
                        XmlDocument newRequestRows_1 = new XmlDocument();
                        newRequestRows_1.Load(@"TallyTemplate\batch.xml");
                        // The batch balance is the quantity, a space and the unit name, for
                        // example "6 " followed by unit_name.
                        newRequestRows_1.SelectSingleNode("//OPENINGBALANCE").InnerText = total_qty + " " + item.unit_name;
                        // The batch value is the sum of the per-row values, as the item's opening
                        // value below, and its rate is that value over the quantity.
                        newRequestRows_1.SelectSingleNode("//OPENINGVALUE").InnerText = Convert.ToString(value * k);
                        // With the numbers above, the rate is 300 / 6 = 50, followed by "/" and
                        // the unit. A zero, negative or null total quantity gives 0.
                        newRequestRows_1.SelectSingleNode("//OPENINGRATE").InnerText = (total_qty > 0 ? value / total_qty : 0) + "/" + item.unit_name;



                        opening_qty = opening_qty + total_qty;
                        opening_value = opening_value + value;
                        // The batch fragment is appended inside the STOCKITEM element, after its
                        // existing children.
                        newRequestRows.SelectSingleNode("//STOCKITEM").InnerXml = newRequestRows.SelectSingleNode("//STOCKITEM").InnerXml + newRequestRows_1.InnerXml;
                    }
                    // The item's totals replace the opening fields that the template put directly
                    // under STOCKITEM.
                    newRequestRows.SelectSingleNode("//STOCKITEM/OPENINGBALANCE").InnerText = opening_qty + " " + item.unit_name;
                    newRequestRows.SelectSingleNode("//STOCKITEM/OPENINGVALUE").InnerText = Convert.ToString(opening_value * k);
                    XmlNode opening_rate = newRequestRows.SelectSingleNode("//STOCKITEM/OPENINGRATE");
                    // The item's rate is value over quantity only when opening rows exist and the
                    // quantity is positive; otherwise it is "0".
                    if (opening_rows.Count() > 0)
                    {
                        if (opening_qty > 0)
                            opening_rate.InnerText = opening_value / opening_qty + "/" + item.unit_name;
                        else
                            opening_rate.InnerText = "0";
                    }
                    else
                        opening_rate.InnerText = "0";

                    // The finished stock item, with any batch fragment, joins the request after
                    // all the earlier sections.
                    newRequestRootElement.InnerXml = newRequestRootElement.InnerXml + newRequestRows.InnerXml;

                }
                // InnerXml serializes the whole assembled document, including the template's root
                // and the appended fragments.
                string WriteStr = newRequest.InnerXml;
                // A null encoding makes XmlTextWriter write UTF-8.
                XmlTextWriter textWritter = new XmlTextWriter(fileName, null);
                // The text is written raw, so it is not escaped again. "#4;" becomes the character
                // reference "&#4;".
                textWritter.WriteRaw(WriteStr.Replace("#4;", "&#4;"));
                // Close flushes the text and releases the file.
                textWritter.Close();
                // This message box is shown from the worker thread, not the UI thread.
                MessageBox.Show("Completed");
                #endregion


            }

        }
       
        /// <summary>
        /// Reuses one loaded stockgroup.xml template for every row of item_type_master_tbl. Each
        /// pass overwrites the same name fields before serializing, so each appended copy carries
        /// only its own row's name. Returns the counter advanced by one per row.
        /// </summary>
        private int StockGroup(object sender, XmlNode oldRequest, int i)
        {
            #region StockGroup
            XmlDocument newRequestRows = new XmlDocument();
            newRequestRows.Load(@"TallyTemplate\stockgroup.xml");

            foreach (var item in vm.item_type_master_tbl)
            {
                i++;
                (sender as BackgroundWorker).ReportProgress(i);
                ((XmlAttribute)newRequestRows.SelectSingleNode("//STOCKGROUP/@NAME")).Value = item.name;
                newRequestRows.SelectSingleNode("//STOCKGROUP/LANGUAGENAME.LIST/NAME.LIST/NAME").InnerText = item.name;
                oldRequest.InnerXml = oldRequest.InnerXml + newRequestRows.InnerXml;
            }
            return i;
            #endregion
        }
        /// <summary>
        /// Follows the StockGroup pattern with godown.xml and godown_master_tbl, setting the GODOWN
        /// name attribute and language name for each row.
        /// </summary>
        private int Godown(object sender, XmlNode oldRequest, int i)
        {
            #region Godown
            XmlDocument newRequestRows = new XmlDocument();
            newRequestRows.Load(@"TallyTemplate\godown.xml");

            foreach (var item in vm.godown_master_tbl)
            {
                i++;
                (sender as BackgroundWorker).ReportProgress(i);
                ((XmlAttribute)newRequestRows.SelectSingleNode("//GODOWN/@NAME")).Value = item.name;
                newRequestRows.SelectSingleNode("//GODOWN/LANGUAGENAME.LIST/NAME.LIST/NAME").InnerText = item.name;
                oldRequest.InnerXml = oldRequest.InnerXml + newRequestRows.InnerXml;
            }
            return i;
            #endregion
        }
        /// <summary>
        /// Follows the same template-reuse pattern for units, first from unit_1_tbl and then from
        /// unit_2_tbl, so both tables' units appear in that order. A name found in both tables is
        /// appended twice.
        /// </summary>
        private int Units(object sender, XmlNode oldRequest, int i)
        {
            #region Units

            XmlDocument newRequestRows = new XmlDocument();
            newRequestRows.Load(@"TallyTemplate\units.xml");

            foreach (var item in vm.unit_1_tbl)
            {
                i++;
                (sender as BackgroundWorker).ReportProgress(i);
                ((XmlAttribute)newRequestRows.SelectSingleNode("//UNIT/@NAME")).Value = item.name;
                newRequestRows.SelectSingleNode("//UNIT/NAME").InnerText = item.name;
                oldRequest.InnerXml = oldRequest.InnerXml + newRequestRows.InnerXml;
            }
            foreach (var item in vm.unit_2_tbl)
            {
                i++;
                (sender as BackgroundWorker).ReportProgress(i);
                ((XmlAttribute)newRequestRows.SelectSingleNode("//UNIT/@NAME")).Value = item.name;
                newRequestRows.SelectSingleNode("//UNIT/NAME").InnerText = item.name;
                oldRequest.InnerXml = oldRequest.InnerXml + newRequestRows.InnerXml;
            }
            return i;
            #endregion
        }
    }
}
