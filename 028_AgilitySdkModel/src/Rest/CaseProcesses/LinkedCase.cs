using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model;
namespace Agility.Sdk.Model.Rest.CaseProcesses
{
    /// <summary>
    /// Link to case with link description.
    /// </summary>
    [DataContract(Name = "LinkCaseInput")]
    public class LinkCaseInput
    {
        /// <summary>
        /// Gets or sets The case reference to which we want to link the case
        /// </summary>
        [DataMember]
        [Required]
        public string TargetCaseRef { get; set; }
        /// <summary>
        /// Gets or sets a description for the link to the case
        /// </summary>
        [DataMember]
        public string LinkDescription { get; set; }
    }

    /// <summary>
    /// A linked case for the collection
    /// </summary>
    [DataContractAttribute(Name = "LinkedCase")]
    public class LinkedCase
    {
        /// <summary>
        /// Gets or sets the linked case reference
        /// </summary>
        [DataMember]
        public string TargetCaseRef { get; set; }

        /// <summary>
        /// Gets or sets a description for the link to the case
        /// </summary>
        [DataMember]
        public string LinkDescription { get; set; }

        /// <summary>
        /// Gets or sets the date and time that a case was linked to the other case.
        /// </summary>
        [DataMember]
        public DateTime LinkedDate { get; set; }

        /// <summary>
        /// Gets or sets the Id of the resource that created the case link.
        /// </summary>
        [DataMember]
        public string LinkedByResourceId { get; set; }


        /// <summary>
        /// Convert Gateway/SDK LinkedCase to REST SDK Case
        /// </summary>
        /// <param name="sdkLinkedCase"></param>
        public void ConvertToRestSdk(Agility.Sdk.Model.CaseProcesses.LinkedCase sdkLinkedCase)
        {
            // A null source leaves every field at its default. TargetCase and LinkedBy are read
            // without checks, so a link missing either one throws.
            if (sdkLinkedCase != null)
            {
                this.TargetCaseRef = sdkLinkedCase.TargetCaseReference;
                this.LinkDescription = sdkLinkedCase.LinkDescription;
                this.LinkedDate = sdkLinkedCase.LinkedDate;
                this.LinkedByResourceId = sdkLinkedCase.LinkedBy.Id;
            }
        }
    }

    /// <summary>
    /// Collection of linked cases
    /// </summary>
    [CollectionDataContract(Name = "LinkedCaseCollection")]
    public class LinkedCaseCollection : BaseCollection<LinkedCase>
    {
        /// <summary>
        /// This method converts from Gateway Linkedcases Collection to REST SDK linkedCases Collection
        /// </summary>
        /// <param name="sdkLinkedCaseCollection"></param>
        /// <returns></returns>
        public LinkedCaseCollection ConvertToRestSdk(Agility.Sdk.Model.CaseProcesses.LinkedCaseCollection sdkLinkedCaseCollection)
        {
            // A null collection throws. Otherwise each converted link is appended to this
            // collection, so converting twice produces duplicates.
            ArgumentValidator.ValidateForNotNull("sdkLinkedCaseCollection", sdkLinkedCaseCollection);

            foreach (Agility.Sdk.Model.CaseProcesses.LinkedCase sdkLinkedCase in sdkLinkedCaseCollection)
            {
                LinkedCase restLinkedCase = new LinkedCase();
                restLinkedCase.ConvertToRestSdk(sdkLinkedCase);
                this.Add(restLinkedCase);
            }

            // Returns this same instance, not a copy, so calls can be chained.
            return this;
        }

    }
}
