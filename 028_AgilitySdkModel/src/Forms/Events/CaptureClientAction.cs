/*
 * Converts a capture-client form action between the SDK and core models. Its numeric Action code
 * selects a core CaptureClientActionType, and it also carries an optional scan profile and
 * online-learning settings. Besides the shared identity, description and languages,
 * ConvertToCoreModel sends the online-learning settings only for the OnlineLearning action.
 * ConvertFromCoreModel applies the same rule in reverse.
 */
namespace Agility.Sdk.Model.Forms.Events;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CoreCollections = DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Forms.Controls;
using CoreModels = DalsaTix.Core.Model;
using DalsaTix.Core.Model.Forms.Events;

[DataContract(Name = "CaptureClientAction", Namespace= "http://www.vendor.example/agility/services/sdk")]
public class CaptureClientAction : FormAction, IExtensibleDataObject, ICoreModelConvertible<CoreModels.Forms.Events.FormAction>
{
    public CaptureClientAction() : base()
    {
    }

    /// <summary>
    /// The core CaptureClientActionType is carried as a short so the contract holds a plain number;
    /// the conversions cast it in each direction.
    /// </summary>
    [DataMember(Name = "Action", IsRequired = false, EmitDefaultValue = true, Order = 0)]
    public short Action { get; set; }

    [DataMember(Name = "SelectedScanProfile", IsRequired = false, EmitDefaultValue = true, Order = 1)]
    public MappedItem SelectedScanProfile { get; set; }

    [DataMember(Name = "OnlineLearningSettings", IsRequired = false, EmitDefaultValue = true, Order = 2)]
    public OnlineLearningActionSettings OnlineLearningSettings { get; set; }

    public override CoreModels.Forms.Events.FormAction ConvertToCoreModel()
    {
        var core = new CoreModels.Forms.Events.CaptureClientAction();
        ((CoreModels.Forms.Events.FormAction)core).Identity = Identity.ConvertToCoreModel();
        ((CoreModels.Forms.Events.FormAction)core).Description = this.Description;

        // The core Languages collection is only created on the first language, so an empty SDK
        // list leaves the core value as it was constructed.
        if (Languages != null)
        {
            var eventLanguagesAssociatedWithAction = Languages.ConvertToCoreModel();
            foreach (var eventLanguage in eventLanguagesAssociatedWithAction)
            {
                if (((CoreModels.Forms.Events.FormAction)core).Languages == null)
                {
                    ((CoreModels.Forms.Events.FormAction)core).Languages = new CoreCollections.Forms.Events.EventLanguageCollection();
                }

                ((CoreModels.Forms.Events.FormAction)core).Languages.Add(eventLanguage);
            }
        }

        core.Action = (CaptureClientActionType)this.Action;

        // Settings are dropped for every other action type. For example, if Action is not
        // OnlineLearning, filled-in settings are not sent and the core action gets no
        // OnlineLearningSettings.
        if (core.Action == CaptureClientActionType.OnlineLearning && this.OnlineLearningSettings != null)
        {
            core.OnlineLearningSettings = this.OnlineLearningSettings.ConvertToCoreModel();
        }

        if (this.SelectedScanProfile != null)
        {
            core.SelectedScanProfile = this.SelectedScanProfile.ConvertToCoreModel();
        }

        return core;
    }

    public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.FormAction coreModelObject)
    {
        Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

        var coreModel = coreModelObject as DalsaTix.Core.Model.Forms.Events.CaptureClientAction;
        // Languages and Identity are filled in place, so both must already exist on this instance.
        this.Languages.ConvertFromCoreModel(coreModel.Languages);
        this.Description = coreModel.Description;
        this.Identity.ConvertFromCoreModel(coreModel.Identity);
        this.Action = (short)coreModel.Action;

        // A new empty settings object is always assigned, so OnlineLearningSettings is non-null
        // after conversion. It is only filled when the core action is OnlineLearning and carries
        // settings.
        this.OnlineLearningSettings = new OnlineLearningActionSettings();
        if (coreModel.Action == CaptureClientActionType.OnlineLearning && coreModel.OnlineLearningSettings != null)
        {
            this.OnlineLearningSettings.ConvertFromCoreModel(coreModel.OnlineLearningSettings);
        }

        // When the core action has no scan profile, the current SelectedScanProfile is kept rather
        // than cleared.
        if (coreModel.SelectedScanProfile != null)
        {
            this.SelectedScanProfile = new MappedItem();
            this.SelectedScanProfile.ConvertFromCoreModel(coreModel.SelectedScanProfile);
        }
    }
}
