using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Indicates the allowed rule operation types.
    /// </summary>
    [DataContract]
    public enum OperationType
    {
        /// <summary>
        /// Represents the shared script.
        /// </summary>
        [EnumMember]
        Script,

        /// <summary>
        /// Represents the COM objects.
        /// </summary>
        [EnumMember]
        ComObject,

        /// <summary>
        /// Represents the ordinary operation.
        /// </summary>
        [EnumMember]
        Ordinary,

        /// <summary>
        /// Represents the system object.
        /// </summary>
        [EnumMember]
        SystemObject,

        /// <summary>
        /// Represents the transactional operation.
        /// </summary>
        [EnumMember]
        Transactional,

        /// <summary>
        /// Represents the create new job.
        /// </summary>
        [EnumMember]
        CreateNewJob,

        /// <summary>
        /// Represnts the ST Node operation.
        /// </summary>
        [EnumMember]
        STNode,

        /// <summary>
        /// Represnts the DotNet Object operation.
        /// </summary>
        [EnumMember]
        DotNetObject,

        /// <summary>
        /// Represnts the WebService Operation.
        /// </summary>
        [EnumMember]
        WebService,

        /// <summary>
        /// Represent the create new subjob.
        /// </summary>
        [EnumMember]
        CreateNewSubJob,

        /// <summary>
        /// Represent the XMLT Script.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XMLT", 
            Justification = "XMLT is a technology platform")]
        [EnumMember]
        XMLT,

        /// <summary>
        /// Represent the CSharp Script.
        /// </summary>
        [EnumMember]
        CSharpT,

        /// <summary>
        /// Represent the VB.NET Script.
        /// </summary>
        [EnumMember]
        VBNetT,

        /// <summary>
        /// Represents the Data Access Script.
        /// </summary>
        [EnumMember]
        DataAccess,

        /// <summary>
        /// Represents the Process Design Script.
        /// </summary>
        [EnumMember]
        Design,

        /// <summary>
        /// Represents the Synch Script.
        /// </summary>
        [EnumMember]
        Synch,

        /// <summary>
        /// Represent the Sleep script.
        /// </summary>
        [EnumMember]
        Sleep,

        /// <summary>
        /// Represent the Job Owne rscript.
        /// </summary>
        [EnumMember]
        JobOwner,

        /// <summary>
        /// Represent Get Job Variable Node in the storyline.
        /// </summary>
        [EnumMember]
        GetJobVariableNode,

        /// <summary>
        /// Represents the Research and Investigation ST Node.
        /// </summary>
        [EnumMember]
        ResInfo,

        /// <summary>
        /// Represents the Business Activity Monitoring ST Node.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "BAM",
            Justification = "BAM is a technology platform")]
        [EnumMember]
        BAM
    }
}
