namespace DalsaTix.Core.Model.Variables
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// This class represents a collection of 'VariableIdentity' objects
    /// </summary>
    [System.Runtime.Serialization.CollectionDataContractAttribute]
    public class VariableIdentityCollection : BaseCollection<VariableIdentity>
    {
        /// <summary>
        /// Gets a string containing the variable IDs of all variables in the collection, with each
        /// variable ID separated by a comma.
        /// </summary>
        /// <returns>A string containing comma-separated variable IDs.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Must be method")]
        public string GetCommaSeparatedVariableIdsString()
        {
            // Produces quoted IDs joined by a comma and a space, for example 'a', 'b'. An empty
            // collection gives an empty string.
            string commaSeparatedVariableIds = string.Empty;
            foreach (VariableIdentity variableIdentity in this)
            {
                // The test depends on the accumulated string, not on position. Because each added
                // item carries quotes, the string is never empty after the first item.
                if (string.IsNullOrEmpty(commaSeparatedVariableIds))
                {
                    commaSeparatedVariableIds = "'" + variableIdentity.Id + "'";
                }
                else
                {
                    commaSeparatedVariableIds += ", " + "'" + variableIdentity.Id + "'";
                }
            }

            return commaSeparatedVariableIds;
        }

        /// <summary>
        /// Adds the specified unique variable to the collection. If the variable already exists, it
        /// will not be added to the collection. Important: This method currently only looks for a
        /// matching variable ID. It does not match against owner or version.
        /// </summary>
        /// <param name="variableIdentity">Variable details to add.</param>
        /// <remarks>If a matching variable is found in the collection, the new variable is not added.</remarks>
        public void AddUnique(VariableIdentity variableIdentity)
        {
            // Only Id is compared, and it is compared ordinally, so an identity with the same Id
            // but another owner is silently dropped. This is looser than Equals, which also
            // compares OwnerId.
            if (this.Find(
                (tempVar) =>
                {
                    return tempVar.Id == variableIdentity.Id;
                }) == null)
            {
                base.Add(variableIdentity);
            }
        }

        /// <summary>
        /// Adds a range of unique variables to the collection.
        /// </summary>
        /// <param name="variableIdentities">The variables to add to the collection.</param>
        /// <remarks>
        /// <para>
        ///   This method can be used with null values or empty collections, which are ignored.
        /// </para>
        /// <para>
        ///   This method currently only looks for a matching variable ID. It does not match against owner or version.
        /// </para>
        /// </remarks>
        public void AddUniqueRange(IEnumerable<VariableIdentity> variableIdentities)
        {
            // Count() may enumerate the sequence once before the loop enumerates it again; a
            // sequence that can only be read once would yield nothing in the loop.
            if (variableIdentities != null && variableIdentities.Count() > 0)
            {
                foreach (VariableIdentity variableIdentity in variableIdentities)
                {
                    this.AddUnique(variableIdentity);
                }
            }
        }

        /// <summary>
        /// Converts all 'VariableIdentity' objects in this collection to 'Variable' objects. The new
        /// collection contains 'Variable' objects with vaiable idenfity
        /// set from this collection. The 'Value' field of the variable object is not set.
        /// </summary>
        /// <returns>
        /// A collection of 'Variable' objects that are derived from 'VariableIdentity' objects in
        /// this collection
        /// </returns>
        public VariableCollection ConvertToVariableCollection()
        {
            VariableCollection variableCollection = new VariableCollection();
            foreach (VariableIdentity variableIdentity in this)
            {
                // Each new Variable gets the same identity instance, so later changes to the
                // identity are visible from both collections.
                variableCollection.Add(
                    new Variable { Identity = variableIdentity });
            }

            return variableCollection;
        }
    }
}
