using System.ComponentModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Complete reference type
    /// </summary>
    [DataContract]
    public enum CompleteReferenceType
    {
        /// <summary>
        /// Load from URL
        /// </summary>
        [EnumMember]
        [Description("LoadFromURL")]
        LoadFromUrl,
        /// <summary>
        /// Load from full name
        /// </summary>
        [EnumMember]
        [Description("LoadFromFullName")]
        LoadFromFullName,
        /// <summary>
        /// Use a proxy generated from WSDL.
        /// Note: - this is still a console execution.
        /// </summary>
        [EnumMember]
        [Description("WebServiceProxy")]
        WebServiceProxy,
        /// <summary>
        /// Load from agility asset store
        /// </summary>
        [EnumMember]
        [Description("AssetServiceProxy")]
        LoadFromStore,
        /// <summary>
        /// Uses a proxy generated from an OpenAPI definition
        /// </summary>
        [EnumMember]
        [Description("OpenAPIProxy")]
        OpenAPIProxy,
        [EnumMember]
        BuiltInAssembly,
        [EnumMember]
        DotNetAssemblyFromStore = LoadFromStore,
        [EnumMember]
        ExternalDotNetAssembly = 7,
        [EnumMember]
        FileSystem,
        [EnumMember]
        Library,
        [EnumMember]
        OpenApiWebServiceReference,
        [EnumMember]
        RegistryLibrary,
        [EnumMember]
        StreamFile = LoadFromStore,
        [EnumMember]
        WebService = 13,
        [EnumMember]
        WebServiceLibrary,
        [EnumMember]
        WebServiceOpenAPI,
        [EnumMember]
        WebServicePublicationLibrary,
        [EnumMember]
        WebServiceReference,
    }
}
