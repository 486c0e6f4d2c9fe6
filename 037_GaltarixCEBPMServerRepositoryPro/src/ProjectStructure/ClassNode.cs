using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Utilities;

namespace Galtarix.CEBPM.Server.Repository.ProjectManager.ProjectStructure
{
   /// <summary>
   ///    Represents a class in a validation/table definition project.
   /// </summary>
   /// <remarks>
   ///    Since it wraps an Xml element this means that only changes in the Xml element
   ///    can be seen from here. So this class will always relieable reflect the current
   ///    state of the project while it might also contain changes made earlier on this
   ///    object that are not yet saved and are therefore not persisted into the real
   ///    KTT-project.
   /// </remarks>
   internal class ClassNode
   {
      // The Xml node that represents the class.
      private readonly XElement _classElement;

      /// <summary>
      ///    Initializes a new instance of the <see cref="ClassNode" /> class.
      /// </summary>
      /// <param name="classElement">
      ///    The Xml node that represents this class.
      /// </param>
      public ClassNode(XElement classElement)
      {
         // The name is compared with the namespace-free name "class", so an element with the right
         // local name in any XML namespace is rejected as well.
         if (classElement == null || classElement.Name != "class")
            throw new InvalidProjectXmlException("A ClassNode instance can only be created from a XElement of type class.");

         _classElement = classElement;
      }

      // Defaults are taken from the random project saved in Transformation Designer.
      private ClassNode(string name, Guid guid, int classId)
      {         
         // The element is created detached and becomes part of a project only once a caller adds
         // it somewhere.
         _classElement = new XElement("class");
         Name = name;
         Guid = guid;
         ClassId = classId.ToString();
         // These three are written as empty strings because their private getters read the
         // attribute's Value without a null check.
         FieldUsedAsGroupValue = string.Empty;
         ExternalName = string.Empty;
         DefaultTrainingFolder = string.Empty;
         // The __cls child must exist before ClsOnlineLearningMonitorClass can be set, since its
         // setter writes into this element without creating it.
         var sclass = new XElement("__cls", new XAttribute("DefView", string.Empty), new XAttribute("UseLayout", "1"), new XAttribute("UseContent", "1"));
         _classElement.Add(sclass);
         _classElement.Add(new XElement("script"));
      }

      public String Name
      {
         // A missing name attribute throws a NullReferenceException, unlike Description, which
         // reads a missing attribute as an empty string.
         get { return _classElement.Attribute("name").Value; }
         set { _classElement.SetAttributeValue("name", value); }
      }
      public String Description
      {
         get
         {
            var descAttribute = _classElement.Attribute("desc");
            if (descAttribute != null)
               return descAttribute.Value;

            return string.Empty;
         }
         set
         {
            _classElement.SetAttributeValue("desc", value);
         }
      }

      public Guid Guid
      {
         get
         {
            var guidAttribute = _classElement.Attribute("guid");
            // A missing or unparsable guid attribute is reported as invalid project XML rather
            // than returned as Guid.Empty.
            if (guidAttribute == null ||
                !Guid.TryParse(guidAttribute.Value, out var result))
               throw new InvalidProjectXmlException("The guid attribute of the class field " + Name + " is invalid.");
            return result;
         }
         set { _classElement.SetAttributeValue("guid", GuidFormatter.FormatGuidToKTA(value)); }
      }

      public string ClassId
      {
         get { return _classElement.Attribute("id").Value; }
         set { _classElement.SetAttributeValue("id", value); }
      }

      /// <summary>
      /// ClassId throws when the id attribute is absent, so check this first.
      /// </summary>
      public bool HasClassId => _classElement.Attribute("id") != null;

      private string FieldUsedAsGroupValue
      {
         get { return _classElement.Attribute("gvFld").Value; }
         set { _classElement.SetAttributeValue("gvFld", value); }
      }

      private string ExternalName
      {
         get { return _classElement.Attribute("extname").Value; }
         set { _classElement.SetAttributeValue("extname", value); }
      }

      private string DefaultTrainingFolder
      {
         get { return _classElement.Attribute("DefFld").Value; }
         set { _classElement.SetAttributeValue("DefFld", value); }
      }

      public bool AvailableForManualClassification
      {
         get
         {
            var attribute = _classElement.Attribute("ShInVal");
            // A missing ShInVal attribute means available; any value other than "1" means not
            // available.
            return attribute == null || attribute.Value.Equals("1");
         }
         set { _classElement.SetAttributeValue("ShInVal", value ? "1" : "0"); }
      }

      public bool ClsOnlineLearningMonitorClass
      {
         get
         {
            // Reads false when either the __cls element or its MonitorForClsOl attribute is
            // missing.
            var clsElement = _classElement.Element("__cls");
            if (clsElement == null)
               return false;

            var attribute = clsElement.Attribute("MonitorForClsOl");
            return attribute != null && attribute.Value.Equals("1");
         }

         set { _classElement.Element("__cls").SetAttributeValue("MonitorForClsOl", value ? "1" : "0"); }
      }


      // -- Class generation --

      /// <summary>
      ///    Creates a new class node.
      /// </summary>
      /// <param name="name">Name of the new class.</param>
      /// <param name="guid">The GUID of the class.</param>
      /// <param name="classId">The class identifier.</param>
      /// <returns>The newly created <see cref="ClassNode" />.</returns>
      public static ClassNode Create(string name, Guid guid, int classId)
      {
         return new ClassNode(name, guid, classId);
      }

      public void InsertField(ClassField field, string predecessorFieldName)
      {
         // The predecessor is matched by name ignoring case, and the first match wins; every field
         // element needs a name attribute for this lookup.
         var predecessorField =
            _classElement.Elements("field")
               .FirstOrDefault(x => String.Equals(x.Attribute("name").Value, predecessorFieldName, StringComparison.OrdinalIgnoreCase));

         // Add it after the predecessor. If the predecessor doesn't exist we
         // simply add it to the end of the class.
         if (predecessorField != null)
            predecessorField.AddAfterSelf(field.GetElement());
         else
            AddFieldAtEnd(field);
      }

      public void AddFieldAtEnd(ClassField field)
      {
         _classElement.Add(field.GetElement());
      }

      public ClassField GetField(string fieldId)
      {
         return new ClassField(_classElement.Elements("field").FirstOrDefault(x => x.Attribute("guid").Value.CompareGuids(fieldId)));
      }

      public void AddClass(ClassNode childClass)
      {
         // If the element already has a parent, LINQ to XML adds a copy, so later edits through
         // childClass would not reach this class.
         _classElement.Add(childClass.GetElement());
      }

      public XElement GetElement()
      {
         return _classElement;
      }

      /// <summary>
      ///    Method follows clsProject.removeall (vb6) / method removecls (.net)
      /// </summary>
      public void RemoveSubClasses()
      {
         // Only direct child classes are removed; deeper classes go with them as part of their
         // subtrees.
         _classElement.Elements("class").Remove();
      }

      /// <summary>
      ///    Method follows clsProject.clearfields (vb6) / method clearfields (.net)
      /// </summary>
      public void RemoveFields()
      {
         _classElement.Elements("field").Remove();
      }

      /// <summary>
      ///    Method follows clsProject.removeallfieldgroups (vb6) / method clearfieldgroups (.net)
      /// </summary>
      public void RemoveFieldGroups()
      {
         _classElement.Elements("fgroup").Remove();
      }

      /// <summary>
      ///    Gets class field groups
      /// </summary>
      /// <returns>Groups of fields in context of class</returns>
      public IEnumerable<ClassFieldGroup> GetFieldGroups()
      {
         foreach (var fieldGroup in _classElement.Elements("fgroup"))
         {
            yield return new ClassFieldGroup(fieldGroup);
         }
      }

      /// <summary>
      ///    Gets class fields
      /// </summary>
      /// <returns>Fields in context of class</returns>
      public IEnumerable<ClassField> GetFields()
      {
         // Lazily yields direct child fields only, so fields of nested classes are not returned.
         foreach (var field in _classElement.Elements("field"))
         {
            yield return new ClassField(field);
         }
      }
   }
}
