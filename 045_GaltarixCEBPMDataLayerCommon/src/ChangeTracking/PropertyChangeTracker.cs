using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Galtarix.CEBPM.DataLayer.Common.Properties;

namespace Galtarix.CEBPM.DataLayer.Common.ChangeTracking
{
    /// <summary>
    /// Tracking of entity changes by properties setters.
    /// 
    /// This is default implementation of <see cref="IChangeTracker"/> 
    /// that tracks changes manually in each property setter.
    /// </summary>
    [DataContract]
    public abstract class PropertyChangeTracker : IChangeTracker
    {
        #region Public Properties

        /// <summary>
        /// Sets flag allowing changes in the entity object itself and child objects.
        /// </summary>
        [IgnoreDataMember]
        [Browsable(false)]
        public bool ChangesAllowed { get; protected set; } = true;

        /// <summary>
        /// Gets flag indicating if some changes were done after the object has been loaded from the persistent storage or the dirty flag has been reset.
        /// Use <see cref="ResetDirty"/> to reset the flag.
        /// </summary>
        [IgnoreDataMember]
        [Browsable(false)]
        public bool IsDirty
        {
            get
            {
                // True if this object changed or any connected sub-tracker is dirty; with none
                // connected only the own flag counts.
                return IsDirtyField || _subTrackers?.Find(t => t.IsDirty) != null;
            }
        }

        /// <summary>
        /// Gets flag indicating if some changes were done after the object has been loaded from the persistent storage or the flag has been reset.
        /// Use <see cref="ResetDirty"/> to reset the flag.
        /// </summary>
        [IgnoreDataMember]
        [Browsable(false)]
        public bool IsRuntimeInstanceDirty
        {
            get
            {
                // Same as IsDirty, but for the runtime flag, which is kept here rather than in the
                // derived class.
                return _runtimeDirtyField || _subTrackers?.Find(t => t.IsRuntimeInstanceDirty) != null;
            }
        }
        #endregion

        #region Protected Properties

        /// <summary>
        /// Derived classes supply storage for the persistent dirty flag.
        /// </summary>
        [IgnoreDataMember]
        protected abstract bool IsDirtyField { get; set; }

        #endregion

        #region Protected Members

        /// <summary>
        /// Returns true only when the value changed; an equal value neither checks the lock nor
        /// marks dirty.
        /// </summary>
        protected bool SetReferenceType<T>(ref T backingField, T newValue, [CallerMemberName] string propertyName = "") where T : class
        {
            bool setProp = false;
            if (!EqualityComparer<T>.Default.Equals(backingField, newValue))
            {
                CheckChangesAllowed(propertyName);

                // The old value is disconnected so its later changes no longer make this object
                // dirty.
                if (backingField != null && backingField is IChangeTracker oldVal)
                {
                    DisconnectSubTrackers(oldVal);
                }

                backingField = newValue;

                // Marked dirty before the new value is connected, so the flags cover the
                // assignment itself.
                ObjectIsChanged();

                // A new value that tracks changes is connected so its own edits mark this object
                // dirty.
                if (newValue != null && newValue is IChangeTracker newTrack)
                {
                    ConnectSubTrackers(newTrack);
                }

                setProp = true;
            }

            return setProp;
        }

        /// <summary>
        /// Equal values are ignored, so setting the same value on a locked object does not throw.
        /// </summary>
        protected bool SetValueType<T>(ref T backingField, T newValue, [CallerMemberName] string propertyName = "") where T : struct
        {
            bool setProp = false;
            if (!EqualityComparer<T>.Default.Equals(backingField, newValue))
            {
                CheckChangesAllowed(propertyName);

                backingField = newValue;

                ObjectIsChanged();

                setProp = true;
            }

            return setProp;
        }

        /// <summary>
        /// Every null/value combination is handled: null to null is no change, and value to null or
        /// null to value always counts as a change.
        /// </summary>
        protected bool SetNullable<T>(ref T? backingField, T? newValue, [CallerMemberName] string propertyName = "") where T : struct
        {
            bool setProp = false;
            if (backingField.HasValue)
            {
                if (newValue.HasValue)
                {
                    if (!EqualityComparer<T>.Default.Equals(backingField.Value, newValue.Value))
                    {
                        CheckChangesAllowed(propertyName);

                        backingField = newValue;

                        ObjectIsChanged();

                        setProp = true;
                    }
                }
                else
                {
                    CheckChangesAllowed(propertyName);

                    backingField = null;

                    ObjectIsChanged();

                    setProp = true;
                }
            }
            else if (newValue.HasValue)
            {
                CheckChangesAllowed(propertyName);

                backingField = newValue;

                ObjectIsChanged();

                setProp = true;
            }

            return setProp;
        }


        /// <summary>
        /// Connects objects tracking by parent <see cref="PropertyChangeTracker"/> object.
        /// </summary>
        protected void ConnectSubTrackers(params IChangeTracker[] objectsToTrack)
        {
            foreach (var objectTrack in objectsToTrack)
            {
                // Null entries are skipped; duplicates are added only once, compared by reference.
                if (objectTrack != null)
                {
                    var objExists = true;
                    // The list is created lazily, sized to the number of objects passed in.
                    if (_subTrackers == null)
                    {
                        _subTrackers = new List<IChangeTracker>(objectsToTrack.Length);
                    }
                    else
                    {
                        // check if exists already in the collection
                        objExists = !_subTrackers.Exists((t) => { return t == objectTrack; });
                    }
                    if (objExists)
                    {
                        _subTrackers.Add(objectTrack);
                    }
                }
            }
        }

        /// <summary>
        /// Disconnects objects tracking by parent <see cref="PropertyChangeTracker"/> object.
        /// </summary>
        protected void DisconnectSubTrackers(params IChangeTracker[] objectsToNotTrack)
        {
            if (_subTrackers != null)
            {
                foreach (var objectTrack in objectsToNotTrack)
                {
                    // Unknown or null objects are skipped.
                    if (objectTrack != null && _subTrackers.IndexOf(objectTrack) >= 0)
                    {
                        _subTrackers.Remove(objectTrack);
                    }
                }
            }
        }

        protected void CheckChangesAllowed(string propertyName)
        {
            if (!ChangesAllowed)
            {
                // Names the rejected property in the message; the format is culture-invariant.
                throw new InvalidOperationException(
                    string.Format(System.Globalization.CultureInfo.InvariantCulture, Resources.PropertyModificationIsNotAllowed, propertyName));
            }
        }

        /// <summary>
        /// Overrides should still call the base so both flags are set.
        /// </summary>
        protected virtual void ObjectIsChanged()
        {
            IsDirtyField = true;
            _runtimeDirtyField = true;
        }
        #endregion

        #region //IChangeTracker members

        public void SetChangesAllowed(bool allowChanges)
        {
            ChangesAllowed = allowChanges;

            // Only connected sub-trackers get the lock, so objects not connected through setters
            // are not affected.
            _subTrackers?.ForEach(t => t.SetChangesAllowed(allowChanges));
        }

        /// <summary>
        /// Resets dirty flag on the object itself and recursively child objects.
        /// </summary>
        public void ResetDirty(DirtyUpdateOptions options = DirtyUpdateOptions.Default)
        {
            // Each option bit selects one flag, the same way as in ChangeTrackingSet.
            if (options.HasFlag(DirtyUpdateOptions.UpdateRuntimeInstance))
            {
                _runtimeDirtyField = false;
            }

            if (options.HasFlag(DirtyUpdateOptions.UpdatePersistent))
            {
                IsDirtyField = false;
            }

            // Reset all property trackers
            _subTrackers?.ForEach(t => t.ResetDirty(options));
        }

        /// <summary>
        /// Sets dirty flag on the object itself and recursively child objects.
        /// </summary>
        public void SetAsDirty(DirtyUpdateOptions options = DirtyUpdateOptions.Default)
        {
            if (options.HasFlag(DirtyUpdateOptions.UpdateRuntimeInstance))
            {
                _runtimeDirtyField = true;
            }

            if (options.HasFlag(DirtyUpdateOptions.UpdatePersistent))
            {
                IsDirtyField = true;
            }

            // Set all property trackers as dirty
            _subTrackers?.ForEach(st => st.SetAsDirty(options));
        }
        #endregion

        #region Private Data

        /// <summary>
        /// Not serialized, so after deserialization the runtime flag starts cleared.
        /// </summary>
        [IgnoreDataMember]
        private bool _runtimeDirtyField;

        /// <summary>
        /// Tracks also all nested trackable objects. Therefore if a contained object is changed entity can detect the change.
        /// </summary>
        /// <remarks>
        /// This list contains references to all items that are also tracked by property setters. It's here to simply iterate over the list and ask for flags.
        /// </remarks>
        [IgnoreDataMember]
        private List<IChangeTracker> _subTrackers;

        /// <summary>
        /// Restores the default that the property initializer gives when constructors are not run.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializingChangeTracker(StreamingContext context)
        {
            ChangesAllowed = true;
        }

        #endregion
    }
}
