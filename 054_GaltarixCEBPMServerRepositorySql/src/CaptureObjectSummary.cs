/*
 * Holds a read-only summary of a capture object: its identity, version and name, plus optional
 * status, sharing, lock and last-modified details. The three constructors each set a larger subset
 * of properties, and anything a constructor omits keeps its type's default value.
 */
namespace Galtarix.CEBPM.Server.Repository.SqlCommon
{
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Resources;
    using System;

    internal class CaptureObjectSummary
    {
        /// <summary>
        /// Only identity, version and name are set here, so status, lock and modification fields
        /// read as defaults, not as real values.
        /// </summary>
        internal CaptureObjectSummary(string id, double version, string name)
        {
            this.Id = id;
            this.Version = version;
            this.Name = name;
        }

        /// <summary>
        /// Adds status, sharing and the lock holder, as a user and a module; the last-modified pair
        /// stays at defaults.
        /// </summary>
        internal CaptureObjectSummary(string id, double version, string name, CaptureItemStatus status, bool isShared, ResourceIdentity lockedByUser, TransConfModule lockedByModule)
        {
            this.Id = id;
            this.Version = version;
            this.Name = name;
            this.Status = status;
            this.IsShared = isShared;
            this.LockedByModule = lockedByModule;
            this.LockedByUser = lockedByUser;
        }

        internal CaptureObjectSummary(string id, double version, string name, CaptureItemStatus status, bool isShared, ResourceIdentity lockedByUser, TransConfModule lockedByModule, DateTime lastModifiedDate, ResourceIdentity lastModified)
        {
            this.Id = id;
            this.Version = version;
            this.Name = name;
            this.Status = status;
            this.IsShared = isShared;
            this.LockedByModule = lockedByModule;
            this.LockedByUser = lockedByUser;
            this.LastModifiedDate = lastModifiedDate;
            // The lastModified argument fills LastModifiedBy.
            this.LastModifiedBy = lastModified;
        }

        /// <summary>
        /// Every property is get-only, so values fixed by a constructor cannot be reassigned later.
        /// </summary>
        internal string Name { get; }

        internal string Id { get; }

        internal double Version { get; }

        internal bool IsShared { get; }

        internal ResourceIdentity LockedByUser { get; }

        internal TransConfModule LockedByModule { get; }

        internal CaptureItemStatus Status { get; }

        internal ResourceIdentity LastModifiedBy { get; }

        internal DateTime LastModifiedDate { get; }
    }
}
