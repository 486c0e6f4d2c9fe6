/*
 * Turns one form cell into generated script for an Ext JS client. The constructor asks a factory
 * for a deployer for each control in the cell. Deploy runs those deployers, merges their markup,
 * client, main and server code, and adds the cell's own panel script. That panel script starts
 * from the CellJS template, whose @...@ placeholders DeployClientSideCode fills in step by step
 * through helpers for layout, padding, width, state and style. DeployClientSideCode also changes
 * the shared Cell model: it gives the cell a generated name or id and prefixes its id, and the
 * helpers that emit statements read ControlVariableName, which is built from those changed values.
 * Protected virtual hooks let subclasses add markup, server code or a different template, or
 * choose another horizontal layout.
 */
using System;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Controls;
using DalsaTix.FormsServer.Html.Controls.Capture;
using DalsaTix.FormsServer.Html.Deployer.Controls;

namespace DalsaTix.FormsServer.Html.Forms.Deployer
{
	/// <summary>
	/// Holds one Cell and the deployers of its controls. The Cell passed in is changed in place by
	/// DeployClientSideCode, so it does not stay as it was after a deployment.
	/// </summary>
	public class FormCellDeployer
	{
		/// <summary>
		/// Form the cell belongs to. Its layout, touch setting, form type, string mappings and
		/// security flag decide which script branches are emitted.
		/// </summary>
		Form form;

		#region Ext.Js templates

		readonly string CellJS = @"			 var @ControlVarName@ =Ext.create('@PanelClass@', { 
									 id: '@Id@', 
									 name: '@Name@', 
									 @Title@ 
									 border: @Border@, 
									 collapsible: @Collapsible@, 
									 collapsed: @Collapsed@, 
									 @Styles@ 
									 @Width@, 
									 minHeight: @Height@, 
									 layout: @Layout@, 
									 padding: '@Padding@', 
									 margin: '@Margin@', 
									 isUserDefinedHidden : !@Visible@,
									 items: [ 
										 @Items@ 
									 ] 
									 });
			 thisForm.controlManager.controlArray.push(@ControlVarName@) ;
			 @ControlVarName@.on('afterrender', function () {
					  @ControlVarName@.setVisible(@Visible@); @ControlVarName@.isUserDefinedHidden = !@Visible@;
			 });
";
		/// <summary>
		/// Used in order, these three pieces form an if block in the main code: the token test
		/// opens a brace, the hide statement goes inside it, and the closing brace ends it. The
		/// braces are doubled because each piece is passed through string.Format, which turns {{
		/// and }} into single braces.
		/// </summary>
		readonly string setsecuritytokenJS = @"if (!Ext.Array.contains(securityTokenList, '{0}')) {{ " + Environment.NewLine;
		readonly string sethiddenJS = @"{0}.setVisible(false); {0}.isUserDefinedHidden = true;" + Environment.NewLine;
		readonly string endcurlybraceJS = @"}} " + Environment.NewLine;

		/// <summary>
		/// Takes eleven arguments: the control variable, font name, size, color, five lower-case
		/// booleans for bold, italic, underline, strikeout and overline, the alignment, and the
		/// header background color. The string arguments are quoted and the booleans are not.
		/// </summary>
		readonly string setheaderstyleJS = @"{0}.setHeaderStyle('{1}', '{2}', '{3}', {4}, {5}, {6}, {7}, {8}, '{9}', '{10}'); " + Environment.NewLine;
		readonly string setheaderclsJS = @"{0}.setHeaderCls('{1}'); " + Environment.NewLine;
		/// <summary>
		/// These CSS fragments are joined by SetStyle and SetCellBackground into the style or
		/// bodyCls entry of the panel config.
		/// </summary>
		readonly string CellBorderWidthJS = "border-width: {0}px; ";
		readonly string CellBorderColorJS = "border-style: solid; border-color: {0}; ";
		readonly string CellBackgroundJS = "background-color:{0};{1} {2} ";
		readonly string CellStyleJS = "\t\t\t\t\t\t\t\t\t style:'{0} {1}', " + Environment.NewLine;
		readonly string CellBodyClsJS = "\t\t\t\t\t\t\t\t\t bodyCls: '{0}', " + Environment.NewLine;

		#endregion

		#region constructor

		/// <summary>
		/// Checks cell and form for null, then builds the control deployer list. Events, theme and
		/// target device are only passed on to the factory. Controls for which the factory returns
		/// null are left out, so Controls can hold fewer entries than the cell has controls.
		/// </summary>
		public FormCellDeployer(Cell cell, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
		{
			ArgumentValidator.ValidateForNotNull("cell", cell);
			ArgumentValidator.ValidateForNotNull("form", form);

			Cell = cell;
			this.form = form;
			Controls = new FormControlDeployerCollection();
			// A cell whose control collection is null still deploys, with an empty Controls list.
			if (cell.CellControls != null)
			{
				foreach (var control in cell.CellControls)
				{
					FormControlDeployer controlDeployer = FormControlDeployerFactory.CreateFormControlDeployer(cell.Orientation, control.ControlType, control, events, form, theme, formTargetDevice);
					if (controlDeployer != null)
					{
						Controls.Add(controlDeployer);
					}
				}
			}
		}

		#endregion

		#region properties

		/// <summary>
		/// This is public and settable; Deploy skips the control pass when it is null.
		/// </summary>
		public FormControlDeployerCollection Controls { get; set; }

		protected Cell Cell { get; set; }

		/// <summary>
		/// These protected accessors let subclasses format the same templates that this class uses.
		/// </summary>
		protected string SetSecurityTokenJS
		{
			get { return setsecuritytokenJS; }
		}

		protected string SetHiddenJS
		{
			get { return sethiddenJS; }
		}

		protected string EndCurlyBraceJS
		{
			get { return endcurlybraceJS; }
		}

		/// <summary>
		/// The script variable name is the trimmed name and the id joined by an underscore. After
		/// DeployClientSideCode has prefixed the id, a cell named " Cell1 " with id 5 gives
		/// Cell1__5. This class reads it only after the name and id have been settled, because an
		/// earlier read gives a different value.
		/// </summary>
		protected string ControlVariableName
		{
			get { return Cell != null ? string.Format(CultureInfo.InvariantCulture, "{0}_{1}", Cell.Name.Trim(), Cell.Id) : string.Empty; }
		}

		protected string SetHeaderStyleJS
		{
			get { return setheaderstyleJS; }
		}

		protected string SetHeaderClsJS
		{
			get { return setheaderclsJS; }
		}

		#endregion

		#region public methods

		/// <summary>
		/// Deploy the cell
		/// </summary>
		/// <param name="formTargetDevice">Target device for which mode cell should be deployed</param>
		/// <param name="isDefaultSite">Boolean value if set to true, this will change the path of the images to the root folder</param>
		/// <param name="sessionVariables">Session Variable collection</param>
		/// <returns>the deployer output </returns>
		public virtual FormCellDeployerOutput Deploy(string folder, DeployMode deployMode, SessionVariableCollection sessionVariables, bool isDefaultSite, LocalisationStringsCollection localisationStringsCollection, FormTargetDevice formTargetDevice, bool runtimeAssemblyOnly)
		{
			// In this class, DeployHtmlMarkup and DeployServerSideCode only check their argument;
			// subclasses add to the output at this point.
			var formCellDeployerOutput = new FormCellDeployerOutput();
			DeployHtmlMarkup(formCellDeployerOutput, deployMode, sessionVariables);
			DeployServerSideCode(formCellDeployerOutput, deployMode, sessionVariables);

			// Each control's output is collected in a separate container so its pieces can be
			// placed before and after the cell's own code.
			var formItemsDeployerOutput = new FormDeployerOutput();
			if (Controls != null)
			{
				foreach (FormControlDeployer formControlDeployer in Controls)
				{
					FormControlDeployerOutput formControlDeployerOutput;
					// The five capture deployer types get the long Deploy overload, with folder,
					// deploy mode, localisation strings and runtime flag. All other deployers get
					// only the target device, site flag and session variables.
					if ((formControlDeployer is DocumentReviewCaptureControlDeployer) || (formControlDeployer is CreateNewActivityScanCaptureControlDeployer) ||
						(formControlDeployer is ValidationCaptureControlDeployer) || (formControlDeployer is VerificationCaptureControlDeployer) || (formControlDeployer is CreateNewJobScanCaptureControlDeployer))
					{
						formControlDeployerOutput = formControlDeployer.Deploy(folder, deployMode, sessionVariables, isDefaultSite, localisationStringsCollection, runtimeAssemblyOnly, formTargetDevice);
					}
					else
					{
						formControlDeployerOutput = formControlDeployer.Deploy(formTargetDevice, isDefaultSite, sessionVariables);
					}
					formItemsDeployerOutput.Markup.Append(formControlDeployerOutput.Markup.Markup);
					// Each part of a control's output is appended to the matching part of the
					// collection, so the controls keep their list order in every part. Note that
					// the control's Template goes into the variable section.
					formItemsDeployerOutput.ClientSideCode.AddToVariable(formControlDeployerOutput.ClientSideCode.Template);
					formItemsDeployerOutput.ClientSideCode.AppendToItem(formControlDeployerOutput.ClientSideCode.Item);
					formItemsDeployerOutput.ClientSideCode.AppendToCode(formControlDeployerOutput.ClientSideCode.Code);
					formItemsDeployerOutput.ClientSideCode.AppendToInitialize(formControlDeployerOutput.ClientSideCode.Initialization);
					formItemsDeployerOutput.ServerSideCode.Code.Append(formControlDeployerOutput.ServerSideCode.Code);
					formItemsDeployerOutput.ClientSideMainCode.AppendToCode(formControlDeployerOutput.ClientSideMainCode.Code);
				}
			}
			// The control variables and code are added before DeployClientSideCode appends the
			// cell template, so the control script comes first in the cell's generated code.
			formCellDeployerOutput.ClientSideCode.AddToVariable(formItemsDeployerOutput.ClientSideCode.Variable);
			formCellDeployerOutput.ClientSideCode.AppendToCode(formItemsDeployerOutput.ClientSideCode.Code);
			DeployClientSideCode(formCellDeployerOutput, deployMode, sessionVariables, isDefaultSite);

			formCellDeployerOutput.AddFormItemsOutput(formItemsDeployerOutput);
			// Control initialization is appended after the cell's state block from
			// InitialiseCellState, and control main code comes after the cell's security check.
			formCellDeployerOutput.ClientSideCode.AppendToInitialize(formItemsDeployerOutput.ClientSideCode.Initialization);
			formCellDeployerOutput.ServerSideCode.Append(formItemsDeployerOutput.ServerSideCode.Code.ToString());
			formCellDeployerOutput.ClientSideMainCode.AppendToCode((formItemsDeployerOutput.ClientSideMainCode.Code));

			return formCellDeployerOutput;
		}

		/// <summary>
		/// Deploys an EXT cell to HTML Markup for web client.
		/// </summary>
		/// <param name="formCellDeployerOutput">Cell Deployer output containing markup to add to</param>
		/// <param name="deployMode">Mode for deployment</param>
		/// <param name="sessionVariables">Collection of session variables. Required to deploy for images with session variables in path. may be null for preview</param>
		protected virtual void DeployHtmlMarkup(FormCellDeployerOutput formCellDeployerOutput, DeployMode deployMode, SessionVariableCollection sessionVariables)
		{
			ArgumentValidator.ValidateForNotNull("formCellDeployerOutput", formCellDeployerOutput);
		}

		/// <summary>
		/// Deploys an EXT cell to client side code for web client.
		/// </summary>
		/// <param name="formCellDeployerOutput">Cell Deployer output containing code to add to</param>
		/// <param name="deployMode">Mode for deployment</param>
		/// <param name="sessionVariables">Collection of session variables. Required to deploy for images with session variables in path. may be null for preview</param>
		/// <param name="isDefaultSite">Whether this is the default site</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
		protected virtual void DeployClientSideCode(FormCellDeployerOutput formCellDeployerOutput, DeployMode deployMode, SessionVariableCollection sessionVariables, bool isDefaultSite)
		{
			// The name and id are settled first because the variable name, the title lookup and
			// the Ext id all read them.
			ArgumentValidator.ValidateForNotNull("formCellDeployerOutput", formCellDeployerOutput);

			// An unnamed cell gets an underscore plus a 32-digit hex guid as its name, and is
			// forced visible whatever its Visible setting was.
			if (string.IsNullOrEmpty(Cell.Name))
			{
				var strGuid = Guid.NewGuid().ToString().Replace("-", string.Empty);
				Cell.Name = "_" + strGuid;
				this.Cell.Visible = true;
			}
			else
			{
				Cell.Name = Cell.Name;
			}

			// An empty id becomes a bare guid with no prefix, and any other id gets a leading
			// underscore. Because the Cell is changed in place, each further call adds another
			// underscore: 5, then _5, then __5.
			if (string.IsNullOrEmpty(Cell.Id))
			{
				var tempName = Guid.NewGuid().ToString().Replace("-", string.Empty);
				Cell.Id = tempName;
			}
			else
			{
				Cell.Id = "_" + Cell.Id;
			}

			formCellDeployerOutput.ClientSideCode.LoadFromTemplate(ControlVariableName);
			LoadTemplate(formCellDeployerOutput);

			formCellDeployerOutput.ClientSideCode.ReplaceCodePlaceholder("@PanelClass@", @"Forms.Controls.Standard.Cell");
			formCellDeployerOutput.ClientSideCode.ReplaceCodePlaceholder("@Name@", Cell.Name);
			formCellDeployerOutput.ClientSideCode.ReplaceCodePlaceholder("@ControlVarName@", ControlVariableName);

			// A title is written only for collapsible cells, or for touch forms when the cell has
			// a title. In every other case the placeholder is removed.
			if (Cell.Collapsible || (form.TouchEnabled && !string.IsNullOrEmpty(Cell.Title)))
			{
				// The mapping is looked up by the id with every underscore removed, so an id that
				// became _5 above is looked up as 5. When a mapping is found, the client fetches a
				// localised title instead of the literal text.
				string stringMapping = GeneralConstants.GetStringMapping(form.StringMappingsCollection, Cell.Id.Replace("_", string.Empty), "titletext");

				if (!string.IsNullOrEmpty(stringMapping))
				{
					formCellDeployerOutput.ClientSideCode.ReplaceCodePlaceholder("@Title@", "title: Forms.Common.Lang.GetLocaleString('" + stringMapping + "'),");
				}
				else
				{
					// The title is inserted between single quotes, escaped for the script string.
					formCellDeployerOutput.ClientSideCode.ReplaceCodePlaceholder("@Title@", "title: '" + GeneralConstants.FormatText(Cell.Title) + "',");
				}
			}
			else
			{
				formCellDeployerOutput.ClientSideCode.ReplaceCodePlaceholder("@Title@", string.Empty);
			}

			string cellId = Cell.Id;

			// Document, folder and workflow designer forms get a fresh underscore-prefixed value
			// for the Ext id on each deployment. ControlVariableName still uses Cell.Id.
			if (Enums.IsDocumentOrFolderForm(form.FormType) || form.FormType == FormType.WorkFlowDesigner)
			{
				cellId = "_" + BinaryConverter.GenerateGuid();
			}

			formCellDeployerOutput.ClientSideCode.ReplaceCodePlaceholder("@Id@", cellId);

			// Each helper replaces its own placeholder. SetCellOrientation makes no replacement
			// for an orientation other than vertical or horizontal.
			SetCellOrientation(formCellDeployerOutput);
			
            SetCellPaddingAndMargins(formCellDeployerOutput);

			SetCellWidth(formCellDeployerOutput);

			formCellDeployerOutput.ClientSideCode.ReplaceCodePlaceholder("@Height@", Cell.MinHeight.ToString(CultureInfo.InvariantCulture));
			// Booleans are lower-cased because C# prints True and False, which are not JavaScript
			// literals.
			formCellDeployerOutput.ClientSideCode.ReplaceCodePlaceholder("@Visible@", Cell.Visible.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
			formCellDeployerOutput.ClientSideCode.ReplaceCodePlaceholder("@Collapsible@", Cell.Collapsible.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());

			// A cell that is not collapsible always gets collapsed: false, since Collapsible is
			// false in that branch.
			if (Cell.Collapsible)
			{
				formCellDeployerOutput.ClientSideCode.ReplaceCodePlaceholder("@Collapsed@", Cell.Collapsed.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
			}
			else
			{
				formCellDeployerOutput.ClientSideCode.ReplaceCodePlaceholder("@Collapsed@", Cell.Collapsible.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
			}

			// Any nonzero border value, including a negative one, turns the Ext border on. The
			// pixel width is written separately, by SetStyle, and only for specific cell styles.
			if (Cell.Border == 0)
			{
				formCellDeployerOutput.ClientSideCode.ReplaceCodePlaceholder("@Border@", "false");
			}
			else
			{
				formCellDeployerOutput.ClientSideCode.ReplaceCodePlaceholder("@Border@", "true");
			}

			// This must come after the name and id are settled, since the state block addresses
			// the cell through ControlVariableName.
			InitialiseCellState(formCellDeployerOutput);

			#region Cell Security

			// The check is written only when the form applies tokens and the cell has a token
			// other than None. For a token Admin, the main code gets if
			// (!Ext.Array.contains(securityTokenList, 'Admin')) { followed by the hide statement
			// and the closing brace.
			if (form.ApplySecurityToken && !string.IsNullOrEmpty(Cell.CellSecurityToken) && Cell.CellSecurityToken != "None")
			{
				formCellDeployerOutput.ClientSideMainCode.AddCommentStatement("// Verify security token", IndentLevel.ClassLevel);

				formCellDeployerOutput.ClientSideMainCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetSecurityTokenJS, Cell.CellSecurityToken.Trim()), IndentLevel.ClassLevel);
				formCellDeployerOutput.ClientSideMainCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetHiddenJS, ControlVariableName), IndentLevel.MethodLevel);
				formCellDeployerOutput.ClientSideMainCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, EndCurlyBraceJS), IndentLevel.ClassLevel);
			}

			#endregion Cell Security

			// Header styling is emitted only for collapsible cells and is driven by StyleSource.
			// The body style in SetStyle uses CellStyleSource instead.
			if (Cell.Collapsible)
			{
				string font = string.Empty;
				if (Cell.StyleSource == StyleSource.Specific)
				{
					if (Cell.Font != null)
					{
						// The result of GetStyle is used only to test whether a specific font
						// style exists; the setHeaderStyle call below passes the font fields one
						// by one.
						font = GeneralConstants.GetStyle(Cell.Font.Name, Cell.Font.Size.ToString(CultureInfo.InvariantCulture),
																							GeneralConstants.ConvertColor(Cell.Font.Color),
																							Cell.Font.Bold, Cell.Font.Italic,
																							Cell.Font.Underline, Cell.Font.Strikeout,
																							Cell.Font.Overline);
					}
				}

				var textAlignment = Cell.TextAlignment;
				if (!string.IsNullOrEmpty(font))
				{
					formCellDeployerOutput.ClientSideCode.AddCommentStatement("// Set style", IndentLevel.ClassLevel);
					formCellDeployerOutput.ClientSideCode.AddCodeStatement(string.Format(
						CultureInfo.InvariantCulture,
						SetHeaderStyleJS,
						ControlVariableName,
						Cell.Font.Name,
						Cell.Font.Size.ToString(CultureInfo.InvariantCulture),
						GeneralConstants.ConvertColor(Cell.Font.Color),
						Cell.Font.Bold.ToString().ToLowerInvariant(),
						Cell.Font.Italic.ToString().ToLowerInvariant(),
						Cell.Font.Underline.ToString().ToLowerInvariant(),
						Cell.Font.Strikeout.ToString().ToLowerInvariant(),
						Cell.Font.Overline.ToString().ToLowerInvariant(),
						textAlignment.ToString().ToLowerInvariant(),
						GeneralConstants.ConvertColor(Cell.HeaderBackgroundColor)), IndentLevel.ClassLevel);
				}
				else if (Cell.StyleSource == StyleSource.Standard)
				{
					// With the standard style source, a non-empty font CSS class is set on the
					// header instead. Without a class, nothing is emitted.
					if (Cell.Font != null && !string.IsNullOrEmpty(Cell.Font.CssClass))
					{
						formCellDeployerOutput.ClientSideCode.AddCommentStatement("// Set style", IndentLevel.ClassLevel);
						formCellDeployerOutput.ClientSideCode.AddCodeStatement(string.Format(
							CultureInfo.InvariantCulture,
							SetHeaderClsJS,
							ControlVariableName,
							Cell.Font.CssClass), IndentLevel.ClassLevel);
					}
				}
			}

			SetStyle(formCellDeployerOutput, isDefaultSite);
		}

		/// <summary>
		/// Appends the cell template to the client code. A subclass that overrides this meets
		/// replacement steps that expect the same placeholders.
		/// </summary>
		protected virtual void LoadTemplate(FormCellDeployerOutput formCellDeployerOutput)
		{
			ArgumentValidator.ValidateForNotNull("formCellDeployerOutput", formCellDeployerOutput);

			formCellDeployerOutput.ClientSideCode.AppendToCode(CellJS);
		}

		/// <summary>
		/// Chooses the body style from CellStyleSource. Specific gives an inline style with
		/// background and border, standard gives the cell's CSS class, and any other value gives
		/// the theme-cell-style class.
		/// </summary>
		protected virtual void SetStyle(FormCellDeployerOutput formCellDeployerOutput, bool isDefaultSite)
		{
			ArgumentValidator.ValidateForNotNull("formCellDeployerOutput", formCellDeployerOutput);

			string cellStyle = string.Empty;
			if (Cell.CellStyleSource == StyleSource.Specific)
			{
				string border = string.Empty;
				// Without a positive border and a color, the border color is written empty, but
				// the solid style and the width are still added. For example, Border 2 with a
				// color gives border-style: solid; border-color: <converted color>; border-width:
				// 2px;.
				if (Cell.Border > 0 && Cell.BorderColor != null)
				{
					border += string.Format(CultureInfo.InvariantCulture, this.CellBorderColorJS, GeneralConstants.ConvertColor(Cell.BorderColor));
				}
				else
				{
					border += string.Format(CultureInfo.InvariantCulture, this.CellBorderColorJS, string.Empty);
				}
				border += string.Format(CultureInfo.InvariantCulture, this.CellBorderWidthJS, Cell.Border.ToString(CultureInfo.InvariantCulture));

				cellStyle += string.Format(CultureInfo.InvariantCulture, this.CellStyleJS,
												SetCellBackground(isDefaultSite),
												border);
			}

			else if (Cell.CellStyleSource == StyleSource.Standard)
			{
				cellStyle = string.Format(CultureInfo.InvariantCulture, this.CellBodyClsJS, Cell.CssClass);
			}
			else
			{
				cellStyle = string.Format(CultureInfo.InvariantCulture, this.CellBodyClsJS, "theme-cell-style");
			}

			formCellDeployerOutput.ClientSideCode.ReplaceCodePlaceholder("@Styles@", cellStyle);
		}

		/// <summary>
		/// Deploys an EXT cell to server side code for web client.
		/// </summary>
		/// <param name="formCellDeployerOutput">Cell Deployer output containing code to add to</param>
		/// <param name="deployMode">Mode for deployment</param>
		/// <param name="sessionVariables">Collection of session variables. Required to deploy for images with session variables in path. may be null for preview</param>
		protected virtual void DeployServerSideCode(FormCellDeployerOutput formCellDeployerOutput, DeployMode deployMode, SessionVariableCollection sessionVariables)
		{
			// Only checks its argument here. The controls' server code reaches the output later,
			// in Deploy.
			ArgumentValidator.ValidateForNotNull("formCellDeployerOutput", formCellDeployerOutput);
		}

		/// <summary>
		/// Used for horizontal cells outside free layout; subclasses can override it to choose
		/// another layout.
		/// </summary>
		protected virtual void SetHorizontalOrientation(FormCellDeployerOutput formCellDeployerOutput)
		{
			ArgumentValidator.ValidateForNotNull("formCellDeployerOutput", formCellDeployerOutput);

			formCellDeployerOutput.ClientSideCode.ReplaceCodePlaceholder("@Layout@", "'column'");
		}

		/// <summary>
		/// Builds the background-color entry, plus an image and its sizing when the settings ask
		/// for one. The color is always written.
		/// </summary>
		protected string SetCellBackground(bool isDefaultSite)
		{
			string bgColorValue = string.Empty;
			string bgImage = string.Empty;
			string bgRepeat = string.Empty;

			if (Cell.BackgroundSettings != null && Cell.BackgroundSettings.UseBackgroundImage)
			{
				string imageSource = string.Empty;
				// For store images, the store entry name wins unless it contains ://. In that case
				// the plain ImageSource is used if it is set. Both paths go through the deployed
				// images path.
				if (Cell.BackgroundSettings.LoadImageFromStore)
				{
					var imageStoreSource = Cell.BackgroundSettings.ImageStoreSource;

					if (imageStoreSource != null && !imageStoreSource.Name.Contains("://"))
					{
						imageSource = GeneralConstants.GetDeployedImagesPath(isDefaultSite, imageStoreSource.Name);
					}
					else if (!string.IsNullOrEmpty(Cell.BackgroundSettings.ImageSource))
					{
						imageSource = GeneralConstants.GetDeployedImagesPath(isDefaultSite,
																						Cell.BackgroundSettings.ImageSource);
					}
				}
				else if (!string.IsNullOrEmpty(Cell.BackgroundSettings.ImageSource))
				{
					// A source containing :// is used as given; anything else is resolved against
					// the base image URL.
					if (Cell.BackgroundSettings.ImageSource.Contains("://"))
					{
						imageSource = Cell.BackgroundSettings.ImageSource;
					}
					else
					{
						imageSource = GeneralConstants.GetFullImagePathFromBaseImageUrl(isDefaultSite,
																								Cell.BackgroundSettings.ImageSource);
					}
				}
				// This is written even when no source was found, which gives url(""). The double
				// quotes keep the value from closing the single-quoted style string in the
				// template.
				bgImage = string.Format(CultureInfo.InvariantCulture, "background-image:url(\"{0}\");", imageSource);

				// A resized image stretches to the cell in both directions; otherwise the image is
				// drawn once.
				if (Cell.BackgroundSettings.ResizeImageToFit)
				{
					bgRepeat = "background-size:100% 100%;";
				}
				else
				{
					bgRepeat = "background-repeat:no-repeat;";
				}
			}

			bgColorValue = string.Format(CultureInfo.InvariantCulture, CellBackgroundJS,
													GeneralConstants.ConvertColor(Cell.BackgroundColor),
													bgImage,
													bgRepeat);
			return bgColorValue;
		}

		/// <summary>
		/// Adds an initialization block that runs only if the panel variable exists and is
		/// rendered. Inside it applies collapse or expand, visibility, the hidden flag and the
		/// enable call.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Lower case is required.")]
		private void InitialiseCellState(FormCellDeployerOutput formCellDeployerOutput)
		{
			formCellDeployerOutput.ClientSideCode.AddInitializeStatement(string.Format(CultureInfo.InvariantCulture, "if ({0} && {0}.rendered)", ControlVariableName), IndentLevel.ClassLevel);
			formCellDeployerOutput.ClientSideCode.AddInitializeStatement("{", IndentLevel.ClassLevel);

			if (Cell.Collapsible)
			{
				string collapseMethod = Cell.Collapsed ? "collapse()" : "expand()";
				formCellDeployerOutput.ClientSideCode.AddInitializeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.{1};", ControlVariableName, collapseMethod), IndentLevel.MethodLevel);
			}

			formCellDeployerOutput.ClientSideCode.AddInitializeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setVisible({1});", ControlVariableName, Cell.Visible.ToString().ToLowerInvariant()), IndentLevel.MethodLevel);

			formCellDeployerOutput.ClientSideCode.AddInitializeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.isUserDefinedHidden = {1};", ControlVariableName, (!Cell.Visible).ToString().ToLowerInvariant()), IndentLevel.MethodLevel);

			// Touch forms and all other forms call enable, each with the argument
			// shown.
			if (form.TouchEnabled)
			{
				formCellDeployerOutput.ClientSideCode.AddInitializeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.enable(false);", ControlVariableName), IndentLevel.MethodLevel);
			}
			else
			{
				formCellDeployerOutput.ClientSideCode.AddInitializeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.enable(true);", ControlVariableName), IndentLevel.MethodLevel);
			}

			formCellDeployerOutput.ClientSideCode.AddInitializeStatement("}", IndentLevel.ClassLevel);
		}

		private void SetCellOrientation(FormCellDeployerOutput formCellDeployerOutput)
		{
			// Vertical cells stack their controls with vbox. Horizontal cells use 'auto' in free
			// layout and SetHorizontalOrientation otherwise.
			if (Cell.Orientation == CellOrientation.Vertical)
			{
                formCellDeployerOutput.ClientSideCode.ReplaceCodePlaceholder("@Layout@", "{ type: 'vbox', autoSize: true }");
			}
			else if (Cell.Orientation == CellOrientation.Horizontal)
			{
				if (form.FormLayout == FormLayout.Free)
				{
					formCellDeployerOutput.ClientSideCode.ReplaceCodePlaceholder("@Layout@", "'auto'");
				}
				else
				{
					SetHorizontalOrientation(formCellDeployerOutput);
				}
			}
		}

		/// <summary>
		/// Writes margin and padding as Ext strings in top, right, bottom, left order, and a null
		/// setting gives 0 0 0 0. For example, margin top 5, right 10, bottom 0 and left 10 gives 5
		/// 10 0 10.
		/// </summary>
		private void SetCellPaddingAndMargins(FormCellDeployerOutput formCellDeployerOutput)
		{
			string cellMargin = "0 0 0 0";
			string cellPadding = "0 0 0 0";

			if (Cell.Margin != null)
			{
				cellMargin = Cell.Margin.Top.ToString(CultureInfo.InvariantCulture) + " "
						   + Cell.Margin.Right.ToString(CultureInfo.InvariantCulture) + " "
						   + Cell.Margin.Bottom.ToString(CultureInfo.InvariantCulture) + " "
						   + Cell.Margin.Left.ToString(CultureInfo.InvariantCulture);
			}

			if (Cell.Padding != null)
			{
				cellPadding = Cell.Padding.Top.ToString(CultureInfo.InvariantCulture) + " "
							+ Cell.Padding.Right.ToString(CultureInfo.InvariantCulture) + " "
							+ Cell.Padding.Bottom.ToString(CultureInfo.InvariantCulture) + " "
							+ Cell.Padding.Left.ToString(CultureInfo.InvariantCulture);
			}

			formCellDeployerOutput.ClientSideCode.ReplaceCodePlaceholder("@Margin@", cellMargin);
			formCellDeployerOutput.ClientSideCode.ReplaceCodePlaceholder("@Padding@", cellPadding);
		}

		private void SetCellWidth(FormCellDeployerOutput formCellDeployerOutput)
		{
			// Free layout and non-standard cell layouts use a pixel width, touch forms a
			// percentage string, and standard cells a columnWidth fraction. Free layout is checked
			// before touch, so it wins.
			if (form.FormLayout == FormLayout.Free)
			{
				string width = string.Format(CultureInfo.InvariantCulture, "width: {0}", Cell.Width.ToString(CultureInfo.InvariantCulture));
				formCellDeployerOutput.ClientSideCode.ReplaceCodePlaceholder("@Width@", width);
			}
			else if (form.TouchEnabled)
			{
				string width = string.Format(CultureInfo.InvariantCulture, "width: '{0}%'", Cell.PercentageWidth.ToString(CultureInfo.InvariantCulture));
				formCellDeployerOutput.ClientSideCode.ReplaceCodePlaceholder("@Width@", width);
			}
			else
			{
				if (Cell.CellLayout == CellLayout.Std)
				{
					// Splits the whole-number percentage into the parts before and after the
					// decimal point. The second format adds a leading zero for values up to 9. So
					// 50 gives columnWidth: 0.50, 5 gives 0.05 and 100 gives 1.0.
					var intPercentWidthValue = (int)Cell.PercentageWidth / 100;
					var decPercentWidthValue = (int)Cell.PercentageWidth % 100;

					string format = Cell.PercentageWidth > 9 ? "columnWidth: {0}.{1}" : "columnWidth: {0}.0{1}";
					var columnWidth = string.Format(
						CultureInfo.InvariantCulture, format, intPercentWidthValue.ToString(CultureInfo.InvariantCulture),
						decPercentWidthValue.ToString(CultureInfo.InvariantCulture));
					formCellDeployerOutput.ClientSideCode.ReplaceCodePlaceholder("@Width@", columnWidth);
				}
				else
				{
					var width = string.Format(CultureInfo.InvariantCulture, "width: {0}", Cell.Width.ToString(CultureInfo.InvariantCulture));
					formCellDeployerOutput.ClientSideCode.ReplaceCodePlaceholder("@Width@", width);
				}
			}
		}
		#endregion
	}
}
