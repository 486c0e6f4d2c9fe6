namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Specifies association type.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DataModelAssociationType
    {
        /// <summary>
        /// Association type is business process.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        BusinessProcess,

        /// <summary>
        /// Association type is custom service.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        CustomService,

        /// <summary>
        /// Association type is business rule.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        BusinessRule,

        /// <summary>
        /// Association type is case fragment.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        CaseFragment,

        /// <summary>
        /// Association type is case definition.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        CaseDefinition,

        /// <summary>
        /// Association type is form.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Form,

        /// <summary>
        /// Association type is form template.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        FormTemplate,
        // Members the repositories (017, 037, 054) name.
        [System.Runtime.Serialization.EnumMember]
        DataModelFormInstance,
        [System.Runtime.Serialization.EnumMember]
        DataModelFormTemplate,
    }
}
