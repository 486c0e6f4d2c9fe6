/*
 * Holds internal comparison summaries, which carry both SDK and core identity type parameters, and
 * copies entries to and from the SDK-facing PackageComparisonSummaryCollection. AddToCollection
 * appends one new internal item for each entry of a given SDK collection. ConvertToSdkCollection
 * walks this collection in order and builds a fresh SDK collection. Both directions copy the same
 * seven values: the left and right items, their last-modified dates and resources, and the item
 * state. A round trip therefore keeps them, and the items are assigned directly with no
 * conversion.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Interfaces;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.SpaPackages;

namespace Agility.Sdk.Model.SpaPackages
{
    /// <summary>
    /// The serializer fills the {0} placeholder with the contract name of the first type argument,
    /// so each TSdkIdentityClass gets its own collection contract name.
    /// </summary>
    [CollectionDataContract(Name = "InternalPackageComparisonSummaryCollection{0}",
                            Namespace = "http://www.galtarix.com/agility/services/sdk")]
    internal class InternalPackageComparisonSummaryCollection<TSdkIdentityClass, TCoreIdentityClass>
        : BaseCollection<InternalPackageComparisonSummary<TSdkIdentityClass, TCoreIdentityClass>, DalsaTix.Core.Model.SpaPackages.PackageComparisonSummary<TCoreIdentityClass>>
        where TSdkIdentityClass : class, ICoreModelConvertible<TCoreIdentityClass>, new()
        where TCoreIdentityClass : class
    {
        /// <summary>
        /// Appends rather than replaces, so existing entries stay and passing the same collection
        /// twice adds every entry twice.
        /// </summary>
        public void AddToCollection(PackageComparisonSummaryCollection<TSdkIdentityClass> currentItem)
        {
            // The argument is checked before iterating, so a rejected call adds nothing.
            ArgumentValidator.ValidateForNotNull("currentItem", currentItem);

            foreach (var comparisonSummary in currentItem)
            {
                var newItem = new InternalPackageComparisonSummary<TSdkIdentityClass, TCoreIdentityClass>
                              {
                                  LeftItem = comparisonSummary.LeftItem,
                                  RightItem = comparisonSummary.RightItem,
                                  LeftItemLastModifiedDate = comparisonSummary.LeftItemLastModifiedDate,
                                  RightItemLastModifiedDate = comparisonSummary.RightItemLastModifiedDate,
                                  LeftItemLastModifiedResource = comparisonSummary.LeftItemLastModifiedResource,
                                  RightItemLastModifiedResource = comparisonSummary.RightItemLastModifiedResource,
                                  ItemState = comparisonSummary.ItemState
                              };
                Add(newItem);
            }
        }

        /// <summary>
        /// Returns a new collection and leaves this one unchanged; an empty collection yields an
        /// empty result.
        /// </summary>
        public PackageComparisonSummaryCollection<TSdkIdentityClass> ConvertToSdkCollection()
        {
            var result = new PackageComparisonSummaryCollection<TSdkIdentityClass>();

            foreach (var comparisonSummary in this)
            {
                var newItem = new PackageComparisonSummary<TSdkIdentityClass>
                              {
                                  LeftItem = comparisonSummary.LeftItem,
                                  RightItem = comparisonSummary.RightItem,
                                  LeftItemLastModifiedDate = comparisonSummary.LeftItemLastModifiedDate,
                                  RightItemLastModifiedDate = comparisonSummary.RightItemLastModifiedDate,
                                  LeftItemLastModifiedResource = comparisonSummary.LeftItemLastModifiedResource,
                                  RightItemLastModifiedResource = comparisonSummary.RightItemLastModifiedResource,
                                  ItemState = comparisonSummary.ItemState
                              };
                result.Add(newItem);
            }

            return result;
        }
    }
}
