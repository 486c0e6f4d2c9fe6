namespace DalsaTix.Core.Model.Capture.Export
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using DalsaTix.Common;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Capture.Export;
    using Galtarix.CEBPM.DataLayer.Api;

    /// <summary>
    /// IndexField for storing mapping between Galtarix Capture and TaldeRo
    /// </summary>
    [Serializable]
    [DataContract]
    public class IndexField
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the default value.
        /// </summary>
        /// <value>The default value.</value>
        [DataMember]
        public string DefaultValue { get; set; }

        /// <summary>
        /// Gets or sets the type of the field.
        /// </summary>
        /// <value>The type of the field.</value>
        [DataMember]
        public int FieldType { get; set; }

        /// <summary>
        /// Gets or sets the field id.
        /// </summary>
        /// <value>The field id.</value>
        [DataMember]
        public int FieldId { get; set; }

        /// <summary>
        /// Gets or sets the name of the field type.
        /// </summary>
        /// <value>The name of the field type.</value>
        [DataMember]
        public string FieldTypeName { get; set; }

        /// <summary>
        /// Gets or sets the field type length.
        /// </summary>
        /// <value>The field type length.</value>
        [DataMember]
        public short FieldTypeLength { get; set; }

        /// <summary>
        /// Gets or sets the field type precision.
        /// </summary>
        /// <value>The field type precision.</value>
        [DataMember]
        public short FieldTypePrecision { get; set; }

        /// <summary>
        /// Gets or sets the field type scale.
        /// </summary>
        /// <value>The field type scale.</value>
        [DataMember]
        public short FieldTypeScale { get; set; }

        /// <summary>
        /// Gets or sets the field type description.
        /// </summary>
        /// <value>The field type description.</value>
        [DataMember]
        public string FieldTypeDescription { get; set; }

        /// <summary>
        /// Gets or sets the name of the table.
        /// </summary>
        /// <value>The name of the table.</value>
        [DataMember]
        public string TableName { get; set; }

        /// <summary>
        /// Gets or sets the name of the folder class.
        /// </summary>
        /// <value>The name of the folder class.</value>
        [DataMember]
        public string FolderClassName { get; set; }

        /// <summary>
        /// Gets or sets the name of the folder index field.
        /// </summary>
        /// <value>The name of the folder index field.</value>
        [DataMember]
        public string FolderIndexFieldName { get; set; }

        /// <summary>
        /// Gets the export connector SQL type.
        /// </summary>
        /// <param name="fromType">From type.</param>
        /// <returns>The export connector field type.</returns>
        /// <remarks>If field type is not a valid capture field type returns zero.</remarks>
        public int GetExportConnectorSQLType(Galtarix.CEBPM.DataLayer.Api.FieldType fromType)
        {
            // Maps a data layer field type to the numeric code the export connector expects.
            // Boolean, Unknown and Table have no export code and fall to 0, the same value as the
            // default, so callers cannot tell them apart from an unmapped value.
            switch (fromType)
            {
                case Galtarix.CEBPM.DataLayer.Api.FieldType.Boolean:
                    return 0;
                // Choice and Text share code 12, so a choice field is exported as plain text.
                case Galtarix.CEBPM.DataLayer.Api.FieldType.Choice:
                    return 12;//Text
                case Galtarix.CEBPM.DataLayer.Api.FieldType.Date:
                    return 9;
                case Galtarix.CEBPM.DataLayer.Api.FieldType.Unspecified:
                    return 0;
                case Galtarix.CEBPM.DataLayer.Api.FieldType.Numeric:
                    return 4;//Number
                case Galtarix.CEBPM.DataLayer.Api.FieldType.Table:
                    return 0;
                case Galtarix.CEBPM.DataLayer.Api.FieldType.String:
                    return 12;//Text
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Gets the type of the export connector SQL.
        /// </summary>
        /// <param name="fromType">From type.</param>
        /// <returns>The export connector SQL type.</returns>
        public int GetExportConnectorSQLType(CaptureFieldType fromType)
        {
            // Same mapping as the overload above but for CaptureFieldType, which has no Unknown
            // member; the two switches must be kept in step when a code changes.
            switch (fromType)
            {
                case CaptureFieldType.Boolean:
                    return 0;
                case CaptureFieldType.Choice:
                    return 12;//Text
                case CaptureFieldType.Date:
                    return 9;
                case CaptureFieldType.Number:
                    return 4;//Number
                case CaptureFieldType.Table:
                    return 0;
                case CaptureFieldType.Text:
                    return 12;//Text
                default:
                    return 0;
            }
        }
    }

    /// <summary>
    /// Contents of ReleaseScript.xml file.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ReleaseScriptData : ISerialize
    {
        /// <summary>
        /// The exporter data.
        /// </summary>
        private readonly SortedList<Guid, string> exporterData = new SortedList<Guid, string>();

       /// <summary>
       /// Script groupId for this files
       /// </summary>
        private Guid scriptId = Guid.Empty;

        /// <summary>
        /// The settings.
        /// </summary>
        private string settings = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReleaseScriptData"/> class.
        /// </summary>
        public ReleaseScriptData()
        {
            // A new object starts unchanged; only the Settings setter and SetExporterSettings
            // raise the flag.
            this.IsChanged = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReleaseScriptData"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        public ReleaseScriptData(Guid id)
        {
            // This constructor leaves IsChanged at its default of false, matching the
            // parameterless constructor.
            this.scriptId = id;
        }

        #region properties

        /// <summary>
        /// Gets or sets a value indicating whether this instance is changed.
        /// </summary>
        /// <value><c>true</c> if this instance is changed; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool IsChanged { get; set; }

        /// <summary>
        /// Gets the script id.
        /// </summary>
        /// <value>The script id.</value>
        public Guid ScriptId => this.scriptId;

        /// <summary>
        /// Gets or sets the settings.
        /// </summary>
        /// <value>The settings.</value>
        [DataMember]
        public string Settings
        {
            get
            {
                return this.settings;
            }

            // Any assignment marks the object changed, even when the same value is set again, and
            // Deserialize goes through this setter too, so a freshly loaded object reports
            // IsChanged as true.
            set
            {
                this.settings = value;
                this.IsChanged = true;
            }
        }
        #endregion

        /// <summary>
        /// Gets the class version.
        /// </summary>
        /// <value>The class version.</value>
        public int ClassVersion => 1;

        /// <summary>
        /// Gets the exporter settings.
        /// </summary>
        /// <param name="exporterId">The exporter id.</param>
        /// <returns>The configuration setting.</returns>
        public string GetExporterSettings(Guid exporterId)
        {
            // An unknown exporter id yields an empty string rather than null or an exception, so
            // callers cannot distinguish a missing entry from one stored as empty.
            if (this.exporterData.ContainsKey(exporterId))
            {
                return this.exporterData[exporterId];
            }

            return string.Empty;
        }

        /// <summary>
        /// Sets the exporter settings.
        /// </summary>
        /// <param name="exporterId">The exporter id.</param>
        /// <param name="configurationSetting">The configuration setting.</param>
        public void SetExporterSettings(Guid exporterId, string configurationSetting)
        {
            // Overwrites an existing entry instead of calling Add, which would throw on a
            // duplicate key in a SortedList.
            if (this.exporterData.ContainsKey(exporterId))
            {
                this.exporterData[exporterId] = configurationSetting;
            }
            else
            {
                this.exporterData.Add(exporterId, configurationSetting);
            }

            this.IsChanged = true;
        }

        /// <summary>
        /// Serializes the specified serializer.
        /// </summary>
        /// <param name="serializer">The serializer.</param>
        public void Serialize(Serializer serializer)
        {
            if (serializer != null)
            {
                // We need to build Exporter settings
                var exporterList = new List<ExporterData>();
                // Entries with an empty Guid key or a null or empty value are dropped here, so
                // they do not survive a save and load round trip.
                foreach (var data in this.exporterData)
                {
                    if (!data.Key.Equals(Guid.Empty) && !string.IsNullOrEmpty(data.Value))
                    {
                        var item = new ExporterData { Id = data.Key, Settings = data.Value };
                        exporterList.Add(item);
                    }
                }

                // The key names written here must match those read in Deserialize exactly, because
                // the reader looks nodes up by name and fails when one is missing.
                serializer.Write("ScriptId", this.scriptId);
                serializer.Write("Settings", this.Settings);
                serializer.WriteList("ExporterSettings", exporterList);
            }
        }

        /// <summary>
        /// Deserializes the specified deserialize data.
        /// </summary>
        /// <param name="deserializeData">The deserialize data.</param>
        /// <param name="classVersion">The class version.</param>
        public void Deserialize(Deserialize deserializeData, int classVersion)
        {
            if (deserializeData != null)
            {
                // Every key is required: GetRequiredKeyNode throws when ScriptId, Settings or
                // ExporterSettings is absent from the file.
                this.scriptId = deserializeData.Read<System.Guid>("ScriptId");
                this.Settings = deserializeData.Read<string>("Settings");
                // A collection written as null reads back as null, which is replaced by an empty
                // list so the loop below is always safe.
                var exporterKeyList = deserializeData.ReadList<ExporterData>("ExporterSettings") ?? new List<ExporterData>();
                foreach (var exporterKeyValue in exporterKeyList)
                {
                    // Add throws on a duplicate Id; Deserialize does not clear exporterData first,
                    // so calling it twice on the same instance, or a file listing the same Id
                    // twice, fails here.
                    this.exporterData.Add(exporterKeyValue.Id, exporterKeyValue.Settings);
                }
            }
        }

        /// <summary>
        /// Private class used to store exporter data
        /// </summary>
        [Serializable]
        [DataContract]
        private class ExporterData : ISerialize
        {
            /// <summary>
            /// Gets or sets the id.
            /// </summary>
            /// <value>The id.</value>
            [DataMember]
            public Guid Id { get; set; }

            /// <summary>
            /// Gets or sets the settings.
            /// </summary>
            /// <value>The settings.</value>
            [DataMember]
            public string Settings { get; set; }

            /// <summary>
            /// Gets the class version.
            /// </summary>
            /// <value>The class version.</value>
            public int ClassVersion => 1;

            /// <summary>
            /// Serializes the specified serializer.
            /// </summary>
            /// <param name="serializer">The serializer.</param>
            public void Serialize(Serializer serializer)
            {
                if (serializer != null)
                {
                    // Id and Settings are written as child keys; the reader requires both names to
                    // be present.
                    serializer.Write("Id", this.Id);
                    serializer.Write("Settings", this.Settings);
                }
            }

            /// <summary>
            /// Deserializes the specified deserializer.
            /// </summary>
            /// <param name="deserializer">The deserializer.</param>
            /// <param name="classVersion">The class version.</param>
            public void Deserialize(Deserialize deserializer, int classVersion)
            {
                if (deserializer != null)
                {
                    this.Id = deserializer.Read<Guid>("Id");
                    this.Settings = deserializer.Read<string>("Settings");
                }
            }
        }
    }
}
