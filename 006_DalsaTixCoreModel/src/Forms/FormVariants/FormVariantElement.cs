using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Timers;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Common.ErrorHandling;
using Agility.Common;
using DalsaTix.Core.Model.Resources;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;
using DalsaTix.Common;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Entities;
namespace DalsaTix.Core.Model.Forms.FormVariants
{
  /// <summary>
  /// Represents a Form Element and its Action i.e. Hide, Show, Mandatory etc.
  /// </summary>
  [DataContract]
  public class FormVariantElement
  {
    /// <summary>
		/// Represents a Form Element and its Action i.e. Hide, Show, Mandatory etc.
    /// </summary>
    [DataMember]
    public string Name { get; set; }

    /// <summary>
    /// Represents text label on a Form Element.
    /// </summary>
    [DataMember]
    public string LabelText { get; set; }

    /// <summary>
    /// Represents available states for the element in a Form Variant.
    /// </summary>
    [DataMember]
    public FormVariantElementState State { get; set; }

    /// <summary>
    /// Changes the name of Form Element Name from screen text to Id based.
    /// </summary>
    /// <param name="form">Form instance to be updated.</param>
    /// <param name="name">Name of the Form Element to search for.</param>
    /// <param name="touchEnabled">Is Touch Enabled.</param>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
    public void UpdateFormElementName(Form form, string name, bool touchEnabled)
    {
      // Both checks throw before any lookup, so an empty name never reaches the split or the
      // search.
      ArgumentValidator.ValidateForNotNull("form", form);
      ArgumentValidator.ValidateStringForNotNullOrEmpty("name", name);

      // Get All Cell Controls.
      CellCollection allCellControlCollection = form.GetAllCellControlsInForm();

      // Is a Table Column 
      if (name.Contains("."))
      {
        // Table.Column or TabControlName.TabName
        string controlName = string.Empty;

        // For a dotted name, only the last two segments are used. "Orders.Amount" looks up control
        // "Orders" and column "Amount"; in "A.B.C", the "A" segment is ignored.
        var split = name.Split('.');
        // A name containing a dot always splits into at least two parts, so reading the segment at
        // Length - 2 cannot go out of range here.
        if ((split != null) && (split.Length > 0))
        {
          // Get the last Element which will be either a table Column or Tab Item.
          controlName = split[split.Length - 1];

          // Get the Table or Tab Control Name.
          string controlOrTableName = split[split.Length - 2];

          Controls.FormControl control = form.GetFormControl(controlOrTableName);

          // Desktop forms use TableControl and TabControl, while touch forms use TouchTableControl
          // and TouchTabControl, so the column or tab lookup is done twice, once per family.
          if (!touchEnabled)
          {
            // Get the Table Column Name.
            if ((control != null) && (control.ControlType == FormControlType.Table))
            {
              // Columns are matched on display name, and the first match wins when two columns
              // share a caption.
              TableControlColumn tableControlColumn = (control as TableControl).Columns.FirstOrDefault(x => x.DisplayName == controlName) as TableControlColumn;
              if (tableControlColumn != null)
              {
                // The element name is replaced with the column's identity id, so later lookups no
                // longer depend on the on-screen text.
                Name = tableControlColumn.Identity.Id; // Table Column.
                return;
              }
            }
            // Get the Tab Name if exists.
            else
            {
              string tableControlName = split[split.Length - 2];

              Controls.FormControl tabControlFormControl = form.GetFormControl(tableControlName);
              if (tabControlFormControl != null)
              {
                if (!touchEnabled)
                {
                  if (tabControlFormControl is TabControl tabControl)
                  {
                    // Tabs are matched on their visible text, and the first matching tab is taken.
                    var tabItem = tabControl.Tabs.FirstOrDefault(x => x.Text == controlName);
                    if (tabItem != null)
                    {
                      Name = tabItem.Id; // Tab Item
                      return;
                    }
                  }
                }
              }
            }
          }
          else
          {
            Controls.FormControl formControl = form.GetFormControl(controlOrTableName);
            // The type test is made on the control fetched before this branch, but the cast uses
            // formControl; both come from the same name lookup.
            if ((control != null) && (control.ControlType == FormControlType.TouchTable))
            {
              TableControlColumn tableControlColumn = (formControl as TouchTableControl).Columns.FirstOrDefault(x => x.DisplayName == controlName) as TableControlColumn;
              if (tableControlColumn != null)
              {
                Name = tableControlColumn.Identity.Id; // Table Column.
                return;
              }
            }
            // Get the Tap Name if exists.
            else
            {
              string tableControlName = split[split.Length - 2];

              Controls.FormControl tabControlFormControl = form.GetFormControl(tableControlName);
              if ((tabControlFormControl != null) && (tabControlFormControl is TouchTabControl tabControl))
              {
                var tabItem = tabControl.Tabs.FirstOrDefault(x => x.Text == controlName);
                if (tabItem != null)
                {
                  Name = tabItem.Id; // Tab Item
                  return;
                }
              }
            }
          }
        }
      }
      else
      {
        // Get the form Control by name
        Controls.FormControl control = form.GetFormControl(name);

        if (control != null)
        {
          Name = control.Id; // Control Found Simple Control.
          return;
        }
        // Get via instructions or label
        else
        {
          // If no control carries the name, cells such as labels and instructions are searched by
          // name before the name is rejected.
          Cell specificCell = (from formCell in allCellControlCollection
                               where formCell.Name == name
                               select formCell).FirstOrDefault();
          if (specificCell != null)
          {
            Name = specificCell.Id; // Cell based Name.
            return;
          }
          else
          {
            // A dotted name that matches neither a column nor a tab leaves Name unchanged without
            // an error; only an undotted name that matches nothing throws.
            throw ExceptionHandler.CreateUserException(ErrorCode.FormVariantIncorrectElement, null, name);
          }
        }
      }
    }

    /// <summary>
    /// Validates the whether the state is correct or throw error. 
    /// </summary>
    public void ValidateFormElementState()
    {
      // The check lists each allowed state explicitly, so a deserialized numeric value outside
      // these six is rejected even if it casts to the enum type.
      if (!((State == FormVariantElementState.NotSpecified) || (State == FormVariantElementState.Disabled) || (State == FormVariantElementState.Hidden) ||
              (State == FormVariantElementState.Mandatory) || (State == FormVariantElementState.Optional) || (State == FormVariantElementState.ReadOnly)))
      {
        throw ExceptionHandler.CreateUserException(ErrorCode.FormVariantIncorrectElementState, null, this.Name);
      }
    }
  }
}
