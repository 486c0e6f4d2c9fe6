/*
 * Holds the settings for distributing a signed document: three variable references (signed PDF,
 * package id, package state) and one integration site reference. It can be compared with another
 * instance, and each setting that differs is reported as a changed property. Both the constructor
 * and the pre-deserialization hook run Initialize, so all four references start as empty objects
 * rather than null.
 */
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Compare;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace DalsaTix.Core.Model.Integration.CCM
{
    [DataContract]
    public class SignDocDistributionSettings
    {
        public SignDocDistributionSettings()
        {
            Initialize();
        }

        [DataMember]
        public VariableIdentity SignedPdf  { get; set; }

        [DataMember]
        public VariableIdentity PackageId { get; set; }

        [DataMember]
        public VariableIdentity PackageState { get; set; }

        [DataMember]
        public IntegrationSiteIdentity GarrotixSite { get; set; }

        /// <summary>
        /// Adds a changed comparison property for each setting that differs from the given settings
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "We are adding up all the compare artefacts so properties has to be a ref param")]
        public void CompareWith(ref ArtefactCompareResult properties, SignDocDistributionSettings signDocDistributionSettings)
        {
            // Both arguments are checked before any of their members are read. GarrotixSite.Name
            // and each variable's Id on this instance must be non-null, because Equals is called
            // on them.
            ArgumentValidator.ValidateForNotNull(nameof(properties), properties);
            ArgumentValidator.ValidateForNotNull(nameof(signDocDistributionSettings), signDocDistributionSettings);

            // The site is matched by Name, ignoring case, so "Main" and "main" count as equal and
            // nothing is added. The three variables are matched by Id instead.
            if (!GarrotixSite.Name.Equals(signDocDistributionSettings.GarrotixSite.Name, StringComparison.OrdinalIgnoreCase))
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.Name), this.GarrotixSite.Name,signDocDistributionSettings.GarrotixSite.Name, ArtefactCompareResultStatus.Changed);
            }

            // Variables are compared by Id but reported by DisplayName. Two references with the
            // same Id and different display names therefore add nothing, and a changed Id is shown
            // using the readable names.
            if (!PackageId.Id.Equals(signDocDistributionSettings.PackageId.Id, StringComparison.OrdinalIgnoreCase))
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.PackageId), this.PackageId.DisplayName, signDocDistributionSettings.PackageId.DisplayName, ArtefactCompareResultStatus.Changed);
            }

            if (!SignedPdf.Id.Equals(signDocDistributionSettings.SignedPdf.Id, StringComparison.OrdinalIgnoreCase))
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.SignedPDF), this.SignedPdf.DisplayName, signDocDistributionSettings.SignedPdf.DisplayName, ArtefactCompareResultStatus.Changed);
            }

            if (!PackageState.Id.Equals(signDocDistributionSettings.PackageState.Id, StringComparison.OrdinalIgnoreCase))
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.PackageState), this.PackageState.DisplayName, signDocDistributionSettings.PackageState.DisplayName, ArtefactCompareResultStatus.Changed);
            }
        }

        /// <summary>
        /// Initialize is shared by the constructor and OnDeserializing so that both paths give the
        /// same non-null starting state.
        /// </summary>
        void Initialize()
        {
            SignedPdf = new VariableIdentity();
            PackageId = new VariableIdentity();
            PackageState = new VariableIdentity();
            GarrotixSite = new IntegrationSiteIdentity();
        }

        [OnSerializing]
        void OnSerializing(StreamingContext context)
        {
        }

        /// <summary>
        /// DataContract deserialization does not run the constructor. Calling Initialize here means
        /// any member missing from the payload keeps an empty identity instead of null.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

    }

}
