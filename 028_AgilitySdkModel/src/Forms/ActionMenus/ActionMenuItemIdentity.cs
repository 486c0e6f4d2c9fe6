/*
 * Pairs an Id and a Name for an action-menu item, serialized with optional members and copied
 * one-to-one to and from the core identity type. Both setters raise PropertyChanged, so
 * ConvertFromCoreModel notifies listeners for Id and then for Name.
 */
namespace Agility.Sdk.Model.Forms.ActionMenus;

using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using CoreModels = DalsaTix.Core.Model;
using DalsaTix.Core.Model.Forms.ActionMenus;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

[DataContract(Name = "ActionMenuItemIdentity", Namespace= "http://www.vendor.example/agility/services/sdk")]
public class ActionMenuItemIdentity : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.ActionMenus.ActionMenuItemIdentity>
{
    /// <summary>
    /// Holds members the contract does not declare, so they survive a deserialize and serialize
    /// round trip.
    /// </summary>
    private ExtensionDataObject extensionDataObjectvalue;
    private string id;
    private string name;

    public event PropertyChangedEventHandler PropertyChanged;

    public ExtensionDataObject ExtensionData
    {
        get
        {
            return this.extensionDataObjectvalue;
        }
        set
        {
            this.extensionDataObjectvalue = value;
        }
    }
    
    /// <summary>
    /// IsRequired = false lets incoming data omit Id or Name; an omitted member leaves its field
    /// null.
    /// </summary>
    [DataMember(Name = "Id", IsRequired = false, Order = 0)]
    public string Id
    {
        get { return this.id; }
        set
        {
            this.id = value;
            OnPropertyChanged("Id");
        }
    }

    [DataMember(Name = "Name", IsRequired = false, Order = 1)]
    public string Name
    {
        get { return this.name; }
        set
        {
            this.name = value;
            OnPropertyChanged("Name");
        }
    }

    public DalsaTix.Core.Model.Forms.ActionMenus.ActionMenuItemIdentity ConvertToCoreModel()
    {
        // Builds a new core identity on each call, and null Id or Name values pass through
        // unchanged.
        return new DalsaTix.Core.Model.Forms.ActionMenus.ActionMenuItemIdentity() { Id = this.Id, Name = this.Name };
    }

    public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.ActionMenus.ActionMenuItemIdentity coreModelObject)
    {
        ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
        this.Id = coreModelObject.Id;
        this.Name = coreModelObject.Name;
    }

    private void OnPropertyChanged(string propertyName)
    {
        // The local copy keeps a handler removed between the check and the call from causing a
        // null invocation.
        var handler = this.PropertyChanged;
        if (handler != null)
        {
            handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
