/*
 * Holds two collections, extraction groups and folders, for data contract serialization and copies
 * them to and from the core model element by element. Replacing either collection through its
 * property raises PropertyChanged. ConvertToCoreModel fills a new core object, while
 * ConvertFromCoreModel writes into the collection objects this instance already holds rather than
 * replacing them.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
  /// <summary>
  /// Represents the collection of folder or document types managed by a configuration.
  /// </summary>
  [DataContract(Name = "CaptureConfigurationItems", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class CaptureConfigurationItems : INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.CaptureConfigurationItems>
  {
    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="CaptureConfigurationItems" /> class.
    /// </summary>
    public CaptureConfigurationItems()
    {
      // These go through the property setters, but no handler can be subscribed yet, so no
      // PropertyChanged event fires during construction.
      this.ExtractionGroups = new AssociatedDocumentTypeCollection();
      this.Folders = new AssociatedFolderTypeCollection();
    }
    #endregion

    #region Private Fields
    private AssociatedDocumentTypeCollection extractionGroups;
    private AssociatedFolderTypeCollection folders;
    #endregion

    #region INotifyPropertyChanged Members

    /// <inhertidoc />
    public event PropertyChangedEventHandler PropertyChanged;

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets or sets the extraction groups.
    /// </summary>
    /// <value>The extraction groups.</value>
    [DataMember(Name = "AssociatedDocumentTypeCollection", Order = 0, IsRequired = false)]
    public AssociatedDocumentTypeCollection ExtractionGroups
    {
      get { return this.extractionGroups; }
      // The event carries the data member name, not "ExtractionGroups", so listeners must compare
      // against this string.
      set { this.extractionGroups = value; this.OnPropertyChanged("AssociatedDocumentTypeCollection"); }
    }

    /// <summary> Gets or sets the folders. </summary>
    /// <value> The folders. </value>
    [DataMember(Name = "AssociatedFolderTypeCollection", Order = 1, IsRequired = false)]
    public AssociatedFolderTypeCollection Folders
    {
      get { return this.folders; }
      // As with ExtractionGroups, the event name is the data member name
      // "AssociatedFolderTypeCollection".
      set { this.folders = value; this.OnPropertyChanged("AssociatedFolderTypeCollection"); }
    }
    #endregion

    #region IExtensibleDataObject Members

    /// <inhertidoc />
    public ExtensionDataObject ExtensionData { get; set; }

    #endregion

    #region ICoreModelConvertible Members
    /// <inhertidoc />
    public DalsaTix.Core.Model.Capture.CaptureConfigurationItems ConvertToCoreModel()
    {
      DalsaTix.Core.Model.Capture.CaptureConfigurationItems coreObj = new DalsaTix.Core.Model.Capture.CaptureConfigurationItems();
      // A null collection is skipped, leaving the core object's Folders as the core constructor
      // made them.
      if (this.Folders != null)
      {
        // The collection converts every element, and each converted item is then added one at a
        // time to the core object's own collection.
        foreach (DalsaTix.Core.Model.Capture.AssociatedFolderType converted in this.Folders.ConvertToCoreModel())
        {
          coreObj.Folders.Add(converted);
        }
      }
      if (this.ExtractionGroups != null)
      {
        foreach (DalsaTix.Core.Model.Capture.AssociatedDocumentType converted in this.ExtractionGroups.ConvertToCoreModel())
        {
          coreObj.ExtractionGroups.Add(converted);
        }
      }
      return coreObj;
    }

    /// <inhertidoc />
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
    public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.CaptureConfigurationItems coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

      // Converts into the existing Folders instance, so Folders must be non-null here when the
      // core side has folders; the constructor sets it.
      if (coreModelObject.Folders != null)
      {
        this.Folders.ConvertFromCoreModel(coreModelObject.Folders);
      }
      // ExtractionGroups follows the same rule: it is written in place and must not be null when
      // the core side has extraction groups.
      if (coreModelObject.ExtractionGroups != null)
      {
        this.ExtractionGroups.ConvertFromCoreModel(coreModelObject.ExtractionGroups);
      }
    }

    #endregion

    #region Private Methods

    private void OnPropertyChanged(string propertyName)
    {
      // The event is raised only when at least one handler is subscribed.
      if (this.PropertyChanged != null)
      {
        PropertyChangedEventArgs evt = new PropertyChangedEventArgs(propertyName);
        this.PropertyChanged(this, evt);
      }
    }
    #endregion
  }
}
