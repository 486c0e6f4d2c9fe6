/*
 * Serializable lock state of an item that may be a folder, holding the lock owner, lock time, type
 * details and a status. GetStatus turns a boolean into Locked or Unlocked and never returns
 * NotFound.
 */
using System;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    [DataContract]
    public class LockedItem
    {
        /// <summary>
        /// Values start at 1, so the default value 0, which a parameterless construction leaves in
        /// Status, is not a named member.
        /// </summary>
        public enum LockStatus
        {
            NotFound = 1,
            Locked = 2,
            Unlocked = 3
        }

        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "isFolder")]
        public bool IsFolder { get; set; }

        [DataMember(Name = "lockedBy")]
        public string LockedBy { get; set; }

        /// <summary>
        /// Nullable, so an item that is not locked can carry no time.
        /// </summary>
        [DataMember(Name = "lockedAt")]
        public DateTime? LockedAt { get; set; }

        [DataMember(Name = "typeName")]
        public string TypeName { get; set; }

        [DataMember(Name = "typeId")]
        public string TypeId { get; set; }

        [DataMember(Name = "typeVersion")]
        public double TypeVersion { get; set; }

        [DataMember(Name = "status")]
        public LockStatus Status { get; set; }

        public LockedItem() { }
        /// <summary>
        /// Sets only id, kind and status. The lock owner, time and type fields keep their defaults.
        /// </summary>
        public LockedItem(string id, bool isFolder, LockStatus status)
        {
            Id = id;
            IsFolder = isFolder;
            Status = status;
        }

        public static LockStatus GetStatus(bool isLocked)
        {
            if (!isLocked) return LockStatus.Unlocked;
            return LockStatus.Locked;
        }
    }
}
