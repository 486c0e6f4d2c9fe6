/*
 * Generates server-side C# and client-side JavaScript statements for an event parameter or member
 * whose value is an array of class instances. Each entry point first asks whether its source is
 * mapped. If it is, a dropdown field hands its sub-members to their own type deployers, and any
 * other field is treated as a table, so column names and row data are emitted. Unmapped members
 * are recursed into through whatever deployer TypeDeployerFactory picks for each member's type and
 * source. The server-side methods pass parameterIndex along every call, and each returns the next
 * free slot so later inputs land in fresh CLRCompInputs columns.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;


namespace DalsaTix.FormsServer.Html.Deployer.Events.TypeDeployers
{
  /// <summary>
  /// Keeps no state of its own beyond the Form given to the base class, and all output goes to the
  /// code generator passed into each call.
  /// </summary>
  public class ClassArrayTypeDeployer : TypeDeployer
  {
    /// <summary>
    /// The table name fills {0} twice, as the variable prefix and as the quoted lookup key, and {1}
    /// takes the selection-mode expression. The statement reads columnNames_{0}, so the list built
    /// by GenerateColumnInformation must be emitted before it.
    /// </summary>
    private const string DeclareTableData = "ListData {0}_TableData = serverEventExecutor.GetTableData(\"{0}\", inputData, columnNames_{0}, {1});";
    /// <summary>
    /// Row 0 of CLRCompInputs receives a member's field name at slot {0}, while the ColumnValues
    /// template below puts the table's ListData variable in row 2 of the same slot, so every column
    /// slot of one table refers to the same data variable.
    /// </summary>
    private const string ColumnDeclaration = "CLRCompInputs[0, {0}] = \"{1}\";";
    private const string ColumnValues = "CLRCompInputs[2, {0}] = {1}_TableData;";

    /// <summary>
    /// These two templates declare and fill the column-name list that the generated GetTableData
    /// call receives.
    /// </summary>
    private readonly string ColumnNames = "List<string> columnNames_{0} = new List<string>();";
    private readonly string AddColumnName = "columnNames_{0}.Add(\"{1}\");";

    /// <summary>
    /// Constructs a new instance of ClassArrayTypeDeployer.
    /// </summary>
    public ClassArrayTypeDeployer(Form form)
      :
      base(form)
    { }

    #region TypeDeployer class overrides

    /// <summary>
    /// Returns the next unused parameter index. A null or empty Member collection emits nothing and
    /// returns the index it was given.
    /// </summary>
    public override int DeployServerSideCode(CSharpCodeGenerator codeGenerator,
                                             FormAction formEvent,
                                             Parameter parameter,
                                             int parameterIndex)
    {
      ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);
      ArgumentValidator.ValidateForNotNull("parameter", parameter);

      if ((parameter.Member != null) && (parameter.Member.Count > 0))
      {
        // In the mapped case only the first member is read: its Field decides between dropdown and
        // table and also serves as the table name.
        if (IsMapped(parameter.ParamSource))
        {
          // a parameter can only be mapped to one member
          if (IsMappedToDropdown(parameter.Member[0].Field))
            parameterIndex = ProcessDropdownMappings(codeGenerator, formEvent, parameter.Member[0].SubMember, parameterIndex);
          else
            parameterIndex = ProcessTableMappings(codeGenerator, parameter.Member[0].SubMember, parameter.Member[0].Field, parameter.ParamSource, parameterIndex, parameter.Member[0].Selection);
        }
        else
        {
          // retrieve sub-members and process
          foreach (Member member in parameter.Member)
          {
            // The factory may return another ClassArrayTypeDeployer, so nested class arrays are
            // handled by recursion, each level continuing from the index the previous call
            // returned.
            TypeDeployer deployer = TypeDeployerFactory.CreateTypeDeployer(member.MemberType, member.MemberSource, this.Form);
            parameterIndex = deployer.DeployServerSideCode(codeGenerator, formEvent, member, parameterIndex);
          }
        }
      }
      return parameterIndex;
    }

    /// <summary>
    /// Unlike the Parameter overload, this checks only that SubMember is non-null. With an empty
    /// collection the loops emit nothing, but a mapped table still gets its column list and data
    /// declaration, with no column slots and an unchanged index.
    /// </summary>
    public override int DeployServerSideCode(CSharpCodeGenerator codeGenerator,
                                             FormAction formEvent,
                                             Member member,
                                             int parameterIndex)
    {
      ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);
      ArgumentValidator.ValidateForNotNull("member", member);

      if (member.SubMember != null)
      {
        if (IsMapped(member.MemberSource))
        {
          if (IsMappedToDropdown(member.Field))
            parameterIndex = ProcessDropdownMappings(codeGenerator, formEvent, member.SubMember, parameterIndex);
          else
            parameterIndex = ProcessTableMappings(codeGenerator, member.SubMember, member.Field, member.MemberSource, parameterIndex, member.Selection);
        }
        else
        {
          // retrieve sub-members and process
          foreach (Member subMember in member.SubMember)
          {
            TypeDeployer deployer = TypeDeployerFactory.CreateTypeDeployer(subMember.MemberType, subMember.MemberSource, this.Form);
            parameterIndex = deployer.DeployServerSideCode(codeGenerator, formEvent, subMember, parameterIndex);
          }
        }
      }
      return parameterIndex;
    }


    /// <summary>
    /// Client-side counterpart that uses no index. In the mapped table case it passes the whole
    /// Member collection, the parameter's Name as the input name and the first member's MemberType
    /// as the data type.
    /// </summary>
    public override void DeployClientSideCode(JavaScriptCodeGenerator codeGenerator,
                                              FormAction formEvent,
                                              Parameter parameter)
    {
      ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);
      ArgumentValidator.ValidateForNotNull("formEvent", formEvent);
      ArgumentValidator.ValidateForNotNull("parameter", parameter);

      if ((parameter.Member != null) && (parameter.Member.Count > 0))
      {
        if (IsMapped(parameter.ParamSource))
        {
          // a parameter can only be mapped to one member
          if (IsMappedToDropdown(parameter.Member[0].Field))
            this.ProcessDropdownEventInputs(codeGenerator, formEvent, parameter.Member[0].SubMember);
          else
            this.GenerateMappedTableEventInputs(codeGenerator, parameter.Member, formEvent, parameter.ParamSource, parameter.Member[0].Field, parameter.Name, parameter.Member[0].Selection, parameter.Member[0].MemberType);
        }
        else
        {
          // retrieve sub-members and process            
          foreach (Member member in parameter.Member)
          {
            TypeDeployer classTypeDeployer = TypeDeployerFactory.CreateTypeDeployer(member.MemberType, member.MemberSource, this.Form);
            classTypeDeployer.DeployClientSideCode(codeGenerator, formEvent, member);
          }
        }
      }
    }

    /// <summary>
    /// Unlike the Parameter overload, the mapped table call here uses this member's own SubMember,
    /// Name, Selection and MemberType.
    /// </summary>
    public override void DeployClientSideCode(JavaScriptCodeGenerator codeGenerator, FormAction formEvent, Member member)
    {
      ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);
      ArgumentValidator.ValidateForNotNull("formEvent", formEvent);
      ArgumentValidator.ValidateForNotNull("member", member);

      if (member.SubMember != null)
      {
        if (IsMapped(member.MemberSource))
        {
          if (IsMappedToDropdown(member.Field))
            this.ProcessDropdownEventInputs(codeGenerator, formEvent, member.SubMember);
          else
            this.GenerateMappedTableEventInputs(codeGenerator, member.SubMember, formEvent, member.MemberSource, member.Field, member.Name, member.Selection, member.MemberType);
        }
        else
        {
          // retrieve sub-members and process
          foreach (Member subMember in member.SubMember)
          {
            TypeDeployer classTypeDeployer = TypeDeployerFactory.CreateTypeDeployer(subMember.MemberType, subMember.MemberSource, this.Form);
            classTypeDeployer.DeployClientSideCode(codeGenerator, formEvent, subMember);
          }
        }
      }
    }


    #endregion

    #region Class Specific Methods

    /// <summary>
    /// Emits the column list first, then the table data declaration, then two statements per
    /// member. For example, table "Orders" with member fields A and B at index 3 yields
    /// CLRCompInputs[0, 3] = "A" and [2, 3] = Orders_TableData, then the same for B at slot 4, and
    /// returns 5.
    /// </summary>
    private int ProcessTableMappings(CSharpCodeGenerator codeGenerator, MemberCollection members, string tableName, ParameterSource source, int parameterIndex, bool selectedRowsOnly)
    {
      ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);
      ArgumentValidator.ValidateForNotNull("members", members);
      ArgumentValidator.ValidateStringForNotNullOrEmpty("tableName", tableName);

      this.GenerateColumnInformation(codeGenerator, tableName);

      // determine selettion mode based on if all or selected rows are required
      string tableGetData = this.GetTableMappingSelectionModeServerSide(selectedRowsOnly, source);
      string statement = string.Format(CultureInfo.InvariantCulture, ClassArrayTypeDeployer.DeclareTableData, tableName, tableGetData);
      codeGenerator.AddCodeStatement(statement, IndentLevel.IndentFive);
      codeGenerator.AddNewLine();

      // for each column get the value
      if (members != null)
      {
        // Each member takes exactly one slot, so the returned index grows by the member count.
        foreach (Member member in members)
        {
          // add method call to initialize value
          statement = string.Format(CultureInfo.InvariantCulture, ClassArrayTypeDeployer.ColumnDeclaration, parameterIndex, member.Field);
          codeGenerator.AddCodeStatement(statement, IndentLevel.IndentFive);

          statement = string.Format(CultureInfo.InvariantCulture, ClassArrayTypeDeployer.ColumnValues, parameterIndex, tableName);
          codeGenerator.AddCodeStatement(statement, IndentLevel.IndentFive);

          parameterIndex++;
        }
      }
      return parameterIndex;
    }

    [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "Code is correct.")]
    private void GenerateColumnInformation(CSharpCodeGenerator codeGenerator, string tableName)
    {
      ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);
      ArgumentValidator.ValidateStringForNotNullOrEmpty("tableName", tableName);

      FormControl formcontrol = this.Form.GetFormControl(tableName);
      if (formcontrol != null)
      {
        codeGenerator.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, ColumnNames, tableName), IndentLevel.IndentFour);

        // These type checks are separate if statements rather than an else chain, so each matching
        // type adds its names.
        if (formcontrol is TableControl)
        {
          TableControl table = formcontrol as TableControl;
          foreach (TableControlColumn column in table.Columns)
          {
            codeGenerator.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, AddColumnName, tableName, column.Title), IndentLevel.IndentFour);
          }
        }

        if (formcontrol is TableCaptureControl)
        {
          TableCaptureControl table = formcontrol as TableCaptureControl;
          foreach (TableCaptureControlColumn column in table.Columns)
          {
            codeGenerator.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, AddColumnName, tableName, column.Title), IndentLevel.IndentFour);
          }
        }

        if (formcontrol is TouchListControl)
        {
          TouchListControl touchList = formcontrol as TouchListControl;
          foreach (StoreItem column in touchList.Store)
          {
            codeGenerator.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, AddColumnName, tableName, column.Name), IndentLevel.IndentFour);
          }
        }
      }
      else if (this.Form.FormVariables.Count > 0)
      {
        // FindFormVariable may return null, in which case nothing is emitted for this table.
        FormVariable formvariables = this.Form.FormVariables.FindFormVariable(tableName);
        if (formvariables != null)
        {
          // Converts VariableType to FormVariableType through its text, ignoring case. Text that
          // names no FormVariableType makes Enum.Parse throw ArgumentException.
          var varType = (FormVariableType)Enum.Parse(typeof(FormVariableType), formvariables.VariableType.ToString(), true);
          if (varType == FormVariableType.Table)
          {
            codeGenerator.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, ColumnNames, tableName), IndentLevel.IndentFour);
            // For a Table variable, Value holds a column count, and placeholder names run from
            // Column1 up to that count. For example, Value "3" gives Column1, Column2 and Column3,
            // and "0" leaves the list empty. A non-numeric Value makes Convert.ToInt32 throw
            // FormatException.
            for (int i = 1; i <= Convert.ToInt32(formvariables.Value, CultureInfo.InvariantCulture); i++)
            {
              codeGenerator.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, AddColumnName, tableName, "Column" + i), IndentLevel.IndentFour);
            }
          }
        }
      }
    }

    /// <summary>
    /// Emits three JavaScript statements, in this order: declare the event input with its name,
    /// table, source indicator and data type; set its selection mode for all or selected rows; and
    /// add the input to the event named by formEvent.Identity.Name.
    /// </summary>
    [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "I want it to be lower case!")]
    private void GenerateMappedTableEventInputs(JavaScriptCodeGenerator codeGenerator, MemberCollection members, FormAction formEvent, ParameterSource source, string tableName, string inputName, bool selectedItemsOnly, string dataType)
    {
      ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);
      ArgumentValidator.ValidateForNotNull("members", members);
      ArgumentValidator.ValidateForNotNull("formEvent", formEvent);
      ArgumentValidator.ValidateStringForNotNullOrEmpty("tableName", tableName);
      ArgumentValidator.ValidateStringForNotNullOrEmpty("inputName", inputName);

      string tableSource = this.GetParameterSourceIndicator(source);

      // determine selettion mode based on if all or selected rows are required
      string tableGetData = this.GetTableMappingSelectionModeClientSide(selectedItemsOnly, source);
      string statement = string.Format(CultureInfo.InvariantCulture, TypeDeployerConstants.EventInputDeclare, inputName, tableName, tableSource, dataType);
      codeGenerator.AddCodeStatement(statement, IndentLevel.IndentThree);

      statement = string.Format(CultureInfo.InvariantCulture, TypeDeployerConstants.EventInputSetSelectionMode, inputName, tableGetData);
      codeGenerator.AddCodeStatement(statement, IndentLevel.IndentThree);

      // The event name goes through GeneralConstants.ReplaceCharacters before it is placed in the
      // statement, while the input name is used as given.
      statement = string.Format(CultureInfo.InvariantCulture, TypeDeployerConstants.EventInputAdd, GeneralConstants.ReplaceCharacters(formEvent.Identity.Name), inputName);
      codeGenerator.AddCodeStatement(statement, IndentLevel.IndentThree);
    }


    /// <summary>
    /// Compares the type text the form reports for the field with the names of the two dropdown
    /// enum values, using exact, case-sensitive equality. Any other result, including a field the
    /// form does not know, sends the caller down the table path.
    /// </summary>
    private bool IsMappedToDropdown(string fieldName)
    {
      if ((this.Form.GetFieldType(fieldName) == FormControlType.DropdownControl.ToString())
        || (this.Form.GetFieldType(fieldName) == FormControlType.MobileDropdown.ToString()))
        return true;

      return false;
    }

    /// <summary>
    /// A dropdown mapping emits no table data. Each sub-member is deployed by its own type
    /// deployer, and the index is passed from one call to the next just as in the unmapped loop.
    /// </summary>
    private int ProcessDropdownMappings(CSharpCodeGenerator codeGenerator, FormAction formEvent, MemberCollection members, int parameterIndex)
    {
      ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);
      ArgumentValidator.ValidateForNotNull("members", members);

      if (members != null)
      {
        foreach (Member member in members)
        {
          TypeDeployer deployer = TypeDeployerFactory.CreateTypeDeployer(member.MemberType, member.MemberSource, this.Form);
          parameterIndex = deployer.DeployServerSideCode(codeGenerator, formEvent, member, parameterIndex);
        }
      }
      return parameterIndex;
    }


    /// <summary>
    /// Client-side counterpart of ProcessDropdownMappings: each sub-member's deployer writes its
    /// own JavaScript, and no index is involved.
    /// </summary>
    private void ProcessDropdownEventInputs(JavaScriptCodeGenerator codeGenerator, FormAction formEvent, MemberCollection members)
    {
      ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);
      ArgumentValidator.ValidateForNotNull("formEvent", formEvent);
      ArgumentValidator.ValidateForNotNull("members", members);

      if (members != null)
      {
        foreach (Member member in members)
        {
          TypeDeployer classTypeDeployer = TypeDeployerFactory.CreateTypeDeployer(member.MemberType, member.MemberSource, this.Form);
          classTypeDeployer.DeployClientSideCode(codeGenerator, formEvent, member);
        }
      }
    }


    #endregion
  }
}
