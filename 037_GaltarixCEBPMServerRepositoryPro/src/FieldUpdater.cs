/*
 * Writes a document type's field groups and fields into a class node of the project XML. Each
 * incoming capture field is merged with the old field element that the shared FieldDictionary
 * holds for the same class and field guid. Field groups from ancestor document types are inserted
 * first and marked derived, then the type's own groups follow. For fields, the parent class node's
 * fields are inserted first in the parent's order, using their merged versions. The remaining
 * merged fields are then appended in order of their old position, with new fields last. Merging
 * removes the matching dictionary entries.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

using DalsaTix.Core.Model.Capture;

using Galtarix.CEBPM.Server.Repository.ProjectManager.ProjectStructure;

namespace Galtarix.CEBPM.Server.Repository.ProjectManager
{
  internal class FieldUpdater
  {
    /// <summary>
    /// This dictionary is shared with the caller and loses entries as fields are merged, so its
    /// contents change during InsertFields.
    /// </summary>
    private readonly FieldDictionary _fieldDictionary;
    private readonly FieldMerge _fieldMerger;

    public FieldUpdater(Tables tables, FieldDictionary fieldDictionary)
    {
      _fieldDictionary = fieldDictionary;
      _fieldMerger = new FieldMerge(tables);
    }

    public void InsertFieldGroups(DocumentType currentDocType, XElement currentClassNode, DocumentTypeCollection allClasses)
    {
      // Groups go after the last existing fgroup element, or after the script element when there
      // is none.
      XElement anchorNode = GetFieldGroupInsertionPosition(currentClassNode);
      InsertFieldGroups(currentDocType, allClasses, false, ref anchorNode);
    }

    private void InsertFieldGroups(DocumentType currentDocType, DocumentTypeCollection allClassGroups, bool asInherited, ref XElement anchorNode)
    {
      // The recursion runs root first, and the anchor is passed by ref so each group lands after
      // the previous one. For a chain A→B→C, A's groups are inserted first (derived), then B's
      // (derived), then C's own groups.
      if (currentDocType.ParentDocumentType != null)
      {
        // The chain stops at the first parent id that is not in the collection.
        var parent = allClassGroups.FirstOrDefault(d => d.Identity.Id == currentDocType.ParentDocumentType.Id);
        if (parent != null)
        {
          InsertFieldGroups(parent, allClassGroups, true, ref anchorNode);
        }
      }
      // Groups flagged inherited are skipped here because they are inserted from the ancestor that
      // declares them.
      InsertFieldGroups(currentDocType.FieldGroups.Where(fg => !fg.IsInherited), asInherited, ref anchorNode);
    }

    private static void InsertFieldGroups(IEnumerable<FieldGroup> fieldGroups, bool asInherited, ref XElement anchorNode)
    {
      foreach (var fieldGroup in fieldGroups)
      {
        var classFieldGroup = new ClassFieldGroup(fieldGroup);
        var fieldGroupNode = classFieldGroup.GetElementPreparedForInsertionIntoTheProject();
        // Passing null removes the derived attribute rather than writing an empty value.
        fieldGroupNode.SetAttributeValue("derived", asInherited ? "1" : null );
        anchorNode.AddAfterSelf(fieldGroupNode);
        anchorNode = fieldGroupNode;        
      }
    }
    
    public void InsertFields(DocumentType newclass, XElement currentClassNode, XElement parentClassNode)
    {
      var mergedFields = MergeAllClassFields(newclass);

      if (parentClassNode != null)
      {
        var derivedFields = GetDerivedFields(parentClassNode);

        // The anchor is taken before anything is inserted, so derived fields follow the class's
        // existing last field, last fgroup or script.
        InsertDerivedFields(derivedFields, mergedFields,
          GetFieldInsertionPosition(currentClassNode));

        // Derived fields are dropped from the merged list so that InsertMergedFields does not add
        // them a second time.
        RemovedDerivedFieldsFromMergedFields(mergedFields, derivedFields);
      }

      // The anchor is recomputed, so the remaining fields follow the last inserted derived field.
      InsertMergedFields(GetFieldInsertionPosition(currentClassNode), mergedFields);
    }

    private List<ClassField> MergeAllClassFields(DocumentType newclass)
    {
      var classGuid = Guid.Parse(newclass.Identity.Id);
      var mergedFields = new List<ClassField>();

      foreach (var fieldGroup in newclass.FieldGroups)
      {
        // Fields are collected group by group in group order, and each one is tagged with its
        // group's name.
        mergedFields.AddRange(fieldGroup.Fields.Select(
          captureField => GetMergedField(classGuid, fieldGroup, captureField)));
      }
      return mergedFields;
    }

    private static void InsertDerivedFields(IEnumerable<XElement> derivedFields, 
      IList<ClassField> mergedFields, XElement anchorNode)
    {
      foreach (var derivedField in derivedFields)
      {
        // Each parent field must have a merged counterpart with the same name, or the project is
        // rejected.
        var mergedField = mergedFields.FirstOrDefault(
          x => x.Name == derivedField.Attribute("name").Value);

        if (mergedField == null)
        {
          throw new InvalidProjectXmlException(String.Format(CultureInfo.InvariantCulture,
            "The class must have inherited the field {0} from its parent.",
            derivedField.Attribute("name").Value));
        }

        mergedField.PrepareElementForAddingItToTheProjectXml();
        anchorNode.AddAfterSelf(mergedField.GetElement());
        // Moving the anchor forward keeps the parent's field order.
        anchorNode = mergedField.GetElement();
      }
    }

    private XElement GetFieldGroupInsertionPosition(XElement currentClassNode)
    {
      return currentClassNode.Elements("fgroup").LastOrDefault() ?? currentClassNode.Element("script");
    }

    private XElement GetFieldInsertionPosition(XElement currentClassNode)
    {
      return currentClassNode.Elements("field").LastOrDefault() ??
        currentClassNode.Elements("fgroup").LastOrDefault() ??
        currentClassNode.Element("script");
    }

    internal void InsertMergedFields(XElement anchorNode, List<ClassField> mergedFields)
    {
      if (mergedFields.Count <= 0) 
        return;
      // OrderBy is stable, so existing fields keep their old relative order and new fields
      // (position Int32.MaxValue) follow in collection order. For example, old positions 2 and 0
      // plus one new field come out as 0, 2, new.
      var orderedMergedFields = mergedFields.OrderBy(x => x.Position);
      anchorNode.AddAfterSelf(orderedMergedFields.Select(x => x.GetElementPreparedForInsertionIntoTheProject()));
    }

    private ClassField GetMergedField(Guid classGuid, FieldGroup fieldGroup, CaptureField captureField)
    {
      XElement oldField = null;
      // Int32.MaxValue sorts a field with no recorded old element after every existing one.
      int position = Int32.MaxValue;
      var captureFieldGuid = Guid.Parse(captureField.Identity.Id);
      if (_fieldDictionary.ContainsField(classGuid, captureFieldGuid))
      {
        oldField = _fieldDictionary.GetField(classGuid, captureFieldGuid);
        position = _fieldDictionary.GetFieldPosition(classGuid, captureFieldGuid);
        // Removing the entry means a later lookup of the same pair finds nothing and merges that
        // field as new.
        _fieldDictionary.RemoveField(classGuid, captureFieldGuid);
      }

      var mergedField = _fieldMerger.MergeFields(oldField == null ? null : new ClassField(oldField), captureField);
      mergedField.Position = position;
      mergedField.FieldGroupName = fieldGroup.Name;
      return mergedField;
    }

    private List<XElement> GetDerivedFields(XElement parentClassNode)
    {
      return parentClassNode.Elements("field").ToList();
    }

    private void RemovedDerivedFieldsFromMergedFields(List<ClassField> mergedFields, IEnumerable<XElement> derivedFields)
    {
      foreach (var derivedField in derivedFields)
      {
        // When no merged field has this name, Remove(null) changes nothing.
        var mergedField = mergedFields.FirstOrDefault(x => x.Name == derivedField.Attribute("name").Value);
        mergedFields.Remove(mergedField);
      }
    }
  }
}
