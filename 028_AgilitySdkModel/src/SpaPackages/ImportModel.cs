namespace Agility.Sdk.Model.SpaPackages
{
	using System;
	using System.Runtime.Serialization;

	using Agility.Common.Validation;
	using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using System.Diagnostics.CodeAnalysis;

	using Server = DalsaTix;
	using StringCollection = Agility.Sdk.Model.Server.StringCollection;

    #region SpaPackageInfo

    /// <summary>
    /// Defines the SPA package information with respect to the XML
    /// data model type.
    /// </summary>
    /// <seealso cref="System.Runtime.Serialization.IExtensibleDataObject" />
    [DataContract(Name = "SpaPackageInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SpaPackageInfo : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.SpaPackages.SpaPackageInfo>
    {
        #region Constructors / Destructors / Clone

        /// <summary>
        /// Initializes a new instance of the <see cref="SpaPackageInfo"/> class.
        /// </summary>
        public SpaPackageInfo()
        { }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the contents of the "package info" XML.
        /// </summary>
        /// <value>
        /// The package information XML.
        /// </value>
        [DataMember(Name = "PackageInfoXml", Order = 1, IsRequired = false)]
        public string PackageInfoXml { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>
        /// The extension data.
        /// </value>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        #region ICoreModelConvertible Members

        /// <summary>
        /// Convert the current SDK model to a corresponding Core Model (for use within
        /// the Server itself). This is required to facilitate the bi-directional SDK/Server communication.
        /// </summary>
        /// <returns>
        /// This object converted to a Server Core corresponding api version.
        /// </returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Ok")]
        public DalsaTix.Core.Model.SpaPackages.SpaPackageInfo ConvertToCoreModel()
        {
            // Plain copy of the XML string: a null PackageInfoXml stays null on the core side, and
            // nothing here parses or checks the XML.
            var coreModel = new DalsaTix.Core.Model.SpaPackages.SpaPackageInfo
                {
	                PackageInfoXml = PackageInfoXml
                };
	        return coreModel;
        }

        /// <summary>
        /// Updates this instance to bind to the Core model within this instance.
        /// </summary>
        /// <param name="coreModelObject">The Core model object to configure this SDK instance with.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Ok")]
        public void ConvertFromCoreModel(DalsaTix.Core.Model.SpaPackages.SpaPackageInfo coreModelObject)
        {
            // The null check runs before any property is read, so a null argument stops the call
            // before this instance changes.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			
			PackageInfoXml = coreModelObject.PackageInfoXml;
        }

        #endregion
    }
    #endregion

    #region SpaPackageItem

    /// <summary>
    /// Defines a SPA package item.
    /// </summary>
    [DataContract(Name = "SpaPackageItem", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SpaPackageItem : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.SpaPackages.SpaPackageItem>
    {
        #region Constructors / Destructors / Clone
        /// <summary>
        /// Initializes a new instance of the <see cref="SpaPackageItem" /> class.
        /// </summary>
        public SpaPackageItem()
        {

        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the type of the item.
        /// </summary>
        /// <value>
        /// The type of the item.
        /// </value>
        [DataMember(Name = "ItemType", Order = 0, IsRequired = false)]
        public short ItemType { get; set; }

        /// <summary>
        /// Gets or sets the item ids.
        /// </summary>
        /// <value>
        /// The item ids.
        /// </value>
        [DataMember(Name = "ItemIds", Order = 1, IsRequired = false)]
        public StringCollection ItemIds { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>
        /// The extension data.
        /// </value>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        #region ICoreModelConvertible Members

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>The core model.</returns>
        public DalsaTix.Core.Model.SpaPackages.SpaPackageItem ConvertToCoreModel()
        {
            var coreModel = new DalsaTix.Core.Model.SpaPackages.SpaPackageItem();

            // The cast does no range check, so any short is accepted: 99 becomes enum value 99
            // even if no member has that value. The step through int does not change the number.
            coreModel.ItemType = (DalsaTix.Core.Model.Enumerations.SpaPackageItemType)(int)ItemType;

	        // A null ItemIds is not converted, so the core object keeps whatever ItemIds it was
	        // created with. An empty list gives an empty core collection, which is not the same as
	        // null.
	        if(ItemIds != null)
	        {
		        coreModel.ItemIds = new DalsaTix.Core.Model.StringCollection();

		        // Ids are copied one at a time, in enumeration order, into a new core collection.
		        // Later changes to this list therefore do not reach the core object.
		        foreach(var itemId in ItemIds)
		        {
			        coreModel.ItemIds.Add(itemId);
				}
			}
							
            return coreModel;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.SpaPackages.SpaPackageItem coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			// Enum to short is an explicit narrowing cast. If the enum's underlying type is wider
			// than short, an out-of-range value wraps in an unchecked context instead of throwing.
			ItemType = (short)coreModelObject.ItemType;

	        // ItemIds is always replaced and never merged, so ids from an earlier conversion are
	        // dropped. An empty core list gives an empty ItemIds, not a null one.
	        ItemIds = new StringCollection();
			
			foreach(var itemId in coreModelObject.ItemIds)
	        {
		        ItemIds.Add(itemId);
	        }

        }

        #endregion
    }
    #endregion

    #region SpaPackageItemImportError{T}

    /// <summary>
    /// The import error
    /// </summary>
    /// <typeparam name="TIdentityClass">The import error identity class</typeparam>
    [DataContract(Name = "SpaPackageItemImportError{0}", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SpaPackageItemImportError<TIdentityClass> : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.SpaPackages.SpaPackageItemImportError<TIdentityClass>>
    {
        #region Constructors / Destructors / Clone

        /// <summary>
        /// Initializes a new instance of the <see cref="SpaPackageItemImportError{TIdentityClass}" /> class.
        /// </summary>
        public SpaPackageItemImportError()
        { }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        /// <value>
        /// The import warning identity.
        /// </value>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public TIdentityClass Identity { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="SpaPackageItemImportError{TIdentityClass}" /> is duplicate.
        /// </summary>
        /// <value>
        /// <c>true</c> if duplicate; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "Duplicate", Order = 2, IsRequired = false)]
        public bool Duplicate { get; set; }

        /// <summary>
        /// Gets or sets the warning.
        /// </summary>
        /// <value>
        /// The import warning.
        /// </value>
        [DataMember(Name = "Warning", Order = 3, IsRequired = false)]
        public Processes.ImportWarningsInfo Warning { get; set; }

        /// <summary>
        /// Gets or sets the error.
        /// </summary>
        /// <value>
        /// The import error.
        /// </value>
        [DataMember(Name = "Error", Order = 4, IsRequired = false)]
        public Processes.ImportErrorsInfo Error { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>
        /// The extension data.
        /// </value>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        #region ICoreModelConvertible Members

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>The core model object.</returns>
        public DalsaTix.Core.Model.SpaPackages.SpaPackageItemImportError<TIdentityClass> ConvertToCoreModel()
        {
            // Identity is assigned, not cloned, so for a reference-type TIdentityClass both models
            // share one instance. Error and Warning are converted only when present, and null
            // stays null.
            var coreModel = new DalsaTix.Core.Model.SpaPackages.SpaPackageItemImportError<TIdentityClass>
            {
                Identity = Identity,
                Duplicate = Duplicate,
                Error = this.Error != null ? this.Error.ConvertToCoreModel() : null,
                Warning = this.Warning != null ? this.Warning.ConvertToCoreModel() : null
            };
            return coreModel;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.SpaPackages.SpaPackageItemImportError<TIdentityClass> coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            Identity = coreModelObject.Identity;
            Duplicate = coreModelObject.Duplicate;

            // A null core Error leaves the current Error as it is rather than clearing it. A
            // reused instance can therefore keep an error from an earlier conversion.
            if (coreModelObject.Error != null)
            {
                // An existing Error object is updated in place, so any other holder of that
                // reference sees the new values.
                if (Error == null)
                {
                    Error = new Processes.ImportErrorsInfo();
                }

                Error.ConvertFromCoreModel(coreModelObject.Error);
            }

            // Warning follows the same rule as Error: when it is absent from the core model, the
            // value here is kept rather than set to null.
            if (coreModelObject.Warning != null)
            {
                if (Warning == null)
                {
                    Warning = new Processes.ImportWarningsInfo();
                }

                Warning.ConvertFromCoreModel(coreModelObject.Warning);
            }
        }
        #endregion
    }
    #endregion

    #region SpaPackageItemImportOptions{T}

    /// <summary>
    /// The item import options
    /// </summary>
    /// <typeparam name="TIdentityClass">The import options identity class</typeparam>
    [DataContract(Name = "SpaPackageItemImportOptions{0}", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SpaPackageItemImportOptions<TIdentityClass> : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.SpaPackages.SpaPackageItemImportOptions<TIdentityClass>>
    {
        #region Constructors / Destructors / Clone

        /// <summary>
        /// Initializes a new instance of the <see cref="SpaPackageItemImportOptions{TIdentityClass}" /> class.
        /// </summary>
        public SpaPackageItemImportOptions()
        { }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        /// <value>
        /// The import options identity.
        /// </value>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public TIdentityClass Identity { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [overwrite existing].
        /// </summary>
        /// <value>
        /// <c>true</c> if [overwrite existing]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "OverwriteExisting", Order = 2, IsRequired = false)]
        public bool OverwriteExisting { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>
        /// The extension data.
        /// </value>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        #region ICoreModelConvertible Members

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>The core model object.</returns>
        public DalsaTix.Core.Model.SpaPackages.SpaPackageItemImportOptions<TIdentityClass> ConvertToCoreModel()
        {
            // Both members map one to one. A reference-type Identity is shared with the core
            // object, not copied.
            var coreModel = new DalsaTix.Core.Model.SpaPackages.SpaPackageItemImportOptions<TIdentityClass>
            {
                Identity = Identity,
                OverwriteExisting = OverwriteExisting
            };
            return coreModel;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.SpaPackages.SpaPackageItemImportOptions<TIdentityClass> coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // This is a plain assignment, as in ConvertToCoreModel, so a reference-type identity
            // ends up shared between the two models.
            Identity = coreModelObject.Identity;
            OverwriteExisting = coreModelObject.OverwriteExisting;
        }
        #endregion
    }
    #endregion
    #region SpaPackageItemImportErrorCollection{T}

    /// <summary>
    /// The item import error collection
    /// </summary>
    /// <typeparam name="TIdentityClass">The item import error collection identity class</typeparam>
    [CollectionDataContract(Name = "SpaPackageItemImportErrorCollection{0}", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SpaPackageItemImportErrorCollection<TIdentityClass> : System.Collections.Generic.List<SpaPackageItemImportError<TIdentityClass>>
    {
    }

    /// <summary>
    /// The SpaPackage Item Import Options collection
    /// </summary>
    /// <typeparam name="TIdentityClass">The SpaPackageItemImportOptionsCollection identity class</typeparam>
    [CollectionDataContract(Name = "SpaPackageItemImportOptionsCollection{0}", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SpaPackageItemImportOptionsCollection<TIdentityClass> : System.Collections.Generic.List<SpaPackageItemImportOptions<TIdentityClass>>
    {
    }
    #endregion

    #region SpaPackageItemCollection
    /// <summary>
    /// Defines a collection of SPA package item.
    /// </summary>
    /// <seealso cref="BaseCollection{SpaPackageItem, DalsaTix.Core.Model.SpaPackages.SpaPackageItem}" />
    [CollectionDataContract(Name = "SpaPackageItemCollection", Namespace="http://www.galtarix.com/agility/services/sdk")]
	public class SpaPackageItemCollection : BaseCollection<SpaPackageItem, DalsaTix.Core.Model.SpaPackages.SpaPackageItem>
	{

	}
	#endregion

    #region SpaPackageIdentityCollection
    /// <summary>
    /// Defines a collection of SpaPackageIdentitys.
    /// </summary>
    /// <seealso cref="BaseCollection{SpaPackageIdentity, DalsaTix.Core.Model.SpaPackages.SpaPackageIdentity}" />
    [CollectionDataContract(Name = "SpaPackageIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class SpaPackageIdentityCollection : BaseCollection<SpaPackageIdentity, DalsaTix.Core.Model.SpaPackages.SpaPackageIdentity>
	{

	}
	#endregion

    #region SpaPackageSummaryCollection
    /// <summary>
    /// Defines a collection of SpaPackageSummary configurations.
    /// </summary>
    /// <seealso cref="BaseCollection{SpaPackageSummary, DalsaTix.Core.Model.SpaPackages.SpaPackageSummary}" />
    [CollectionDataContract(Name = "SpaPackageSummaryCollection", Namespace="http://www.galtarix.com/agility/services/sdk")]
	public class SpaPackageSummaryCollection : BaseCollection<SpaPackageSummary, DalsaTix.Core.Model.SpaPackages.SpaPackageSummary>
	{
	}
	#endregion
}
