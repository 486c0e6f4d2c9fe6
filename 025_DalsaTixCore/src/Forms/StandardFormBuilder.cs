/*
 * Builds a template form, with its columns, rows and cells, from the settings held in a
 * BuildStandardFormData, for a desktop, tablet or phone primary target. GenerateStandardForm
 * builds the form, copies modification details onto any device variants, saves it through the
 * inherited SaveForm and returns its identity; InitializeStandardForm builds a single form without
 * saving and gives it an "Everyone" access entry instead. Layout is grown through shared cursor
 * fields: AddColumn, AddRow and AddCell each insert a new element next to the current one, move
 * the cursor onto it and split the available width with its neighbour. currentForm must be
 * assigned, and SetFormProperties run, before any AddColumn call, because the width rules read the
 * form's layout and width.
 */
using DalsaTix.Common;
using DalsaTix.Common.Constants;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Resources;
using System;

namespace DalsaTix.Core.Forms
{
    /// <summary>
    /// Builder for one standard form; an instance keeps layout state in its fields between calls,
    /// so each public build method works on that shared state rather than on local variables.
    /// </summary>
    public class StandardFormBuilder : FormBuilder
    {
        // Variable for current form to build
        BuildStandardFormData buildFormData;

        // Variable to hold the current form being added to
        Form currentForm = null;
        /// <summary>
        /// Cursor fields: each Add method inserts after the element these point to and then points
        /// them at the new element. They keep their values across calls; each build assigns
        /// currentForm but does not clear the column, row or cell cursors.
        /// </summary>
        FormColumn currentColumn = null;
        Row currentRow = null;
        Cell currentCell = null;

        /// <summary>
        /// Only stores the settings; nothing is built until GenerateStandardForm or
        /// InitializeStandardForm is called.
        /// </summary>
        public StandardFormBuilder(BuildStandardFormData buildFormData)
        {
            this.buildFormData = buildFormData;
        }

        /// <summary>
        /// For a tablet or phone primary target the identity returned belongs to the desktop base
        /// form, with the device form attached to it; for a desktop target it is the newly built
        /// form's own identity.
        /// </summary>
        public FormIdentity GenerateStandardForm(string sessionId)
        {
            // Generate the form
            var newForm = BuildStandardForm();

            // Runs after the build so that currentForm, the last form built, supplies the
            // modification user and time copied onto the variants.
            this.UpdateTabletAndMobile(newForm);

            this.SaveForm(sessionId, this.buildFormData.BuildAndRelease, newForm);

            return newForm.FormIdentity;
        }

        /// <summary>
        /// Unlike GenerateStandardForm, this neither saves nor creates a desktop base for tablet or
        /// phone targets, and it is the only path that assigns access tokens to the form.
        /// </summary>
        public Form InitializeStandardForm()
        {
            // Generate the form
            var newForm = this.GetStandardForm();
            return newForm;
        }

        /// <summary>
        /// Copies the build settings onto currentForm and does nothing when currentForm is null, so
        /// it must follow the assignment of currentForm. Navigation menus are copied only when the
        /// primary target is Desktop.
        /// </summary>
        public void SetFormProperties()
        {
            if (this.currentForm != null)
            {
                this.currentForm.CategoryId = this.buildFormData.CategoryIdentity.Id;
                this.currentForm.UseHeader = buildFormData.UseHeader;
                this.currentForm.HeaderIdentity = buildFormData.HeaderForm;
                this.currentForm.UseBrowserTabOrder = true;

                if (this.buildFormData.PrimaryForm == FormTargetDevice.Desktop)
                {
                    this.currentForm.UseHorizontalNavigation = buildFormData.UseHorizontalNavigation;
                    this.currentForm.HorizontalNavigationMenu = buildFormData.HorizontalNavigation;
                    this.currentForm.UseVerticalNavigation = buildFormData.UseVerticalNavigation;
                    this.currentForm.VerticalNavigationMenu = buildFormData.VerticalNavigation;
                }


                // Relative layouts take a percentage width and design height; any other layout
                // takes a pixel width, which GetAvailableSpaceForColumn later reads as the space
                // for the first column.
                if (this.buildFormData.FormLayout == FormLayout.RelativeFormLayout)
                {
                    this.currentForm.PercentageWidth = buildFormData.PercentageWidth;
                    this.currentForm.DesignHeight = buildFormData.DesignHeight;
                }
                else
                {
                    this.currentForm.Width = buildFormData.ActualWidth;
                }

                this.currentForm.FormLayout = buildFormData.FormLayout;
                this.currentForm.FormIdentity.Name = this.buildFormData.FormIdentity.Name;
                this.currentForm.PrimaryForm = buildFormData.PrimaryForm;

                // The title is the cleaned form name with " Title" appended, so a name "Orders"
                // with nothing to remove gives "Orders Title".
                this.currentForm.Title = FormConstants.RemoveIllegalCharactersFromTitle(this.buildFormData.FormIdentity.Name) + " Title";

                // The version is reset to 0 so every built form starts as a new version regardless
                // of what the identity carried.
                this.currentForm.FormIdentity.Version = 0;
                this.currentForm.ShowMandatoryAsterisk = true;
                this.currentForm.ValidateSessionForActions = true;
            }
        }

        /// <summary>
        /// Builds the form for the primary target. Desktop builds one form under a fresh GUID;
        /// Tablet and Phone first create a plain desktop base form, then build the device form
        /// under the base form's identity and attach it to the base, which is what gets returned.
        /// Any other target value leaves the result null.
        /// </summary>
        private Form BuildStandardForm()
        {
            Form baseForm = null;
            switch (this.buildFormData.PrimaryForm)
            {
                case FormTargetDevice.Desktop:
                    {
                        FormIdentity identity = new FormIdentity();
                        identity.Id = BinaryConverter.GenerateGuid();

                        this.currentForm = this.CreateDefaultForm(identity, FormType.TemplateForm, FormTargetDevice.Desktop);
                        SetFormProperties();
                        
                        // The first column is created before CreateFormlayout, which reads
                        // Columns[0] and would fail on an empty column list.
                        this.AddColumn();
                        this.CreateFormlayout();
                        
                        baseForm = this.currentForm;
                        break;
                    }
                case FormTargetDevice.Tablet:
                    {
                        baseForm = this.CreateDesktopForm();

                        this.currentForm = this.CreateDefaultForm(baseForm.FormIdentity, FormType.TemplateForm, FormTargetDevice.Tablet);
                        this.SetFormProperties();

                        this.AddColumn();
                        this.CreateFormlayout();

                        baseForm.MobileForm = this.currentForm;
                        break;
                    }
                case FormTargetDevice.Phone:
                    {
                        baseForm = this.CreateDesktopForm();

                        this.currentForm = this.CreateDefaultForm(baseForm.FormIdentity, FormType.TemplateForm, FormTargetDevice.Phone);
                        this.SetFormProperties();

                        this.AddColumn();
                        this.CreateFormlayout();

                        baseForm.TabletForm = this.currentForm;
                        break;
                    }
            }

            return baseForm;
        }

        /// <summary>
        /// Mirrors BuildStandardForm but returns only the device form; Tablet and Phone reuse
        /// buildFormData.FormIdentity rather than generating one, and each case ends with
        /// SetFormAccess. For an unknown target, currentForm is returned as it stood before the
        /// call.
        /// </summary>
        private Form GetStandardForm()
        {
            switch (this.buildFormData.PrimaryForm)
            {
                case FormTargetDevice.Desktop:
                    {
                        FormIdentity identity = new FormIdentity();
                        identity.Id = BinaryConverter.GenerateGuid();

                        this.currentForm = this.CreateDefaultForm(identity, FormType.TemplateForm, FormTargetDevice.Desktop);
                        SetFormProperties();

                        this.AddColumn();
                        this.CreateFormlayout();
                        SetFormAccess(this.currentForm);

                        break;
                    }
                case FormTargetDevice.Tablet:
                    {
                        this.currentForm = this.CreateDefaultForm(this.buildFormData.FormIdentity, FormType.TemplateForm, FormTargetDevice.Tablet);
                        this.SetFormProperties();

                        this.AddColumn();
                        this.CreateFormlayout();
                        SetFormAccess(this.currentForm);

                        break;
                    }
                case FormTargetDevice.Phone:
                    {
                        this.currentForm = this.CreateDefaultForm(this.buildFormData.FormIdentity, FormType.TemplateForm, FormTargetDevice.Phone);
                        this.SetFormProperties();

                        this.AddColumn();
                        this.CreateFormlayout();
                        SetFormAccess(this.currentForm);

                        break;
                    }
            }

            return currentForm;
        }

        /// <summary>
        /// Creates the desktop base used under tablet and phone targets: a fresh GUID with the
        /// requested name, version 0, relative layout at 100 percent width and relative height, and
        /// the same category and title rule as SetFormProperties. It does not touch currentForm or
        /// the cursor fields.
        /// </summary>
        private Form CreateDesktopForm()
        {
            FormIdentity identity = new FormIdentity();
            identity.Id = BinaryConverter.GenerateGuid();
            identity.Name = this.buildFormData.FormIdentity.Name;

            Form form = this.CreateDefaultForm(identity, FormType.TemplateForm, FormTargetDevice.Desktop);
            form.FormIdentity.Version = 0;

            form.FormLayout = FormLayout.RelativeFormLayout;
            form.PercentageWidth = 100;
            form.PrimaryForm = buildFormData.PrimaryForm;
            form.UseBrowserTabOrder = true;
            form.UseRelativeHeight = true;
            form.CategoryId = this.buildFormData.CategoryIdentity.Id;
            form.Title = FormConstants.RemoveIllegalCharactersFromTitle(this.buildFormData.FormIdentity.Name) + " Title";
            this.AddColumn(form, FormTargetDevice.Desktop);

            return form;
        }

        /// <summary>
        /// Only variants that are present are updated; a desktop-only form, with both variant
        /// properties null, passes through unchanged.
        /// </summary>
        private void UpdateTabletAndMobile(Form form)
        {
            if (form.TabletForm != null)
            {
                form.TabletForm.LastModifiedByUser = currentForm.LastModifiedByUser;
                form.TabletForm.LastModifiedDateTime = currentForm.LastModifiedDateTime;
                form.TabletForm.PrimaryForm = buildFormData.PrimaryForm;
            }

            if (form.MobileForm != null)
            {
                form.MobileForm.LastModifiedByUser = currentForm.LastModifiedByUser;
                form.MobileForm.LastModifiedDateTime = currentForm.LastModifiedDateTime;
                form.MobileForm.PrimaryForm = buildFormData.PrimaryForm;
            }
        }

        /// <summary>
        /// Lays out currentForm starting from its first column, either by a named template or by
        /// the requested counts of columns and rows. Template cases grow the layout through the
        /// cursor methods; the count path creates the columns, spreads the width evenly and then
        /// adds rows to each column. The Advanced template keeps the single column, row and cell
        /// that already exist.
        /// </summary>
        private void CreateFormlayout()
        {
            currentColumn = this.currentForm.Columns[0];
            if (buildFormData.UseTemplateLayout)
            {
                switch (buildFormData.LayoutType)
                {
                    case FormLayoutTemplateType.Advanced:
                        {
                            break;
                        }
                    // Adds one more column beside the first, so this case ends with two columns,
                    // each with one row.
                    case FormLayoutTemplateType.ThreeColumnsByThreeRows:
                        {
                            this.AddColumn();
                            break;
                        }
                    // After two more columns are added, every column is given an equal share: in a
                    // fixed layout an ActualWidth of 900 gives 300 per column and 296 for each
                    // first cell; in a relative layout each column is set to 33 percent and each
                    // first cell to 100 percent.
                    case FormLayoutTemplateType.ThreeColumns:
                        {
                            this.AddColumn();

                            this.AddColumn();

                            foreach (var add in this.currentForm.Columns)
                            {
                                if (currentForm.FormLayout == FormLayout.FixedFormLayout)
                                {
                                    add.Width = Math.Round((buildFormData.ActualWidth / 3));
                                }
                                else
                                {
                                    add.PercentageWidth = 33;
                                }

                                foreach (var row in add.Rows)
                                {
                                    if (currentForm.FormLayout == FormLayout.FixedFormLayout)
                                    {
                                        row.Cells[0].Width = add.Width - 4;
                                    }
                                    else
                                    {
                                        row.Cells[0].Width = add.Width - 4;
                                        row.Cells[0].PercentageWidth = 100;
                                    }
                                }
                            }
                            break;
                        }
                    // Adds a row with two cells and then a third row, giving the first column
                    // three rows because the column already held one.
                    case FormLayoutTemplateType.ThreeRows:
                        {
                            this.AddRow();

                            this.AddCell();

                            this.AddRow();
                            break;
                        }
                    case FormLayoutTemplateType.TwoRows:
                        {
                            this.AddRow();
                            this.AddCell();
                            break;
                        }
                    // Builds three rows in the first column, the middle one with two cells, then
                    // adds a second column, which halves the first column's width before the fixed
                    // widths below are read.
                    case FormLayoutTemplateType.TwoColumnTwoCellsWithAccordion:
                        {
                            this.AddRow();
                            this.AddCell();

                            this.AddRow();

                            // add accordion
                            this.AddColumn();

                            if (currentForm.FormLayout == FormLayout.FixedFormLayout)
                            {
                                // For fixed layouts every row takes the column width; single cells
                                // lose 2 pixels and the two middle cells each take half less 1, so
                                // a 400-pixel column gives cells of 398, 199, 199 and 398.
                                this.currentForm.Columns[0].Rows[1].Width = this.currentForm.Columns[0].Rows[2].Width = this.currentForm.Columns[0].Rows[0].Width = this.currentForm.Columns[0].Width;
                                this.currentForm.Columns[0].Rows[0].Cells[0].Width = this.currentForm.Columns[0].Rows[0].Width - 2;


                                this.currentForm.Columns[0].Rows[1].Cells[1].Width = this.currentForm.Columns[0].Rows[1].Cells[0].Width = Math.Round(this.currentForm.Columns[0].Rows[1].Width / 2) - 1;
                                this.currentForm.Columns[0].Rows[2].Cells[0].Width = this.currentForm.Columns[0].Rows[2].Width - 2;
                            }
                            
                            break;
                        }
                }
            }
            else
            {
                // Setting the first column to 42 pixels or 12 percent before the loop keeps each
                // AddColumn halving just above its minimum: 42 / 2 = 21 exceeds the fixed limit of
                // 20 and 12 / 2 = 6 exceeds the relative limit of 5, so AddColumn does not throw.
                // These are interim values overwritten by the even split below.
                if (buildFormData.NumberOfColumns > 1)
                {
                    if (buildFormData.FormLayout == FormLayout.FixedFormLayout)
                    {
                        this.currentForm.Columns[0].Width = 42;
                    }
                    else
                    {
                        this.currentForm.Columns[0].PercentageWidth = 12;
                        this.currentForm.Columns[0].Width = 42;
                    }
                }

                for (int i = 1; i < buildFormData.NumberOfColumns; i++)
                {
                    this.AddColumn();
                    // AddColumn either adds exactly one column or throws, so this check ends the
                    // loop if the column count ever differs from the expected i + 1.
                    if (this.currentForm.Columns.Count != (i + 1))
                    {
                        break;
                    }

                    // The column just added becomes the one halved next, so every column but the
                    // last is reset to the interim size to keep the next AddColumn above its
                    // minimum.
                    if (i < (buildFormData.NumberOfColumns - 1))
                    {
                        if (currentForm.FormLayout == FormLayout.FixedFormLayout)
                        {
                            this.currentForm.Columns[i].Width = 42;
                        }
                        else
                        {
                            this.currentForm.Columns[i].PercentageWidth = 12;
                            this.currentForm.Columns[i].Width = 42;
                        }
                    }
                }

                // Final even split: in a fixed layout an ActualWidth of 900 over 3 columns gives
                // 300 each with 296-pixel first cells; in a relative layout a PercentageWidth of
                // 100 over 3 gives 33 each with first cells at 100 percent.
                foreach (var column in this.currentForm.Columns)
                {
                    if (currentForm.FormLayout == FormLayout.FixedFormLayout)
                    {
                        column.Width = Math.Round((buildFormData.ActualWidth / buildFormData.NumberOfColumns));
                    }
                    else
                    {
                        column.PercentageWidth = Math.Round((buildFormData.PercentageWidth / buildFormData.NumberOfColumns));
                    }

                    foreach (var row in column.Rows)
                    {
                        if (currentForm.FormLayout == FormLayout.FixedFormLayout)
                        {
                            row.Cells[0].Width = column.Width - 4;
                        }
                        else
                        {
                            row.Cells[0].PercentageWidth = 100;
                        }
                    }

                    // Each column already has one row from AddColumn, so NumberOfRows - 1 more are
                    // added; a value of 1 or less adds none.
                    currentColumn = column;
                    for (int i = 1; i < buildFormData.NumberOfRows; i++)
                    {
                        this.AddRow();
                    }
                }
            }
        }

        /// <summary>
        /// Splits the current column in two: the new column and the current one both get half of
        /// the current width, for example 400 pixels become 200 and 200, or 100 percent becomes 50
        /// and 50. With no current column the whole form width, or 100 percent, goes to the new
        /// column. The new column is inserted right after the current one, or appended when the
        /// current column is not in the form, then becomes current and receives one row with one
        /// cell.
        /// </summary>
        private void AddColumn()
        {
            double availableSpace = this.GetAvailableSpaceForColumn();
            // Halving is refused once the result would be 20 pixels or less in a fixed layout or 5
            // percent or less in a relative one; a layout that is neither also fails this test.
            if ((this.currentForm.FormLayout == FormLayout.FixedFormLayout && availableSpace > 20) || (this.currentForm.FormLayout == FormLayout.RelativeFormLayout && availableSpace > 5))
            {
                var col = new FormColumn();
                col.Id = BinaryConverter.GenerateGuid();
                col.DisplayIndex = this.currentForm.Columns.Count;

                col.Height = this.currentForm.Height;
                col.BackgroundColor = "Transparent";

                if (this.currentForm.FormLayout == FormLayout.FixedFormLayout)
                {
                    col.Width = availableSpace;
                    if (this.currentColumn != null)
                    {
                        this.currentColumn.Width = availableSpace;
                    }
                }
                else if (this.currentForm.FormLayout == FormLayout.RelativeFormLayout)
                {
                    col.PercentageWidth = availableSpace;
                    if (this.currentColumn != null)
                    {
                        this.currentColumn.PercentageWidth = availableSpace;
                    }

                    // In relative layouts the pixel width is derived from the percentage so both
                    // stay consistent.
                    this.FormColumnSetPercentageWidth(col, true);
                }

                int index = this.currentForm.Columns.IndexOf(this.currentColumn);
                if (index >= 0)
                {
                    this.currentForm.Columns.Insert((index + 1), col);
                }
                else
                {
                    this.currentForm.Columns.Add(col);
                }

                this.currentColumn = col;
                this.AddRow();
            }
            else
            {
                // Too little space, or an unsupported layout, ends the build with an
                // InvalidRequest user exception rather than a partial column.
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidRequest, null);
            }
        }

        /// <summary>
        /// Adds a row to the current column and gives it one cell through AddCell; with no current
        /// column nothing happens. A row is 3.5 narrower than its column and 20 high.
        /// </summary>
        private void AddRow()
        {
            if (this.currentColumn != null)
            {
                Row row = new Row();
                row.Id = BinaryConverter.GenerateGuid();
                row.DisplayIndex = this.currentColumn.Rows.Count;

                row.Width = this.currentColumn.Width - 3.5;
                row.Height = 20;

                // With no current cell the row is appended; otherwise it goes right after
                // currentRow, and when currentRow is not in this column IndexOf returns -1 so the
                // new row is inserted at position 0.
                if (this.currentCell == null)
                {
                    this.currentColumn.Rows.Add(row);
                }
                else
                {
                    int index = this.currentColumn.Rows.IndexOf(this.currentRow);
                    this.currentColumn.Rows.Insert((index + 1), row);
                }

                this.currentRow = row;

                this.AddCell();
            }
        }

        /// <summary>
        /// Adds a cell to the current row, or, when there is no row, creates a row, which then adds
        /// the cell itself. The first cell of a row takes the full space; a later cell splits the
        /// current cell in half, so a 100 percent cell becomes two 50 percent cells.
        /// </summary>
        private void AddCell()
        {
            if (this.currentRow != null)
            {
                double availableSpace = this.GetAvailableSpaceForCell();

                Cell cell = new Cell();
                cell.Id = BinaryConverter.GenerateGuid();
                // Names are numbered across the whole form, so the first cell is Cell1 and the
                // next free number is used after that.
                cell.Name = this.GetCellName();
                cell.DisplayIndex = this.currentRow.Cells.Count;

                cell.Height = this.currentRow.Height;
                cell.MinHeight = 25;
                cell.Orientation = 1;
                cell.BackgroundColor = "Transparent";
                cell.BorderColor = "#FF99bce8";
                cell.Margin = new Margin(0);
                cell.BorderMargin = new Margin(0);

                if (this.currentForm.FormLayout == FormLayout.FixedFormLayout)
                {
                    cell.Width = availableSpace;
                    cell.CellLayout = 0;
                    // The current cell is shrunk only when the row already holds cells; the first
                    // cell of a new row leaves the previous cell untouched.
                    if (this.currentCell != null && this.currentRow.Cells.Count > 0)
                    {
                        this.currentCell.Width = availableSpace;
                    }
                }
                else if (this.currentForm.FormLayout == FormLayout.RelativeFormLayout)
                {
                    cell.PercentageWidth = availableSpace;
                    cell.CellLayout = 1;
                    if (this.currentCell != null && this.currentRow.Cells.Count > 0)
                    {
                        this.currentCell.PercentageWidth = availableSpace;
                    }
                }

                if (this.currentCell != null && this.currentRow.Cells.Count > 0)
                {
                    // The new cell is placed right after the current cell; if that cell belongs to
                    // another row, IndexOf gives -1 and the cell goes in at position 0.
                    int index = 0;
                    index = this.currentRow.Cells.IndexOf(this.currentCell);
                    this.currentRow.Cells.Insert((index + 1), cell);
                }
                else
                {
                    this.currentRow.Cells.Add(cell);
                }

                this.currentCell = cell;

                // Recomputes pixel widths for the whole column in relative layouts, so cells split
                // here get widths that match their new percentages.
                this.FormColumnSetPercentageWidth(this.currentColumn, true);
            }
            else
            {
                this.AddRow();
            }
        }

        /// <summary>
        /// An empty row gets the full width: 100 percent, or the column width less 4 pixels in a
        /// fixed layout. Otherwise half the current cell is offered, so a 296-pixel cell gives 148.
        /// It returns 0 when no row, cell or column is current, or when an empty row sits in a
        /// layout that is neither fixed nor relative.
        /// </summary>
        private double GetAvailableSpaceForCell()
        {
            if (this.currentRow != null && this.currentRow.Cells.Count == 0)
            {
                if (this.currentForm.FormLayout == FormLayout.RelativeFormLayout)
                {
                    return 100;
                }
                else if (this.currentForm.FormLayout == FormLayout.FixedFormLayout)
                {
                    return Math.Round(currentColumn.Width - 4);
                }
            }
            else if (this.currentCell != null)
            {
                if (this.currentForm.FormLayout == FormLayout.FixedFormLayout)
                {
                    return Math.Round((this.currentCell.Width / 2));
                }
                else if (this.currentForm.FormLayout == FormLayout.RelativeFormLayout)
                {
                    return Math.Round((this.currentCell.PercentageWidth / 2));
                }
            }
            else if (this.currentColumn != null)
            {
                return Math.Round(this.currentColumn.Width - 4);
            }

            return 0;
        }

        /// <summary>
        /// Returns half the current column, which AddColumn shares between the old and new column;
        /// with no current column it returns the form width, or 100 for relative layouts.
        /// </summary>
        private double GetAvailableSpaceForColumn()
        {
            if (this.currentColumn != null)
            {
                if (this.currentForm.FormLayout == FormLayout.FixedFormLayout)
                {
                    return Math.Round((this.currentColumn.Width / 2));
                }
                else if (this.currentForm.FormLayout == FormLayout.RelativeFormLayout)
                {
                    return Math.Round((this.currentColumn.PercentageWidth / 2));
                }
            }

            if (this.currentForm.FormLayout == FormLayout.FixedFormLayout)
            {
                return this.currentForm.Width;
            }
            else if (this.currentForm.FormLayout == FormLayout.RelativeFormLayout)
            {
                return 100;
            }
            else
            {
                return this.currentForm.Width;
            }
        }

        /// <summary>
        /// Tries Cell1, Cell2 and so on until CheckifCellNameExists finds no match, so with Cell1
        /// and Cell2 taken it returns Cell3. Each attempt scans the whole form.
        /// </summary>
        private string GetCellName()
        {
            int i = 0;
            string newControlName = "Cell";
            bool nameExists = true;

            while (nameExists)
            {
                newControlName = "Cell" + (++i);
                nameExists = this.CheckifCellNameExists(newControlName);
            }
            return newControlName;
        }

        /// <summary>
        /// Relative layouts only: the column's pixel width is (form width - 4) / 100 × percentage,
        /// so a 1004-pixel form at 50 percent gives 500. Cells still at 100 percent in a row of
        /// several are first reset to an equal share, for example three cells to 33 each, and every
        /// cell's pixel width is then (column width - 4) / 100 × its percentage.
        /// </summary>
        private void FormColumnSetPercentageWidth(FormColumn column, bool updateCellWidth)
        {
            // Update the Column Width
            if (column != null && (this.currentForm.FormLayout == FormLayout.RelativeFormLayout))
            {
                column.Width = ((this.currentForm.Width - 4) / 100) * column.PercentageWidth;

                // update cell width
                foreach (Row r in column.Rows)
                {
                    foreach (Cell c in r.Cells)
                    {
                        if (updateCellWidth && r.Cells.Count > 1 && c.PercentageWidth == 100)
                        {
                            c.PercentageWidth = Math.Round(100d / r.Cells.Count);
                        }

                        c.Width = ((column.Width - 4) / 100) * c.PercentageWidth;
                    }
                }
            }
        }

        /// <summary>
        /// Searches every cell of currentForm, not just the current column, with an exact,
        /// case-sensitive comparison.
        /// </summary>
        private bool CheckifCellNameExists(string newControlName)
        {
            foreach (var col in this.currentForm.Columns)
            {
                foreach (var row in col.Rows)
                {
                    foreach (var cell in row.Cells)
                    {
                        if (cell.Name == newControlName)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Replaces any existing access tokens with a new collection holding one entry: the group
        /// "Everyone", identified by a fixed resource id, with User access and AssignedOnly
        /// permission.
        /// </summary>
        private void SetFormAccess(Form form)
        {
            ResourceAccessCollection workCompleteAccessControl = new ResourceAccessCollection();
            ResourceAccess everyAccess = new ResourceAccess();
            everyAccess.ResourceIdentity = new ResourceIdentity()
            {
                Id = "7DF43CCDF24611D2804B00104B71BD15",
                Name = "Everyone",
                ResourceType = ResourceType.Group
            };
            everyAccess.AccessType = AccessType.User;
            everyAccess.PermissionType = PermissionType.AssignedOnly;

            workCompleteAccessControl.Add(everyAccess);

            form.ResourceAccessTokens = workCompleteAccessControl;
        }
    }
}
