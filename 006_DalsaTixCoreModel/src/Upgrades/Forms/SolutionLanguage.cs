/*
 * Describes a language used by a solution, with a flag for whether it is the neutral one, plus a
 * collection type.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Upgrades.Forms
{
    [DataContract]
    public class SolutionLanguage
    {
        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public bool IsNeutral { get; set; }
    }

    public class SolutionLanguageCollection : BaseCollection<SolutionLanguage>
    {
    }
}
