/*
 * Holds one captured field value at run time, tying an instance id, runtime field identity,
 * attribute id and capture variable id to that value. The constructor places the value according
 * to CaptureVariableType: Document wraps it in a new DocumentFieldValue, Folder wraps it in a new
 * FolderFieldValue, and the other holder stays null.
 */
using DalsaTix.Core.Model.Capture;
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Variables
{
    [DataContract()]
    public class RuntimeCaptureVariableField
    {

        public RuntimeCaptureVariableField(string instanceId, RuntimeFieldIdentity runtimeFieldIdentity, string attributeId, CaptureVariableType type, string captureVariableId, Object fieldValue)
        {
            this.InstanceId = instanceId;
            this.RuntimeField = runtimeFieldIdentity;
            this.CaptureVariableType = type;
            // Both holders start null so that at most one is filled below; for any type other than
            // Document or Folder, both stay null.
            this.DocumentFieldValue = null;
            this.FolderFieldValue = null;
            this.CaptureVariableId = captureVariableId;
            this.AttributeId = attributeId;

            // For example, with type Document a new DocumentFieldValue gets Value set to
            // fieldValue, and FolderFieldValue remains null.
            if (this.CaptureVariableType == CaptureVariableType.Document)
            {
                this.DocumentFieldValue = new DocumentFieldValue();
                this.DocumentFieldValue.Value = fieldValue;
            }

            if (this.CaptureVariableType == CaptureVariableType.Folder)
            {
                this.FolderFieldValue = new FolderFieldValue();
                this.FolderFieldValue.Value = fieldValue;
            }
        }
         

        /// <summary>
        /// The constructor does not set FieldName, so it stays null until it is assigned;
        /// AttributeName and FieldType behave the same way.
        /// </summary>
        [DataMember(Order = 1)]
        public string FieldName { get; set; }

        [DataMember(Order = 2)]
        public string CaptureVariableId { get; set; }

        [DataMember(Order = 3)]
        public string InstanceId { get; set; }

        [DataMember(Order = 4)]
        public RuntimeFieldIdentity RuntimeField { get; set; }

        [DataMember(Order = 5)]
        public string AttributeId { get; set; }

        [DataMember(Order = 6)]
        public string AttributeName { get; set; }

        [DataMember(Order = 7)]
        public CaptureVariableType CaptureVariableType { get; set; }

        [DataMember(Order = 8)]
        public DocumentFieldValue DocumentFieldValue { get; set; }

        [DataMember(Order = 9)]
        public FolderFieldValue FolderFieldValue { get; set; }

        [DataMember(Order = 10)]
        public Type FieldType { get; set; }
    }
}
