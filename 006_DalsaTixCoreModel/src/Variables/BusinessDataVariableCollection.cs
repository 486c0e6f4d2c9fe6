/*
 * Compares two versions of a set of business data variables and gathers the per-variable results
 * into one ArtefactCompareResult grouped as business data. Variables in this collection are
 * matched to the other collection by Identity.Id; a matched pair is compared with each other, and
 * an unmatched variable is compared against null. A second pass then adds results for variables
 * found only in the other collection.
 */
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Compare;

// ReSharper disable once CheckNamespace
namespace DalsaTix.Core.Model.Variables
{
    using System.Runtime.Serialization;
    using Enumerations;
    using Events;

    [CollectionDataContract]
    public class BusinessDataVariableCollection : BaseCollection<BusinessDataVariable>
    {
        public ArtefactCompareResult CompareWith(BusinessDataVariableCollection businessDataVariablesToBeCompared, double version, double versionToBeComparedWith)
        {
            ArgumentValidator.ValidateForNotNull(nameof(businessDataVariablesToBeCompared), businessDataVariablesToBeCompared);

            var result = new ArtefactCompareResult();
            result.Grouping = ProcessCompareResultGrouping.BusinessData;

            foreach (var businessDataVariable in this)
            {
                // Matching uses Identity.Id only; if the other collection holds the same id twice,
                // only the first match is used.
                var businessDataVariableFoundInNewVersion = businessDataVariablesToBeCompared.FirstOrDefault(a => a.Identity.Id == businessDataVariable.Identity.Id);
                if (businessDataVariableFoundInNewVersion != null)
                {
                    result.ChildArtefacts.Add(businessDataVariable.CompareWith(
                        businessDataVariableFoundInNewVersion,
                        version,
                        versionToBeComparedWith, false));
                }
                else if (!result.ChildArtefacts.Any(a => a.PropertyName == businessDataVariable.Identity.Id))
                {
                    // No counterpart exists, so the variable is compared against null with the
                    // last argument true. This is skipped when a child result already carries this
                    // id as its PropertyName.
                    result.ChildArtefacts.Add(businessDataVariable.CompareWith(
                        null,
                        version,
                        versionToBeComparedWith, true));
                }
            }

            foreach (var businessDataVariable in businessDataVariablesToBeCompared)
            {
                // A variable gets a result here, compared against null with the last argument
                // false, only when no child result yet has its id as PropertyName.
                if (!result.ChildArtefacts.Any(a => a.PropertyName == businessDataVariable.Identity.Id))
                {
                    result.ChildArtefacts.Add(businessDataVariable.CompareWith(null, version, versionToBeComparedWith, false));
                }
            }

            return result;
        }
    }
}
