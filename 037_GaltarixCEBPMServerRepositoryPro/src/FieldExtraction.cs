/*
 * Converts class field definitions from project XML into capture model fields. GetField creates a
 * SimpleField or a TableField from the field type, copies the descriptive flags and resolves the
 * display name. A derived field takes its display name from the same-named field on the enclosing
 * class, walking up as far as needed. For a table field, GetTableField finds a table model by
 * guid, or else by name, from the Tables given at construction. It then builds one column per
 * model column, with names and ids from the global column manager and per-class flags from the
 * field's own column entries.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Galtarix.CEBPM.Server.Repository.ProjectManager.ProjectStructure;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;

namespace Galtarix.CEBPM.Server.Repository.ProjectManager
{
  internal class FieldExtraction
  {
    private readonly TableColumnManager _tableColumnManager;
    private readonly System.Collections.Generic.List<KttTableModel> _tableModels;


    public FieldExtraction(Tables tables)
    {
      // A null Tables leaves both table references null; they are read only when GetTableField
      // meets a table model guid or name.
      if (tables == null)
        return;

      _tableColumnManager = tables.TableColumnManager;
      _tableModels = tables.TableModels;
    }

    public static bool ElementIsDerived(XElement node)
    {
      // Only the exact text "1" marks a node as derived; a missing attribute or any other value
      // means not derived.
      var att = node.Attribute("derived");
      if (att != null && att.Value == "1")
        return true;

      return false;
    }

    public CaptureField GetField(ClassField classField)
    {
      CaptureField field = CreateFieldByType(classField);
      field.Identity.Id = GuidFormatter.FormatGuidToKTA(classField.Guid);
      field.Name = classField.Name;
      field.FieldGroupName = classField.FieldGroupName;
      field.Description = classField.Description;
      field.IsInherited = classField.IsDerived;
      field.MonitorForAutomaticOnlineLearning = classField.MonitorForAutomaticOnlineLearning;
      // The display name is read from the XML element rather than from ClassField, so inheritance
      // can be resolved by walking parent nodes.
      field.DisplayName = GetFieldDisplayName(classField.GetElement());
      field.IsOverridden = classField.IsOverridden;
      field.AlwaysValid = classField.AlwaysValid;
      field.RequireManualFieldConfirmation = classField.ManualConfirmationRequired;

      // CreateFieldByType returned a TableField for table types, so the cast succeeds and the
      // returned field carries the filled column collection.
      if (field.FieldType == CaptureFieldType.Table)
      {
        field = GetTableField(field as TableField, classField.GetElement());
      }

      return field;
    }

    private string GetFieldDisplayName(XElement fieldNode)
    {
      if (!ElementIsDerived(fieldNode))
        return GetFieldDisplayNameAttributeValueWithFallback(fieldNode);

      // A derived field's display name comes from the same-named field under the grandparent,
      // which is the class enclosing this field's class. The recursion repeats until it reaches a
      // non-derived field. For example, if "Total" is derived in C, C is nested in B, and "Total"
      // is also derived in B, the name comes from A.
      var parentNode = fieldNode.Parent;
      if (parentNode == null)
        throw new InvalidProjectXmlException("Each field (in this case " + fieldNode.Attribute("name").Value + ") must have a class node as its parent.");
      var superParent = parentNode.Parent;
      if (superParent == null)
        throw new InvalidProjectXmlException("Each field which is derived (" + fieldNode.Attribute("name").Value + " here) has to have a parent class.");
      // The match is by name attribute, not by guid, and the first match wins.
      var parentField = superParent.Elements("field").FirstOrDefault(x => x.Attribute("name").Value == fieldNode.Attribute("name").Value);
      if (parentField == null)
        throw new InvalidProjectXmlException("Each field which is derived (" + fieldNode.Attribute("name").Value + " here) has to have a parent class.");

      return GetFieldDisplayName(parentField);
    }

    private string GetFieldDisplayNameAttributeValueWithFallback(XElement fieldNode)
    {
      // Without a dname attribute the field's name attribute serves as its display name.
      var dnameAttrib = fieldNode.Attribute("dname");
      if (dnameAttrib == null)
        return fieldNode.Attribute("name").Value;
      return dnameAttrib.Value;
    }

    public TableField GetTableField(TableField tableField, XElement fieldNode)
    {
      if (tableField == null)
      {
        throw ExceptionHandler.CreateUserException(ErrorCode.CONTENT_9019_INVALID_FIELD_OBJECT,null);

      }
      tableField.FieldColumns = new CaptureFieldCollection();
      var classesField = new ClassField(fieldNode);

      KttTableModel tableModelDefinition;
      var tableModelGuid = classesField.TableModelGuid;
      // The model is sought by guid first and then by name. If neither finds a model, the table
      // field is returned with an empty column collection.
      if (string.IsNullOrEmpty(tableModelGuid) || (tableModelDefinition = _tableModels.FirstOrDefault(n => n.Guid == tableModelGuid)) == null)
      {
        var tableModelName = classesField.TableModelName;
        if (string.IsNullOrEmpty(tableModelName) || (tableModelDefinition = _tableModels.FirstOrDefault(n => n.Name == tableModelName)) == null)
        {
          return tableField;
        }
      }

      foreach (var column in tableModelDefinition.Columns)
      {
        // Columns keep the table model's order; each one takes its name, display name and id from
        // the global column definition.
        var globalColumnDefinition = _tableColumnManager.GetGlobalColumn(column.GlobalColumnId);
        // The class field's own column entry is matched by name to the global column. When there
        // is none, AlwaysValid and manual confirmation both default to false.
        var fieldTableModelColumn = classesField.TableFieldColumns.FirstOrDefault(t => t.Name.Equals(globalColumnDefinition.Name));

        var col = new SimpleField()
        {
          Identity = { Id = globalColumnDefinition.Guid.ToString("N").ToUpper(CultureInfo.InvariantCulture) },
          DefaultValue = column.DefaultValue,
          Name = globalColumnDefinition.Name,
          DisplayName = globalColumnDefinition.DisplayName,
          IsInherited = classesField.IsDerived,
          AlwaysValid = fieldTableModelColumn != null ? fieldTableModelColumn.AlwaysValid : false,
          IsPredefinedColumn = globalColumnDefinition.IsPredefinedColumn,
          RequireManualFieldConfirmation = fieldTableModelColumn != null && fieldTableModelColumn.ManualConfirmationRequired
        };

        tableField.FieldColumns.Add(col);
      }

      return tableField;
    }

    private CaptureField CreateFieldByType(ClassField field)
    {
      // Only the simple-field and table types are supported; any other type falls through to the
      // exception.
      switch (field.Type)
      {
        case KttFieldType.FieldTypeSimpleField:
          {
            return new SimpleField();
          }
        case KttFieldType.FieldTypeTable:
          {
            return new TableField();
          }
      }

      throw new InvalidProjectXmlException(String.Format("The project has a field of an unsupported type: {0}", field.Type));
    }
  }
}
