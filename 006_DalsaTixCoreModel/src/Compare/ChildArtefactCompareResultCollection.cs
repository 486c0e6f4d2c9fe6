namespace DalsaTix.Core.Model.Compare
{
    using System.Runtime.Serialization;

    using Agility.Common;

    using Enumerations;

    /// <summary>
    /// Per-property comparison results, with helpers that build each entry.
    /// </summary>
    [CollectionDataContract]
    public class ChildArtefactCompareResultCollection : BaseCollection<ChildArtefactCompareResult>
    {
        /// <summary>
        ///     Add a new comparison property with provided parameters
        /// </summary>
        /// <param name="propertyName">Name of the property</param>
        /// <param name="leftsideValue">Left side value</param>
        /// <param name="rightsideValue">Right side value</param>
        /// <param name="status">Status </param>
        public void AddComparisonProperty(
            string propertyName,
            object leftsideValue,
            object rightsideValue,
            ArtefactCompareResultStatus status)
        {
            // Stores both values exactly as passed, nulls included, with no check for duplicate
            // property names.
            this.Add(
                new ChildArtefactCompareResult
                    {
                        PropertyName = propertyName, Status = status, LeftsideValue = leftsideValue, RightsideValue = rightsideValue
                    });
        }

        /// <summary>
        ///     Add a new comparison property that takes source and target version into account.
        /// </summary>
        /// <param name="propertyName">Name of the property</param>
        /// <param name="status">Status </param>
        /// <param name="version">Version of the source artefact</param>
        /// <param name="versionToCompareWith">Version of the target artefact</param>
        public void AddComplexComparisonProperty(
            string propertyName,
            ArtefactCompareResultStatus status,
            double version,
            double versionToCompareWith)
        {
            // The left side is marked new only when its version is strictly higher, e.g. 2.1
            // against 2.0; otherwise it is empty.
            var leftsideValue = version > versionToCompareWith ? Strings.GetString(StringName.sNew) : string.Empty;
            // Mirror rule for the right side, so with equal versions both sides stay empty and at
            // most one side is ever marked new.
            var rightsideValue = version < versionToCompareWith ? Strings.GetString(StringName.sNew) : string.Empty;

            // The status is taken as given and is not derived from the version numbers.
            this.Add(
                new ChildArtefactCompareResult { PropertyName = propertyName, Status = status, LeftsideValue = leftsideValue, RightsideValue = rightsideValue });
        }
    }
}
