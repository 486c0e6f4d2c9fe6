/*
 * Versioned serialization contract. Deserialize receives the data's class version as its own
 * argument, separate from the ClassVersion property, so implementers can branch on it while
 * reading.
 */
using DalsaTix.Core.Model.Capture.Export;

namespace DalsaTix.Core.Model.Interfaces.Capture.Export
{
    public interface ISerialize
    {
        int ClassVersion { get; }
        void Serialize(Serializer serializer);
        void Deserialize(Deserialize deserializeData, int classVersion);
    }
}
