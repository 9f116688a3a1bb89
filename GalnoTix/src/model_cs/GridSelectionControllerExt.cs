/*
 * Replaces the grid's selection controller so that pressing Return does nothing, while every other
 * key gets the default SfDataGrid handling.
 */
using Syncfusion.UI.Xaml.Grid;
using System.Windows.Input;

namespace GalnoTix.model_cs
{
    public class GridSelectionControllerExt : GridSelectionController
    {
        private SfDataGrid grid;

        public GridSelectionControllerExt(SfDataGrid datagrid) : base(datagrid)
        {
            grid = datagrid;
        }

        protected override void ProcessKeyDown(KeyEventArgs args)
        {
            // Returning before the base call stops Return from reaching the default key handling.
            if (args.Key == Key.Return)
            {
                return;
            }
            base.ProcessKeyDown(args);
        }
    }
}
