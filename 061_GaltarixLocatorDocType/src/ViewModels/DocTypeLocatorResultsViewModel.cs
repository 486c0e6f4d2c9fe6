/*
 * Builds the locator's results tab, which holds child tabs. The simple-subfield tab always comes
 * first, followed by one tab for each active table subfield of the current document type. Refresh
 * rebuilds every child tab from the stored DocumentTypeInfo, selects a child named Results if
 * there is one, and resets the viewer when the selected tab has no selected result.
 * SetDocumentTypeInfo only stores the new info; the tabs reflect it only after the next Refresh.
 */
using Galtarix.Cascade.Project;
using Galtarix.Locator.Core.Interfaces;
using Galtarix.Locator.Core.Properties;
using Galtarix.Locator.Core.ViewModels;
using Galtarix.Locator.DocType.Models;
using Galtarix.Locator.DocType.Properties;
using Galtarix.Transformation.Shared.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Galtarix.Locator.DocType.ViewModels
{
  public class DocTypeLocatorResultsViewModel : AbstractBaseViewModel, ILocatorTab
  {
    public const string INTERNAL_NAME = "Results";
    public const int TOPIC_ID_RESULTS = 1002;
    private DocumentTypeInfo _documentTypeInfo;
    private readonly ITableModelLoader _tableLoader;
    private readonly IDocumentViewer _viewer;
    private readonly Func<CscXDocField> _getLocatorFieldFunc;
    private ILocatorTab _selectedTab;

    public ObservableCollection<ILocatorTab> Tabs { get; } = new ObservableCollection<ILocatorTab>();

    public DocTypeLocatorResultsViewModel(
      IDocumentViewer viewer,
      DocumentTypeInfo documentTypeInfo,
      ITableModelLoader tableLoader,
      Func<CscXDocField> getLocatorFieldFunc)
    {
      this._documentTypeInfo = documentTypeInfo;
      this._viewer = viewer;
      this._tableLoader = tableLoader;
      this._getLocatorFieldFunc = getLocatorFieldFunc;
      this.DisplayName = Core_lng.TestResultsTab;
      this.Refresh();
    }

    public string Name => "Results";

    public string DisplayName { get; }

    public int TopicId => 1002;

    public ILocatorTab SelectedTab
    {
      get => this._selectedTab;
      set => this.SetValue<ILocatorTab>(ref this._selectedTab, value, nameof (SelectedTab));
    }

    public void Clear() => this.Tabs.ForEach<ILocatorTab>((Action<ILocatorTab>) (tab => tab.Clear()));

    public void Refresh()
    {
      this.Tabs.Clear();
      this.CreateTabs();
      // If no child tab is named Results, SelectedTab becomes null, and the viewer reset below
      // then runs.
      this.SelectedTab = this.Tabs.FirstOrDefault<ILocatorTab>((Func<ILocatorTab, bool>) (tab => tab.Name == "Results"));
      this.RefreshViewerIfSelectedTabNotHaveResults();
    }

    public void CreateTabs()
    {
      // Table tabs are added first and the simple-subfield tab is then inserted at index 0, which
      // keeps it at the head of the list.
      this.Tabs.AddRangeUnique<ILocatorTab>((IEnumerable<ILocatorTab>) this.CreateTableSubFieldResults());
      this.Tabs.Insert(0, (ILocatorTab) this.CreateSubFieldWithAlternativesTabViewModel());
    }

    public void RefreshViewerIfSelectedTabNotHaveResults()
    {
      // The viewer is left alone only when the selected tab is the simple-subfield tab with a
      // selected result item. Otherwise highlighting is cleared, all alternatives are hidden and
      // page 0 is shown, provided a viewer exists.
      if (this.SelectedTab is SubFieldWithAlternativesTabViewModel withAlternativesTabViewModel && withAlternativesTabViewModel.SelectedResultItem != null)
        return;
      if (this._viewer == null)
        return;
      this._viewer.ResetHighlighting();
      this._viewer.HighlightMode = eHighlightMode.HLM_NONE;
      this._viewer.ShowAllAlternatives = false;
      this._viewer.DisplayXDocPage(0, false);
    }

    /// <summary>
    /// Yields nothing when no document type is set; otherwise yields one tab for each subfield that
    /// is both a table type and active, in SubFields order.
    /// </summary>
    private IEnumerable<ILocatorTab> CreateTableSubFieldResults()
    {
      if (this._documentTypeInfo == null)
        yield break;
      foreach (SubField subField in this._documentTypeInfo.SubFields)
      {
        if (subField.SubFieldType == ExtractionSubFieldType.SubFieldTypeTable && subField.IsActive)
          yield return (ILocatorTab) this.CreateTableSubFieldResultsViewModel(subField as TableSubField);
      }
    }

    public TableFieldResultsTabViewModel CreateTableSubFieldResultsViewModel(
      TableSubField tableSubField)
    {
      // The tab header is the localized table label followed by the field name in single quotes; a
      // null subfield leaves the name part empty.
      TableFieldResultsTabViewModel resultsTabViewModel = new TableFieldResultsTabViewModel(this._viewer, (ILocatorResultsBehavior) new DocTypeTableSubFieldsResultsBehaviour(this._tableLoader, tableSubField, this._getLocatorFieldFunc), DocTypeLocator_lng.Table + " '" + tableSubField?.FieldName + "'");
      resultsTabViewModel.Refresh();
      return resultsTabViewModel;
    }

    public SubFieldWithAlternativesTabViewModel CreateSubFieldWithAlternativesTabViewModel()
    {
      SubFieldWithAlternativesTabViewModel withAlternativesTabViewModel = new SubFieldWithAlternativesTabViewModel(this._viewer, (ILocatorResultsBehavior) new DocTypeSimpleSubFieldsResultsBehaviour(this._documentTypeInfo, this._getLocatorFieldFunc), DocTypeLocator_lng.SimpleSubfields);
      withAlternativesTabViewModel.Refresh();
      return withAlternativesTabViewModel;
    }

    public void SetDocumentTypeInfo(DocumentTypeInfo documentTypeInfo) => this._documentTypeInfo = documentTypeInfo;
  }
}
