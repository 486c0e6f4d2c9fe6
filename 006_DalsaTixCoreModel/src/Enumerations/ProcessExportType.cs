namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// Describe how associated maps should be exported
    /// </summary>  
    [DataContract]
    public enum ProcessExportType
    {
        /// <summary>
        /// None 
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// Process loaded in the process node with all of its associated maps
        /// </summary>
        [EnumMember]
        CombineAssociatedMaps = 1,

        /// <summary>
        /// Process loaded in the ProcessNode and it’s associated maps that are 
        /// loaded by the user in the TransformationNodes
        /// </summary>
        [EnumMember]
        IndividualAssociatedMaps = 2,
        [EnumMember]
        MapCaseDefinition = IndividualAssociatedMaps,
        [EnumMember]
        Web = IndividualAssociatedMaps,
        [EnumMember]
        AllFragments = CombineAssociatedMaps,
    }
}
