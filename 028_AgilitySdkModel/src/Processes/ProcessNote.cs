/*
 * Holds a note attached to a process, with who created it, whether and by whom it was actioned,
 * and its own identity, and copies these to and from the core ProcessNote. Every property setter
 * stores the value and then raises PropertyChanged with the property's name. The constructor
 * creates the Creator, ActionedByResource and Identity objects because ConvertFromCoreModel fills
 * those existing instances in place and ConvertToCoreModel reads the identity field without a null
 * check, so setting them to null breaks conversion.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Resources;

namespace Agility.Sdk.Model.Processes
{
  /// <summary>
  /// Represents a process note
  /// </summary>
  [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class ProcessNote : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessNote>
  {
    private DateTime? actionedDate;
    private string notes;
    private string actionedText;
    private DateTime createdDate;
    private ResourceIdentity creator;
    private short actioned;
    private ResourceIdentity actionedByResource;
    private ProcessNoteIdentity identity;

    /// <summary>
    /// Constructor
    /// </summary>
    public ProcessNote()
    {
      this.Creator = new ResourceIdentity();
      this.ActionedByResource = new ResourceIdentity();
      // This starts null, so ConvertToCoreModel leaves the core actioned date unset on a new note.
      this.ActionedDate = null;
      // default(DateTime) is DateTime.MinValue, and ConvertToCoreModel passes it to the core note
      // unchanged, with no substitution of the current time.
      this.CreatedDate = default(DateTime);
      this.Identity = new ProcessNoteIdentity();
    }

    #region property

    /// <summary>
    /// Gets and sets the person that created it
    /// </summary>
    [DataMember(Order = 1, IsRequired = false)]
    public ResourceIdentity Creator
    {
      get
      {
        return this.creator;
      }
      set
      {
        this.creator = value;
        // The notification is raised on every assignment, even when the new value equals the old
        // one, as with all setters here.
        this.OnPropertyChanged("Creator");
      }
    }

    /// <summary>
    /// Gets and sets the date that it was created
    /// </summary>
    [DataMember(Order = 2, IsRequired = false)]
    public DateTime CreatedDate
    {
      get
      {
        return this.createdDate;
      }
      set
      {
        this.createdDate = value;
        this.OnPropertyChanged("CreatedDate");
      }
    }

    /// <summary>
    /// Gets and sets the note
    /// </summary>
    [DataMember(Order = 3, IsRequired = false)]
    public string Notes
    {
      get
      {
        return this.notes;
      }
      set
      {
        this.notes = value;
        this.OnPropertyChanged("Notes");
      }
    }

    /// <summary>
    /// Gets and sets a flag that indicates whether or not it has been "actioned"
    /// </summary>
    [DataMember(Order = 4, IsRequired = false)]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Actioned", Justification="This is a valid term for us")]
    public short Actioned
    {
      get
      {
        return this.actioned;
      }
      set
      {
        this.actioned = value;
        this.OnPropertyChanged("Actioned");
      }
    }

    [DataMember(Order = 5, IsRequired = false)]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Actioned", Justification="This is a valid term for us")]
    public ResourceIdentity ActionedByResource
    {
      get
      {
        return this.actionedByResource;
      }
      set
      {
        this.actionedByResource = value;
        this.OnPropertyChanged("ActionedByResource");
      }
    }

    /// <summary>
    /// Gets and sets the date that it was actioned
    /// </summary>
    [DataMember(Order = 6, IsRequired = false)]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Actioned", Justification="This is a valid term for us")]
    public DateTime? ActionedDate
    {
      get
      {
        return this.actionedDate;
      }
      set
      {
        this.actionedDate = value;
        this.OnPropertyChanged("ActionedDate");
      }
    }

    [DataMember(Order = 7, IsRequired = false)]
    public string ActionedText
    {
      get
      {
        return this.actionedText;
      }
      set
      {
        this.actionedText = value;
        this.OnPropertyChanged("ActionedText");
      }
    }

    /// <summary>
    /// Without an Order, the data contract serializer writes this member before all the ordered
    /// ones, so Identity precedes Creator on the wire.
    /// </summary>
    [DataMember]
    public ProcessNoteIdentity Identity
    {
      get
      {
        return this.identity;
      }
      set
      {
        this.identity = value;
        this.OnPropertyChanged("Identity");
      }
    }

    #endregion

    #region INotifyPropertyChanged Members

    /// <summary>
    /// Handlers are attached directly to this event; the constructor's assignments run before any
    /// can be attached, so they raise nothing.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    #endregion

    #region IExtensibleDataObject implementation

    public ExtensionDataObject ExtensionData { get; set; }

    #endregion

    #region Implementation of the ICoreModelConvertible interface

    /// <summary>
    /// Converts this instance to its core model counterpart
    /// </summary>
    /// <returns>an instance of ProcessNote</returns>
    public DalsaTix.Core.Model.Processes.ProcessNote ConvertToCoreModel()
    {
      DalsaTix.Core.Model.Processes.ProcessNote processNote = new DalsaTix.Core.Model.Processes.ProcessNote();
      // A null Creator leaves the core Creator unassigned instead of failing.
      if (this.Creator != null)
      {
        processNote.Creator = this.Creator.ConvertToCoreModel();
      }
      // Reads the backing field with no null check, so Identity must be non-null here.
      processNote.Identity = identity.ConvertToCoreModel();
      processNote.CreatedDate = CreatedDate;
      processNote.Notes = this.Notes;
      processNote.Actioned = this.Actioned;
      processNote.ActionedText = this.ActionedText;
      if (this.ActionedByResource != null)
      {
        processNote.ActionedByResource = this.ActionedByResource.ConvertToCoreModel();
      }
      // A null ActionedDate is not written, so the core note keeps its own default for that date.
      if (this.ActionedDate.HasValue)
      {
        processNote.ActionedDate = this.ActionedDate;
      }
      return processNote;
    }

    /// <summary>
    /// Converts a core model instance to an instance of this type
    /// and assigns the converted properties to this instance
    /// </summary>
    /// <param name="coreModelObject">the core model instance to convert from</param>
    public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessNote coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
      // Identity and Creator are updated in place rather than replaced, so anything already
      // holding these references sees the new values.
      this.identity.ConvertFromCoreModel(coreModelObject.Identity);
      this.Creator.ConvertFromCoreModel(coreModelObject.Creator);
      this.CreatedDate = coreModelObject.CreatedDate;
      this.Notes = coreModelObject.Notes;
      this.Actioned = coreModelObject.Actioned;
      this.ActionedText = coreModelObject.ActionedText;
      // ActionedByResource is updated only when the core note has one; otherwise it keeps its
      // previous values.
      if (coreModelObject.ActionedByResource != null)
      {
        this.ActionedByResource.ConvertFromCoreModel(coreModelObject.ActionedByResource);
      }
      // Copied unconditionally, so a null core date clears any date already on this note: a note
      // with a set ActionedDate, converted from a core note whose ActionedDate is null, ends with
      // ActionedDate null.
      this.ActionedDate = coreModelObject.ActionedDate;
    }

    #endregion

    private void OnPropertyChanged(string propertyName)
    {
      // Copying the delegate to a local first means a handler removed on another thread between
      // the check and the call cannot leave a null delegate to invoke.
      PropertyChangedEventHandler handler = this.PropertyChanged;
      if (handler != null)
      {
        PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
        handler(this, e);
      }
    }
  }
}
