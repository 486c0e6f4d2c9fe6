/*
 * Data-contract pair of a checklist name and display text; the constructor starts both as empty
 * strings, so neither is null until a caller sets it.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Checklists
{
    [DataContract]
    public class ChecklistSummary
    {
        public ChecklistSummary()
        {
            Name = string.Empty;
            DisplayText = string.Empty;
        }
        /// <summary>
        /// Identity
        /// </summary>
        [DataMember] public string Name { get; set; }

        /// <summary>
        /// Checklist DisplayText
        /// </summary>
        [DataMember] public string DisplayText { get; set; }
    }
}
