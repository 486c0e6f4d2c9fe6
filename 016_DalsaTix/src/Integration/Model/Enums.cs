/*
 * Holds the enums the integration model shares for CRM versions, SDK message names and plugin
 * registration settings. Only CrmVersions is marked for WCF data-contract serialization. Enums
 * with no explicit numbers count from zero in declaration order, so default(T) is their first
 * member.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Integration.Model
{
    /// <summary>
    /// Only members with EnumMember are serialized, so a new CrmVersions value needs that attribute
    /// as well.
    /// </summary>
    [DataContract]
    public enum CrmVersions
    {
        [EnumMember]
        Pre2011,

        [EnumMember]
        [System.ComponentModel.Description("Post 2011")]
        Post2011,

        [EnumMember]
        Crm2011
    }

    /// <summary>
    /// Enumerations
    /// </summary>
    /// 
    public enum ImageOperationOption
    {
        Create,
        Update,
        Delete
    }

    /// <summary>
    /// Enumerations
    /// </summary>
    /// 
    public enum SdkMessageName
    {
        /// <summary>
        /// The values run from 0 for Create to 12 for SetStateDynamicEntity, so inserting a name
        /// shifts every later value.
        /// </summary>
        Create, Update, Delete, Retrieve,
        Assign, GrantAccess, ModifyAccess, RetrieveMultiple, RetrievePrincipalAccess,
        RetrieveSharedPrincipalsAndAccess, RevokeAccess, SetState, SetStateDynamicEntity
    }

    /// <summary>
    /// Enumerations
    /// </summary>
    /// 
    public enum XrmIsolationMode
    {
        Invalid,
        None,
        Sandbox
    }

    /// <summary>
    /// Enumerations
    /// </summary>
    /// 
    public enum XrmPluginStepMode
    {
        /// <summary>
        /// Synchronous is 0, so default(XrmPluginStepMode) is Synchronous even though it is listed
        /// second.
        /// </summary>
        Asynchronous = 1,
        Synchronous = 0
    }

    /// <summary>
    /// Enumerations
    /// </summary>
    /// 
    public enum XrmPluginIsolatable
    {
        /// <summary>
        /// With Yes at 0, No is 1 and Unknown is 2.
        /// </summary>
        Yes = 0,
        No,
        Unknown
    }

    /// <summary>
    /// Enumerations
    /// </summary>
    /// 
    public enum XrmPluginStepInvocationSource
    {
        Parent,
        Child
    }

    /// <summary>
    /// Enumerations
    /// </summary>
    /// 
    public enum XrmPluginStepDeployment
    {
        ServerOnly,
        OfflineOnly,
        Both,
        Server
    }

    /// <summary>
    /// Enumerations
    /// </summary>
    /// 
    public enum XrmImageType
    {
        PreImage,
        PostImage,
        /// <summary>
        /// Both is 2 and None is 3, so default(XrmImageType) is PreImage and not None.
        /// </summary>
        Both,
        None
    }

    public enum ImageMerge
    {
        None,
        Parent,
        Child,
        EmailActivity
    }

    /// <summary>
    /// Enumerations
    /// </summary>
    /// 
    public enum XrmPluginStepStage
    {
        /// <summary>
        /// Invalid takes 0. No member uses 30, so casting 30 gives a value with no name.
        /// </summary>
        Invalid,
        PreValidation = 10,
        PreOperation = 20,
        PostOperation = 40,
        PostOperationDeprecated = 50
    }

    public enum XrmAssemblySourceType
    {
        Database,
        Disk,
        GAC
    }

    public enum XrmPluginType
    {
        Plugin,
        WorkflowActivity
    }
}
