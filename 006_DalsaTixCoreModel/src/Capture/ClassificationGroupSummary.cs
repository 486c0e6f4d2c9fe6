/*
 * Describes a classification group by its identity plus lock owner and module, last modifier and
 * date, source control status and a shared flag. The Id, Version and Name properties read and
 * write through to the Identity object. For that reason Initialize creates an empty identity both
 * in the constructor and in the OnDeserializing callback, where DataContractSerializer runs no
 * constructor.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    [DebuggerDisplay("Name = {Identity.Name}, Version = {Identity.Version}, Id = {Identity.Id}")]
    public class ClassificationGroupSummary
    {
        #region Constructor
        public ClassificationGroupSummary()
        {
            Initialize();
        }
        #endregion
        #region Data Members
        [DataMember]
        public ClassificationGroupIdentity Identity { get; set; }

        /// <summary>
        /// Id, Version and Name are serialized alongside Identity. With no Order given, they are
        /// read alphabetically, so Id lands in the Initialize identity. Identity then replaces that
        /// object, and Name and Version are written into the new one. These accessors need a
        /// non-null Identity.
        /// </summary>
        [DataMember]
        public string Id
        {
            get { return Identity.Id; }
            set { Identity.Id = value; }
        }

        [DataMember]
        public double Version
        {
            get { return Identity.Version; }
            set { Identity.Version = value; }
        }

        [DataMember]
        public string Name
        {
            get { return Identity.Name; }
            set { Identity.Name = value; }
        }


        [DataMember]
        public ResourceIdentity LockedBy { get; set; }

        [DataMember]
        public TransConfModule LockedByModule { get; set; }

        [DataMember]
        public ResourceIdentity LastModifiedBy { get; set; }

        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        [DataMember]
        public SourceControlItemStatus SourceControlStatus { get; set; }

        [DataMember]
        public bool IsSharedProject { get; set; }
        #endregion
        #region Private Functions

        /// <summary>
        ///     Initializes class to meet the initial default state.
        /// </summary>
        private void Initialize()
        {
            Identity = new ClassificationGroupIdentity();
            LockedBy = null;
            LockedByModule = TransConfModule.None;
            LastModifiedBy = null;
        }

        #endregion
        #region On Desrializing

        /// <summary>
        ///     Handle operations about to be excuted during the deserializing.
        /// </summary>
        /// <param name="context">The <seealso cref="StreamingContext" /> details to be used.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion

    }
}
