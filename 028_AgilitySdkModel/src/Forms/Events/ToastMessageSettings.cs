/*
 * Describes a toast message: optional text, the form actions it offers, and whether it is shown as
 * a toast. It converts these to and from the core settings. Unlike its neighbours, it neither
 * keeps undeclared serialized members nor raises change notifications.
 */
namespace Agility.Sdk.Model.Forms.Events;

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CoreCollections = DalsaTix.Core.Model;
using Agility.Sdk.Model.Forms.Controls;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Enumerations;

[DataContract(Name = "ToastMessageSettings", Namespace= "http://www.vendor.example/agility/services/sdk")]
public class ToastMessageSettings : ICoreModelConvertible<DalsaTix.Core.Model.Forms.Events.ToastMessageSettings>
{
    /// <summary>
    /// A new instance has no text, an empty Actions collection and ShowInToast off.
    /// </summary>
    public ToastMessageSettings()
    {
        this.Text = null;
        this.Actions = new FormActionSummaryCollection();
        this.ShowInToast = false;
    }

    /// <summary>
    /// Given null, no property is set, so Text and Actions stay null and ShowInToast stays false.
    /// This differs from the parameterless constructor, which creates an empty Actions collection.
    /// Given a source, its Actions reference is assigned directly.
    /// </summary>
    public ToastMessageSettings(ToastMessageSettings toastMessageSettings)
    {
        if (toastMessageSettings != null)
        {
            this.Text = toastMessageSettings.Text;
            this.Actions = toastMessageSettings.Actions;
            this.ShowInToast = toastMessageSettings.ShowInToast;
        }
    }

    [DataMember(Name = "Text", IsRequired = false, EmitDefaultValue = true, Order = 0)]
    public string Text { get; set; }

    [DataMember(Name = "Actions", IsRequired = false, EmitDefaultValue = true, Order = 1)]
    public FormActionSummaryCollection Actions { get; set; }

    [DataMember(Name = "ShowInToast", IsRequired = false, EmitDefaultValue = true, Order = 2)]
    public bool ShowInToast { get; set; }

    public DalsaTix.Core.Model.Forms.Events.ToastMessageSettings ConvertToCoreModel()
    {
        DalsaTix.Core.Model.Forms.Events.ToastMessageSettings toastMessageSettings = new DalsaTix.Core.Model.Forms.Events.ToastMessageSettings();

        toastMessageSettings.Text = this.Text;

        // The core Actions collection is created only on the first action, so an empty SDK
        // collection leaves the core value as it was constructed.
        if (Actions != null)
        {
            // Get the converted SDK actions to core model actions
            List<DalsaTix.Core.Model.Forms.Events.FormActionSummary> actionsAssociated = Actions.ConvertToCoreModel();

            foreach (DalsaTix.Core.Model.Forms.Events.FormActionSummary coreModelAction in actionsAssociated)
            {
                //Add the core model actions to the ToastMessageSettings
                if (toastMessageSettings.Actions == null)
                {
                    toastMessageSettings.Actions = new DalsaTix.Core.Model.Forms.Events.FormActionSummaryCollection();
                }

                toastMessageSettings.Actions.Add(coreModelAction);
            }
        }

        toastMessageSettings.ShowInToast = this.ShowInToast;

        return toastMessageSettings;
    }

    public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.ToastMessageSettings coreModelObject)
    {
        Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

        this.Text = coreModelObject.Text;

        // When the core object has no actions, the current Actions collection is kept rather than
        // replaced.
        if (coreModelObject.Actions != null)
        {
            //Convert CoreModelActions to SDK actions
            this.Actions = new FormActionSummaryCollection();
            this.Actions.ConvertFromCoreModel(coreModelObject.Actions);
        }

        this.ShowInToast = coreModelObject.ShowInToast;
    }
}
