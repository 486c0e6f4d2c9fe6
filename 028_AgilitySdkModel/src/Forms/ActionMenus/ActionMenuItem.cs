/*
 * Holds one action-menu entry for the SDK side: its identity, display name, form actions, a
 * numeric style and a confirmation. It is serialized as a data contract and mirrored onto the core
 * model type. Every setter raises PropertyChanged through OnPropertyChanged, so listeners also see
 * the changes made while converting from a core object. ConvertToCoreModel builds a new core
 * object from the current values. ConvertFromCoreModel overwrites this instance, replacing the
 * identity and actions but filling the existing Confirmation in place.
 */
namespace Agility.Sdk.Model.Forms.ActionMenus;
using System.Runtime.Serialization;
using CoreCollections = DalsaTix.Core.Model;
using System.ComponentModel;
using DalsaTix.Core.Model.Forms.ActionMenus;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Forms.Events;
using Agility.Sdk.Model.Forms.Controls;
using DalsaTix.Core.Model.Enumerations;
using Agility.Sdk.Model.Forms;

[DataContract(Name = "ActionMenuItem", Namespace= "http://www.vendor.example/agility/services/sdk")]
public class ActionMenuItem : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.ActionMenus.ActionMenuItem>
{
    /// <summary>
    /// Keeps incoming members that this contract does not declare, so a round trip through the data
    /// contract serializer does not lose them.
    /// </summary>
    private ExtensionDataObject extensionDataObjectvalue;
    private ActionMenuItemIdentity actionMenuItemIdentity;
    private string name;
    private FormActionSummaryCollection actions;
    private short style;
    private ConfirmationDetails confirmation;

    /// <summary>
    /// Confirmation and Actions start as empty objects so conversion can use them directly.
    /// ActionMenuItemIdentity starts null and must be assigned before ConvertToCoreModel, which
    /// converts it without a null check.
    /// </summary>
    public ActionMenuItem()
    {
        this.Confirmation = new ConfirmationDetails();
        this.Actions = new FormActionSummaryCollection();
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public ExtensionDataObject ExtensionData
    {
        get { return this.extensionDataObjectvalue; }
        set { this.extensionDataObjectvalue = value; }
    }

    [DataMember(Name = "ActionMenuItemIdentity", Order = 0)]
    public ActionMenuItemIdentity ActionMenuItemIdentity
    {
        get { return this.actionMenuItemIdentity; }
        set
        {
            this.actionMenuItemIdentity = value; 
            OnPropertyChanged("ActionMenuItemIdentity");
        }
    }

    [DataMember(Name = "Name", Order = 1)]
    public string Name
    {
        get { return this.name; }
        set
        {
            this.name = value;
            OnPropertyChanged("Name");
        }
    }

    [DataMember(Name = "Actions", Order = 2)]
    public FormActionSummaryCollection Actions
    {
        get { return this.actions; }
        set
        {
            this.actions = value;
            this.OnPropertyChanged("Actions");
        }
    }

    [DataMember(Name = "Style", Order = 3)]
    public short Style
    {
        get { return this.style; }
        set
        {
            this.style = value;
            OnPropertyChanged("Style");
        }
    }

    [DataMember(Name = "Confirmation", Order = 4)]
    public ConfirmationDetails Confirmation
    {
        get { return this.confirmation; }
        set
        {
            // Unlike the other setters, this one raises PropertyChanged only when a different
            // instance is assigned, so reassigning the same object is silent.
            if (this.confirmation != value)
            {
                this.confirmation = value;
                OnPropertyChanged("Confirmation");
            }
        }
    }
    public DalsaTix.Core.Model.Forms.ActionMenus.ActionMenuItem ConvertToCoreModel()
    {
        var core = new DalsaTix.Core.Model.Forms.ActionMenus.ActionMenuItem();
        core.ActionMenuItemIdentity = ActionMenuItemIdentity.ConvertToCoreModel();
        core.Name = this.Name;

        // The core collection is created empty here and handed to ConvertCollectionToCoreModel as
        // its target, rather than being returned by it.
        core.Actions = new CoreCollections.Forms.Events.FormActionSummaryCollection();
        this.Actions.ConvertCollectionToCoreModel(core.Actions);
        core.Style = this.Style;
        core.Confirmation = this.Confirmation.ConvertToCoreModel();

        return core;
    }

    public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.ActionMenus.ActionMenuItem coreModelObject)
    {
        Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
        this.ActionMenuItemIdentity = new ActionMenuItemIdentity();
        this.ActionMenuItemIdentity.ConvertFromCoreModel(coreModelObject.ActionMenuItemIdentity);
        this.Name = coreModelObject.Name;

        this.Actions = new FormActionSummaryCollection();
        this.Actions.ConvertFromCoreModel(coreModelObject.Actions);
        this.Style = (short)coreModelObject.Style;
        // Confirmation is converted into the instance already held instead of being replaced, so
        // no Confirmation notification is raised and the property must not be null here.
        this.Confirmation.ConvertFromCoreModel(coreModelObject.Confirmation);
    }

    private void OnPropertyChanged(string propertyName)
    {
        // Reading the delegate into a local first means a handler removed between the null check
        // and the call cannot turn the call into a null invocation.
        var handler = this.PropertyChanged;
        if (handler != null)
        {
            handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
