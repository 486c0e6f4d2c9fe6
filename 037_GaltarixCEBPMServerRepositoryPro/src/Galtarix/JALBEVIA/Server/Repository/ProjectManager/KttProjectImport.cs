/*
 * Loads a project definition XML, either as text or as bytes decompressed by Converter, answers
 * queries on it, and rewrites it into an imported form. Init keeps the raw string and a parsed
 * XDocument together. GetFolders turns the parsed tree into FolderType objects by recursion.
 * ConvertProjectToKta reparses the stored string, strips nested folders, validation forms and some
 * dependent-project data, assigns GUIDs, and then replaces both the string and the document.
 * GetProjectXml and GetGzippedProjectFile return whatever string is current, so call the
 * conversion first to get the converted form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Galtarix.CEBPM.Server.Repository.ProjectManager;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Utilities;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Capture;
using FolderType = DalsaTix.Core.Model.Capture.FolderType;
using DalsaTix.Core.Model.Capture.Projects;
using System.Xml.Linq;

namespace Galtarix.JALBEVIA.Server.Repository.ProjectManager
{
    public class KttProjectImport
    {
        /// <summary>
        /// Raw project text. Init sets it, and Import replaces it together with _project so the two
        /// stay in step.
        /// </summary>
        private string _projectXml;
        private XDocument _project;

        public KttProjectImport(string projectXml)
        {
            Init(projectXml);
        }

        public KttProjectImport(byte[] projectBytes)
        {
            Init(Converter.GetDecompressedString(projectBytes));
        }

        public FolderType GetFolders()
        {
            // Element returns null when a name is absent, so a document without a project or
            // folder element throws NullReferenceException here.
            var rootFolder = _project.Element("project").Element("folder");
            return GetFolderByXml(rootFolder);
        }

        public bool IsFolderingEnabled()
        {
            var folderSettingAttribute = _project.Element("project")
                .Element("settings")?.Attribute("FldEnbl");

            // Only the exact value "1" counts as enabled. A missing settings element or attribute
            // gives false.
            return folderSettingAttribute != null && (folderSettingAttribute.Value == "1");
        }

        public string GetProjectGuid()
        {
            if (_project == null)
                return string.Empty;
            // A missing project element or guid attribute shows up as a NullReferenceException,
            // which is rethrown as a user exception with ErrorCode.UnhandledError.
            try
            {
                return _project.Element("project").Attribute("guid").Value;
            }
            catch (NullReferenceException ex)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.UnhandledError, ex);
            }
        }

        public void ConvertProjectToKta()
        {
            // Unknown goes down the non-dependent path in Import, so only the Dependent-specific
            // clearing is skipped.
            ConvertProjectToKta(ProjectType.Unknown);
        }

        public void ConvertProjectToKta(ProjectType projectType)
        {
            _projectXml = Import(_projectXml, projectType);
        }

        public byte[] GetGzippedProjectFile()
        {
            return Converter.GetGzippedString(_projectXml);
        }

        public string GetProjectXml()
        {
            return _projectXml;
        }

        #region Private Methods

        /// <summary>
        /// Passes the same retainIfExists flag to every node in the sequence.
        /// </summary>
        private static void AddGuidsForCollection(IEnumerable<XElement> nodes, bool retainIfExists)
        {
            foreach (var node in nodes)
            {
                ElementCorrection.CreateGuidOnXElement(node, retainIfExists);
            }
        }

        private void Init(string xml)
        {
            _projectXml = xml;
            _project = XDocument.Parse(_projectXml);
        }

        private string GetAttributeValue(XElement node, string attribute, string defaultValue)
        {
            // For example, a default of null or "" becomes "Unset". A present attribute wins even
            // when its value is empty.
            var value = string.IsNullOrEmpty(defaultValue) ? "Unset" : defaultValue;
            var attr = node.Attribute(attribute);
            if (attr != null)
            {
                value = attr.Value;
            }
            return value;

        }

        private FolderType GetFolderByXml(XElement rootNode)
        {
            FolderType folderType = new FolderType {FieldGroups = new FieldGroupCollection()};
            // One field group with a fresh GUID collects every FldField directly under this node.
            var fieldGroup = new FieldGroup { Name = "FieldGroup", Identity = { Id = BinaryConverter.GenerateGuid() } };

            folderType.Identity.Id = ElementCorrection.GetOrCreateGuidOnXElement(rootNode);

            folderType.Name = GetAttributeValue(rootNode, "name", "UnknownFolderName");

            foreach (var captureFieldElement in rootNode.Elements("FldField"))
            {
                var captureField = new SimpleField {Identity = new FieldIdentity{Id = ElementCorrection.GetOrCreateGuidOnXElement(captureFieldElement)}}; 
                // The name attribute is required; a FldField without one throws
                // NullReferenceException.
                captureField.Name = captureFieldElement.Attribute("name").Value;
                // Only derived="1" marks the field as inherited.
                captureField.IsInherited = ((captureFieldElement.Attribute("derived") != null) && captureFieldElement.Attribute("derived").Value == "1");
                    fieldGroup.Fields.Add(captureField);
            }
            
            folderType.FieldGroups.Add(fieldGroup);

            // A node without a level attribute is treated as a root. Descendants returns folders
            // at any depth, and each is added as a direct child. A node with level takes its
            // parent identity from its XML parent and does not recurse.
            if (rootNode.Attribute("level") == null)
            {
                folderType.ParentFolderType = null;
                foreach (var childFolder in rootNode.Descendants("folder"))
                {
                    FolderType ft = GetFolderByXml(childFolder);
                    folderType.ChildFolderTypes.Add(ft);
                }
            }
            else
            {
                folderType.ParentFolderType = new FolderTypeIdentity
                {
                    Id = ElementCorrection.GetOrCreateGuidOnXElement(rootNode.Parent)
                };
            }
            return folderType;
        }

        private string Import(string xml, ProjectType projectType)
        {
            // Parses the stored string, not _project, so each call starts from the current
            // _projectXml.
            var xdoc = XDocument.Parse(xml);

            if (projectType == ProjectType.Dependent)//We remove options that are no longer valid and generate new guids for the rest
            {
                //!Set the DocSets CfiDocSet to string.Empty  
                foreach (var element in xdoc.Descendants("DocSets")){
                    element.Attribute("CfiDocSet").Value = string.Empty;
                }
                //!Clear views... there might already be some!
                foreach (var element in xdoc.Descendants("views"))
                {
                    if (element.HasElements)
                    {
                        // RemoveAll drops the attributes of views as well as its children.
                        element.RemoveAll();
                    }
                }
            }

            // Runs before GUID assignment, so only the surviving folder receives a GUID.
            DeleteFolders(xdoc);

            xdoc.Descendants("valform").Remove();
            // First throws InvalidOperationException when the document has no project element.
            ElementCorrection.CreateGuidOnXElement(xdoc.Descendants("project").First(), false);

            // These queries are lazy and are evaluated inside AddGuidsForCollection, so they see
            // the tree after the deletions above.
            var classNodes = xdoc.Descendants("class");
            var fieldNodes = xdoc.Descendants("field");
            var folderNodes = xdoc.Descendants("folder");
            var fldFields = xdoc.Descendants("FldField");
            var guidNodes = xdoc.Descendants("tablemod");

            AddGuidsForCollection(classNodes, false);
            AddGuidsForCollection(fieldNodes, false);
            AddGuidsForCollection(folderNodes, false);
            AddGuidsForCollection(fldFields, false);
            AddGuidsForCollection(guidNodes, true);

            var sb = new StringBuilder();
            // The declaration is written by hand without an encoding. OmitXmlDeclaration stops the
            // writer from adding its own declaration, which over a StringBuilder would name
            // UTF-16.
            sb.Append("<?xml version=\"1.0\"?>");
            var xws = new XmlWriterSettings {OmitXmlDeclaration = true, Indent = false};
            var xw = XmlWriter.Create(sb, xws);
            xdoc.WriteTo(xw);
            // Close flushes buffered output into sb; reading sb earlier could miss content.
            xw.Close();

            var tidyXml = sb.ToString();

            // Later calls to GetFolders and GetProjectGuid see the converted tree.
            _project = xdoc;
            return tidyXml;
        }

        private static void DeleteFolders(XDocument xdoc)
        {
            // "Nested" means a folder whose parent is a folder, so deeper folders go with their
            // ancestors. The FldField and script filters also match children of the root folder,
            // so the root loses its own fields and scripts too.
            var unusedFolders = xdoc.Descendants("folder").Where(n => n.Parent.Name.LocalName == "folder");
            var tempUnusedFolders = xdoc.Descendants("FldField").Where(n => n.Parent.Name.LocalName == "folder");
            var scriptUnusedFolders = xdoc.Descendants("script").Where(n => n.Parent.Name.LocalName == "folder");

            // Remove materializes each lazy query before detaching its elements, which makes
            // removal during enumeration work.
            tempUnusedFolders.Remove();
            scriptUnusedFolders.Remove();
            unusedFolders.Remove();

            var script = new XElement("script");
            // The first folder left in document order, the root, gets one empty script in place of
            // the removed ones. If no folder exists, this throws.
            xdoc.Descendants("folder").First().Add(script);

            var settings = xdoc.Element("project").Element("settings");
            if (settings.Attribute("FldEnbl") != null)
            {
                // Setting the value to null deletes the attribute, so IsFolderingEnabled returns
                // false after conversion.
                settings.SetAttributeValue("FldEnbl", null);
            }
        }

        #endregion Private Methods
    }
}
