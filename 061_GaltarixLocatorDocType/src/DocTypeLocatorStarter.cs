/*
 * Registers the document type locator dialog, pairing its view and view model under the name
 * "DocTypeLoc".
 */
using Galtarix.Locator.Core;
using Galtarix.Locator.DocType.ViewModels;
using Galtarix.Locator.DocType.Views;

namespace Galtarix.Locator.DocType
{
    public class DocTypeLocatorStarter : AbstractLocatorDialogStarter<DocTypeLocatorView, DocTypeLocatorViewModel>
    {
        public override string Name => "DocTypeLoc";
    }
}
