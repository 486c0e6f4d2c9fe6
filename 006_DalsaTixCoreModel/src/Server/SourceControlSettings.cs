/*
 * Serializable wrapper around GIT settings; GITSettings starts null because no constructor creates
 * it.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;


namespace DalsaTix.Core.Model.Server
{
    /// <summary>
    /// General Source control settings
    /// </summary>
    [DataContract]
    public class SourceControlSettings
    {

        [DataMember]
        public GITSettings GITSettings { get; set; }

    }
}
