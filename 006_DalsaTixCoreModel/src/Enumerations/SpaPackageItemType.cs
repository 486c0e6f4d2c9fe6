using System.Linq;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Values are explicit and shared with stored and exchanged data, so existing numbers must not
    /// change. All is -1, outside the item range, and works only as a filter meaning every type.
    /// </summary>
    [DataContract]
    public enum SpaPackageItemType
    {
        [EnumMember]
        All = -1,
        [EnumMember]
        Process = 0,
        [EnumMember]
        Form = 1,
        [EnumMember]
        BusinessRule = 2,
        [EnumMember]
        Skin = 3,
        [EnumMember]
        Category = 4,
        [EnumMember]
        ExtractionGroup = 5,
        [EnumMember]
        ClassificationGroup = 6,
        [EnumMember]
        Folder = 7,
        [EnumMember]
        Case = 8,
        [EnumMember]
        CaseFragment = 9,
        [EnumMember]
        Query = 10,
        [EnumMember]
        WorkAllocationRule = 11,
        [EnumMember]
        Site = 12,
        [EnumMember]
        FormTemplate = 13,
        [EnumMember]
        CustomService = 14,
        [EnumMember]
        CustomServiceGroup = 15,
        [EnumMember]
        Lookup = 16,
        [EnumMember]
        Asset = 17,
        [EnumMember]
        Navigation = 18,
        [EnumMember]
        Dll = 19,
        [EnumMember]
        Persona = 20,
        [EnumMember]
        Theme = 21,
        [EnumMember]
        MiscellaneousFile = 22,
        [EnumMember]
        Resource = 23,
        [EnumMember]
        DataModel=24,
        [EnumMember]
        Package=25,
        [EnumMember]
        ImportConnection = 26,
        [EnumMember]
        ImportSource = 27,
        [EnumMember]
        FieldFormatter = 28,
        [EnumMember]
        Alert = 29,
        [EnumMember]
        Event = 30,
        [EnumMember]
        Target = 31,
        /// <summary>
        /// BenchmarkSet has no EnumMember attribute, so under the data contract this value is not
        /// among the enumeration's serializable members, unlike its neighbours.
        /// </summary>
        BenchmarkSet = 32,
        [EnumMember]
        JobSchedule = 33,
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId="Dotnet", Justification="required")]
        DotnetReference = 34,
        [EnumMember]
        AIProvider = 35,
        // Members the repositories (017, 037, 054) name.
        BusinessRules = 36,
        ConvApp = 37,
        CustomServices = 38,
        FormTemplates = 39,
        Forms = 40,
        HybridProcess = 41,
        Processes = 42,
    }
}
