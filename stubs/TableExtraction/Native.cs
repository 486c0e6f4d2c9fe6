// Stand-in for the native half of the table-extraction engine and the XDoc interface assembly of
// the extraction engine, neither of which is in the tree: the native blocks the managed wrappers
// point at, and the settings interfaces they implement.
namespace std
{
    /// <summary>Native block of the class training settings.</summary>
    public struct ba
    {
        public int Id;
        public uint Handle;
    }

    /// <summary>Native block of the table label settings.</summary>
    public struct bl
    {
        public int Id;
        public uint Handle;
    }
}

namespace FendeDor.TableExtraction
{
    /// <summary>Native table-extraction processing object.</summary>
    public struct Processing
    {
        public int Id;
    }
}

namespace Galtarix.Cascade.XDoc.Interfaces
{
    public interface IClassTrainingSettings
    {
        bool OptimizeThresholds { get; set; }

        void Save();
    }

    public interface ITableLabelSettings
    {
        bool HasRowHeaders { get; set; }

        float Threshold { get; set; }

        int ColumnLabelsCount { get; }
    }
}
