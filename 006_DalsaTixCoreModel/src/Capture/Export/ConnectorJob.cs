/*
 * Builds the job description an export connector receives: the identity and release script ID from
 * an ExportConnector, plus index and batch field definitions converted from runtime field data.
 * SetJob fills the identity fields and then passes the fields to SetRuntimeFields, which routes
 * them to IndexFields or BatchFields by a type name compared without regard to case.
 * SetRuntimeFolderFields adds index fields for a folder and each of its ancestors, naming them
 * with the bracketed folder path built by GetFolderFieldName. Every conversion appends to the
 * existing lists, so repeated calls add duplicate entries.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Common.ErrorHandling;
using Agility.Common.Validation;
using Galtarix.CEBPM.DataLayer.Api;

namespace DalsaTix.Core.Model.Capture.Export
{
    #region ConnectorJob
    [Serializable]
    [DataContract]
    public class ConnectorJob
    {
        [DataMember]
        public Guid CurrentReleaseScriptId { get; set; }

        [DataMember]
        public int JobId { get; set; }

        [DataMember]
        public string JobName { get; set; }

        [DataMember]
        public object PdfOptions { get; set; }

        [DataMember]
        public bool DeleteFirstPageWhenReleasing { get; set; }

        /// <summary>
        /// Release script data keyed by script Guid; SortedList keeps entries ordered by key and
        /// rejects a duplicate key on Add.
        /// </summary>
        private SortedList<Guid, ReleaseScriptData> releaseScriptDataList = new SortedList<Guid, ReleaseScriptData>();

        #region Public members

        [DataMember]
        public SortedList<Guid, ReleaseScriptData> ReleaseScriptDataList
        {
            get { return this.releaseScriptDataList; }
            set { this.releaseScriptDataList = value; }
        }

        [DataMember]
        public string Name { get; set; }

        private List<IndexField> indexFields = new List<IndexField>();
        [DataMember]
        public List<IndexField> IndexFields
        {
            get
            {
                return this.indexFields;
            }
            set
            {
                this.indexFields = value;
            }
        }

        private List<BatchField> batchFields = new List<BatchField>();
        [DataMember]
        public List<BatchField> BatchFields
        {
            get { return this.batchFields; }
            set { this.batchFields = value; }
        }

        /// <summary>
        /// Requires a non-null connector whose Identity is set. JobId is always 1, and both Name
        /// and JobName take the identity name. ScriptId must be a valid Guid string, or the Guid
        /// constructor throws before any fields are added.
        /// </summary>
        public void SetJob(ExportConnector exportConnector,
            RuntimeFieldDataCollection fields, string typeOfFields)
        {
            ArgumentValidator.ValidateForNotNull("exportConnector", exportConnector);

            this.JobId = 1;
            this.Name = exportConnector.Identity.Name;
            this.JobName = exportConnector.Identity.Name;
            this.CurrentReleaseScriptId = new Guid(exportConnector.ScriptId);
            SetRuntimeFields(fields, typeOfFields);
        }

        /// <summary>
        /// Converts Runtimefields to IndexFields
        /// </summary>
        /// <param name="folder">Folder.</param>
        /// <param name="folderIdFolderMap">Folder Dictionary</param>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "this is ok")]
        public void SetRuntimeFolderFields(Folder folder, Dictionary<string, Folder> folderIdFolderMap)
        {
            ArgumentValidator.ValidateForNotNull("folder", folder);
            ArgumentValidator.ValidateForNotNull("folderIdFolderMap", folderIdFolderMap);
            // Walks upward: each pass converts the current folder's fields and then moves to its
            // parent. The walk ends at a folder whose ParentId is null or whose parent is not in
            // the map, so the starting folder gets its own fields even when the map does not
            // contain it.
            while (folder != null)
            {
                foreach (RuntimeFieldData fieldData in folder.Fields)
                {
                    IndexField indexField = new IndexField();
                    // Example: a field Amount in folder Invoices, whose parent is the root folder
                    // Finance, is named [Finance > Invoices].Amount; the next pass names Finance's
                    // field Year as [Finance].Year.
                    indexField.Name = GetFolderFieldName(folder, folderIdFolderMap) + "." + fieldData.Name;
                    indexField.FieldType = indexField.GetExportConnectorSQLType((FieldType)fieldData.FieldType);
                    // A null value leaves DefaultValue unset; otherwise DefaultValue holds the
                    // value's ToString text.
                    if (fieldData.Value != null)
                    {
                        indexField.DefaultValue = fieldData.Value.ToString();
                    }
                    this.IndexFields.Add(indexField);
                }
                string parentId = folder.ParentId;
                if (parentId == null)
                {
                    folder = null;
                }
                else
                {
                    if (!folderIdFolderMap.ContainsKey(parentId))
                    {
                        break;
                    }
                    folder = folderIdFolderMap[parentId];
                }
            }
        }

        /// <summary>
        /// Prepends each ancestor's name with " &gt; " while the parent chain resolves in the map,
        /// then wraps the path in square brackets; a root folder named Inbox gives [Inbox].
        /// </summary>
        private string GetFolderFieldName(Folder folder, Dictionary<string, Folder> folderIdFolderMap)
        {
            string folderFieldName = folder.Name;
            string parentFolderId = folder.ParentId;
            while (parentFolderId != null)
            {
                if (!folderIdFolderMap.ContainsKey(parentFolderId))
                {
                    break;
                }
                Folder parentFolder = folderIdFolderMap[parentFolderId];
                folderFieldName = parentFolder.Name + " > " + folderFieldName;
                parentFolderId = parentFolder.ParentId;
            }
            folderFieldName = "[" + folderFieldName + "]";
            return folderFieldName;
        }

        /// <summary>
        /// Does nothing when fields is null and does not check typeOfFields in that case. Otherwise
        /// typeOfFields must match IndexFields or BatchFields, ignoring case, and any other value
        /// raises a user exception.
        /// </summary>
        private void SetRuntimeFields(RuntimeFieldDataCollection fields, string typeOfFields)
        {
            if (fields != null)
            {
                if (typeOfFields.Equals("IndexFields", StringComparison.OrdinalIgnoreCase))
                {
                    foreach (RuntimeFieldData fieldData in fields)
                    {
                        IndexField indexField = new IndexField();
                        indexField.Name = fieldData.Name;
                        indexField.FieldType = indexField.GetExportConnectorSQLType((FieldType)fieldData.FieldType);
                        if (fieldData.Value != null)
                        {
                            indexField.DefaultValue = fieldData.Value.ToString();
                        }
                        this.IndexFields.Add(indexField);
                    }
                }
                else if (typeOfFields.Equals("BatchFields", StringComparison.OrdinalIgnoreCase))
                {
                    foreach (RuntimeFieldData fieldData in fields)
                    {
                        BatchField batchField = new BatchField();
                        // A batch field falls back to the field's Id when it has no Name; index
                        // fields take Name as it is.
                        if (fieldData.Name != null)
                        {
                            batchField.Name = fieldData.Name;
                        }
                        else
                        {
                            batchField.Name = fieldData.Id;
                        }
                        batchField.FieldType = batchField.GetExportConnectorSQLType((FieldType)fieldData.FieldType);
                        if (fieldData.Value != null)
                        {
                            batchField.DefaultValue = fieldData.Value.ToString();
                        }
                        this.BatchFields.Add(batchField);
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException("Invalid TypeOfField value.");
                }
            }
        }

        #endregion
    }
    #endregion
}
