/*
 * Adds a selected form variant, held as a MappedItem, to the shared FormAction members and
 * converts it to and from the core FormVariantAction. The constructor makes FormVariant non-null.
 * Conversion from the core model replaces it only when the core action names a variant.
 */
namespace Agility.Sdk.Model.Forms.Events;

using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using CoreCollections = DalsaTix.Core.Model;
using Agility.Common.Validation;
using Agility.Sdk.Model.Forms.Events;
using Agility.Sdk.Model.Forms.Controls;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using CoreModels = DalsaTix.Core.Model;
using DalsaTix.Core.Model.Forms.Events;

[DataContract(Name = "FormVariantAction", Namespace= "http://www.vendor.example/agility/services/sdk")]
public class FormVariantAction : FormAction, IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<CoreModels.Forms.Events.FormAction>
{
    private MappedItem formVariant;

    public FormVariantAction() : base()
    {
        // Starting with an empty MappedItem keeps FormVariant non-null unless a caller assigns
        // null.
        this.FormVariant = new MappedItem();
    }

    [DataMember(Name = "FormVariant", IsRequired = false, EmitDefaultValue = true, Order = 1)]
    public MappedItem FormVariant
    {
        get { return this.formVariant; }
        set
        {
            this.formVariant = value;
            // OnPropertyChanged is inherited, since this class declares none of its own.
            OnPropertyChanged("FormVariant");
        }
    }

    /// <summary>
    /// The argument is the target: this action's FormVariant is assigned onto it, so both actions
    /// then refer to the same MappedItem. No other member is copied.
    /// </summary>
    public void CopyProperties(FormVariantAction formVariantAction)
    {
        ArgumentValidator.ValidateForNotNull("formVariantAction", formVariantAction);
        formVariantAction.FormVariant = this.FormVariant;
    }

    public override CoreModels.Forms.Events.FormAction ConvertToCoreModel()
    {
        var core = new CoreModels.Forms.Events.FormVariantAction();
        ((CoreModels.Forms.Events.FormAction)core).Identity = this.Identity.ConvertToCoreModel();
        ((CoreModels.Forms.Events.FormAction)core).Description = this.Description;
        ((CoreModels.Forms.Events.FormAction)core).ExcludeFromVariablesDeployedForm = this.ExcludeFromVariablesDeployedForm;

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

        // A null FormVariant leaves the core FormVariant unset instead of failing.
        if (this.FormVariant != null)
        {
            core.FormVariant = this.FormVariant.ConvertToCoreModel();
        }

        return core;
    }

    public override void ConvertFromCoreModel(CoreModels.Forms.Events.FormAction coreModelObject)
    {
        Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
        var coreModel = (coreModelObject as CoreModels.Forms.Events.FormVariantAction);

        // Identity and Languages are filled in place, so both must already exist on this instance.
        this.Identity.ConvertFromCoreModel(coreModel.Identity);
        this.Description = coreModel.Description;
        this.ExcludeFromVariablesDeployedForm = coreModel.ExcludeFromVariablesDeployedForm;
        this.Languages.ConvertFromCoreModel(coreModel.Languages);

        // When the core action has no variant, the existing FormVariant is kept, for example the
        // constructor's empty item.
        if (coreModel.FormVariant != null)
        {
            this.FormVariant = new MappedItem();
            this.FormVariant.ConvertFromCoreModel(coreModel.FormVariant);
        }
    }    
}
