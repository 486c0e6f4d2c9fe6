/*
 * Selects which dirty flags, persistent or runtime, ResetDirty and SetAsDirty update.
 */
using System;

namespace Galtarix.CEBPM.DataLayer.Common.ChangeTracking
{
    [Flags]
    public enum DirtyUpdateOptions
    {
        UpdatePersistent = 1,
        UpdateRuntimeInstance = 2,
        /// <summary>
        /// Equals 3, so both flags get updated.
        /// </summary>
        Default = UpdatePersistent | UpdateRuntimeInstance
    }
}
