namespace Galtarix.CEBPM.DataLayer.Implementation
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;

    using Galtarix.CEBPM.DataLayer.Api;
    using Galtarix.CEBPM.DataLayer.Domain;
    using Galtarix.CEBPM.DataLayer.Implementation.Data;

    /// <summary>
    /// A folder type read from its Xml definition: identity, field definitions and the chain of
    /// subfolder types below it.
    /// </summary>
    internal class FolderTypeWrapper
    {
        private readonly List<FieldEntity> _fields = new List<FieldEntity>();

        /// <summary>
        /// Wraps a folder type that has no definition (no fields, no subfolders).
        /// </summary>
        public FolderTypeWrapper(FolderTypeEntity identity)
        {
            Identity = identity;
        }

        /// <summary>
        /// Reads a FolderType element. The root type (level 0) also reads the flat list of child
        /// types, each one the subfolder type of the one before it.
        /// </summary>
        /// <param name="folderType">The FolderType element.</param>
        /// <param name="externalXml">True when the definition comes from outside the repository.</param>
        /// <param name="level">Level of the type, 0 for the root.</param>
        public FolderTypeWrapper(XElement folderType, bool externalXml, int level)
        {
            Level = level;
            Identity = ReadIdentity(folderType.Element("Identity"));
            Identity.NameTemplate = (string)folderType.Element("NameTemplate");
            _fields.AddRange(ReadFields(folderType).Select(f =>
            {
                f.Level = level;
                return f;
            }));

            if (level == 0)
            {
                var childTypes = folderType.Element("ChildFolderTypes");
                FolderTypeWrapper parent = this;
                int childLevel = 1;
                foreach (var child in childTypes != null ? childTypes.Elements("FolderType") : Enumerable.Empty<XElement>())
                {
                    var wrapper = new FolderTypeWrapper(child, externalXml, childLevel++) { ParentFolderType = parent };
                    parent.SubfolderType = wrapper;
                    parent = wrapper;
                }
            }
        }

        public FolderTypeEntity Identity { get; private set; }

        public int Level { get; private set; }

        public IList<FieldEntity> Fields
        {
            get { return _fields; }
        }

        public FolderTypeWrapper SubfolderType { get; private set; }

        public FolderTypeWrapper ParentFolderType { get; private set; }

        /// <summary>
        /// Gets the type allowed for subfolders of the folders of the named type, or null.
        /// </summary>
        public FolderTypeWrapper GetSubfolderTypeByName(string folderTypeName)
        {
            for (var type = this; type != null; type = type.SubfolderType)
            {
                if (string.Equals(type.Identity.Name, folderTypeName, StringComparison.Ordinal))
                {
                    return type.SubfolderType;
                }
            }

            return null;
        }

        /// <summary>
        /// Reads an Identity element (Id, Version, Name).
        /// </summary>
        internal static FolderTypeEntity ReadIdentity(XElement identity)
        {
            var entity = new FolderTypeEntity();
            if (identity != null)
            {
                entity.Id = (string)identity.Element("Id") ?? entity.Id;
                entity.Name = (string)identity.Element("Name") ?? entity.Name;
                entity.Version = ReadDouble(identity.Element("Version"), entity.Version);
            }

            return entity;
        }

        /// <summary>
        /// Reads the CaptureField definitions of a folder or document type into new field entities.
        /// </summary>
        internal static IEnumerable<FieldEntity> ReadFields(XElement type)
        {
            var fieldGroups = type.Element("FieldGroups");
            if (fieldGroups == null)
            {
                yield break;
            }

            foreach (var field in fieldGroups.Elements("FieldGroup").Elements("Fields").Elements("CaptureField"))
            {
                var verification = field.Element("Verification");
                var identity = field.Element("Identity");
                var entity = new FieldEntity
                {
                    Name = (string)field.Element("Name"),
                    FieldType = ReadFieldType((string)field.Element("FieldType")),
                    Inherited = ReadBool(field.Element("IsInherited")),
                    DefaultValue = (string)field.Element("DefaultValue"),
                    UseInVerification = verification != null && ReadBool(verification.Element("IsVerificationDisplayField")),
                    VerificationMode = verification != null ? ReadEnum(verification.Element("VerificationMode"), FieldVerificationMode.Automatic) : FieldVerificationMode.Automatic,
                    FieldId = identity != null ? (string)identity.Element("Id") : null
                };
                entity.Text = entity.DefaultValue;

                if (entity.FieldType == FieldType.Table)
                {
                    var columns = field.Element("FieldColumns");
                    entity.Table = new Table((columns != null ? columns.Elements() : Enumerable.Empty<XElement>()).Select(column => new TableColumn(
                        (string)column.Elements("Identity").Elements("Id").FirstOrDefault(),
                        (string)column.Element("Name"),
                        ReadFieldType((string)column.Element("FieldType") ?? (string)column.Element("ColumnType")),
                        (string)column.Element("DefaultValue"),
                        ReadBool(column.Element("AlwaysValid")))));
                }

                yield return entity;
            }
        }

        private static FieldType ReadFieldType(string value)
        {
            FieldType fieldType;
            // A capture type's Money field holds a currency amount, read as a number (FieldType.Currency).
            return string.Equals(value, "Money", StringComparison.OrdinalIgnoreCase) ? FieldType.Currency : !string.IsNullOrEmpty(value) && Enum.TryParse(value, true, out fieldType) ? fieldType : FieldType.String;
        }

        private static T ReadEnum<T>(XElement element, T defaultValue) where T : struct
        {
            T result;
            return element != null && Enum.TryParse(element.Value, true, out result) ? result : defaultValue;
        }

        private static bool ReadBool(XElement element)
        {
            bool result;
            return element != null && bool.TryParse(element.Value, out result) && result;
        }

        private static double ReadDouble(XElement element, double defaultValue)
        {
            double result;
            return element != null && double.TryParse(element.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }
    }
}
