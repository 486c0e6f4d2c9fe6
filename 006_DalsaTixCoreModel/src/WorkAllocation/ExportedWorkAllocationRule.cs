/*
 * Holds one exported rule's XML text together with its file name. The collection adds rules only
 * when none already stored has the same file name, so FileName works as the duplicate key.
 */
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.WorkAllocation
{
    /// <summary>
    /// Represents an activity definition
    /// </summary>
    [DataContract]
    public class ExportedWorkAllocationRule
    {
        /// <summary>
        /// The definition collection
        /// </summary>
        [DataMember]
        public string Xml { get; set; }

        /// <summary>
        /// The definition file name
        /// </summary>
        [DataMember]
        public string FileName { get; set; }
    }

    /// <summary>
    /// ExportedWorkAllocationRuleCollection class
    /// </summary>
    public class ExportedWorkAllocationRuleCollection : BaseCollection<ExportedWorkAllocationRule>
    {
        /// <summary>
        /// AddUniqueData method 
        /// </summary>
        /// <param name="exportedWorkAllocationRuleCollection">ExportedWorkAllocationRuleCollection</param>
        public void AddUniqueData(ExportedWorkAllocationRuleCollection exportedWorkAllocationRuleCollection)
        {
            #region code contract
            ArgumentValidator.ValidateForNotNull("exportedWorkAllocationRuleCollection", exportedWorkAllocationRuleCollection);
            #endregion
            { 
            // Each match is added before the next item is checked. Duplicates inside the incoming
            // collection are therefore dropped too. For example, existing {a} plus incoming {a, b,
            // b} adds a single b.
            foreach (ExportedWorkAllocationRule expWAR in exportedWorkAllocationRuleCollection)
            {
                // The check compares FileName strings exactly and with case sensitivity. Two null
                // names count as equal, so only the first rule with a null name is kept.
                if (this.Find(ep => ep.FileName == expWAR.FileName) == null)
                {
                    this.Add(expWAR);
                }
                    }
            }
        }

        /// <summary>
        /// AddUniqueDataItem method 
        /// </summary>
        /// <param name="exportedWorkAllocationRule">ExportedWorkAllocationRule</param>
        public void AddUniqueDataItem(ExportedWorkAllocationRule exportedWorkAllocationRule)
        {
            #region code contract
            ArgumentValidator.ValidateForNotNull("exportedWorkAllocationRule", exportedWorkAllocationRule);
            #endregion

            // The same rule applies to a single item: it is ignored if a stored rule already has
            // its file name.
            if (this.Find(ep => ep.FileName == exportedWorkAllocationRule.FileName) == null)
            {
                this.Add(exportedWorkAllocationRule);
            }
        }

    }
}
