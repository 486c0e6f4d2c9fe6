/*
 * Exercises the change tracking of lists, sets, dictionaries and entities built on
 * PropertyChangeTracker. The tests cover what counts as a change: writing an equal value, removing
 * an absent item or re-adding a present one does not, while sorting does. They check that
 * SetChangesAllowed(false) makes every mutating call throw InvalidOperationException and leaves
 * the contents as they were. Containers report the changes of the entities and tracked lists they
 * hold, and pass ResetDirty and the lock on to them. Two round trips, one through protobuf-net and
 * one through DataContractSerializer, show which flags survive and that a read-back entity still
 * takes changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using Galtarix.CEBPM.DataLayer.Common.ChangeTracking;
using ProtoBuf;
using Xunit;

namespace Tests.DataLayerCommon
{
    /// <summary>
    /// The change tracking of the data layer's entities and collections (045): what counts as a
    /// change, the read-only lock, and the persistent and runtime dirty flags.
    /// </summary>
    public class ChangeTrackingTests
    {
        [Fact]
        public void AListTracksRealChangesAndALockedListRefusesThem()
        {
            var list = new ChangeTrackingList<string> { "a" };
            // This overload clears only the runtime flag, so a freshly filled list stays
            // persistently dirty, as the two asserts show.
            list.ResetDirty(DirtyUpdateOptions.UpdateRuntimeInstance);
            Assert.True(list.IsDirty);
            Assert.False(list.IsRuntimeInstanceDirty);

            // The plain ResetDirty clears the persistent flag. After it, storing the same "a" into
            // slot 0 and removing "x", which is not in the list, both count as no change.
            list.ResetDirty();
            list[0] = "a";
            list.Remove("x");
            Assert.False(list.IsDirty);

            // Once locked, Add throws, and the following assert shows the refused call left the
            // single item in place.
            list.SetChangesAllowed(false);
            Assert.Throws<InvalidOperationException>(() => list.Add("b"));
            Assert.Equal(new[] { "a" }, list);
        }

        [Fact]
        public void SortingIsAChangeThatALockedListRefuses()
        {
            var list = new ChangeTrackingList<string> { "b", "a" };
            list.ResetDirty();
            // The Comparison overload reorders "b","a" into "a","b", and the reordering alone sets
            // IsDirty again after the reset.
            list.Sort(string.CompareOrdinal);
            Assert.Equal(new[] { "a", "b" }, list);
            Assert.True(list.IsDirty);

            list.SetChangesAllowed(false);
            // A descending comparer would reverse the list, but the lock refuses it and the order
            // stays "a","b".
            Assert.Throws<InvalidOperationException>(() => list.Sort((x, y) => string.CompareOrdinal(y, x)));
            Assert.Equal(new[] { "a", "b" }, list);
        }

        [Fact]
        public void AListReadBackFromProtobufKeepsItsItemsAndItsSavedFlagButNotTheRuntimeOne()
        {
            var clean = new ChangeTrackingList<string> { "a", "b" };
            // The list is reset before the round trip, so the copy reads back clean, and an Add on
            // the copy still marks it dirty.
            clean.ResetDirty();
            var copy = RoundTrip(clean);
            Assert.Equal(new[] { "a", "b" }, copy);
            Assert.False(copy.IsDirty);
            copy.Add("c");
            Assert.True(copy.IsDirty);

            // A list that was never reset comes back persistently dirty, but its runtime flag
            // reads false after deserialization.
            var dirty = RoundTrip(new ChangeTrackingList<string> { "a" });
            Assert.True(dirty.IsDirty);
            Assert.False(dirty.IsRuntimeInstanceDirty);
        }

        [Fact]
        public void AnEntityIsDirtyThroughItsConnectedValuesAndItsLockNamesTheProperty()
        {
            var page = new Page { Name = "p1" };
            // A new entity with one assigned property starts dirty.
            Assert.True(page.IsDirty);
            page.ResetDirty();
            // Assigning the equal string "p1", and null to a Rotation that is already null, leave
            // the entity clean.
            page.Name = "p1";
            page.Rotation = null;
            Assert.False(page.IsDirty);

            var tags = new ChangeTrackingList<string>();
            // Assigning a tracked list connects it to the page, so the later Add inside the list
            // makes the page dirty although no setter ran.
            page.Tags = tags;
            page.ResetDirty();
            tags.Add("x");
            Assert.True(page.IsDirty);
            // A replaced value is no longer followed.
            page.Tags = new ChangeTrackingList<string>();
            // The old list still holds its unreset Add of "x", yet after this reset the page reads
            // clean, so that list's state no longer counts.
            page.ResetDirty();
            Assert.False(page.IsDirty);

            page.SetChangesAllowed(false);
            // The setter's exception message contains the property name "Name". The lock also
            // reaches Rotation and the connected Tags list.
            Assert.Contains("Name", Assert.Throws<InvalidOperationException>(() => page.Name = "p2").Message);
            Assert.Throws<InvalidOperationException>(() => page.Rotation = 90);
            Assert.Throws<InvalidOperationException>(() => page.Tags.Add("y"));
        }

        [Fact]
        public void SetsAndDictionariesReportTheirEntitiesChangesAndPassResetAndLockOnToThem()
        {
            var inSet = new Page();
            var tracked = new ChangeTrackingSet<Page>();
            ISet<Page> set = tracked;
            // The Add goes through ISet<Page>, whose Add returns false for an item already
            // present, as the later re-add shows.
            set.Add(inSet);
            var inDictionary = new Page();
            var dictionary = new ChangeTrackingDictionaryBase<string, Page> { { "p", inDictionary } };
            tracked.ResetDirty();
            dictionary.ResetDirty();
            // Re-adding the same entity to the set and storing the same entity under the same key
            // are both no change.
            Assert.False(set.Add(inSet));
            dictionary["p"] = inDictionary;
            Assert.False(tracked.IsDirty || dictionary.IsDirty);

            // A property change inside a contained entity makes each container dirty, in both its
            // persistent and its runtime flag.
            inSet.Name = "changed";
            inDictionary.Name = "changed";
            Assert.True(tracked.IsDirty && tracked.IsRuntimeInstanceDirty);
            Assert.True(dictionary.IsDirty && dictionary.IsRuntimeInstanceDirty);
            // Resetting a container also resets the entities it holds, so both pages read clean
            // afterwards.
            tracked.ResetDirty();
            dictionary.ResetDirty();
            Assert.False(inSet.IsDirty || inDictionary.IsDirty);

            // The container lock is pushed down to the entities, and the containers' own mutators
            // throw too, even a UnionWith with an empty array.
            tracked.SetChangesAllowed(false);
            dictionary.SetChangesAllowed(false);
            Assert.Throws<InvalidOperationException>(() => inSet.Name = "locked");
            Assert.Throws<InvalidOperationException>(() => inDictionary.Name = "locked");
            Assert.Throws<InvalidOperationException>(() => set.UnionWith(new Page[0]));
            Assert.Throws<InvalidOperationException>(() => dictionary.AddOrUpdate("q", new Page()));
        }

        [Fact]
        public void AnEntityReadBackByTheDataContractSerializerTakesChanges()
        {
            // DataContractSerializer creates the object without running its constructors. The test
            // checks that the setter still stores the new value on such a copy.
            var serializer = new DataContractSerializer(typeof(Batch));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, new Batch { Name = "b1" });
                stream.Position = 0;
                var copy = (Batch)serializer.ReadObject(stream);

                copy.Name = "b2";
                Assert.Equal("b2", copy.Name);
            }
        }

        private static ChangeTrackingList<string> RoundTrip(ChangeTrackingList<string> list)
        {
            using (var stream = new MemoryStream())
            {
                // The stream is rewound after Serialize so that Deserialize reads from the first
                // byte.
                Serializer.Serialize(stream, list);
                stream.Position = 0;
                return Serializer.Deserialize<ChangeTrackingList<string>>(stream);
            }
        }

        /// <summary>An entity of the data layer: its setters go through the tracker.</summary>
        private sealed class Page : PropertyChangeTracker
        {
            private string _name;
            private int? _rotation;
            private ChangeTrackingList<string> _tags;

            public string Name
            {
                get { return _name; }
                // Reference types such as the string and the list go through SetReferenceType, and
                // the nullable Rotation through SetNullable. These base calls compare against the
                // old value and check the lock.
                set { SetReferenceType(ref _name, value); }
            }

            public int? Rotation
            {
                get { return _rotation; }
                set { SetNullable(ref _rotation, value); }
            }

            public ChangeTrackingList<string> Tags
            {
                get { return _tags; }
                set { SetReferenceType(ref _tags, value); }
            }

            /// <summary>
            /// Each entity supplies the storage of the tracker's dirty flag as a plain
            /// auto-property.
            /// </summary>
            protected override bool IsDirtyField { get; set; }
        }

        /// <summary>An entity stored through its data contract.</summary>
        [DataContract]
        private sealed class Batch : PropertyChangeTracker
        {
            /// <summary>
            /// Only the field is a data member, so the serializer writes and restores _name
            /// directly without going through the Name setter.
            /// </summary>
            [DataMember]
            private string _name;

            public string Name
            {
                get { return _name; }
                set { SetReferenceType(ref _name, value); }
            }

            /// <summary>
            /// Not marked as a data member here, so this class does not serialize it.
            /// </summary>
            protected override bool IsDirtyField { get; set; }
        }
    }
}
