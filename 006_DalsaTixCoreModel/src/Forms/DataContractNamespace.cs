/*
 * Each constant is a compile-time string that appends a family suffix, such as "/capture" or
 * "/mfp", to the core data contract namespace.
 */
namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    /// Data contract namespaces of the form models, one per model family.
    /// </summary>
    public static class DataContractNamespace
    {
        public static class CaptureModels
        {
            public const string Value = CoreNamespace.CoreDataContractNamespace + "/capture";
        }

        public static class MFPModels
        {
            public const string Value = CoreNamespace.CoreDataContractNamespace + "/mfp";
        }

        public static class Platform
        {
            public static class Type
            {
                /// <summary>
                /// Platform types take the core namespace as it is, with no suffix, so they never
                /// collide with the suffixed families.
                /// </summary>
                public const string Value = CoreNamespace.CoreDataContractNamespace;
            }
        }
    }
}
