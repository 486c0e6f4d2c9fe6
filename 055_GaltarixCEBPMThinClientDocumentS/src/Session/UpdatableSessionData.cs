/*
 * Snapshot of the mutable part of an InternalSessionData, identified by the session's UpdatedId,
 * which a session store can keep apart from the main session entry and later apply with
 * InternalSessionData.Update. The constructor takes the references held by the source session, so
 * the snapshot and the session share the same collections and change container until either side
 * assigns a new one.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ProtoBuf;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Session
{
    [Serializable]
    [DataContract]
    [ProtoContract]
    [ProtoInclude(100, typeof(ChangeTrackerSet<String>))]
    public class UpdatableSessionData
    {
        public const String KEY = "Galtarix.UpdatableSessionData";

        [DataMember(Order = 1)]
        public String Id { get; private set; }

        [DataMember(Order = 2)]
        public String BatchId { get; private set; }

        [DataMember(Order = 3)]
        public String NewBaseFolderId;

        [DataMember(Order = 4)]
        public IList<String> CachedDocIds;

        [DataMember(Order = 5)]
        internal ChangeTrackerSet<String> NewPagesNotLicensed;

        [DataMember(Order = 6)]
        internal ChangeTrackerSet<String> DocIdsToBeCommitted;

        [DataMember(Order = 7)]
        internal ChangeTrackerSet<String> DocIdsChangedInSession;

        [DataMember(Order = 8)]
        public ChangeContainer Changes;

        [DataMember(Order = 9)]
        public String ReportingBatchSession;

        [DataMember(Order = 10)]
        public IDictionary<string, Licensing.ImageExtendedProperties> ImagesAndExtendedInfoDictionary;

        private UpdatableSessionData() { }

        /// <summary>
        /// For a SessionData that is not an InternalSessionData, only BatchId and
        /// ReportingBatchSession are filled and Id stays null.
        /// </summary>
        public UpdatableSessionData(SessionData sessionData)
        {
            var internalSessionData = sessionData as InternalSessionData;

            BatchId = sessionData.BatchId;
            ReportingBatchSession = sessionData.ReportingBatchSession;

            if (internalSessionData != null)
            {
                Id = internalSessionData.UpdatedId;
                NewBaseFolderId = internalSessionData.NewBaseFolderId;
                CachedDocIds = internalSessionData.CachedDocIds;

                // These explicit casts require the session's sets to be ChangeTrackerSet<String>
                // instances at runtime; any other ISet<String> makes them throw
                // InvalidCastException, while a null set passes through as null.
                NewPagesNotLicensed = (ChangeTrackerSet<String>) internalSessionData.NewPagesNotLicensed;
                DocIdsToBeCommitted = (ChangeTrackerSet<string>) internalSessionData.DocIdsToBeCommitted;
                DocIdsChangedInSession = (ChangeTrackerSet<string>) internalSessionData.DocIdsChangedInSession;

                Changes = internalSessionData.Changes;
                ImagesAndExtendedInfoDictionary = internalSessionData.ImagesAndExtendedInfoDictionary;
            }
        }

        /// <summary>
        /// Runs before the members are filled in during deserialization and writes the streaming
        /// context to the console.
        /// </summary>
        [OnDeserializing]
        internal void OnDeserializing(StreamingContext context)
        {
            Console.WriteLine(context.ToString());
        }
    }
}
