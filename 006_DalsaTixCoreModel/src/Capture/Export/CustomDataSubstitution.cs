using System;
using System.CodeDom.Compiler;
using System.Runtime.Serialization;

using DalsaTix.Core.Model.Documents;

namespace DalsaTix.Core.Model.Capture.Export
{
    #region CustomDataSubstitution

    /// <summary>
    /// Defines the connectors's custom data properties
    /// </summary>
    [DataContract]
    [Serializable]
    public class CustomDataSubstitution
    {
        /// <summary>
        /// Defines the document data properties, such as Batch Fields.
        /// </summary>
        [DataMember]
        public StringCollection DataProperties { get; set; }

        /// <summary>
        /// Defines the path properties.
        /// </summary>
        [DataMember]
        public StringCollection PathProperties { get; set; }
    }
    #endregion CustomDataSubstitution
}
