using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using Agility.Common.Validation;
using Agility.Sdk.Model.Activities.CaptureActivities;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Integration.CCM;
using Agility.Sdk.Model.Integration.Garrotix;

using CorePublishingServices = DalsaTix.Core.Model.Activities.CaptureActivities;
using CoreModel = DalsaTix.Core.Model.Activities;
using SdkModel = Agility.Sdk.Model;
using System.Diagnostics.CodeAnalysis;

namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// Represents the part a of CSJ activity's settings that can be used in the creation of CSJ activity.
    /// </summary>
    [DataContract(Name = "CSJActivitySettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CSJActivitySettings : ActivitySettings,
                                    IExtensibleDataObject,
                                    ICoreModelConvertible<CoreModel.ActivitySettings>
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the CSJActivitySettings class.
        /// </summary>
        public CSJActivitySettings()
        {
        }
        #endregion
        #region Properties

        /// <summary>
        /// Gets or sets a value showing whether the activity should create specific output variable.
        /// </summary>
        [DataMember(Name = "ShowSpecificOutputVariables", IsRequired = false, Order = 3)]
        public bool ShowSpecificOutputVariables { get; set; }
        #endregion
        #region ICoreModelConvertible<ActivitySettings> Members

        /// <summary>
        /// Converts the type to a core model object.
        /// </summary>
        /// <returns>A core model object.</returns>
        public override CoreModel.ActivitySettings ConvertToCoreModel()
        {
            
                // Creates the CSJ subtype first, so the base hook works on it and returns the same
                // instance.
                CoreModel.CSJActivitySettings activitySetting = new CoreModel.CSJActivitySettings();
            
                // The base hook returns the instance it was given, so this cast keeps the CSJ
                // subtype.
                activitySetting = (CoreModel.CSJActivitySettings)base.ConvertToCoreModel(activitySetting);
            activitySetting.ShowSpecificOutputVariables = this.ShowSpecificOutputVariables;

            return activitySetting;
        }

        /// <summary>
        /// Converts from a core model object to this type.
        /// </summary>
        /// <param name="coreModelObject">A core model object.</param>
        public override void ConvertFromCoreModel(CoreModel.ActivitySettings coreModelObject)
        {
            
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The core object is expected to be the CSJ subtype, since only that type carries
            // ShowSpecificOutputVariables.
            CoreModel.CSJActivitySettings activitySetting = coreModelObject as CoreModel.CSJActivitySettings;
            
            // The base call only checks for null, so the copy below is the whole conversion.
            base.ConvertFromCoreModel(activitySetting);
            this.ShowSpecificOutputVariables = activitySetting.ShowSpecificOutputVariables;
        }

        #endregion
    }
}
