/*
 * Extends the worker resource contract with a persona, phone number, lockout state, password
 * change flag, work allocation rule and Git user settings. Each property with a backing field
 * raises OnPropertyChanged from its setter. GitUserSettings is an auto-property and raises
 * nothing. ConvertToCoreModel starts from the base conversion and casts its result to a core
 * WorkerResource, then adds the new members. ConvertFromCoreModel runs the base conversion first,
 * then copies the new members. When IsLockedOut is true, the outgoing lock time becomes the
 * conversion time.
 */
using DalsaTix.Core.Model.Audit;
using Agility.Sdk.Model.Personas;
using Agility.Sdk.Model.Server;
namespace Agility.Sdk.Model.Resources
{
	using System;
	using System.Runtime.Serialization;
	using System.ServiceModel;

	using Interfaces.CoreModelConversion;
	using WorkAllocation;

	using DomainModel = DalsaTix.Core.Model.Resources;

  [DataContract(Name = "WorkerResource2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class WorkerResource2 : WorkerResource, ICoreModelConvertible<DalsaTix.Core.Model.Resources.WorkerResource>
  {
    
    /// <summary>
    /// These backing fields exist so that each setter can raise a change notification after storing
    /// its value.
    /// </summary>
    private PersonaIdentity personaIdentity;
    private string phoneNumber;
    private bool isLockedOut;
    private DateTime? lockedOutDateTime;
    private bool changePasswordOnNextLogon;
    private WorkAllocationRuleIdentity workAllocationRule;

    #region Constructors

    /// <summary>
    /// PersonaIdentity and GitUserSettings are created here, while WorkAllocationRule starts null.
    /// Deserialization skips this constructor, which is why the conversions check all three for
    /// null.
    /// </summary>
    public WorkerResource2()
	  {
      this.PersonaIdentity = new PersonaIdentity();
      this.GitUserSettings = new GITUserSettings();
	  } 

    #endregion

    #region Public Properties

    [DataMember(Name = "PersonaIdentity", Order = 11, IsRequired = false)]
		public PersonaIdentity PersonaIdentity
    {
      get { return this.personaIdentity; }

      set
      {
        this.personaIdentity = value;
        OnPropertyChanged("PersonaIdentity");
      }
    }

    [DataMember(Name = "PhoneNumber", Order = 12, IsRequired = false)]
    public string PhoneNumber
    {
      get { return this.phoneNumber; }

      set
      {
        this.phoneNumber = value;
        OnPropertyChanged("PhoneNumber");
      }
    }

    [DataMember(Name = "IsLockedOut", Order = 13, IsRequired = false)]
    public bool IsLockedOut
    {
      get { return this.isLockedOut; }

      set
      {
        this.isLockedOut = value;
        OnPropertyChanged("IsLockedOut");
      }
    }

    [DataMember(Name = "ChangePasswordOnNextLogon", Order = 14, IsRequired = false)]
    public bool ChangePasswordOnNextLogon
    {
      get { return this.changePasswordOnNextLogon; }

      set
      {
        this.changePasswordOnNextLogon = value;
        OnPropertyChanged("ChangePasswordOnNextLogon");
      }
    }

    [DataMember(Name = "LockedOutDateTime", Order = 15, IsRequired = false)]
    public DateTime? LockedOutDateTime
    {
      get { return this.lockedOutDateTime; }

      set
      {
        this.lockedOutDateTime = value;
        OnPropertyChanged("LockedOutDateTime");
      }
    }

    [DataMember(Name = "WorkAllocationRule", Order = 16, IsRequired = false)]
    public WorkAllocationRuleIdentity WorkAllocationRule
    {
      get { return this.workAllocationRule; }
      set
      {
        this.workAllocationRule = value;
        OnPropertyChanged("WorkAllocationRule");
      }
    }

    [DataMember(Name = "GitUserSettings", Order = 17, IsRequired = false)]
    public GITUserSettings GitUserSettings { get; set; }
    #endregion


    public new DomainModel.WorkerResource ConvertToCoreModel()
    {
      var convertedObject = new DomainModel.WorkerResource();
      // The base conversion must return a core WorkerResource for this cast to succeed. Otherwise
      // it throws InvalidCastException.
      convertedObject = (DomainModel.WorkerResource)base.ConvertToCoreModel();
      if (this.PersonaIdentity != null)
      {
        convertedObject.PersonaIdentity = this.PersonaIdentity.ConvertToCoreModel();
      }
      convertedObject.PhoneNumber = this.PhoneNumber;
      convertedObject.IsLockedOut = this.IsLockedOut;
      convertedObject.ChangePasswordOnNextLogon = this.ChangePasswordOnNextLogon;
      // An example: with IsLockedOut true and a stored lock time of an hour ago, the core object
      // gets the local time at the moment of conversion. With IsLockedOut false, the stored value
      // passes through unchanged, even when it is not null.
      convertedObject.LockedOutDateTime = this.IsLockedOut ? (System.DateTime?)System.DateTime.Now : this.LockedOutDateTime;
      if (this.GitUserSettings != null)
        convertedObject.GitUserSettings = this.GitUserSettings.ConvertToCoreModel();
      if (this.WorkAllocationRule != null)
        convertedObject.WorkAllocationRule = this.WorkAllocationRule.ConvertToCoreModel();
      return convertedObject;
    }

    public void ConvertFromCoreModel(DomainModel.WorkerResource coreModelObject)
    {
      Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
      // The cast makes the call bind to the base overload that takes a core Resource. That
      // overload fills the inherited members before the new ones are copied.
      base.ConvertFromCoreModel((DomainModel.Resource)coreModelObject);
      if (coreModelObject.PersonaIdentity != null)
      {
        // PersonaIdentity is filled in place, so it must still be non-null when the core object
        // carries a persona.
        this.PersonaIdentity.ConvertFromCoreModel(coreModelObject.PersonaIdentity);
      }
      this.PhoneNumber = coreModelObject.PhoneNumber;
      // Each assignment goes through a setter, so it raises a change notification even when the
      // value is unchanged.
      this.IsLockedOut = coreModelObject.IsLockedOut;
      this.ChangePasswordOnNextLogon = coreModelObject.ChangePasswordOnNextLogon;
      // The lock time is copied exactly as stored. The substitution of the current time happens
      // only when converting to the core model.
      this.LockedOutDateTime = coreModelObject.LockedOutDateTime;
      if (coreModelObject.GitUserSettings != null)
        this.GitUserSettings.ConvertFromCoreModel(coreModelObject.GitUserSettings);
      // A core rule always replaces the current one with a new instance. A null core rule keeps
      // this object's existing rule.
      if (coreModelObject.WorkAllocationRule != null)
      {
        this.WorkAllocationRule = new WorkAllocationRuleIdentity();
        this.WorkAllocationRule.ConvertFromCoreModel(coreModelObject.WorkAllocationRule);
      }
      
    }
  }
}
