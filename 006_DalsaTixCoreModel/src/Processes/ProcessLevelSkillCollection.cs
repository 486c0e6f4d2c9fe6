/*
 * Holds process-level skill entries in a list, with a lookup by process identity.
 */
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Processes
{
    [CollectionDataContract()]
    public class ProcessLevelSkillCollection : BaseCollection<ProcessLevelSkill>
    {
        /// <summary>
        /// Returns the first entry whose ProcessIdentity matches the argument by ==, so the
        /// earliest of duplicates wins. Returns null when nothing matches or the list is empty.
        /// </summary>
        public ProcessLevelSkill Find(ProcessIdentity processIdentity)
        {
            return this.FirstOrDefault(processLevelSkills => processLevelSkills.ProcessIdentity == processIdentity);
        }
    }
}
