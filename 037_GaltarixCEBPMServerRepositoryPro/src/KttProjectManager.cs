/*
 * Loads a project XML document, from text or from compressed bytes, or builds a new one from an
 * embedded template, and serves as the single access point to it. The constructor parses the
 * document, wraps its project element in table, attribute and settings helpers that edit it in
 * place, and then strips validation elements. Reads convert class elements into DocumentType
 * objects, resolving each field to the class that defines it and assigning field groups. Writes
 * change the project element directly, and GetProjectXml serializes the modified document. Field
 * group guids generated during conversion are cached per instance.
 */
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using Galtarix.CEBPM.Server.Repository.ProjectManager.ProjectStructure;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;

namespace Galtarix.CEBPM.Server.Repository.ProjectManager
{
    /// <summary>
    /// Holds the parsed document for its whole lifetime, and every helper and settings object
    /// handed out is built over the same project element.
    /// </summary>
    [DebuggerDisplay("{_project}")]
    public class KttProjectManager : IProjectManager
    {
        readonly XDocument _project;
        readonly ConfigSet _configSet; 
        /// <summary>
        /// Maps a key made of class name and field group name to a generated guid, so a given group
        /// keeps one guid for as long as this instance lives, even across repeated conversions; a
        /// new instance generates new guids.
        /// </summary>
        private readonly IDictionary<string, string> _fieldGroupNameToGuidDictionary = new Dictionary<string, string>();
        readonly Tables _tables;
        readonly ProjectAttributes _projectAttributes;
        readonly ProjectSettings _projectSettings;

        /// <summary>
        /// Fields are set in order: the document comes first, since every helper after it reads the
        /// project element through GetProjectElement. Any failure, including bad XML or a root that
        /// is not a project element, is rethrown as a user exception with the input integrity error
        /// code.
        /// </summary>
        private KttProjectManager(string xml, string? configSet)
        {
            try
            {
                // An empty or null string gives a fresh project from the embedded template instead
                // of a parse.
                _project = string.IsNullOrEmpty(xml) ? CreateProjectSkeleton() : XDocument.Parse(xml);
                // An empty config set leaves _configSet null; it is only read when database
                // settings are requested.
                _configSet = string.IsNullOrEmpty(configSet) ? null: new ConfigSet(configSet);
                _tables = new Tables(GetProjectElement());
                _projectAttributes = new ProjectAttributes(GetProjectElement());
                _projectAttributes.RemoveValidationInstances();
                _projectSettings = new ProjectSettings(GetProjectElement());
                // Runs last, after the helpers have been constructed over the full element tree.
                RemoveNonBarracudaElements();
            }
            catch (Exception e)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ERROR_MESSAGING_INPUT_INTEGRITY_ISSUE, e);

            }
        }

        /// <summary>
        /// Deletes every element with these names anywhere in the document, at any depth; the
        /// removal is permanent and carries into the GetProjectXml output.
        /// </summary>
        private void RemoveNonBarracudaElements()
        {
            _project.Descendants("valform").Remove();
            _project.Descendants("FolValPanel").Remove();
            _project.Descendants("valrule").Remove();
            _project.Descendants("strmeth").Remove();
            _project.Descendants("corrset").Remove();
            _project.Descendants("strucrul").Remove();
        }

        public static IProjectManager CreateFromXml(string xml, string? configSet = null)
        {
            return new KttProjectManager(xml, configSet);
        }

        public static IProjectManager CreateFromFpr(byte[] fpr, string? configSet = null)
        {
            // A null byte array becomes an empty string, which makes the constructor build a
            // project from the template.
            return new KttProjectManager(fpr == null ? string.Empty : Converter.GetDecompressedString(fpr), configSet);
        }

        public XDocument GetProject => _project;

        /// <summary>
        /// Serialization is not read-only: it first rewrites the project hash and adds missing
        /// update timespans into the document, so each call may change it.
        /// </summary>
        public string GetProjectXml()
        {
            // always store the projectHash at retrieval time, to be used in TAF
            _projectAttributes.UpdateProjectHashValue();

            // fill with default values if some values are missing
            _projectSettings.AddAutomaticUpdateTimespanForDatabases();
            _projectSettings.AddAutomaticUpdateTimeSpanForDictionaries();

            StringBuilder sbUTF8 = new StringBuilder();
            // The declaration is written by hand and the writer's own is omitted, because a writer
            // over a StringBuilder would otherwise declare UTF-16 encoding.
            sbUTF8.Append("<?xml version=\"1.0\"?>");
            XmlWriterSettings settings = new XmlWriterSettings
            {
                OmitXmlDeclaration = true,
                Indent = false
            };
            XmlWriter writer = XmlWriter.Create(sbUTF8, settings);
            _project.WriteTo(writer);
            // Closing flushes the writer; reading the builder before this could return incomplete
            // output.
            writer.Close();
            return sbUTF8.ToString();
        }

        public string GetProjectGuid()
        {
            return _projectAttributes.ProjectGuid;
        }

        public void SetProjectGuid(string guid)
        {
            _projectAttributes.ProjectGuid = guid;
        }

        /// <summary>
        /// Raises old project versions to 10.1 before handing the project element and the shared
        /// tables helper to ProjectUpdater. For example, 9.5 and 10.0 become 10.1, while 10.2 and
        /// 11.0 are left unchanged. A missing or non-numeric version attribute makes this throw.
        /// </summary>
        public void UpdateProject(DocumentTypeCollection classes)
        {
            var projectElement = GetProjectElement();
            var version = new Version(projectElement.Attribute("version").Value);
            if (version.Major < 10 || (version.Major == 10 && version.Minor == 0))
            {
                projectElement.SetAttributeValue("version", "10.1");
            }

            var projectUpdater = new ProjectUpdater(GetProjectElement(), _tables);
            projectUpdater.UpdateProject(classes);
        }

        /// <summary>
        /// Converts every class element, the root class included, into a DocumentType.
        /// </summary>
        public DocumentTypeCollection GetClasses()
        {
            DocumentTypeCollection classes = new DocumentTypeCollection();
            classes.AddRange(ConvertAllClassesToDocumentTypes());
            return classes;
        }

        public string GetProjectDescription()
        {
            return _projectAttributes.Description;
        }

        public void SetProjectDescription(string description)
        {
            _projectAttributes.Description = description;
        }

        public bool IsFolderingEnabled()
        {
            return _projectSettings.IsFolderingEnabled();
        }

        public OnlineLearningForExtraction GetExtractionOnlineLearningSettings()
        {
            return new OnlineLearningForExtraction(GetProjectElement());
        }

        public OnlineLearningForClassification GetClassificationOnlineLearningSettings()
        {
            return new OnlineLearningForClassification(GetProjectElement());
        }

        public DatabaseSettings GetDatabaseSettings()
        {
            return new DatabaseSettings(GetProjectElement(), GetKsmsConfigSetElement());
        }

        public TrainingSetPaths GetTrainingSetPaths()
        {
            return new TrainingSetPaths(GetProjectElement());
        }

        public bool IsDocumentSeparationEnabled()
        {
            return _projectSettings.IsDocumentSeparationEnabled();
        }

        public GenerativeAIClassificationType GetGenerativeAiClassificationTypeSettings()
        {
            return _projectSettings.GetGenerativeAIClassificationTypeSettings();
        }

        /// <summary>
        /// An empty name returns the root class. Otherwise the method returns the descendant class
        /// with that name, returns null when none matches, and raises a user exception when two or
        /// more share it.
        /// </summary>
        internal XElement? GetXElementByClassName(string className)
        {
            XElement rootClassElement = GetRootClassElement();
            if (string.IsNullOrEmpty(className)) // root does not have a name
            {
                return rootClassElement;
            }
            List<XElement> classNodes = rootClassElement.Descendants("class").Where(c => c.Attribute("name").Value == className).ToList();

            if (classNodes.Count == 0)
            {
                return null; //className does not respresent an existing class
            }
            if (classNodes.Count > 1)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ERROR_MESSAGING_INPUT_INTEGRITY_ISSUE,
                    new InvalidProjectXmlException("There must not be multiple classes of the same name."));
            }
            return classNodes.ElementAt(0);
        }

        internal KttClass? GetClassByName(string className)
        {
            // The element may be null for an unknown name. In that case null is returned.
            XElement? classElement = GetXElementByClassName(className);
            return classElement == null ? null : new KttClass(classElement);
        }

        /// <summary>
        /// Unlike GetXElementByClassName, an unknown name throws here instead of returning null,
        /// and duplicate names make SingleOrDefault throw.
        /// </summary>
        internal DocumentType? GetDocumentTypeByName(string? className)
        {
            XElement rootClassElement = GetRootClassElement();
            if (string.IsNullOrEmpty(className)) // document separation or the root document has no name
            {
                return CreateDocTypeByClassNode(rootClassElement);
            }

            XElement? classToConvert = rootClassElement.Descendants("class").SingleOrDefault(c => c.Attribute("name").Value == className);

            if (classToConvert == null)
            {
                throw new InvalidProjectXmlException("Class " + className + " does not exist.");
            }
            return CreateDocTypeByClassNode(classToConvert);
        }

        internal ClassNode SearchClassNodeInProjectXml(string classGuid)
        {
            return ClassNodeSearch.Search(GetProjectElement(), classGuid);
        }

        /// <summary>
        /// The Select is lazy, so classes are converted only when the result is enumerated, here by
        /// AddRange in GetClasses.
        /// </summary>
        private IEnumerable<DocumentType> ConvertAllClassesToDocumentTypes()
        {
            var classElements = GetProjectElement().Descendants("class");
            return classElements.Select(CreateDocTypeByClassNode);
        }

        /// <summary>
        /// Builds the DocumentType in two passes. First it copies every declared field group. Then
        /// it converts each field and files it under a group named after the class that defines the
        /// field, creating that group when no copied group has the name. A NullReferenceException
        /// anywhere in the conversion is rethrown as a user exception.
        /// </summary>
        internal DocumentType CreateDocTypeByClassNode(XElement classNode)
        {
            DocumentType docType = new DocumentType();

            try
            {
                ClassNode projectManagerClass = new ClassNode(classNode); ;
                docType.Identity = new DocumentTypeIdentity
                {
                    Id = GuidFormatter.FormatGuidToKTA(projectManagerClass.Guid)
                };

                // Only a class nested directly in another class gets a parent type; the root class
                // sits under the project element and has none.
                if (null != classNode.Parent && classNode.Parent.Name == "class")
                {
                    docType.ParentDocumentType = new DocumentTypeIdentity
                    {
                        Id = ElementCorrection.GetOrCreateGuidOnXElement(classNode.Parent),
                    };
                }

                docType.Name = projectManagerClass.Name;
                docType.Description = projectManagerClass.Description;

                docType.AvailableForManualClassification = projectManagerClass.AvailableForManualClassification;
                docType.MonitorForClassificationOnlineLearning = projectManagerClass.ClsOnlineLearningMonitorClass;

                docType.FieldGroups = new FieldGroupCollection();

                var fieldExtraction = new FieldExtraction(_tables);
                var projectManagerFieldGroups = projectManagerClass.GetFieldGroups().ToList();

                foreach (var projectManagerFieldGroup in projectManagerFieldGroups)
                {
                    FieldGroup fieldGroup = projectManagerFieldGroup.ToFieldGroup();
                    docType.FieldGroups.Add(fieldGroup);
                }

                var projectManagerFields = projectManagerClass.GetFields().ToList();
                foreach (var projectManagerField in projectManagerFields)
                {
                    // Fix instable project xml during the conversion within Project Manager 
                    if (projectManagerField.IsDerived && projectManagerField.GetParentField() == null) //it happens that a derived field does not have a base object
                    {
                        // A derived field whose parent field cannot be found is converted as a
                        // non-derived one.
                        projectManagerField.IsDerived = false;
                    }
                    CaptureField captureField = fieldExtraction.GetField(projectManagerField);
                    //each field has a field Name but not a guid. It inherits the guid from the base object

                    GetDefinitionForField(captureField, classNode, out ClassNode? definitionKttClass, out ClassField definitionKttField);

                    // isolate ProjMan field group names
                    string fieldGroupName = definitionKttField.FieldGroupName;
                    // When this class declares no field groups, the definition's group name is
                    // dropped so that a default name is generated below.
                    if (projectManagerFieldGroups.Count == 0)
                    {
                        fieldGroupName = string.Empty;
                    }
                    // For example, an empty group name in a definition class named Invoice becomes
                    // Invoice_FieldGroup, and in the unnamed root class it becomes
                    // ProjectClass_FieldGroup. The guid is looked up by the definition class name,
                    // so fields inherited from the same class and group share one guid.
                    fieldGroupName = GetOrCreateFieldGroupName(definitionKttClass.Name, fieldGroupName);

                    var fieldGroupGuid = GetOrCreateFieldGroupGuid(definitionKttClass.Name, fieldGroupName);
                    captureField.FieldGroupName = fieldGroupName;
                    // Groups copied in the first pass are matched by name. A field whose group was
                    // not declared creates a new group, which takes the generated guid and the
                    // inherited flag of that first field.
                    var fieldGroup = docType.FieldGroups.FirstOrDefault(x => x.Name == fieldGroupName);

                    if (fieldGroup == null)
                    {
                        fieldGroup = TaldeRoFieldGroup.CreateNewFieldGroup();
                        fieldGroup.Name = captureField.FieldGroupName;
                        fieldGroup.Identity.Id = fieldGroupGuid;
                        fieldGroup.IsInherited = captureField.IsInherited;
                        docType.FieldGroups.Add(fieldGroup);

                    }

                    fieldGroup.Fields.Add(captureField);
                }
            }
            catch (NullReferenceException e)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ERROR_MESSAGING_INPUT_INTEGRITY_ISSUE, e);
            }
            return docType;
        }

        /// <summary>
        /// Walks up through enclosing class elements while the field with this name is marked
        /// derived, and returns the first class, and its field, where it is not derived. For a
        /// field marked derived in class C and in its parent B but not in the grandparent A, the
        /// result is A and A's field. Throws when a class on the way lacks the field, or when a
        /// derived field's class has no parent class.
        /// </summary>
        private void GetDefinitionForField(CaptureField field, XElement classNode, out ClassNode definitionKttClass, out ClassField definitionKttField)
        {
            var projectManagerClassNode = new ClassNode(classNode);
            var projectManagerField = projectManagerClassNode.GetFields().FirstOrDefault(f => f.Name == field.Name);
            if (projectManagerField == null)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ERROR_MESSAGING_INPUT_INTEGRITY_ISSUE,
                    new InvalidProjectXmlException("Could not find field " + field.Name + " in class " + projectManagerClassNode.Name));
            }

            if (projectManagerField.IsDerived)
            {
                if (classNode.Parent == null)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ERROR_MESSAGING_INPUT_INTEGRITY_ISSUE,
                        new InvalidProjectXmlException("Class " + projectManagerClassNode.Name + " does not have a parent"));
                }
                if (classNode.Parent.Name != "class")
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ERROR_MESSAGING_INPUT_INTEGRITY_ISSUE,
                        new InvalidProjectXmlException("Parent of class " + projectManagerClassNode.Name + " is not a class"));
                }
                XElement parent = classNode.Parent;
                //recursive call
                GetDefinitionForField(field, parent, out definitionKttClass, out definitionKttField);
                return;
            }
            //anchor for recursion
            definitionKttClass = projectManagerClassNode;
            definitionKttField = projectManagerField;
        }

        private string GetOrCreateFieldGroupName(string className, string fieldGroupName)
        {
            // Only an empty name is replaced; a non-empty one is returned unchanged.
            if (fieldGroupName.Length == 0)
            {
                fieldGroupName = className.Length == 0 ? "ProjectClass" : className;
                fieldGroupName += "_FieldGroup";
            }

            return fieldGroupName;
        }

        private string GetOrCreateFieldGroupGuid(string? className, string? fieldGroupName)
        {
            // A five-underscore separator joins the two parts, so the class Invoice with the group
            // Invoice_FieldGroup gives Invoice_____Invoice_FieldGroup; a null part counts as empty
            // in the concatenation.
            var key = className + "_____" + fieldGroupName;
            if (!_fieldGroupNameToGuidDictionary.ContainsKey(key))
            {
                _fieldGroupNameToGuidDictionary[key] = BinaryConverter.GenerateGuid();
            }
            return _fieldGroupNameToGuidDictionary[key];
        }

        /// <summary>
        /// Checked on every call, so a document whose root is not a project element fails at the
        /// first helper construction in the constructor.
        /// </summary>
        internal XElement GetProjectElement()
        {
            var root = _project.Root;
            if (root == null || root.Name != "project")
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ERROR_MESSAGING_INPUT_INTEGRITY_ISSUE,
                    new InvalidProjectXmlException("The root node must be the project element"));
            }
            return root;
        }

        /// <summary>
        /// Only a direct child class of the project element counts as the root class.
        /// </summary>
        internal XElement GetRootClassElement()
        {
            XElement? rootClassElement = GetProjectElement().Element("class");
            if (rootClassElement == null)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ERROR_MESSAGING_INPUT_INTEGRITY_ISSUE,
                    new InvalidProjectXmlException("The project must have a root class element"));
            }

            return rootClassElement;
        }

        internal IDictionary<string, XElement> GetKsmsConfigSetElement()
        {
            // Passes the possibly null config set through to ConfigSets.
            return ConfigSets.GetRemoteFuzzyDatabases(_configSet);
        }

        /// <summary>
        /// Reads the template from the assembly's embedded resource and gives its unnamed root
        /// class a new guid, so each new project gets its own identity.
        /// </summary>
        internal static XDocument CreateProjectSkeleton()
        {
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            using var myStream = myAssembly.GetManifestResourceStream("Galtarix.CEBPM.Server.Repository.ProjectManager.NewProject.xml");
            {
                XDocument project = XDocument.Load(myStream);
                // First throws when the template has no class with an empty name.
                project.Descendants("class").First(x => x.Attribute("name").Value == string.Empty)
                    .SetAttributeValue("guid", BinaryConverter.GenerateGuid());
                return project;
            }
        }
    }
}
