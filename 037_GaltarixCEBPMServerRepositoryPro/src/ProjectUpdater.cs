/*
 * Rebuilds a project's class hierarchy, fields and fuzzy database columns from a collection of
 * document types. UpdateProject must run its steps in order. Existing class nodes are indexed by
 * GUID and the field dictionary is built before the class tree is cleared, so updated classes can
 * reuse their old nodes and ids. The root class is then updated in place, and subclasses are added
 * depth-first under their parents, each getting fields, field groups and locators. Last, fuzzy
 * database field attributes become dbColumns, and table columns and models are inserted again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Capture;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;
using Galtarix.CEBPM.Server.Repository.ProjectManager.ProjectStructure;

namespace Galtarix.CEBPM.Server.Repository.ProjectManager
{
	internal class ProjectUpdater
	{
		readonly XElement _projectElement;
		/// <summary>
		/// Class nodes waiting to be reused; entries are removed as they are taken, so each old
		/// node is reused at most once.
		/// </summary>
		private Dictionary<System.Guid, ClassNode> _dictionaryOfAllClasses;
		FieldDictionary _fieldDictionary;

		readonly Tables _tables;

		private static readonly Logger Log = Logger.GetTransConfLogger();

		public ProjectUpdater(XElement projectElement, Tables tables)
		{
			_projectElement = projectElement;
			_dictionaryOfAllClasses = new Dictionary<System.Guid, ClassNode>();
			_tables = tables;
		}

		public void UpdateProject(DocumentTypeCollection classes)
		{
			BuildClassRelatedDictionaries();

			ClearClassStructure();

			_tables.RemoveColumnsFromXml();
			_tables.DeleteExistingTableModels();

			// The root document type is the one with no parent; First throws
			// InvalidOperationException if there is none.
			var root = classes.First(dt => dt.ParentDocumentType == null);

			UpdateProjectClass(root, classes);
			UpdateAllSubClasses(root, classes);

			var databases = _projectElement.Descendants("dtbase");

			var goodDatabases = GetFuzzyDatabases(databases);

			UpdateFuzzyDatabaseFields(goodDatabases);

			_tables.InsertColumnsToXml();
			_tables.InsertTableModels();
		}

		internal static IEnumerable<XElement> GetFuzzyDatabases(IEnumerable<XElement> databaseNodes)
		{
			foreach (var db in databaseNodes)
			{
				var dbTypeAttribute = db.Attribute("dbtyp");

				if (dbTypeAttribute == null)
				{
					yield return db;
					continue;
				}

				var dbTypeValue = dbTypeAttribute.Value;

				// Databases with no dbtyp attribute, or with the value "0" or "2", are kept; any
				// other value is skipped.
				if (dbTypeValue == "0" || dbTypeValue == "2")
				{
					yield return db;
					continue;
				}
			}
		}

		internal static void UpdateFuzzyDatabaseFields(IEnumerable<XElement> databases)
		{
			foreach (var xmlDb in databases)
			{
				// Converted databases no longer have an fcount attribute and are skipped, so a
				// second run leaves them unchanged.
				if (xmlDb.Attribute("fcount") == null)
				{
					continue;
				}

				var db = new FuzzyDatabase(xmlDb);

				// The fields are read from the attributes before those attributes are removed
				// below, so the new columns keep their names and their hidden and filterable
				// flags.
				var dbFields = db.DatabaseFields;

				// For a database with three fields, this removes field0 to field2 and any of
				// ftype0 to ftype2, so the attribute-per-field form is replaced entirely by the
				// dbColumns list.
				for (var i = 0; i < dbFields.Count; i++)
				{
					var fieldKey = String.Format("{0}{1}", "field", i);
					var fieldTypeKey = String.Format("{0}{1}", "ftype", i);

					xmlDb.Attribute(fieldKey).Remove();
					if (xmlDb.Attribute(fieldTypeKey) != null)
					{
						xmlDb.Attribute(fieldTypeKey).Remove();
					}
				}

				if (xmlDb.Attribute("fcount") != null)
				{
					xmlDb.Attribute("fcount").Remove();
				}

				var dbColumnsNode = new XElement("dbColumns");

				xmlDb.Add(dbColumnsNode);

				foreach (var field in dbFields)
				{
					var dbColumn = new XElement("dbColumn");

					if(field.Hidden)
					{
						dbColumn.Add(new XAttribute("type", "2"));
					}
					dbColumn.Add(new XAttribute("isFilterable", field.IsFilterable ? "1" : "0"));
					dbColumn.Value = field.Name;

					dbColumnsNode.Add(dbColumn);
				}
			}
		}

		private void UpdateProjectClass(DocumentType typeRoot, DocumentTypeCollection allClasses)
		{
			try
			{
				// A NullReferenceException raised while reading or formatting the root type's id
				// is turned into a user error with SERV_CONFIG_CODE12.
				this.GetRootClassElement().SetAttributeValue("guid", GuidFormatter.FormatGuidToKTA(typeRoot.Identity.Id));
			}
			catch (NullReferenceException ex)
			{
				throw ExceptionHandler.CreateUserException(ErrorCode.SERV_CONFIG_CODE12, ex);
			}

			var currentClassNode = this.GetRootClassElement();

			this.UpdateFields(typeRoot, currentClassNode, null, allClasses);
			UpdateLocators(currentClassNode);
        }

		private static void UpdateLocators(XElement currentClassNode)
		{
			var locatorUpdater = new LocatorUpdater(currentClassNode);
			locatorUpdater.Update();
		}

		private void UpdateFields(DocumentType newclass, XElement currentClassNode, XElement parentClassNode, DocumentTypeCollection allClasses)
		{
			// A new FieldUpdater is made for each class, but all of them share the tables and the
			// field dictionary built before clearing; field groups are inserted before fields.
			var fieldUpdater = new FieldUpdater(_tables, _fieldDictionary);

			fieldUpdater.InsertFieldGroups(newclass, currentClassNode, allClasses);
			fieldUpdater.InsertFields(newclass, currentClassNode, parentClassNode);
		}

		private void UpdateAllSubClasses(DocumentType parentDocumentType, DocumentTypeCollection allClasses)
		{
			var parentDocTypeIdentity= parentDocumentType.Identity;

			//if the children were not ordered with Ordinal string compare, we would get different classIDs on various cultures,
			//eg. given two classes, called 'Foo' and 'foo': culture insensitive compare would say Foo is the child node of the root,
			//and foo would be child of Foo, not of the root. This way, we are always consistent.
			foreach (var dt in allClasses.Where(d => d.ParentDocumentType != null && d.ParentDocumentType.Id == parentDocTypeIdentity.Id)
				.OrderBy(d => d.Name, StringComparer.Ordinal))
			{
				AddOrUpdateClass(dt, parentDocumentType.Identity.Id, allClasses);
				// Each child is added to the XML before the recursion, so ClassNodeSearch can find
				// it when its own children are added beneath it.
				UpdateAllSubClasses(dt, allClasses);
			}
		}

		private void AddOrUpdateClass(DocumentType newclass, string parentClassGuid, DocumentTypeCollection allClasses)
		{
            // Search throws InvalidProjectXmlException when no class carries the parent GUID.
            var parentClassNode = ClassNodeSearch.Search(_projectElement, parentClassGuid);

			if (parentClassNode == null)
			{
				Log.LogError("The parent class with ID {0} must exist in the project xml.", parentClassGuid);
				throw ExceptionHandler.CreateUserException(ErrorCode.SERV_CONFIG_CODE12, null);
			}

			ClassNode classnode = this.GetUpdatedClassNode(newclass);

			parentClassNode.AddClass(classnode);

			this.UpdateFields(newclass, classnode.GetElement(), parentClassNode.GetElement(), allClasses);
			UpdateLocators(classnode.GetElement());
		}

		private void ClearClassStructure()
		{
            // The root class element stays, with its attributes; only its nested classes and its
            // direct fields and field groups are removed.
            this.GetRootClassElement().Descendants("class").Remove();
            this.GetRootClassElement().Elements("field").Remove();
            this.GetRootClassElement().Elements("fgroup").Remove();
		}

		internal ClassNode GetUpdatedClassNode(DocumentType newclass)
		{
			Guid classGuid;

			if (!Guid.TryParse(newclass.Identity.Id, out classGuid))
			{
				throw new InvalidProjectXmlException("The document type '" + newclass.Identity.Id + "' does not have a valid guid.");
			}

			// An existing node is reused by GUID so its class id survives the rebuild; only a
			// class not seen before gets a fresh id.
			var classNode = TakeClassNodeFromDictionary(classGuid)
				?? ClassNode.Create(newclass.Name, classGuid, GetNextClassId());

			classNode.Name = newclass.Name;
			classNode.Description = newclass.Description;
			classNode.AvailableForManualClassification = newclass.AvailableForManualClassification;
			classNode.ClsOnlineLearningMonitorClass = newclass.MonitorForClassificationOnlineLearning;

			// Fields and field groups are cleared because UpdateFields inserts them again from the
			// document type.
			classNode.RemoveFieldGroups();
			classNode.RemoveFields();

			return classNode;
		}

		private XElement GetRootClassElement()
		{
			var rootClassElement = this._projectElement.Element("class");

			if (rootClassElement == null)
			{
				throw ExceptionHandler.CreateUserException(ErrorCode.SERV_CONFIG_CODE12, new InvalidProjectXmlException("The project must have a root class element"));
			}

			return rootClassElement;
		}

		private ClassNode TakeClassNodeFromDictionary(Guid classGuid)
		{
			if(!this._dictionaryOfAllClasses.ContainsKey(classGuid))
			{
				return null;
			}

			var classNode = this._dictionaryOfAllClasses[classGuid];

			this._dictionaryOfAllClasses.Remove(classGuid);

			return classNode;
		}

		private int GetNextClassId()
		{
			var classesIdsInProject = new HashSet<int>();

			foreach (var classNode in _projectElement.Descendants("class"))
			{
				var classIdAttribute = classNode.Attribute("id");

				// A class with no id attribute counts as using id 0.
				classesIdsInProject.Add(classIdAttribute == null ? 0 : Convert.ToInt32(classIdAttribute.Value));
			}

			foreach (var classNode in this._dictionaryOfAllClasses)
			{
				// Ids of classes not yet reused are also reserved. The nested ones were removed
				// from the tree by ClearClassStructure but may still be added back later.
				classesIdsInProject.Add(classNode.Value.HasClassId ? Convert.ToInt32(classNode.Value.ClassId) : 0);
			}

			// Returns the smallest unused non-negative id; with ids {0, 1, 3} in use it returns 2.
			int id = 0;
			while (true)
			{
				if (classesIdsInProject.Contains(id))
				{
					id++;
				}
				else
				{
					return id;
				}
			}
		}

		private void BuildClassRelatedDictionaries()
		{
			this._dictionaryOfAllClasses = new Dictionary<System.Guid, ClassNode>();
			foreach (var classNode in _projectElement.Descendants("class"))
			{
				Guid classGuid;

				if (!Guid.TryParse(classNode.Attribute("guid").Value, out classGuid))
				{
					throw new InvalidProjectXmlException("BuildClassRelatedDictionaries: The project class node with name '" + classNode.Attribute("name").Value + "' does not have a valid guid ('"+classNode.Attribute("guid").Value+"').");
				}

				// Two classes with the same GUID make Add throw ArgumentException.
				this._dictionaryOfAllClasses.Add(classGuid, new ClassNode(classNode));
			}

			this._fieldDictionary = new FieldDictionary(_projectElement);
		}
	}
}
