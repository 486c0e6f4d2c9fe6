/*
 * Backs a dialog that maps each subfield column of a table subfield to a column of a chosen table
 * model. The constructor subscribes to the loader's change event, loads the models and the columns
 * of the subfield's current model, then marks which model columns are already taken. Choosing
 * another model writes its GUID straight into the TableSubField, rebuilds the column list and
 * clears every mapping. A reload of the models instead keeps each mapping whose column still
 * exists. OK applies edits only when the subfield reports a modification, Cancel resets it, and
 * DetachProjectEvents must run to undo the constructor's subscriptions.
 */
using Galtarix.Cascade.DocTypeLocator;
using Galtarix.Cascade.Project;
using Galtarix.Locator.Core.Commands;
using Galtarix.Locator.Core.Extensions;
using Galtarix.Locator.Core.Interfaces;
using Galtarix.Locator.Core.Models;
using Galtarix.Locator.Core.ViewModels;
using Galtarix.Locator.DocType.Extensions;
using Galtarix.Locator.DocType.Models;
using Galtarix.Locator.DocType.Properties;
using Galtarix.Shared.WPF;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace Galtarix.Locator.DocType.ViewModels
{
  public class ColumnMappingDialogViewModel : AbstractDialogViewModel
  {
    protected const int TOPIC_ID = 1271;
    private readonly TableSubField _tableSubField;
    private readonly ITableModelLoader _tableModelLoader;
    private string _selectedTableModelGuid;
    private ObservableCollection<CscTableModel> _tableModels;
    private ObservableCollection<TableModelColumn> _tableModelColumns;
    /// <summary>
    /// Each command is created on first access through its property and then reused.
    /// </summary>
    private readonly Lazy<ICommand> _comboSelectionChangedCommand;
    private readonly Lazy<OpenTableSettingsCommand> _openTableSettingsCommand;
    private readonly Lazy<ICommand> _dialogCloseCommand;

    public ColumnMappingDialogViewModel(
      TableSubField tableSubField,
      ITableModelLoader tableModelLoader,
      Action<int> showHelpAction,
      Action modifiedAction)
      : base(showHelpAction)
    {
      this.ModifiedAction = modifiedAction;
      // The selection-changed command routes to OnColumnSelectionChanged, which ignores its
      // argument and recomputes IsUsed for every column.
      this._comboSelectionChangedCommand = new Lazy<ICommand>((Func<ICommand>) (() => (ICommand) new BaseCommand("ComboItemSelectionChangedCommand", new Action<object>(this.OnColumnSelectionChanged))));
      this._openTableSettingsCommand = new Lazy<OpenTableSettingsCommand>((Func<OpenTableSettingsCommand>) (() => new OpenTableSettingsCommand((Action) null, (IApplicationWindow) null)));
      this._dialogCloseCommand = new Lazy<ICommand>((Func<ICommand>) (() => (ICommand) new BaseCommand("ColumnMappingDialogCloseCommand", new Action<object>(this.OnCloseDialog))));
      this._tableSubField = tableSubField;
      this._tableModelLoader = tableModelLoader;
      // Attaching here pairs with DetachProjectEvents, which OnCloseDialog calls; until then the
      // loader's event holds a reference to this view model.
      this._tableModelLoader.AttachProjectEvents();
      this._tableModelLoader.TableModelsChanged += new EventHandler(this.OnTableModelsChanged);
      this._tableModels = new ObservableCollection<CscTableModel>(this._tableModelLoader.GetTableModels());
      // The backing field is set directly rather than through the setter, so the mappings already
      // stored on the subfield are kept instead of being cleared.
      this._selectedTableModelGuid = this._tableSubField.TableModelGuid ?? string.Empty;
      this._tableModelColumns = ColumnMappingDialogViewModel.GetTableModelColumns((IEnumerable<CscTableModel>) this._tableModels, this._selectedTableModelGuid);
      // The subfield's own collection is shared, so mapping edits go straight into the
      // TableSubField, which Apply or Reset later handles.
      this.SubFieldColumns = this._tableSubField.SubFieldColumns;
      // Sets the initial IsUsed flags from the mappings loaded from the subfield.
      this.OnColumnSelectionChanged();
    }

    public ObservableCollection<SubFieldColumn> SubFieldColumns { get; set; }

    public string Title => DocTypeLocator_lng.ColumnMappingDialogTitle;

    public override int HelpId => 1271;

    public ICommand ComboSelectionChangedCommand => this._comboSelectionChangedCommand.Value;

    public ICommand OpenTableSettingsCommand => (ICommand) this._openTableSettingsCommand.Value;

    public ICommand DialogCloseCommand => this._dialogCloseCommand.Value;

    public Action ModifiedAction { get; }

    public string SelectedTableModelGuid
    {
      get => this._selectedTableModelGuid;
      // Order matters: the subfield's GUID is written first, then the columns of the new model are
      // built, then every mapping is cleared because it refers to columns of the previous model.
      // Assigning the same GUID again also clears the mappings.
      set
      {
        this._selectedTableModelGuid = value;
        this._tableSubField.TableModelGuid = this._selectedTableModelGuid;
        this.TableModelColumns = ColumnMappingDialogViewModel.GetTableModelColumns((IEnumerable<CscTableModel>) this.TableModels, this._selectedTableModelGuid);
        ColumnMappingDialogViewModel.ClearColumnSelectionOnSubFieldColumns((IEnumerable<SubFieldColumn>) this.SubFieldColumns);
        this.OnPropertyChanged(nameof (SelectedTableModelGuid));
      }
    }

    public ObservableCollection<CscTableModel> TableModels
    {
      get => this._tableModels;
      set
      {
        this._tableModels = value;
        this.OnPropertyChanged(nameof (TableModels));
      }
    }

    public ObservableCollection<TableModelColumn> TableModelColumns
    {
      get => this._tableModelColumns;
      set
      {
        this._tableModelColumns = value;
        this.OnPropertyChanged(nameof (TableModelColumns));
      }
    }

    /// <summary>
    /// Snapshots the selected GUID and each subfield column's mapping before the setter clears
    /// them. It then reloads the models, reselects the same model (empty if it is gone) and
    /// restores the saved mappings. Example: a column mapped to GUID G keeps G if the reloaded
    /// model still has a column with GUID G, otherwise it becomes empty.
    /// </summary>
    private void OnTableModelsChanged(object sender, EventArgs e)
    {
      string selectedTableModelGuid = this.SelectedTableModelGuid;
      Dictionary<string, string> columnGuidPerSubFieldColumn = ColumnMappingDialogViewModel.GetColumnGuidPerSubFieldColumn((IEnumerable<SubFieldColumn>) this.SubFieldColumns);
      this.TableModels = new ObservableCollection<CscTableModel>(this._tableModelLoader.GetTableModels());
      this.SetSelectedTableModelGuid(selectedTableModelGuid);
      ColumnMappingDialogViewModel.UpdateColumnSelectionInSubFieldColumns((IEnumerable<SubFieldColumn>) this.SubFieldColumns, this.TableModelColumns, columnGuidPerSubFieldColumn);
    }

    /// <summary>
    /// Goes through the SelectedTableModelGuid setter in every case, so mappings are cleared and
    /// the subfield's GUID is rewritten. A GUID not found in TableModels selects an empty string.
    /// </summary>
    public void SetSelectedTableModelGuid(string lastSelectedTableModelGuid)
    {
      CscTableModel cscTableModel = this.TableModels.FirstOrDefault<CscTableModel>((Func<CscTableModel, bool>) (obj => obj.GUID == lastSelectedTableModelGuid));
      this.SelectedTableModelGuid = cscTableModel?.GUID ?? string.Empty;
    }

    /// <summary>
    /// Marks a model column as used when any subfield column currently maps to its
    /// GlobalColumnGuid.
    /// </summary>
    public void OnColumnSelectionChanged(object parameter = null)
    {
      List<string> list = ColumnMappingDialogViewModel.GetColumnsInUse(this.SubFieldColumns).ToList<string>();
      ColumnMappingDialogViewModel.UpdateModelColumnsInUse((IEnumerable<TableModelColumn>) this.TableModelColumns, (IEnumerable<string>) list);
    }

    /// <summary>
    /// Only subfield columns whose Name is in the dictionary are touched. Each gets its saved GUID
    /// back when some column in columns has that GlobalColumnGuid, and empty otherwise.
    /// </summary>
    public static void UpdateColumnSelectionInSubFieldColumns(
      IEnumerable<SubFieldColumn> subFieldColumns,
      ObservableCollection<TableModelColumn> columns,
      Dictionary<string, string> columnGuidPerSubFieldColumn)
    {
      foreach (SubFieldColumn subFieldColumn in subFieldColumns)
      {
        string columnGuid;
        if (columnGuidPerSubFieldColumn.TryGetValue(subFieldColumn.Name, out columnGuid))
          subFieldColumn.GlobalColumnGuid = columns.Any<TableModelColumn>((Func<TableModelColumn, bool>) (obj => obj.GlobalColumnGuid == columnGuid)) ? columnGuid : string.Empty;
      }
    }

    public static void ClearColumnSelectionOnSubFieldColumns(
      IEnumerable<SubFieldColumn> subFieldColumns)
    {
      foreach (SubFieldColumn subFieldColumn in subFieldColumns)
        subFieldColumn.GlobalColumnGuid = string.Empty;
    }

    public static Dictionary<string, string> GetColumnGuidPerSubFieldColumn(
      IEnumerable<SubFieldColumn> subFieldColumns)
    {
      // ToDictionary throws ArgumentException if two subfield columns share a Name, since keys
      // must be unique.
      return subFieldColumns.ToDictionary<SubFieldColumn, string, string>((Func<SubFieldColumn, string>) (subFieldColumn => subFieldColumn.Name), (Func<SubFieldColumn, string>) (subFieldColumn => subFieldColumn.GlobalColumnGuid));
    }

    public static void UpdateModelColumnsInUse(
      IEnumerable<TableModelColumn> tableModelColumns,
      IEnumerable<string> usedColumnGuidCollection)
    {
      // The sequence is materialised once, so a lazy source such as GetColumnsInUse is not
      // re-enumerated for every model column. A null list leaves all IsUsed flags untouched.
      string[] array = usedColumnGuidCollection == null ? (string[]) null : usedColumnGuidCollection.ToArray<string>();
      if (usedColumnGuidCollection == null)
        return;
      foreach (TableModelColumn modelColumn in tableModelColumns)
      {
        TableModelColumn currentResult = modelColumn;
        currentResult.IsUsed = ((IEnumerable<string>) array).Any<string>((Func<string, bool>) (guid => guid == currentResult.GlobalColumnGuid));
      }
    }

    /// <summary>
    /// Lazily yields each non-null, non-empty mapped GUID, once per subfield column that maps to
    /// it, so the same GUID can appear more than once.
    /// </summary>
    public static IEnumerable<string> GetColumnsInUse(
      IEnumerable<SubFieldColumn> subFieldColumns)
    {
      foreach (SubFieldColumn subFieldColumn in subFieldColumns)
      {
        if (!string.IsNullOrEmpty(subFieldColumn.GlobalColumnGuid))
          yield return subFieldColumn.GlobalColumnGuid;
      }
    }

    public static ObservableCollection<TableModelColumn> GetTableModelColumns(
      IEnumerable<CscTableModel> tableModels,
      string selectedTableModelGuid)
    {
      // When no model matches, the result is a one-item collection holding a TableModelColumn
      // built from null, so the column list is never empty.
      CscTableModel tableModel = tableModels.FirstOrDefault<CscTableModel>((Func<CscTableModel, bool>) (obj => obj.GUID == selectedTableModelGuid));
      return tableModel != null ? new ObservableCollection<TableModelColumn>(tableModel.ModelColumns.GetModelColumnsWithOneEmpty()) : new ObservableCollection<TableModelColumn>((IEnumerable<TableModelColumn>) new TableModelColumn[1]
      {
        new TableModelColumn((ICscModelColumn) null)
      });
    }

    public void DetachProjectEvents()
    {
      // Undoes both steps taken in the constructor: the handler is removed first, then the loader
      // detaches its own project events.
      this._tableModelLoader.TableModelsChanged -= new EventHandler(this.OnTableModelsChanged);
      this._tableModelLoader.DetachProjectEvents();
    }

    protected override void OK()
    {
      if (!this._tableSubField.IsModified())
      {
        base.OK();
      }
      else
      {
        // When Apply returns false, base.OK is skipped and the dialog stays open.
        if (!this._tableSubField.Apply(this.ModifiedAction))
          return;
        base.OK();
      }
    }

    protected override void Cancel(bool close = true)
    {
      // The base cancel runs first, and then the subfield's pending edits are discarded.
      base.Cancel(close);
      this._tableSubField.Reset();
    }

    protected void OnCloseDialog(object parameter)
    {
      // Events are detached on every close. The subfield is reset only when WindowCloseResult has
      // no value.
      this.DetachProjectEvents();
      if (this.WindowCloseResult.HasValue)
        return;
      this._tableSubField.Reset();
    }
  }
}
