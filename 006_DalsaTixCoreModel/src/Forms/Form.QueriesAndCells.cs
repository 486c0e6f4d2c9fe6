/*
 * Gathers and edits a form's controls and cells by walking its layout tree of columns, rows and
 * cells. The walk descends into tab pages and, on request, into toolbar items and capture
 * controls. GetAssociatedQueries turns a control collection, such as one returned by
 * GetAllControlsOfForm, into a list of query associations with duplicates filtered out and each
 * entry tagged with the caller's device form factor. GetAllCellControlsInForm and GetParentCell
 * use the same column, row and cell walk to return cells. GetSecurityTokens collects tokens from
 * cells and controls, recursing into capture control variable views and tab pages. RemoveControls
 * and RemoveControlUsingId both forward to a shared two-argument RemoveControls overload, and
 * ReplaceCellControl swaps one control for another in place.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;
using DalsaTix.Core.Model.Interfaces.Repository;
namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    /// Type which represents a Form
    /// </summary>
    public partial class Form : IRepositoryPersistable, IXmlConvertible
    {
        #region Public Methods

        /// <summary>
        ///   Extract the list of all queries/controls associated with the specified form
        /// </summary>
        /// <param name = "controls">Collection of FormControl whose query associations we need to find out</param>
        /// <param name="formFactor">The target device type of the form.</param>
        /// <returns>List of query associations</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "For readability")]
        public QueryAssociationCollection GetAssociatedQueries(FormControlCollection controls, FormTargetDevice formFactor)
        {
            // A null controls argument throws through the validator before anything is built; an
            // empty collection yields an empty result.
            ArgumentValidator.ValidateForNotNull("controls", controls);

            // Duplicates are filtered as each entry is built, so the result keeps the order in
            // which queries first appear in controls.
            QueryAssociationCollection queryAssociations = new QueryAssociationCollection();

            foreach (FormControl formControl in controls)
            {
                // Only workload, work queue, job list, chart, touch chart, tile and touch tile
                // controls contribute; any other control type falls through the switch and adds
                // nothing.
                switch (formControl.ControlType)
                {
                    case FormControlType.WorkloadControl:
                        // The cast relies on ControlType matching the runtime type; workload, work
                        // queue and job list controls expose their query identity directly as
                        // InitializeQuery.
                        WorkloadControl workloadControl = formControl as WorkloadControl;
                        QueryAssociation queryAssociation = new QueryAssociation();
                        // A control with no query, or a query with an empty Id, adds nothing, so a
                        // blank query never produces a placeholder association.
                        if (workloadControl.InitializeQuery != null && !string.IsNullOrEmpty(workloadControl.InitializeQuery.Id))
                        {   
                            queryAssociation.QueryIdentity = workloadControl.InitializeQuery;
                            // AssociationInfo records the control name, so each association can be
                            // traced back to the control that uses the query.
                            queryAssociation.AssociationInfo = workloadControl.Name;
                            // Every entry gets the same formFactor, taken from the parameter
                            // rather than from the control.
                            queryAssociation.FormFactor = formFactor;
                            // The duplicate check runs against the list built so far, so when two
                            // controls yield matching associations the entry from the earlier
                            // control is the one kept, subject to how DoesQueryAssociationExists
                            // compares entries.
                            if (!DoesQueryAssociationExists(queryAssociations, queryAssociation))
                            {
                                queryAssociations.Add(queryAssociation);
                            }
                        }
                        break;

                    case FormControlType.WorkQueue:
                        WorkQueueControl WorkQueueControl = formControl as WorkQueueControl;
                        QueryAssociation wqqQueryAssociation = new QueryAssociation();
                        // Same rule as the workload case: the work queue's InitializeQuery must be
                        // present and carry a non-empty Id.
                        if (WorkQueueControl.InitializeQuery != null && !string.IsNullOrEmpty(WorkQueueControl.InitializeQuery.Id))
                        {
                            wqqQueryAssociation.QueryIdentity = WorkQueueControl.InitializeQuery;
                            wqqQueryAssociation.AssociationInfo = WorkQueueControl.Name;
                            wqqQueryAssociation.FormFactor = formFactor;
                            if (!DoesQueryAssociationExists(queryAssociations, wqqQueryAssociation))
                            {
                                queryAssociations.Add(wqqQueryAssociation);
                            }
                        }
                        break;

                    case FormControlType.JobList:
                        JobListControl jobListControl = formControl as JobListControl;
                        QueryAssociation jobListqueryAssociation = new QueryAssociation();
                        // Job lists follow the same pattern, keyed on InitializeQuery.
                        if (jobListControl.InitializeQuery != null && !string.IsNullOrEmpty(jobListControl.InitializeQuery.Id))
                        {
                            jobListqueryAssociation.QueryIdentity = jobListControl.InitializeQuery;
                            jobListqueryAssociation.AssociationInfo = jobListControl.Name;
                            jobListqueryAssociation.FormFactor = formFactor;
                            if (!DoesQueryAssociationExists(queryAssociations, jobListqueryAssociation))
                            {
                                queryAssociations.Add(jobListqueryAssociation);
                            }
                        }
                        break;

                    case FormControlType.ChartControl:
                        ChartControl chartControl = formControl as ChartControl;
                        QueryAssociation chartQueryAssociation = new QueryAssociation();
                        // Chart controls hold a query object whose Identity is the association
                        // key, so three levels are checked: the query, its identity and the
                        // identity's Id.
                        if (chartControl.Query != null && chartControl.Query.Identity != null && !string.IsNullOrEmpty(chartControl.Query.Identity.Id))
                        { 
                            chartQueryAssociation.QueryIdentity = chartControl.Query.Identity;
                            chartQueryAssociation.AssociationInfo = chartControl.Name;
                            chartQueryAssociation.FormFactor = formFactor;
                            // Chart entries must pass two tests: the shared helper, and a second
                            // check that rejects any existing entry with the same query Id and the
                            // same AssociationInfo, whatever its other fields such as FormFactor.
                            if (!DoesQueryAssociationExists(queryAssociations, chartQueryAssociation) &&
                                !queryAssociations.Exists(association =>
                                {
                                    // Query Ids are strings, so this comparison is ordinal and
                                    // case-sensitive; an Id differing only in letter case counts
                                    // as a different query.
                                    if (association.QueryIdentity.Id == chartQueryAssociation.QueryIdentity.Id
                                        && association.AssociationInfo == chartQueryAssociation.AssociationInfo)
                                    {
                                        return true;
                                    }
                                    return false;
                                }))
                            {
                                queryAssociations.Add(chartQueryAssociation);
                            }
                        }
                        break;

                    case FormControlType.TouchChartControl:
                        TouchChartControl touchChartControl = formControl as TouchChartControl;
                        QueryAssociation touchChartQueryAssociation = new QueryAssociation();
                        // Touch charts share the chart's three-level null check but use only the
                        // shared duplicate helper, without the extra Id and name test.
                        if (touchChartControl.Query != null && touchChartControl.Query.Identity != null && !string.IsNullOrEmpty(touchChartControl.Query.Identity.Id))
                        { 
                            touchChartQueryAssociation.QueryIdentity = touchChartControl.Query.Identity;
                            touchChartQueryAssociation.AssociationInfo = touchChartControl.Name;
                            touchChartQueryAssociation.FormFactor = formFactor;
                            if (!DoesQueryAssociationExists(queryAssociations, touchChartQueryAssociation))
                            {
                                queryAssociations.Add(touchChartQueryAssociation);
                            }
                        }
                        break;


                    case FormControlType.Tile:
                        TileControl tile = formControl as TileControl;
                        QueryAssociation tileQueryAssociation = new QueryAssociation();
                        // Tiles expose their query identity directly as Query, so only it and its
                        // Id need checking.
                        if (tile.Query != null && !string.IsNullOrEmpty(tile.Query.Id))
                        { 
                            tileQueryAssociation.QueryIdentity = tile.Query;
                            tileQueryAssociation.AssociationInfo = tile.Name;
                            tileQueryAssociation.FormFactor = formFactor;
                            if (!DoesQueryAssociationExists(queryAssociations, tileQueryAssociation))
                            {
                                queryAssociations.Add(tileQueryAssociation);
                            }
                        }
                        break;

                    case FormControlType.TouchTile:
                        TouchTileControl touchTile = formControl as TouchTileControl;
                        QueryAssociation touchTileQueryAssociation = new QueryAssociation();
                        // Touch tiles mirror the tile case, reading the identity from Query.
                        if (touchTile.Query != null && !string.IsNullOrEmpty(touchTile.Query.Id))
                        { 
                            touchTileQueryAssociation.QueryIdentity = touchTile.Query;
                            touchTileQueryAssociation.AssociationInfo = touchTile.Name;
                            touchTileQueryAssociation.FormFactor = formFactor;
                            if (!DoesQueryAssociationExists(queryAssociations, touchTileQueryAssociation))
                            {
                                queryAssociations.Add(touchTileQueryAssociation);
                            }
                        }
                        break;

                }
            }

            return queryAssociations;
        }

        /// <summary>
        ///   Method to get each form control associated with the form, including sub-controls if any exist.
        /// </summary>
        /// <returns>Returns collection of form controls; empty if the form has none.</returns>
        public FormControlCollection GetAllControlsOfForm()
        {
            // Passing false for both flags still includes controls inside tab and touch tab
            // controls, because that expansion is not gated by either flag; only toolbar items and
            // capture controls are left out.
            return this.GetAllControlsOfForm(false, false);
        }


        /// <summary>
        /// Method to get each form control associated with the form, including sub-controls if any exist.
        /// </summary>
        /// <param name="includeChildControls">if set to <c>true</c> [include child controls].</param>
        /// <param name="includeCaptureControls">if set to <c>true</c> [include capture controls].</param>
        /// <returns>Returns collection of form controls; empty if the form has none.</returns>
        [SuppressMessage( "Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
            Justification = "required" )]
        public FormControlCollection GetAllControlsOfForm( bool includeChildControls, bool includeCaptureControls )
        {
            // Each control is added before anything derived from it, so a tab or toolbar always
            // precedes the children appended after it.
            FormControlCollection formControlCollection = new FormControlCollection();

            // The walk goes column, row, cell, then the cell's controls in stored order, and that
            // order fixes the order of the result.
            foreach ( FormColumn column in this.Columns )
            {
                foreach ( Row row in column.Rows )
                {
                    foreach ( Cell cell in row.Cells )
                    {
                        foreach ( FormControl control in cell.CellControls )
                        {
                            formControlCollection.Add( control );

                            // Added to handle Controls under a TAB(child controls)
                            if ( control.ControlType == FormControlType.Tab ||
                                control.ControlType == FormControlType.TouchTab )
                            {
                                // Both tab and touch tab controls are read as TabControl here, and
                                // whatever GetAllControlsInTab returns is appended right after the
                                // tab itself.
                                var tabControl = control as TabControl;
                                formControlCollection.AddRange ( GetAllControlsInTab ( tabControl ) );
                            }

                            if ( includeChildControls )
                            {
                                if ( control.ControlType == FormControlType.ToolBar ||
                                    control.ControlType == FormControlType.TouchToolBar )
                                {
                                    var toolbarControl = control as ToolBarControl;
                                    // With includeChildControls set, the items returned by
                                    // GetAllToolBarControlItems are appended right after their
                                    // toolbar or touch toolbar.
                                    formControlCollection.AddRange ( toolbarControl.GetAllToolBarControlItems () );
                                }
                            }

                            // Capture controls are read only when the form is a capture form and
                            // the caller asked for them; ReadCaptureControls receives the result
                            // collection and the current control and adds into that collection.
                            if ( IsCaptureForm() & includeCaptureControls )
                            {
                                this.ReadCaptureControls ( formControlCollection , control );
                            }
                        }
                    }
                }
            }

            return formControlCollection;
        }

        /// <summary>
        /// Method to remove form controls(s)
        /// </summary>
        /// <param name="formControlNameCollection"> Collection of Form Control names to remove controls</param>
        [SuppressMessage( "Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
            Justification = "required" )]
        public void RemoveControls( StringCollection formControlNameCollection )
        {
            // The second argument is true here and false in RemoveControlUsingId, which is the
            // only difference between the two entry points.
            this.RemoveControls( formControlNameCollection, true );
        }

        /// <summary>
        /// Method to remove form control using form control Id
        /// </summary>
        /// <param name="controlId"> control Id for form control to remove.</param>
        public void RemoveControlUsingId( string controlId )
        {
            // The single id is wrapped in a one-item collection so it can go through the same
            // removal path as a list of names.
            StringCollection controls = new StringCollection();
            controls.Add( controlId );
            this.RemoveControls( controls, false );
        }

        /// <summary>
        /// Replaces the form cell control with the target control
        /// Developer SHOULD NOT generate Id for the target control.  
        /// </summary>
        /// <permission cref="DalsaTix.Core.Model.Permission">Public</permission>
        /// <param name="cell"> Form cell .</param>
        /// <param name="sourceControl"> The source control.</param>
        /// <param name="targetControl"> The target control.</param>
        public void ReplaceCellControl( Cell cell , FormControl sourceControl , FormControl targetControl )
        {
            // Any null argument makes the call a silent no-op rather than throwing.
            if (cell != null && sourceControl != null && targetControl != null)
            {
                // IndexOf finds only the first occurrence, so if the source control appears twice
                // in the cell only that slot is replaced; a source control not held by this cell
                // leaves the cell unchanged.
                int index = cell.CellControls.IndexOf( sourceControl );
                if ( index >= 0 )
                { cell.CellControls[index] = targetControl; }
            }
        }

        /// <summary>
        /// Get all cells of the form
        /// </summary>
        /// <returns>Returns CellCollection containing all cells</returns>
        [SuppressMessage( "Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Required" )]
        public CellCollection GetAllCellControlsInForm()
        {
            // Cells come out in column, row, cell order, each followed by the cells
            // GetCellControlsInTab returns for any tab or touch tab it holds.
            CellCollection cellCollection = new CellCollection();

            foreach ( FormColumn formColumn in this.Columns )
            {
                foreach ( Row formRow in formColumn.Rows )
                {
                    foreach ( Cell formCell in formRow.Cells )
                    {
                        // The top-level cell is added before its controls are scanned, so a cell
                        // holding a tab precedes the tab's inner cells.
                        cellCollection.Add( formCell );

                        foreach ( FormControl control in formCell.CellControls )
                        {
                            // Tab and touch tab are handled in separate branches with their own
                            // casts; toolbars, capture controls and all other types contribute no
                            // extra cells.
                            if ( control.ControlType == FormControlType.Tab )
                            {
                                TabControl tabControl = control as TabControl;
                                cellCollection.AddRange( GetCellControlsInTab( tabControl ) );
                            }
                            else if ( control.ControlType == FormControlType.TouchTab )
                            {
                                TouchTabControl touchTabControl = control as TouchTabControl;
                                cellCollection.AddRange( GetCellControlsInTab( touchTabControl ) );
                            }
                        }
                    }
                }
            }

            return cellCollection;
        }

        /// <summary>
        /// Gets the parent cell of the specified form control.
        /// </summary>
        /// <permission cref="DalsaTix.Core.Model.Permission">Public</permission>
        /// <param name="controlName">Name of the control.</param>
        /// <returns>The cell holding the control, or null if none is found.</returns>
        public Cell GetParentCell( string controlName )
        {
            // Stays null when no control in the form's top-level cells has a matching name.
            Cell parentCell = null;

            // Only the cells directly under the form's rows are searched; controls held inside tab
            // pages are not examined here.
            foreach ( FormColumn column in this.Columns )
            {
                foreach ( Row row in column.Rows )
                {
                    foreach ( Cell cell in row.Cells )
                    {
                        foreach ( FormControl control in cell.CellControls )
                        {
                            // A cell matches only when a control's Name equals controlName
                            // exactly.
                            if ( control.Name == controlName )
                            {
                                parentCell = cell;
                                // The break leaves only the control loop of the current cell while
                                // the outer loops keep going, so when several cells hold a control
                                // with that name the last one in walk order is returned. Example:
                                // matches in column 0 and column 2 return the column 2 cell.
                                break;
                            }
                        }
                    }
                }
            }
            return parentCell;
        }

        /// <summary>
        /// Gets the security tokens for all form controls of the specified form.
        /// </summary>
        /// <param name="columns">The FormColumnCollection  in which to locate the FormControl.</param>        
        /// <param name="securityTokens">string collection to hold security tokens.</param>
        public void GetSecurityTokens( FormColumnCollection columns
            , StringCollection securityTokens )
        {
            // Both arguments are validated on every call, including each recursive call below.
            ArgumentValidator.ValidateForNotNull( "columns" , columns );
            ArgumentValidator.ValidateForNotNull( "securityTokens" , securityTokens );

            // Results go into the caller's securityTokens collection rather than a returned value,
            // and every recursive call adds to that same instance.
            foreach ( FormColumn column in columns )
            {
                foreach ( Row row in column.Rows )
                {
                    foreach ( Cell cell in row.Cells )
                    {
                        // A cell's own token is collected before the tokens of the controls it
                        // holds; null or empty tokens are skipped at both levels.
                        if ( !string.IsNullOrEmpty( cell.CellSecurityToken ) )
                        {
                            securityTokens.AddUniqueString( cell.CellSecurityToken );
                        }

                        foreach ( FormControl control in cell.CellControls )
                        {
                            if ( !string.IsNullOrEmpty( control.SecurityToken ) )
                            {
                                securityTokens.AddUniqueString( control.SecurityToken );
                            }

                            // Five capture control types (create new job scan, document review,
                            // create new activity scan, validation and verification) carry a
                            // variables view with its own columns, and each branch recurses into
                            // those columns.
                            if ( control.ControlType == FormControlType.CaptureCreateNewJobScan )
                            {
                                CreateNewJobScanCaptureControl captureControl =
                                    control as CreateNewJobScanCaptureControl;

                                // A capture control's variables view is walked exactly like the
                                // form's own layout, so tokens on its cells, its controls and any
                                // nested tabs are gathered too.
                                this.GetSecurityTokens( captureControl.VariablesView.Columns , securityTokens );
                            }
                            else if ( control.ControlType == FormControlType.CaptureDocumentReview )
                            {
                                DocumentReviewCaptureControl captureControl =
                                    control as DocumentReviewCaptureControl;

                                this.GetSecurityTokens ( captureControl.VariablesView.Columns , securityTokens );
                            }
                            else if ( control.ControlType == FormControlType.CaptureCreateNewActivityScan )
                            {
                                CreateNewActivityScanCaptureControl captureControl =
                                    control as CreateNewActivityScanCaptureControl;

                                this.GetSecurityTokens ( captureControl.VariablesView.Columns , securityTokens );
                            }
                            else if ( control.ControlType == FormControlType.CaptureValidation )
                            {
                                ValidationCaptureControl captureControl =
                                    control as ValidationCaptureControl;

                                this.GetSecurityTokens ( captureControl.VariablesView.Columns , securityTokens );
                            }
                            else if ( control.ControlType == FormControlType.CaptureVerification )
                            {
                                VerificationCaptureControl captureControl =
                                    control as VerificationCaptureControl;

                                this.GetSecurityTokens ( captureControl.VariablesView.Columns , securityTokens );
                            }

                            // Only the Tab type is descended here, each tab page's columns being
                            // walked recursively; touch tabs match none of these branches, so only
                            // their own token is collected.
                            if ( control.ControlType == FormControlType.Tab )
                            {
                                var tabControl = control as TabControl;
                                // A tab with a null Tabs collection contributes only its own
                                // token, which was added above.
                                if ( tabControl.Tabs != null )
                                {
                                    foreach ( TabControlItem tabPage in tabControl.Tabs )
                                    {
                                        GetSecurityTokens ( tabPage.Columns , securityTokens );
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion Public methods
    }
}
