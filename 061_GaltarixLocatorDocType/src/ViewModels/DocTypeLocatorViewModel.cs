/*
 * Drives the document type locator dialog. Locate runs the class's locator at this locator's index
 * on the current XDocument and does nothing when no document is loaded. ShowResults switches to
 * the tab named Results and refreshes it when that tab is a DocTypeLocatorResultsViewModel. After
 * validation, the results tab is given the settings tab's selected document type and is rebuilt.
 */
using Galtarix.Cascade.DocTypeLocator;
using Galtarix.Locator.Core.Enums;
using Galtarix.Locator.Core.Interfaces;
using Galtarix.Locator.Core.ViewModels;
using System;
using System.Linq;

namespace Galtarix.Locator.DocType.ViewModels
{
  public class DocTypeLocatorViewModel : AbstractLocatorDialogViewModel
  {
    private readonly SettingsTabViewModel _settingsTabViewModel;

    private void OnValidateDependencies(object sender, EventArgs e)
    {
      this.Validate();
      this.UpdateTestResultsTab();
    }

    private void UpdateTestResultsTab()
    {
      // The match is on the exact type, so a subclass of DocTypeLocatorResultsViewModel would not
      // be found and nothing is updated.
      if (!(this.Tabs.FirstOrDefault<ILocatorTab>((Func<ILocatorTab, bool>) (o => o.GetType() == typeof (DocTypeLocatorResultsViewModel))) is DocTypeLocatorResultsViewModel locatorResultsViewModel))
        return;
      locatorResultsViewModel.SetDocumentTypeInfo(this._settingsTabViewModel.SelectedDocumentTypeInfo);
      locatorResultsViewModel.Refresh();
    }

    public ICscDocTypeLocator LocatorMethod { get; set; }

    public override int HelpId => this.SelectedTab.TopicId;

    public override void Locate()
    {
      if (this.XDocument == null)
        return;
      this.Class.Locate(this.XDocument, this.Locator.Index);
    }

    public override void ShowResults()
    {
      this.SelectedTab = this.Tabs.FirstOrDefault<ILocatorTab>((Func<ILocatorTab, bool>) (tab => tab.Name == "Results"));
      if (!(this.SelectedTab is DocTypeLocatorResultsViewModel selectedTab))
        return;
      selectedTab.Refresh();
    }
  }
}
