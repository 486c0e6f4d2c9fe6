/*
 * Supplies the backing list, the dirty flags and the overridden hooks for ChangeTrackingListBase.
 * Unlike the dictionary, its flags describe only the list itself, not its items. Dirty tracking
 * can be switched off with SetDirtyControl, and protobuf deserialization switches it off before
 * members are filled and back on afterwards.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Galtarix.CEBPM.DataLayer.Common.Properties;

namespace Galtarix.CEBPM.DataLayer.Common.ChangeTracking
{
    /// <summary>
    /// IgnoreListHandling makes protobuf-net serialize this type through its ProtoMember fields
    /// instead of treating it as a plain list.
    /// </summary>
    [ProtoContract(IgnoreListHandling = true)]
    public class ChangeTrackingList<T> : ChangeTrackingListBase<T>, IChangeTracker
    {
        [DataMember, ProtoMember(1)]
        protected readonly List<T> _list;
        [DataMember, ProtoMember(2)]
        protected bool _isDirty;
        [IgnoreDataMember]
        protected bool _isRuntimeInstanceDirty;
        /// <summary>
        /// When false, both HandleObjectChanged and UpdateDirty return without effect, so neither
        /// changes nor ResetDirty or SetAsDirty alter the flags.
        /// </summary>
        [IgnoreDataMember]
        protected bool _doDirtyTracking;

        protected override List<T> Container => _list;

        public bool ChangesAllowed { get; private set; } = true;

        public ChangeTrackingList()
        {
            _list = new List<T>();
            _doDirtyTracking = true;
        }

        public ChangeTrackingList(int capacity)
        {
            _list = new List<T>(capacity);
            _doDirtyTracking = true;
        }

        public void SetDirtyControl(bool enabled)
        {
            _doDirtyTracking = enabled;
        }

        protected override void CheckChangesAllowed()
        {
            if (!ChangesAllowed)
            {
                // The message text comes from the resource file, unlike the dictionary, which uses
                // a literal.
                throw new InvalidOperationException(Resources.ObjectReadOnly);
            }
        }

        protected override void HandleObjectChanged()
        {
            if (_doDirtyTracking)
            {
                _isDirty = true;
                _isRuntimeInstanceDirty = true;
            }
        }

        public bool IsDirty
        {
            get { return _isDirty; }
        }

        public bool IsRuntimeInstanceDirty => _isRuntimeInstanceDirty;

        /// <summary>
        /// Affects only this list. Items are not visited, unlike in the dictionary version.
        /// </summary>
        public void SetChangesAllowed(bool allowChanges)
        {
            ChangesAllowed = allowChanges;
        }

        public void ResetDirty(DirtyUpdateOptions options = DirtyUpdateOptions.Default)
        {
            UpdateDirty(dirty: false, options);
        }

        public void SetAsDirty(DirtyUpdateOptions options = DirtyUpdateOptions.Default)
        {
            UpdateDirty(dirty: true, options);
        }

        protected virtual void UpdateDirty(bool dirty, DirtyUpdateOptions options = DirtyUpdateOptions.Default)
        {
            // While tracking is off, even ResetDirty is ignored, so any flags set before tracking
            // was disabled survive.
            if (!_doDirtyTracking) return;

            if (options.HasFlag(DirtyUpdateOptions.UpdateRuntimeInstance))
            {
                _isRuntimeInstanceDirty = dirty;
            }

            if (options.HasFlag(DirtyUpdateOptions.UpdatePersistent))
            {
                _isDirty = dirty;
            }
        }

        /// <summary>
        /// Runs before protobuf populates the fields, so filling the list during load cannot raise
        /// the dirty flags. _isDirty itself is restored from the payload.
        /// </summary>
        [ProtoBeforeDeserialization]
        private void BeforeSerialization()
        {
            SetDirtyControl(enabled: false);
        }

        /// <summary>
        /// Turns tracking back on once loading finishes, so later edits are recorded.
        /// </summary>
        [ProtoAfterDeserialization]
        private void AfterSerialization()
        {
            SetDirtyControl(enabled: true);
        }
    }
}
