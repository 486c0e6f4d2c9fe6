/*
 * Keeps a root folder's type definition in two linked forms: XML text on the FolderEntity and a
 * cached FolderTypeWrapper. Reading the wrapper parses the stored XML on first use, and setting it
 * rebuilds the XML from the wrapper chain so the two stay in step. Setting a type from XML or
 * dropping it is allowed only while the folder is new or held under an exclusive lock. Dropping a
 * type first pulls every document out of nested subfolders into the root, then clears subfolders
 * and fields before the default type is applied.
 */
namespace Galtarix.CEBPM.DataLayer.Implementation
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;
    using System.Xml.XPath;

    using Galtarix.CEBPM.DataLayer.Api;
    using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
    using Galtarix.CEBPM.DataLayer.Domain;
    using Galtarix.CEBPM.DataLayer.Exceptions;
    using Galtarix.CEBPM.DataLayer.Properties;
    using System;
    using System.Xml;

    /// <summary>
    /// RootFolder object implementation.
    /// </summary>
    internal class RootFolder : Folder, IRootFolder
    {
        /// <summary>
        /// Cached folder type of the root folder.
        /// </summary>
        private FolderTypeWrapper _folderTypeWrapper;

        /// <summary>
        /// Creates a new root folder within the given context.
        /// </summary>
        /// <param name="context">Repository context.</param>
        public RootFolder(RepositoryContext context)
            : base(new FolderEntity(), null, context, false)
        {
        }

        /// <summary>
        /// Creates a root folder for the given folder entity.
        /// </summary>
        /// <param name="folderEntity">Folder entity.</param>
        public RootFolder(FolderEntity folderEntity)
            : base(folderEntity)
        {
        }

        /// <summary>
        /// Gets the parent folder; a root folder has none.
        /// </summary>
        public override IFolder ParentFolder
        {
            get
            {
                // A root folder is the top of the tree, so it reports no parent regardless of the
                // entity behind it.
                return null;
            }
        }

        /// <summary>
        /// Gets or sets folder type from root folder.
        /// <seealso cref="FolderTypeWrapper"/>
        /// </summary>
        private FolderTypeWrapper FolderTypeWrapper
        {
            get
            {
                // Parsing is lazy and cached. When FolderXmlType is null or empty the cache stays
                // null, so each later get checks the entity again under a read scope.
                if (this._folderTypeWrapper == null)
                {
                    this.SynchronizationScope.Read(() =>
                        this._folderTypeWrapper = !string.IsNullOrEmpty(this.FolderEntity.FolderXmlType)
                            ? ParseFolderTypeXml(this.FolderEntity.FolderXmlType)
                            : null);
                }

                return this._folderTypeWrapper;
            }

            set
            {
                // The cache is assigned before the XML is rebuilt, so a get made during or after
                // the write returns this instance instead of re-parsing the text.
                this._folderTypeWrapper = value;
                this.SynchronizationScope.Write(
                    () => this.FolderEntity.FolderXmlType =
                        BuildFolderTypeXml(this._folderTypeWrapper));
            }
        }

        /// <summary>
        /// Define folder type from given Xml definition.
        /// </summary>
        /// <param name="xmlDefinition">Xml definition of folder type.</param>
        public void SetFolderTypeFromXml(string xmlDefinition)
        {
            using (
                RepositoryObject.Logger.StartNewActivity(
                    "[{0}] IRootFolder.SetFolderTypeFromXml", this.Id))
            {
                // The argument is checked before any synchronization scope is entered, so empty
                // input fails fast with ArgumentException.
                if (string.IsNullOrEmpty(xmlDefinition))
                {
                    throw new ArgumentException(Resources.ArgumentShouldNotBeEmpty, "xmlDefinition");
                }

                this.SynchronizationScope.Write(
                    () =>
                    {
                        // Precondition: the folder is unsaved, or its stored LockType integer
                        // equals the Exclusive enum value. This check sits outside the try below,
                        // so the lock exception reaches callers without being wrapped.
                        if (!this.IsNew && this.FolderEntity.LockType != (int)FolderLockType.Exclusive)
                        {
                            throw new RepositoryObjectLockException(
                                Resources.RooFolderShouldBeExlusivelyLockedForChangingFolderType);
                        }

                        // Any failure in parsing or in applying the type is wrapped in a
                        // RepositoryException, with the original kept as the inner exception.
                        try
                        {
                            // The setter runs first, which also regenerates the stored XML from
                            // the parsed wrapper rather than saving the caller's text. The getter
                            // on the next line then returns that same cached wrapper.
                            this.FolderTypeWrapper = ParseFolderTypeXml(xmlDefinition, true);
                            InitFolderFromType(this, this.FolderTypeWrapper);

                        }
                        catch (Exception exception)
                        {
                            throw new RepositoryException(Resources.InvalidXmlDefinition, exception);
                        }
                    });
            }
        }

        /// <summary>
        /// Determine whether the current object instance equals to other object.
        /// </summary>
        /// <param name="obj">Object to compare.</param>
        /// <returns>True if the current instance equals to supplied object, false otherwise.</returns>
        public override bool Equals(object obj)
        {
            // Equality also requires the other object to be a RootFolder. Keeping the base hash
            // code stays consistent, because anything equal here is also equal under the base
            // rule.
            return obj is RootFolder && base.Equals(obj);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer that is the hash code for this instance.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Reset folder type to Untyped.
        /// </summary>
        public void DropFolderType()
        {
            using(
                RepositoryObject.Logger.StartNewActivity(
                    "[{0}] IRootFolder.DropFolderType", this.Id))
            {
                this.SynchronizationScope.Write(
                    () =>
                    {
                        if (!this.IsNew && this.FolderEntity.LockType != (int)FolderLockType.Exclusive)
                        {
                            throw new RepositoryObjectLockException(
                                Resources.RooFolderShouldBeExlusivelyLockedForChangingFolderType);
                        }

                        // Documents must be moved before the subfolders are cleared, or they would
                        // be discarded along with those subfolders.
                        ExtractDocuments(this, this.Subfolders);
                        this.Subfolders.Clear();

                        // Field data is cleared on the entity and in the wrapper cache, so neither
                        // layer keeps values from the old type.
                        this.FolderEntity.ClearFields();
                        this.ClearFieldWrappers();

                        // The wrapper is built from the entity's new default type, and assigning
                        // it through the setter also writes the matching XML back to the entity.
                        this.FolderEntity.SetDefaultFolderType();
                        this.FolderTypeWrapper = new FolderTypeWrapper(this.FolderEntity.FolderType);
                    });
            }
        }

        internal FolderTypeWrapper GetSubfolderXmlType(string folderTypeName)
        {
            // Returns null when the root has no type defined, and also when no subfolder type
            // matches the name, depending on GetSubfolderTypeByName.
            return this.SynchronizationScope.Read(
                () =>
                {
                    if (this.FolderTypeWrapper == null)
                    {
                        return null;
                    }

                    return this.FolderTypeWrapper.GetSubfolderTypeByName(folderTypeName);
                });
        }

        /// <summary>
        /// Builds Xml definition of folder type.
        /// </summary>
        /// <returns>Folder type Xml definition.</returns>
        private static string BuildFolderTypeXml(FolderTypeWrapper folderTypeWrapper)
        {
            var result = new XDocument();

            // Levels number the chain from the root down. A root with subfolder types A then B
            // gets root level 0, A level 1 and B level 2.
            int level = 0;
            var folderTypeElem = BuildFolderTypeXElement(folderTypeWrapper, level++);

            if (folderTypeWrapper.SubfolderType != null)
            {
                FolderTypeWrapper subfolderTypeWrapper = folderTypeWrapper.SubfolderType;
                // Every subfolder type in the chain is added as a sibling inside one
                // ChildFolderTypes element, so the nesting is flattened and order records depth.
                var childFolderTypes = new XElement("ChildFolderTypes");

                while (subfolderTypeWrapper != null)
                {
                    childFolderTypes.Add(BuildFolderTypeXElement(subfolderTypeWrapper, level++));
                    subfolderTypeWrapper = subfolderTypeWrapper.SubfolderType;
                }

                // Passing an XElement to the XElement constructor adds a copy, not the original
                // element.
                folderTypeElem.Add(new XElement(childFolderTypes));
            }

            result.Add(folderTypeElem);

            return result.ToString();
        }

        private static XElement BuildFolderTypeXElement(FolderTypeWrapper folderTypeWrapper, int level = 0)
        {
                                                   
            var folderType =new XElement("FolderType");
            // Identity carries Id, Version and Name, and an optional NameTemplate follows it.
            folderType.Add(new XElement(CreateIdentityXElement(folderTypeWrapper.Identity)));

            if (folderTypeWrapper.Identity.NameTemplate != null)
            {
                folderType.Add(new XElement(XName.Get("NameTemplate"), folderTypeWrapper.Identity.NameTemplate));
            }

            // fields definition
            if (folderTypeWrapper.Fields.Any())
            {
                // All fields go into a single FieldGroup, each written as a CaptureField of type
                // SimpleField with its verification settings.
                var fieldGroups = new XElement(XName.Get("FieldGroups"));
                var fieldGroup = new XElement(XName.Get("FieldGroup"));
                var groupFields = new XElement(XName.Get("Fields"));

                foreach (FieldEntity field in folderTypeWrapper.Fields)
                {
                    var simpleField = new XElement(
                            XName.Get("CaptureField"),
                            new XAttribute("type", "SimpleField"),
                            new XElement(XName.Get("Name"), field.Name),
                            new XElement(XName.Get("FieldType"),
                                field.FieldType.ToString()),
                            new XElement(XName.Get("IsInherited"), field.Inherited),
                            new XElement(XName.Get("DefaultValue"), field.DefaultValue),
                            new XElement(XName.Get("Verification"),
                                new XElement(XName.Get("IsVerificationDisplayField"), field.UseInVerification),
                                new XElement(XName.Get("VerificationMode"), field.VerificationMode)));

                    // An Identity element for the field is written only when FieldId is set.
                    if (field.FieldId != null)
                    {
                        simpleField.Add(new XElement("Identity", new XElement("Id", field.FieldId)));
                    }

                    groupFields.Add(simpleField);
                }

                fieldGroup.Add(groupFields);
                fieldGroups.Add(fieldGroup);
                folderType.Add(fieldGroups);
            }

            // Only non-root levels get a ParentFolderType element, so every subfolder wrapper must
            // have a non-null ParentFolderType.
            if (level != 0)
            {
                folderType.Add(new XElement(XName.Get("ParentFolderType"),
                    CreateIdentityXElement(folderTypeWrapper.ParentFolderType.Identity)));
            }

            return folderType;
        }

        private static XElement CreateIdentityXElement(FolderTypeEntity identity)
        {
            return new XElement(
                XName.Get("Identity"),
                    new XElement(XName.Get("Id"), identity.Id),
                    new XElement(XName.Get("Version"), identity.Version),
                    new XElement(XName.Get("Name"), identity.Name));
        }

        /// <summary>
        /// Extracts documents from subfolders into given root folder.
        /// </summary>
        /// <param name="targetFolder">Target folder for extraction.</param>
        /// <param name="subfolders">Source folders to extract documents from.</param>
        private static void ExtractDocuments(RootFolder targetFolder, IEnumerable<IFolder> subfolders)
        {
            // Runs once per recursion level, logging the same target id each time.
            RepositoryObject.Logger.LogVerbose(
                string.Format(System.Globalization.CultureInfo.InvariantCulture, "RootFolder.ExtractDocuments(targetFolder:{0}, subfolders)", targetFolder.Id));

            foreach (IFolder folder in subfolders)
            {
                // Moves every document index, 0 to Count-1, to the end of the target's list in
                // order. For example, with 3 documents and 5 already in the target, the documents
                // move to positions 5, 6 and 7. Empty folders are skipped, then the search
                // recurses depth-first into their subfolders.
                if(folder.Documents.Count > 0)
                    folder.Documents.Move(Enumerable.Range(0, folder.Documents.Count),
                                          targetFolder, targetFolder.Documents.Count);
                ExtractDocuments(targetFolder, folder.Subfolders);
            }
        }

        /// <summary>
        /// Reads the Xml definition of folder type and fills in <see cref="FolderType"/> structure.
        /// </summary>
        /// <param name="xmlDefinition">Xml definition of folder type.</param>
        /// <returns>Folder type object from Xml.</returns>
        private FolderTypeWrapper ParseFolderTypeXml(string xmlDefinition,bool externalXml=false)
        {
            // The full XML definition is written to the verbose log.
            RepositoryObject.Logger.LogVerbose("[{0}] RootFolder.ParseFolderTypeXml(xmlDefinition: {1})",
                this.Id, xmlDefinition);

            using (XmlReader reader = XmlReader.Create(new StringReader(xmlDefinition)))
            {
                // MoveToContent skips any declaration or whitespace, so the load starts at the
                // root element.
                reader.MoveToContent();

                var xml = XDocument.Load(reader);

                // On an XDocument this path matches only a root element named FolderType, so a
                // FolderType nested deeper is not found.
                var itemElem = xml.XPathSelectElement("FolderType");

                if (itemElem == null)
                {
                    throw new RepositoryException(string.Format(System.Globalization.CultureInfo.InvariantCulture,Resources.XmlElementWasNotFound, "FolderType"));
                }

                // The parsed wrapper starts at level 0, marking it as the root of the type chain.
                // The externalXml flag passes through unchanged.
                return new FolderTypeWrapper(itemElem, externalXml, 0);
            }
        }
    }
}
