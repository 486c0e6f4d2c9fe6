/*
 * Carries a persona's Id and Name as data contract members; neither is initialized, so both stay
 * null until set.
 */
#region Using

using System.Runtime.Serialization;
using System.ServiceModel;

#endregion

namespace DalsaTix.Core.Model.Client
{
    #region PersonaInfo

    /// <summary>
    /// Contains Persona information.
    /// </summary>
    [DataContract]
    public class PersonaInfo
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    #endregion
}
