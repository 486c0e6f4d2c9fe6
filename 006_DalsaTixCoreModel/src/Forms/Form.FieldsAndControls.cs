/*
 * Lookups over a form's layout tree, in which columns hold rows, rows hold cells, cells hold
 * controls, and some controls hold further columns inside tab items or a variables view.
 * GetFieldType walks that tree by hand to turn a field name into the name of its control type. The
 * control lookups pass the form's Columns to FormConstants helpers and differ only in which out
 * values they expose. Action lookups filter the Actions collection by identity. The session
 * variable and query gatherers merge this form's results with those of its TabletForm and
 * MobileForm variants, tagging each entry with a target device.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Common;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Forms
{
  /// <summary>Implements Form</summary>
  public partial class Form : IRepositoryPersistable, IXmlConvertible
  {
    #region Member methods
    /// <summary>Summary description for GetFieldType.</summary>
    /// <remarks>
    /// Since the fields present on the form are not in sync with BAM attributes
    /// We need to identify the datatype of the field (for formatting verification)
    /// Need to get the fieldType from the form instead of the BAM attribute
    /// </remarks>
    /// <param name="fieldName"></param>
    /// <returns>string</returns>
    [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "needed")]
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Ok")]
    public string GetFieldType(string fieldName)
    {
      // A null or empty name skips the whole search and returns null. All name matching in this
      // method is ordinal and case-insensitive, so "Amount" and "AMOUNT" find the same control.
      // The first match in column, row, cell, control order wins, and a nested match is returned
      // as soon as it is found, before any later top-level controls are checked.
      if (!System.String.IsNullOrEmpty(fieldName))
      {
        // Top-level walk over the form's own layout. Each top-level control is first tested by
        // name, then routed by its ControlType to one of the branches below.
        foreach (FormColumn uiColumn in Columns)
        {
          foreach (Row uiRow in uiColumn.Rows)
          {
            foreach (Cell uiCell in uiRow.Cells)
            {
              foreach (FormControl uiFC in uiCell.CellControls)
              {
                // A top-level control that matches by name returns its ControlType as text, even
                // if it is a container. For example, a tab control named like the field yields
                // "Tab", and its children are not searched.
                if (string.Compare(uiFC.Name, fieldName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                  return uiFC.ControlType.ToString();
                }
                else if (uiFC.ControlType == FormControlType.Tab)
                {
                  // The as cast means a control whose ControlType says Tab but which is not a
                  // TabControl at run time is skipped. It is not passed to InternalGetFieldType
                  // either.
                  TabControl tc = uiFC as TabControl;

                  if (tc != null)
                  {
                    foreach (TabControlItem tci in tc.Tabs)
                    {
                      foreach (FormColumn fc in tci.Columns)
                      {
                        foreach (Row row in fc.Rows)
                        {
                          foreach (Cell cell in row.Cells)
                          {
                            foreach (FormControl fc2 in cell.CellControls)
                            {
                              if (string.Compare(fc2.Name, fieldName, StringComparison.OrdinalIgnoreCase) == 0)
                              {
                                return fc2.ControlType.ToString();
                              }
                              else
                              {
                                // Only a non-null, non-empty string stops the scan. A null or
                                // empty result from InternalGetFieldType means the walk moves on
                                // to the next nested control.
                                string type = InternalGetFieldType(fieldName, fc2);
                                if (!string.IsNullOrEmpty(type))
                                  return type;
                              }
                            }
                          }
                        }
                      }
                    }
                  }
                }
                else if (uiFC.ControlType == FormControlType.TouchTab)
                {
                  // As with TabControl, a failed cast skips this control and its contents without
                  // consulting InternalGetFieldType.
                  TouchTabControl ttc = uiFC as TouchTabControl;
                  if (ttc != null)
                  {
                    foreach (TabControlItem tci in ttc.Tabs)
                    {
                      foreach (FormColumn fc in tci.Columns)
                      {
                        foreach (Row row in fc.Rows)
                        {
                          foreach (Cell cell in row.Cells)
                          {
                            foreach (FormControl fc2 in cell.CellControls)
                            {
                              if (string.Compare(fc2.Name, fieldName, StringComparison.OrdinalIgnoreCase) == 0)
                              {
                                return fc2.ControlType.ToString();
                              }
                              else
                              {
                                string type = InternalGetFieldType(fieldName, fc2);
                                if (!string.IsNullOrEmpty(type))
                                  return type;
                              }
                            }
                          }
                        }
                      }
                    }
                  }
                }
                else if (uiFC.ControlType == FormControlType.CaptureCreateNewJobScan)
                {
                  // A null result from this cast skips the whole capture control. The capture
                  // control itself is not handed to InternalGetFieldType.
                  CreateNewJobScanCaptureControl createNewJobScanCaptureControl = uiFC as CreateNewJobScanCaptureControl;

                  if (createNewJobScanCaptureControl != null)
                  {
                    foreach (FormColumn fc in createNewJobScanCaptureControl.VariablesView.Columns)
                    {
                      foreach (Row row in fc.Rows)
                      {
                        foreach (Cell cell in row.Cells)
                        {
                          foreach (FormControl fc2 in cell.CellControls)
                          {
                            if (string.Compare(fc2.Name, fieldName, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                              return fc2.ControlType.ToString();
                            }
                            // A plain if is enough here because a name match has already returned.
                            // A child tab control is only opened and is never passed to
                            // InternalGetFieldType itself.
                            if (fc2.ControlType == FormControlType.Tab)
                            {
                              // Depth stops here: the grandchildren inside this tab are tested by
                              // name and then by InternalGetFieldType. A tab nested inside them is
                              // not opened by this loop.
                              TabControl tc = fc2 as TabControl;

                              if (tc != null)
                              {
                                foreach (TabControlItem tci in tc.Tabs)
                                {
                                  foreach (FormColumn fc1 in tci.Columns)
                                  {
                                    foreach (Row row1 in fc1.Rows)
                                    {
                                      foreach (Cell cell1 in row1.Cells)
                                      {
                                        foreach (FormControl fc3 in cell1.CellControls)
                                        {
                                          if (string.Compare(fc3.Name, fieldName, StringComparison.OrdinalIgnoreCase) == 0)
                                          {
                                            return fc3.ControlType.ToString();
                                          }
                                          else
                                          {
                                            string type = InternalGetFieldType(fieldName, fc3);
                                            if (!string.IsNullOrEmpty(type))
                                              return type;
                                          }
                                        }
                                      }
                                    }
                                  }
                                }
                              }
                            }
                            else
                            {
                              // Non-tab children of the variables view are handed whole to
                              // InternalGetFieldType, so any nesting inside them is left to that
                              // method.
                              string type = InternalGetFieldType(fieldName, fc2);
                              if (!string.IsNullOrEmpty(type))
                                return type;
                            }
                          }
                        }
                      }
                    }
                  }
                }
                else if (uiFC.ControlType == FormControlType.CaptureCreateNewActivityScan)
                {
                  CreateNewActivityScanCaptureControl createNewActivityScanCaptureControl = uiFC as CreateNewActivityScanCaptureControl;

                  if (createNewActivityScanCaptureControl != null)
                  {
                    foreach (FormColumn fc in createNewActivityScanCaptureControl.VariablesView.Columns)
                    {
                      foreach (Row row in fc.Rows)
                      {
                        foreach (Cell cell in row.Cells)
                        {
                          foreach (FormControl fc2 in cell.CellControls)
                          {
                            if (string.Compare(fc2.Name, fieldName, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                              return fc2.ControlType.ToString();
                            }
                            // A tab inside the activity scan's variables view is opened one level,
                            // as in the other capture branches.
                            if (fc2.ControlType == FormControlType.Tab)
                            {
                              TabControl tc = fc2 as TabControl;

                              if (tc != null)
                              {
                                foreach (TabControlItem tci in tc.Tabs)
                                {
                                  foreach (FormColumn fc1 in tci.Columns)
                                  {
                                    foreach (Row row1 in fc1.Rows)
                                    {
                                      foreach (Cell cell1 in row1.Cells)
                                      {
                                        foreach (FormControl fc3 in cell1.CellControls)
                                        {
                                          if (string.Compare(fc3.Name, fieldName, StringComparison.OrdinalIgnoreCase) == 0)
                                          {
                                            return fc3.ControlType.ToString();
                                          }
                                          else
                                          {
                                            string type = InternalGetFieldType(fieldName, fc3);
                                            if (!string.IsNullOrEmpty(type))
                                              return type;
                                          }
                                        }
                                      }
                                    }
                                  }
                                }
                              }
                            }
                            else
                            {
                              string type = InternalGetFieldType(fieldName, fc2);
                              if (!string.IsNullOrEmpty(type))
                                return type;
                            }
                          }
                        }
                      }
                    }
                  }
                }
                else if (uiFC.ControlType == FormControlType.CaptureValidation)
                {
                  ValidationCaptureControl validationCaptureControl = uiFC as ValidationCaptureControl;
                  if (validationCaptureControl != null)
                  {
                    foreach (FormColumn fc in validationCaptureControl.VariablesView.Columns)
                    {
                      foreach (Row row in fc.Rows)
                      {
                        foreach (Cell cell in row.Cells)
                        {
                          foreach (FormControl fc2 in cell.CellControls)
                          {
                            if (string.Compare(fc2.Name, fieldName, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                              return fc2.ControlType.ToString();
                            }
                            // A tab inside the validation control's variables view is opened one
                            // level. Its grandchildren are matched by name or through
                            // InternalGetFieldType.
                            if (fc2.ControlType == FormControlType.Tab)
                            {
                              TabControl tc = fc2 as TabControl;

                              if (tc != null)
                              {
                                foreach (TabControlItem tci in tc.Tabs)
                                {
                                  foreach (FormColumn fc1 in tci.Columns)
                                  {
                                    foreach (Row row1 in fc1.Rows)
                                    {
                                      foreach (Cell cell1 in row1.Cells)
                                      {
                                        foreach (FormControl fc3 in cell1.CellControls)
                                        {
                                          if (string.Compare(fc3.Name, fieldName, StringComparison.OrdinalIgnoreCase) == 0)
                                          {
                                            return fc3.ControlType.ToString();
                                          }
                                          else
                                          {
                                            string type = InternalGetFieldType(fieldName, fc3);
                                            if (!string.IsNullOrEmpty(type))
                                              return type;
                                          }
                                        }
                                      }
                                    }
                                  }
                                }
                              }
                            }
                            else
                            {
                              string type = InternalGetFieldType(fieldName, fc2);
                              if (!string.IsNullOrEmpty(type))
                                return type;
                            }
                          }
                        }
                      }
                    }
                  }
                }
                else if (uiFC.ControlType == FormControlType.CaptureVerification)
                {
                  VerificationCaptureControl verificationCaptureControl = uiFC as VerificationCaptureControl;
                  if (verificationCaptureControl != null)
                  {
                    foreach (FormColumn fc in verificationCaptureControl.VariablesView.Columns)
                    {
                      foreach (Row row in fc.Rows)
                      {
                        foreach (Cell cell in row.Cells)
                        {
                          foreach (FormControl fc2 in cell.CellControls)
                          {
                            if (string.Compare(fc2.Name, fieldName, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                              return fc2.ControlType.ToString();
                            }
                            // A tab inside the verification control's variables view is opened one
                            // level, as above.
                            if (fc2.ControlType == FormControlType.Tab)
                            {
                              TabControl tc = fc2 as TabControl;

                              if (tc != null)
                              {
                                foreach (TabControlItem tci in tc.Tabs)
                                {
                                  foreach (FormColumn fc1 in tci.Columns)
                                  {
                                    foreach (Row row1 in fc1.Rows)
                                    {
                                      foreach (Cell cell1 in row1.Cells)
                                      {
                                        foreach (FormControl fc3 in cell1.CellControls)
                                        {
                                          if (string.Compare(fc3.Name, fieldName, StringComparison.OrdinalIgnoreCase) == 0)
                                          {
                                            return fc3.ControlType.ToString();
                                          }
                                          else
                                          {
                                            string type = InternalGetFieldType(fieldName, fc3);
                                            if (!string.IsNullOrEmpty(type))
                                              return type;
                                          }
                                        }
                                      }
                                    }
                                  }
                                }
                              }
                            }
                            else
                            {
                              string type = InternalGetFieldType(fieldName, fc2);
                              if (!string.IsNullOrEmpty(type))
                                return type;
                            }
                          }
                        }
                      }
                    }
                  }
                }
                else if (uiFC.ControlType == FormControlType.CaptureDocumentReview)
                {
                  DocumentReviewCaptureControl documentReviewCapturecontrol = uiFC as DocumentReviewCaptureControl;
                  if (documentReviewCapturecontrol != null)
                  {
                    foreach (FormColumn fc in documentReviewCapturecontrol.VariablesView.Columns)
                    {
                      foreach (Row row in fc.Rows)
                      {
                        foreach (Cell cell in row.Cells)
                        {
                          foreach (FormControl fc2 in cell.CellControls)
                          {
                            if (string.Compare(fc2.Name, fieldName, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                              return fc2.ControlType.ToString();
                            }
                            // A tab inside the document review control's variables view is opened
                            // one level, as above.
                            if (fc2.ControlType == FormControlType.Tab)
                            {
                              TabControl tc = fc2 as TabControl;

                              if (tc != null)
                              {
                                foreach (TabControlItem tci in tc.Tabs)
                                {
                                  foreach (FormColumn fc1 in tci.Columns)
                                  {
                                    foreach (Row row1 in fc1.Rows)
                                    {
                                      foreach (Cell cell1 in row1.Cells)
                                      {
                                        foreach (FormControl fc3 in cell1.CellControls)
                                        {
                                          if (string.Compare(fc3.Name, fieldName, StringComparison.OrdinalIgnoreCase) == 0)
                                          {
                                            return fc3.ControlType.ToString();
                                          }
                                          else
                                          {
                                            string type = InternalGetFieldType(fieldName, fc3);
                                            if (!string.IsNullOrEmpty(type))
                                              return type;
                                          }
                                        }
                                      }
                                    }
                                  }
                                }
                              }
                            }
                            else
                            {
                              string type = InternalGetFieldType(fieldName, fc2);
                              if (!string.IsNullOrEmpty(type))
                                return type;
                            }
                          }
                        }
                      }
                    }
                  }
                }
                else
                {
                  string type = InternalGetFieldType(fieldName, uiFC);
                  if (!string.IsNullOrEmpty(type))
                    return type;
                }
              }
            }
          }
        }
      }
      // Reached when the name is empty, when no control matches at any searched depth, or when
      // InternalGetFieldType gives only empty answers.
      return null;
    }

    /// <summary>Summary description for AreMobileCaptureControlsOnForm.</summary>
    /// <returns>bool</returns>
    public bool AreMobileCaptureControlsOnForm()
    {
      // A capture form always reports false here, without its columns being inspected. Only other
      // forms are scanned for mobile capture controls.
      if (IsCaptureForm())
      {
        return false;
      }
      // Delegates to the overload that scans a column collection, starting from this form's
      // top-level Columns.
      return AreMobileCaptureControlsOnForm(Columns);
    }

    /// <summary>Summary description for AreCCMComposerControlsOnForm.</summary>
    /// <returns>bool</returns>
    public bool AreCCMComposerControlsOnForm()
    {
      // No capture-form check is made here, unlike AreMobileCaptureControlsOnForm. The column scan
      // always runs.
      return AreCCMComposerControlsOnForm(Columns);
    }

    /// <summary>Summary description for IsControlUsedInForm.</summary>
    /// <param name="control"></param>
    /// <returns>bool</returns>
    public bool IsControlUsedInForm(FormControlType control)
    {
      // The type check is done by IsformcontrolTypeUsed over this form's Columns. The result
      // depends only on that helper's walk.
      return IsformcontrolTypeUsed(Columns, control);
    }

    /// <summary>Summary description for GetFormAction.</summary>
    /// <param name="actionName"></param>
    /// <param name="actionType"></param>
    /// <returns>FormAction</returns>
    public FormAction GetFormAction(string actionName, FormActionType actionType)
    {
      // A null Actions collection yields null instead of throwing.
      if (Actions == null)
      {
        return null;
      }
      foreach (FormAction action in Actions)
      {
        // The name test uses ==, which is ordinal and case-sensitive, unlike the case-insensitive
        // matching in GetFieldType. Both name and action type must match, and the first such
        // action in collection order is returned.
        if (action.Identity.Name == actionName && action.Identity.ActionType == actionType)
        {
          return action;
        }
      }
      // Null here means that no action has both the given name and the given type.
      return null;
    }

    /// <summary>Summary description for GetFormactions.</summary>
    /// <param name="actionType"></param>
    /// <returns>FormActionCollection</returns>
    public FormActionCollection GetFormActions(FormActionType actionType)
    {
      // The collection is created before the null check, but it is returned only when Actions
      // exists.
      FormActionCollection actions = new FormActionCollection();

      if (Actions != null)
      {
        foreach (FormAction action in Actions)
        {
          if (action.Identity.ActionType == actionType)
          {
            actions.Add(action);
          }
        }
        // Returns an empty collection when Actions exists but no action has the given type. This
        // differs from the null returned when Actions is null, so callers must handle both.
        return actions;
      }
      return null;
    }

    /// <summary>Summary description for GetFormControl.</summary>
    /// <param name="controlName"></param>
    /// <param name="includeChildItems"></param>
    /// <param name="parentControl"></param>
    /// <returns>FormControl</returns>
    [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "Ok")]
    public FormControl GetFormControl(string controlName, bool includeChildItems, out FormControl parentControl)
    {
      // The three tab values are received only because the helper's signature requires them, and
      // they are then discarded. Only the control and parentControl reach the caller.
      string tabName;
      string tabItemName;
      string tabIndex;
      // Whether controls nested in child items are searched is left to the caller through
      // includeChildItems. The search runs through FormConstants.GetFormControlInColumns over this
      // form's Columns.
      FormControl fc = FormConstants.GetFormControlInColumns(controlName, Columns, includeChildItems, out tabName, out tabItemName, out tabIndex, out parentControl);
      return fc;
    }

    /// <summary>Summary description for GetFormControl.</summary>
    /// <param name="controlName"></param>
    /// <returns>FormControl</returns>
    [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "needed")]
    public FormControl GetFormControl(string controlName)
    {
      string tabName;
      string tabItemName;
      string tabIndex;
      // This overload always passes false for includeChildItems and discards the tab out values.
      // It calls the helper overload that has no parentControl output.
      FormControl fc = FormConstants.GetFormControlInColumns(controlName, Columns, false, out tabName, out tabItemName, out tabIndex);
      return fc;
    }

    /// <summary>Summary description for GetFormControlUsingId.</summary>
    /// <param name="controlId"></param>
    /// <returns>FormControl</returns>
    [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "needed")]
    public FormControl GetFormControlUsingId(string controlId)
    {
      string tabName;
      string tabItemName;
      string tabIndex;
      // Looks up by control id rather than by name, through a separate FormConstants helper. The
      // tab location values are discarded here as well.
      FormControl fc = FormConstants.GetFormControlInColumnsUsingId(controlId, Columns, out tabName, out tabItemName, out tabIndex);
      return fc;
    }

    /// <summary>Summary description for GetFormControlInTab.</summary>
    /// <param name="controlName"></param>
    /// <param name="tabName"></param>
    /// <param name="tabItemName"></param>
    /// <param name="activeTabIndex"></param>
    /// <returns>FormControl</returns>
    [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "1#", Justification = "Ok")]
    [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "2#", Justification = "Ok")]
    [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "3#", Justification = "Ok")]
    public FormControl GetFormControlInTab(string controlName, out string tabName, out string tabItemName, out string activeTabIndex)
    {
      // Same name search as the single-argument overload, with includeChildItems false. Here the
      // tab name, tab item name and active tab index are passed back to the caller instead of
      // being discarded.
      FormControl fc = FormConstants.GetFormControlInColumns(controlName, Columns, false, out tabName, out tabItemName, out activeTabIndex);
      return fc;
    }

    /// <summary>Summary description for GetFormControlInTab.</summary>
    /// <param name="controlName"></param>
    /// <param name="tabName"></param>
    /// <param name="tabId"></param>
    /// <param name="tabItemName"></param>
    /// <param name="tabItemId"></param>
    /// <param name="activeTabIndex"></param>
    /// <returns>FormControl</returns>
    [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "Ok")]
    public FormControl GetFormControlInTab(string controlName, out string tabName, out string tabId, out string tabItemName, out string tabItemId, out string activeTabIndex)
    {
      // This overload also returns the ids of the tab and tab item. It calls a helper overload
      // that takes no includeChildItems flag.
      FormControl fc = FormConstants.GetFormControlInColumns(controlName, Columns, out tabName, out tabId, out tabItemName, out tabItemId, out activeTabIndex);
      return fc;
    }

    /// <summary>Summary description for GetFormControlsBasedOnType.</summary>
    /// <param name="formControlType"></param>
    /// <returns>FormControlCollection</returns>
    public FormControlCollection GetFormControlsBasedOnType(FormControlType formControlType)
    {
      // Defaults to false, so controls inside variables views are included in the result.
      return GetFormControlsBasedOnType(formControlType, false);
    }

    /// <summary>Summary description for GetFormControlsBasedOnType.</summary>
    /// <param name="formControlType"></param>
    /// <param name="excludeControlsInVariablesView"></param>
    /// <returns>FormControlCollection</returns>
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InVariables", Justification = "its fine")]
    public FormControlCollection GetFormControlsBasedOnType(FormControlType formControlType, bool excludeControlsInVariablesView)
    {
      // The search over the column tree, including the variables-view exclusion, is done by
      // GetFormControlsInColumnsBasedOnType. This method only adds touch toolbar buttons
      // afterwards.
      FormControlCollection fccFormControlCollection = GetFormControlsInColumnsBasedOnType(Columns, formControlType, excludeControlsInVariablesView);

      // Touch toolbar buttons are gathered separately by GetTouchToolBarButtons. They are appended
      // only when the form is touch-enabled and TouchButton is the type asked for, and never for
      // any other type. AddRange expects the collection returned above to be non-null.
      if (TouchEnabled && formControlType == FormControlType.TouchButton)
      {
        var touchToolBarButtons = GetTouchToolBarButtons();
        fccFormControlCollection.AddRange(touchToolBarButtons);
      }
      return fccFormControlCollection;
    }

    /// <summary>Summary description for GetSessionVariablesAssociatedWithAllFormVariants.</summary>
    /// <returns>SessionVariableAssociationCollection</returns>
    public SessionVariableAssociationCollection GetSessionVariablesAssociatedWithAllFormVariants()
    {
      // Starts from this form's own associations, which take the Browser default for FormFactor.
      // Tablet and phone entries are then appended in that order. No deduplication is done, so a
      // variable used by two variants appears once for each, with a different FormFactor.
      SessionVariableAssociationCollection ssCollection = GetSessionVariablesAssociatedWithForm();
      SessionVariableAssociationCollection tabletCollection = new SessionVariableAssociationCollection();
      SessionVariableAssociationCollection mobileCollection = new SessionVariableAssociationCollection();

      if (TabletForm != null)
      {
        // The tablet variant's entries are tagged Tablet before being merged. They are staged in
        // their own collection and then appended to the browser results.
        tabletCollection.AddRange(TabletForm.GetSessionVariablesAssociatedWithForm(FormTargetDevice.Tablet));
        ssCollection.AddRange(tabletCollection);
      }
      if (MobileForm != null)
      {
        // The phone variant's entries are tagged Phone. They are appended after any tablet
        // entries.
        mobileCollection.AddRange(MobileForm.GetSessionVariablesAssociatedWithForm(FormTargetDevice.Phone));
        ssCollection.AddRange(mobileCollection);
      }
      return ssCollection;
    }

    /// <summary>Summary description for GetQueriesAssociatedWithFormVariants.</summary>
    /// <value>QueryAssociationCollection</value>
    public QueryAssociationCollection GetQueriesAssociatedWithFormVariants
    {
      get 
      { 
        // A new collection is built on every read of this property, so repeated reads repeat the
        // whole walk. The order is browser, then phone, then tablet, which differs from the
        // tablet-then-phone order used for session variables.
        QueryAssociationCollection qCollection = new QueryAssociationCollection();

        // Browser version queries
        qCollection.AddRange(GetAssociatedQueries(GetAllControlsOfForm(true, false), FormTargetDevice.Browser));

        // Handle MobileVersion queries
        if (MobileForm != null)
        {
          // The mobile variant's controls are gathered with the same two flags as this form's own
          // controls, and their queries are tagged Phone.
          qCollection.AddRange(GetAssociatedQueries(MobileForm.GetAllControlsOfForm(true, false), FormTargetDevice.Phone));
        }

        // Handle TabletVersion queries
        if (TabletForm != null)
        {
          // The tablet variant's queries are tagged Tablet and appended last.
          qCollection.AddRange(GetAssociatedQueries(TabletForm.GetAllControlsOfForm(true, false), FormTargetDevice.Tablet));
        }

        return qCollection; 
      }      
    }

    /// <summary>Summary description for GetSessionVariablesAssociatedWithForm.</summary>
    /// <param name="formFactor"></param>
    /// <returns>SessionVariableAssociationCollection</returns>
    [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
    public SessionVariableAssociationCollection GetSessionVariablesAssociatedWithForm(FormTargetDevice formFactor = FormTargetDevice.Browser)
    {
      // Collects entries from four sources in a fixed order: initialization variables, then
      // actions, then controls, then action menus. Each entry carries the formFactor passed in, so
      // the all-variants method can tag tablet and phone results.
      SessionVariableAssociationCollection sessionVariableAssociationCollection = new SessionVariableAssociationCollection();
      // This form
      if (InitializationVars != null && InitializationVars.Count > 0)
      {
        foreach (InitializationVar initVar in InitializationVars)
        {
          // Null entries are skipped. Only variables whose VarSource equals "session", ignoring
          // case, are kept, and each is recorded under its VarId with this form's identity name as
          // the association info.
          if (initVar != null && string.Compare(initVar.VarSource, "session", StringComparison.OrdinalIgnoreCase) == 0)
          {
            sessionVariableAssociationCollection.Add(new SessionVariableAssociation { Name = initVar.VarId, AssociationInfo = FormIdentity.Name , FormFactor = formFactor});
          }
        }
      }

      // from Actions
      sessionVariableAssociationCollection.AddRange(GetAllSessionVariablesUsedInFormActions(formFactor));

      // from Controls
      sessionVariableAssociationCollection.AddRange(GetAllSessionVariablesUsedInControls(formFactor));

      // from Menu form Controls
      sessionVariableAssociationCollection.AddRange(GetAllSessionVariablesUsedInActionMenus(formFactor));

      // Entries from the four sources are concatenated without deduplication, so a variable used
      // both as an initialization variable and in an action appears twice.
      return sessionVariableAssociationCollection;
    }
    #endregion
  }
}
