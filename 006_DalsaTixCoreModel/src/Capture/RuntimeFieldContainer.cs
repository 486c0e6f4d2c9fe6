/*
 * Holds one runtime field container, such as a folder or document with its field values. It
 * carries a parent id, a type description string, an error description and flags for validity,
 * forced and reviewed validity and verification. Initialize sets nothing, so Fields and every
 * string start null and every flag starts false, both after construction and before
 * deserialization.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    [DebuggerDisplay("Name = {Name}, Inherited = {IsInherited}, Id = {Identity.Id}, #field = {Fields.Count}")]
    public class RuntimeFieldContainer
    {
        #region C'tor(s)

        public RuntimeFieldContainer()
        {
            Initialize();
        }

        #endregion

        [DataMember]
        public string ErrorDescription { get; set; }

        /// <summary>
        /// This collection is not created by Initialize, so a container built by the constructor,
        /// or from a payload without Fields, has a null Fields until it is assigned.
        /// </summary>
        [DataMember]
        public RuntimeFieldDataCollection Fields { get; set; }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string ParentId { get; set; }

        [DataMember]
        public bool ReviewForceValid { get; set; }

        [DataMember]
        public bool ReviewValid { get; set; }

        [DataMember]
        public string TypeXml { get; set; }

        [DataMember]
        public bool Valid { get; set; }

        [DataMember]
        public bool Verified { get; set; }

        // Note Bene: this must be the last method in this class (after all fields)!

        #region Initialization

        private void Initialize()
        {
        }

        /// <summary>
        /// Deserialization does not call the constructor, so this hook keeps both creation paths
        /// sharing the defaults that Initialize sets.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
