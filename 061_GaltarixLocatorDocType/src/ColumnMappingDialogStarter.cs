/*
 * Opens the column mapping dialog for one table subfield. Start parents the dialog to the locator
 * window, builds its view model from the given subfield, table loader and callbacks, and then
 * shows it through the base starter.
 */
using System;
using System.Linq;
using System.Windows;
using Galtarix.Locator.Core;
using Galtarix.Locator.Core.Interfaces;
using Galtarix.Locator.DocType.Models;
using Galtarix.Locator.DocType.ViewModels;
using Galtarix.Locator.DocType.Views;

namespace Galtarix.Locator.DocType
{
    public class ColumnMappingDialogStarter : AbstractDialogStarter<ColumnMappingDialog, ColumnMappingDialogViewModel>
    {
        public override string Name => "DocType_ColumnMapping";

        public void Start(TableSubField tableSubField, ITableModelLoader tableLoader, Action<int> showHelpAction, Action modifiedAction)
        {
            // Owner is the first open DocTypeLocatorView window, or null when none is open, so
            // Owner must be set before Show is called.
            Owner = Application.Current.Windows.OfType<DocTypeLocatorView>().FirstOrDefault();
            var model = new ColumnMappingDialogViewModel(tableSubField, tableLoader, showHelpAction, modifiedAction);
            base.Show(model);
        }
    }
}
