/*
 * Describes how a job is placed on hold: the hold type, an activation date and time, an activation
 * period split into weeks, days and hours, a reason, and whether the associated jobs of a folder
 * job are held too. ConvertToCoreModel copies these into a new core OnHoldOptions2, and
 * ConvertFromCoreModel copies a core object back into this instance. The hold type travels as a
 * short on the contract and as an enumeration in the core model.
 */
#region Namespaces

using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Activities;
using Agility.Common;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Jobs;
using Agility.Common.Validation;

#endregion

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// Table Class for Process Instance
    /// </summary>
    [DataContract(Name = "OnHoldOptions2", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class OnHoldOptions2 : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Jobs.OnHoldOptions2>
    {
        #region Constructor

        public OnHoldOptions2()
        {
            ReasonForHold = string.Empty;
            // ActivationDateTime is created here because ConvertFromCoreModel converts into the
            // existing instance; objects built by DataContractSerializer skip this constructor.
            ActivationDateTime = new CustomDateTime();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or Sets Hold Type
        /// </summary>
        [DataMember(Name = "OnHoldType", IsRequired = false, Order = 1)]
        public short OnHoldType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets Activation Date Time
        /// </summary>
        [DataMember(Name = "ActivationDateTime", IsRequired = false, Order = 2)]
        public CustomDateTime ActivationDateTime
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets ActivationPeriod in Weeks
        /// </summary>
        [DataMember(Name = "ActivationPeriodWeeks", IsRequired = false, Order = 3)]
        public short ActivationPeriodWeeks
        {
            // The three period parts are copied one by one and are never combined here. For
            // example, 1 week, 2 days and 3 hours stay as 1, 2 and 3.
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets ActivationPeriod in Days
        /// </summary>
        [DataMember(Name = "ActivationPeriodDays", IsRequired = false, Order = 4)]
        public short ActivationPeriodDays
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets ActivationPeriod in Hours
        /// </summary>
        [DataMember(Name = "ActivationPeriodHours", IsRequired = false, Order = 5)]
        public short ActivationPeriodHours
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets HoldReason
        /// </summary>
        [DataMember(Name = "ReasonForHold", IsRequired = false, Order = 6)]
        public string ReasonForHold
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets Indicates whether to apply the Hold Action on all the Jobs that are associated with a Folder Job
        /// </summary>
        [DataMember(Name = "PlaceOnHoldAllAssociatedJobs", IsRequired = false, Order = 7)]
        public bool PlaceOnHoldAllAssociatedJobs
        {
            get;
            set;
        }
        #endregion Public Proprties

        #region Public Methods

        /// <summary>
        /// Keeps contract members that this version does not know, through an explicit backing
        /// field, so they are written back out when the object is serialized again.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return extensionDataObjectvalue;
            }
            set
            {
                extensionDataObjectvalue = value;
            }
        }

        private ExtensionDataObject extensionDataObjectvalue;
        public DalsaTix.Core.Model.Jobs.OnHoldOptions2 ConvertToCoreModel()
        {
            var onHoldOptions = new DalsaTix.Core.Model.Jobs.OnHoldOptions2();
            // A null ActivationDateTime leaves the core value as the core constructor sets it.
            if (ActivationDateTime != null)
            {
                onHoldOptions.ActivationDateTime = ActivationDateTime.ConvertToCoreModel();
            }

            onHoldOptions.ActivationPeriodDays = ActivationPeriodDays;
            onHoldOptions.ActivationPeriodHours = ActivationPeriodHours;
            onHoldOptions.ActivationPeriodWeeks = ActivationPeriodWeeks;
            // The cast keeps the number without checking it. An OnHoldType of 2 becomes the
            // HoldType whose value is 2, and a number with no named member still casts.
            onHoldOptions.HoldType = (DalsaTix.Core.Model.Enumerations.HoldType) OnHoldType;
            onHoldOptions.ReasonForHold = ReasonForHold;
            onHoldOptions.PlaceOnHoldAllAssociatedJobs = PlaceOnHoldAllAssociatedJobs;
            return onHoldOptions;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.OnHoldOptions2 coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // When ActivationDateTime is null the core activation date is not read at all;
            // otherwise it is converted into the existing object.
            if (ActivationDateTime != null)
            {
                ActivationDateTime.ConvertFromCoreModel(coreModelObject.ActivationDateTime);
            }

            ActivationPeriodDays = coreModelObject.ActivationPeriodDays;
            ActivationPeriodHours = coreModelObject.ActivationPeriodHours;
            ActivationPeriodWeeks = coreModelObject.ActivationPeriodWeeks;
            // The reverse cast takes the enumeration's number, so both sides agree only while
            // their numbering matches.
            OnHoldType = (short)coreModelObject.HoldType;
            ReasonForHold = coreModelObject.ReasonForHold;
            PlaceOnHoldAllAssociatedJobs = coreModelObject.PlaceOnHoldAllAssociatedJobs;
        }
        #endregion
    }
}
