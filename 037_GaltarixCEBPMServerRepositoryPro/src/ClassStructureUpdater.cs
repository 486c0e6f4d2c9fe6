/*
 * Rebuilds the class tree of a KTT project XML so it matches a collection of document types,
 * reusing each existing class element that has a matching GUID and creating the rest.
 * UpdateClasses first wraps every existing class element in a GUID-keyed dictionary and builds the
 * field dictionary, then strips the tree below the root class and clears the table columns and
 * models. It then writes the root type and walks the subclasses depth first, attaching each one to
 * its parent. Reused classes keep their XML element, while new ones get an id from
 * ProjectSettings. Tables is cleared before the walk and refilled after it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Capture;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;
using Galtarix.CEBPM.Server.Repository.ProjectManager.ProjectStructure;

namespace Galtarix.CEBPM.Server.Repository.ProjectManager
{
    /// <summary>
    /// Update the whole class structure in a KTT project xml with given class type collection
    /// </summary>
    internal class ClassStructureUpdater
    {
        private static readonly Logger Log = Logger.GetAssemblyLogger<ClassStructureUpdater>();

        private readonly XElement _projectElement;
        private readonly Tables _tables;

        /// <summary>
        /// Maps each class GUID to a wrapper around its XML element from before the clear; entries
        /// are removed as they are reused.
        /// </summary>
        private Dictionary<Guid, ClassNode> _dictionaryOfAllClasses;
        private FieldDictionary _fieldDictionary;

        /// <summary>
        /// The constructor. Build also classes dictionary to make the processing quicker.
        /// </summary>
        public ClassStructureUpdater(XElement projectElement, Tables tables)
        {
            _projectElement = projectElement;
            _dictionaryOfAllClasses = new Dictionary<Guid, ClassNode>();
            _tables = tables;
        }

        /// <summary>
        /// Update the whole structure in the KTT project xml
        /// </summary>
        public void UpdateClasses(DocumentTypeCollection classes)
        {
            // This must run before ClearClassStructure: afterwards Descendants("class") would find
            // nothing, and the removed elements live on only through this dictionary.
            BuildClassRelatedDictionaries();

            ClearClassStructure();

            _tables.RemoveColumnsFromXml();
            _tables.DeleteExistingTableModels();

            // First throws if no type has a null parent; if several do, only the first becomes the
            // project class and the others are never visited.
            var projectClass = classes.First(dt => dt.ParentDocumentType == null);

            UpdateProjectClass(projectClass);
            UpdateAllSubClasses(projectClass, classes);

            _tables.InsertColumnsToXml();
            _tables.InsertTableModels();
        }


        #region Process Root Class


        private void UpdateProjectClass(DocumentType typeRoot)
        {
            // A NullReferenceException here, for example from a root type with a null Identity, is
            // rethrown as a GeneralError user exception.
            try
            {
                GetRootClassElement().SetAttributeValue("guid", GuidFormatter.FormatGuidToKTA(typeRoot.Identity.Id));
            }
            catch (NullReferenceException ex)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.GeneralError, ex);
            }

            // The root class element is looked up again, so it is the same element whose guid was
            // just set.
            var rootClassElement = GetRootClassElement();

            UpdateFields(typeRoot, rootClassElement, null);
            UpdateLocators(rootClassElement);
        }

        private static void UpdateLocators(XElement currentClassNode)
        {
            var locatorUpdater = new LocatorUpdater(currentClassNode);
            locatorUpdater.Update();
        }

        private void UpdateFields(DocumentType newclass, XElement currentClassNode, XElement parentClassNode)
        {
            var updater = new FieldUpdater(_tables, _fieldDictionary);
            updater.InsertFields(newclass, currentClassNode, parentClassNode);
        }

        #endregion


        #region Process (Sub)Classes

        /// <summary>
        /// Update all subclasses recursively
        /// </summary>
        private void UpdateAllSubClasses(DocumentType parentDocumentType, DocumentTypeCollection allClasses)
        {
            // The walk is depth first and pre-order, so a parent is in the XML before any child
            // searches for it. Types whose parent chain does not reach the root are never added.
            var parentDocTypeIdentity = parentDocumentType.Identity;
            var subClassesForParentId =
                allClasses.Where(d => d.ParentDocumentType != null
                                      && d.ParentDocumentType.Id == parentDocTypeIdentity.Id);

            // Siblings are ordered by ordinal name comparison, so "Invoice" comes before "invoice"
            // and "Zeta" before "alpha", giving a stable order that ignores culture.
            foreach (var newclass in subClassesForParentId.OrderBy(d => d.Name, StringComparer.Ordinal))
            {
                AddOrUpdateClass(newclass, parentDocumentType.Identity.Id);
                UpdateAllSubClasses(newclass, allClasses);
            }
        }

        /// <summary>
        /// Add or update new class (to XML): class name/guid, fields and locators.
        /// </summary>
        private void AddOrUpdateClass(DocumentType newclass, string parentClassGuid)
        {
            // The parent is found in the live XML by its GUID string; it is either the root class
            // or a class added earlier in this walk.
            var parentClassNode = ClassNodeSearch.Search(_projectElement, parentClassGuid);
            if (parentClassNode == null)
            {
                Log.LogError("The parent class with ID {0} must exist in the project xml.", parentClassGuid);
                throw ExceptionHandler.CreateUserException(ErrorCode.GeneralError, null);
            }
            
            // Reuses the old element when the GUID matches, so attributes not set here survive the
            // rebuild.
            ClassNode updatedClass = GetUpdatedClassNode(newclass);

            parentClassNode.AddClass(updatedClass);

            UpdateFields(newclass, updatedClass.GetElement(), parentClassNode.GetElement());
            UpdateLocators(updatedClass.GetElement());
        }

        #endregion


        #region Some methods to clear or insert or take

        /// <summary>
        /// Remove all classes, fields and locators.
        /// </summary>
        internal void ClearClassStructure()
        {
            // Descendants removes every nested class along with its fields and locators. The root
            // element itself stays, so only its direct field children need a separate removal.
            var classNodes = GetRootClassElement().Descendants("class");
            classNodes.Remove();

            var fieldNodes = GetRootClassElement().Elements("field");
            fieldNodes.Remove();
        }

        /// <summary>
        /// Returns class with updated attributes from document type.
        /// </summary>
        /// <param name="newclass"></param>
        /// <returns></returns>
        internal ClassNode GetUpdatedClassNode(DocumentType newclass)
        {
            Guid classGuid;
            // A non-GUID identity stops the update with InvalidProjectXmlException before any node
            // is created or taken.
            if (!Guid.TryParse(newclass.Identity.Id, out classGuid))
            {
                throw new InvalidProjectXmlException(string.Format("The document type '{0}' does not have a valid guid.", newclass.Identity.Id));
            }

            // Because taking removes the entry, a GUID that appears twice in the collection gets
            // its old node only the first time; the second occurrence gets a new node and id.
            ClassNode updatedClassNode = TakeClassNodeFromDictionary(classGuid);
            if (updatedClassNode == null)
            {
                updatedClassNode = ClassNode.Create(newclass.Name, classGuid, GetNextId());
            }

            updatedClassNode.Name = newclass.Name;
            updatedClassNode.Description = newclass.Description;
            updatedClassNode.AvailableForManualClassification = newclass.AvailableForManualClassification;

            // Old fields are dropped here so that FieldUpdater inserts the complete field set
            // afresh.
            updatedClassNode.RemoveFields();

            return updatedClassNode;
        }

        private XElement GetRootClassElement()
        {
            XElement classElement = _projectElement.Element("class");
            if (classElement == null)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.GeneralError, 
                    new InvalidProjectXmlException(string.Format("The project must have a root {0} element", "class")));
            }

            return classElement;
        }

        /// <summary>
        /// Get class with given GUID from the dictionary and remove it from the dictionary.
        /// </summary>
        /// <param name="classGuid">Guid of the searched class</param>
        /// <returns>Class node or null if not exists</returns>
        private ClassNode TakeClassNodeFromDictionary(Guid classGuid)
        {
            if (!_dictionaryOfAllClasses.ContainsKey(classGuid))
            {
                return null;
            }
            
            var classNode = _dictionaryOfAllClasses[classGuid];
            _dictionaryOfAllClasses.Remove(classGuid);

            return classNode;
        }

        /// <summary>
        /// Returns next available id for the new class node.
        /// </summary>
        private int GetNextId()
        {
            // Each call raises MaximumClassId by one and returns the raised value, for example 41
            // becomes 42 and 42 is used for the new node.
            var projectSettings = new ProjectSettings(_projectElement);
            projectSettings.MaximumClassId += 1;
            return projectSettings.MaximumClassId;
        }


        /// <summary>
        /// Build dictionary from xml. The dictionary contains key class GUID and value class node.
        /// </summary>
        private void BuildClassRelatedDictionaries()
        {
            _dictionaryOfAllClasses = new Dictionary<Guid, ClassNode>();

            // The root class is included as well. A missing or malformed guid attribute on any
            // class aborts the whole update.
            IEnumerable<XElement> allClassElements = _projectElement.Descendants("class");
            foreach (XElement element in allClassElements)
            {
                Guid classGuid;
                // Note that we need to add the class to the dictionary even if properties like "name" is missing.
                if (!Guid.TryParse((string)element.Attribute("guid"), out classGuid))
                {
                    throw new InvalidProjectXmlException(
                        string.Format("BuildClassRelatedDictionaries: The project class node with name '{0}' does not have a valid guid ('{1}').",
                         (string)element.Attribute("name"),
                         (string)element.Attribute("guid")));
                }

                // Dictionary.Add throws ArgumentException if two class elements share a GUID.
                _dictionaryOfAllClasses.Add(classGuid, new ClassNode(element)); // Just wrap the xml element
            }

            _fieldDictionary = new FieldDictionary(_projectElement);
        }

        #endregion
    }
}
