using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Compare;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;


namespace DalsaTix.Core.Model.Integration.CCM
{
	/// <summary>
	/// This class contains all settings associated with a Distribute process
	/// that has been configured.
	/// </summary>
	[DataContract]
	public class CCMDistributeActivityConfiguration : ActivitySettings
	{
		#region Constructor

		/// <summary>
		/// Contructor for CCMDistributeActivityConfiguration
		/// </summary>
		public CCMDistributeActivityConfiguration()
		{
			// Gives every reference member except TrackingId a non-null default, which the compare
			// methods depend on.
			Initialize();
		}

		#endregion Constructor

		#region Properties

		/// <summary>
		/// The DistributionType Distribution Setting
		/// </summary>
		[DataMember]
		public CCMDistributionType DistributionType { get; set; }

		/// <summary>
		/// The Pack Id Distribution Setting
		/// </summary>
		[DataMember]
		public String PackageId { get; set; }

		/// <summary>
		/// The SignDoc Distribution settings
		/// </summary>
		[DataMember]
		public SignDocDistributionSettings SignDocDistributionSettings { get; set; }

		/// <summary>
		/// The OrganisationalMetaData Distribution Setting
		/// </summary>
		[DataMember]
		public OrganisationalMetaDataCollection OrganisationalMetaData { get; set; }

		/// <summary>
		/// The Tracking Id Distribution Setting
		/// </summary>
		[DataMember]
		public String TrackingId { get; set; }

		/// <summary>
		/// The CCM Server
		/// </summary>
		[DataMember]
		public IntegrationSiteIdentity CCMServer { get; set; }

		/// <summary>
		/// The Output Management Configuration
		/// </summary>
		[DataMember]
		public CCMOutputManagementConfiguration OutputManagementConfiguration { get; set; }

		#endregion Properties

		#region Methods

		/// <summary>
		/// Compares this CCMDistributeActivityConfiguration with another CCMDistributeActivityConfiguration
		/// </summary>
		/// <param name="properties">Object that holds the results of the comparison</param>
		/// <param name="ccmDistributeActivityConfiguration">CCMDistributeActivityConfiguration to compare with</param>
		/// <param name="variables">Variables collection for this CCMDistributeActivity</param>
		/// <param name="variablesToCompare">Variables collection for the CCMDistributeActivity being compared</param>
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "We are adding up all the compare artefacts so properties has to be a ref param")]
		public void CompareWith(ref ArtefactCompareResult properties, CCMDistributeActivityConfiguration ccmDistributeActivityConfiguration, double version, double versionToCompareWith, VariableCollection variables, VariableCollection variablesToCompare)
		{
			// Nothing is reported when both version numbers are equal, even if the settings
			// differ. The doubles are compared exactly, so 1.1 and 1.10 count as equal but any
			// rounding difference counts as changed.
			if (version != versionToCompareWith)
			{
				// Each step adds at most one entry to properties, in this order: integration site,
				// pack id, tracking id, then the sign-doc settings, which add their own entries.
				this.CompareIntegrationSite(ref properties, ccmDistributeActivityConfiguration);
				this.ComparePackId(ref properties, ccmDistributeActivityConfiguration, variables, variablesToCompare);
				this.CompareTrackingId(ref properties, ccmDistributeActivityConfiguration, variables, variablesToCompare);
				this.CompareSignDocSettings(ref properties, ccmDistributeActivityConfiguration);
			}
		}

		/// <summary>
		/// Updates input variables
		/// </summary>
		/// <param name="variables">Variables to be updated</param>
		public void UpdateSettingsWithActualValues(InputOutputVariables variables)
		{
			ArgumentValidator.ValidateForNotNull("variables", variables);
			// TrackingId holds a variable id at design time; when a matching input variable has a
			// value, that value replaces the id here. After this runs the property holds the
			// resolved value, so running it a second time would look up the value as if it were an
			// id.
			Variable trackingIdVariable = variables.InputVariables.Find(v => v.Identity.Id == this.TrackingId);
			// A missing variable or a null value leaves the property unchanged, so a literal id
			// that matches no variable passes through as it is.
			if (trackingIdVariable != null && trackingIdVariable.Value != null)
			{
				this.TrackingId =  ((Object)trackingIdVariable.Value).ToString();
			}

			// PackageId follows the same lookup-and-replace rule as TrackingId, independently, so
			// one can resolve while the other stays an id.
			Variable packIdVariable = variables.InputVariables.Find(v => v.Identity.Id == this.PackageId);
			if (packIdVariable != null && packIdVariable.Value != null)
			{
				this.PackageId = ((Object)packIdVariable.Value).ToString();
			}
		}

		/// <summary>
		/// Initialize a new ccm distribute activity confiuguration, which involves:
		/// InitializeSignDocSettings
		/// CCMServer = new empty Integration Site
		/// Clearing and instanciating the lists
		/// </summary>
		private void Initialize()
		{
			// TrackingId and DistributionType are left at their defaults (null and the enum's zero
			// value), unlike the other members, which all get non-null defaults.
			this.SignDocDistributionSettings = new SignDocDistributionSettings();
			this.PackageId = String.Empty;
			this.OrganisationalMetaData = new OrganisationalMetaDataCollection();
			this.CCMServer = new IntegrationSiteIdentity();
			this.OutputManagementConfiguration = new CCMOutputManagementConfiguration();
		}

		/// <summary>
		/// Compares the Integration Sites
		/// </summary>
		/// <param name="properties">Object that holds the results of the comparison</param>
		/// <param name="ccmDistributeActivityConfiguration">CCMDistributeActivityConfiguration to compare with</param>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
		private void CompareIntegrationSite(ref ArtefactCompareResult properties, CCMDistributeActivityConfiguration ccmDistributeActivityConfiguration)
		{
			// The comparison ignores case, so "Server1" and "SERVER1" report no change. Name must
			// be non-null on this instance because Equals is called on it, which the constructor
			// and deserialization defaults are relied on to provide.
			if (!this.CCMServer.Name.Equals(ccmDistributeActivityConfiguration.CCMServer.Name, StringComparison.OrdinalIgnoreCase))
			{
				properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.ClassName_Identity_IntegrationSite),
						this.CCMServer.Name,
						ccmDistributeActivityConfiguration.CCMServer.Name,
						ArtefactCompareResultStatus.Changed);
			}
		}

		/// <summary>
		/// Compares the Pack Ids
		/// </summary>
		/// <param name="properties">Object that holds the results of the comparison</param>
		/// <param name="ccmDistributeActivityConfiguration">CCMDistributeActivityConfiguration to compare with</param>
		/// <param name="variables">Variables collection for this CCMDistributeActivity</param>
		/// <param name="variablesToCompare">Variables collection for the CCMDistributeActivity being compared</param>
		private void ComparePackId(ref ArtefactCompareResult properties, CCMDistributeActivityConfiguration ccmDistributeActivityConfiguration, VariableCollection variables, VariableCollection variablesToCompare)
		{
			// The instance Equals throws if this PackageId is null. Initialize sets it to an empty
			// string, but a null from the stream or a setter would break the compare.
			if (!this.PackageId.Equals(ccmDistributeActivityConfiguration.PackageId, StringComparison.OrdinalIgnoreCase))
			{
				// The stored values are ids, so each side is shown by the display name of its own
				// variable collection, and falls back to the raw id when no variable matches.
				properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.Comparison_CCM_PackId), GetVariableName(this.PackageId, variables),GetVariableName(ccmDistributeActivityConfiguration.PackageId, variablesToCompare), ArtefactCompareResultStatus.Changed);
			}
		}

		/// <summary>
		/// Compares the Tracking Ids
		/// </summary>
		/// <param name="properties">Object that holds the results of the comparison</param>
		/// <param name="ccmDistributeActivityConfiguration">CCMDistributeActivityConfiguration to compare with</param>
		/// <param name="variables">Variables collection for this CCMDistributeActivity</param>
		/// <param name="variablesToCompare">Variables collection for the CCMDistributeActivity being compared</param>
		private void CompareTrackingId(ref ArtefactCompareResult properties, CCMDistributeActivityConfiguration ccmDistributeActivityConfiguration, VariableCollection variables, VariableCollection variablesToCompare)
		{
			// The static String.Equals is used because TrackingId is never set by Initialize and
			// may be null; two nulls count as equal, and a null against a value counts as changed.
			if (!String.Equals(this.TrackingId, ccmDistributeActivityConfiguration.TrackingId, StringComparison.OrdinalIgnoreCase))
			{
				properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.Comparison_CCM_TrackingId),
						this.GetVariableName(this.TrackingId,variables),
						this.GetVariableName(ccmDistributeActivityConfiguration.TrackingId, variablesToCompare),
						ArtefactCompareResultStatus.Changed);
			}
		}

		/// <summary>
		/// Compares the SignDoc Settings
		/// </summary>
		/// <param name="properties">Object that holds the results of the comparison</param>
		/// <param name="ccmDistributeActivityConfiguration">CCMDistributeActivityConfiguration to compare with</param>
		private void CompareSignDocSettings(ref ArtefactCompareResult properties, CCMDistributeActivityConfiguration ccmDistributeActivityConfiguration)
		{
			// Sign-doc differences are delegated, so the entries and their wording come from
			// SignDocDistributionSettings.CompareWith. A null on either side throws here.
			this.SignDocDistributionSettings.CompareWith(ref properties, ccmDistributeActivityConfiguration.SignDocDistributionSettings);
		}

		/// <summary>
		/// Gets the name of the variable that has the given variable id
		/// </summary>
		/// <param name="varId">Variable Id to find</param>
		/// <param name="variables">Variable collection to use</param>
		/// <returns>The name of the variable that has the given variable id</returns>
		private string GetVariableName(string varId, VariableCollection variables)
		{
			string varName = String.Empty;
			// A null variables collection throws here. Whether a null varId is accepted depends on
			// FindVariable.
			Variable variable = variables.FindVariable(varId);
			if (variable != null)
			{
				varName = variable.Identity.DisplayName;
			}
			else
			{
				varName = varId;
			}
			return varName;
		}

		#endregion Methods

		#region DataContract Methods

		[OnSerializing]
		private void OnSerializing(StreamingContext context)
		{
		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// DataContractSerializer does not run the constructor, so without this call
			// SignDocDistributionSettings, PackageId, OrganisationalMetaData, CCMServer and
			// OutputManagementConfiguration would start null and the compare methods would throw
			// on any member missing from the stream. Members present in the stream overwrite these
			// defaults after this runs.
			Initialize();
		}

		#endregion DataContract Methods
	}

	#region CCMDocumentConfigurationCollection

	/// <summary>
	/// A collection of CCMDocumentConfiguration
	/// </summary>
	[CollectionDataContract]
	public class CCMDocumentConfigurationCollection : BaseCollection<CCMDocumentConfiguration>
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public CCMDocumentConfigurationCollection() { }
	}

	#endregion CCMDocumentConfigurationCollection

	#region CCMDocumentFormConfigurationCollection

	/// <summary>
	/// A collection of CCMDocumentFormConfiguration
	/// </summary>
	[CollectionDataContract]
	public class CCMDocumentFormConfigurationCollection : BaseCollection<CCMDocumentFormConfiguration>
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public CCMDocumentFormConfigurationCollection() { }
	}

	#endregion CCMDocumentFormConfigurationCollection

	#region CCMDocumentPackageConfigurationCollection

	/// <summary>
	/// A collection of CCMDocumentPackageConfiguration
	/// </summary>
	[CollectionDataContract]
	public class CCMDocumentPackageConfigurationCollection : BaseCollection<CCMDocumentPackageConfiguration>
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public CCMDocumentPackageConfigurationCollection() { }
	}

	#endregion CCMDocumentPackageConfigurationCollection

	#region CCMDocumentPackTemplateIdentityCollection

	/// <summary>
	/// A collection of CCMDocumentPackTemplateIdentity
	/// </summary>
	[CollectionDataContract]
	public class CCMDocumentPackTemplateIdentityCollection : BaseCollection<CCMDocumentPackTemplateIdentity>
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public CCMDocumentPackTemplateIdentityCollection() { }
	}

	#endregion CCMDocumentPackTemplateIdentityCollection

	#region CCMDocumentTemplateIdentityCollection

	/// <summary>
	/// A collection of CCMDocumentTemplateIdentity
	/// </summary>
	[CollectionDataContract]
	public class CCMDocumentTemplateIdentityCollection : BaseCollection<CCMDocumentTemplateIdentity>
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public CCMDocumentTemplateIdentityCollection() { }
	}

	#endregion CCMDocumentTemplateIdentityCollection

	#region CCMLetterbookIdentityCollection

	/// <summary>
	/// A collection of CCMLetterbookIdentity
	/// </summary>
	[CollectionDataContract]
	public class CCMLetterbookIdentityCollection : BaseCollection<CCMLetterbookIdentity>
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public CCMLetterbookIdentityCollection() { }
	}

	#endregion CCMLetterbookIdentityCollection

	#region CCMPackCollection

	/// <summary>
	/// A collection of CCM Packs
	/// </summary>
	[CollectionDataContract]
	public class CCMPackCollection : BaseCollection<CCMDocumentPack>
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public CCMPackCollection()
		{
		}
	}

	#endregion CCMPackCollection

	#region CCMProjectCollection

	/// <summary>
	/// A collection of CCM projects
	/// </summary>
	[CollectionDataContract]
	public class CCMProjectCollection : BaseCollection<CCMProject>
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public CCMProjectCollection()
		{
		}
	}

	#endregion

	#region CCMProjectDataCollection

	/// <summary>
	/// A collection of CCM datas
	/// </summary>
	[CollectionDataContract]
	public class CCMProjectDataCollection : BaseCollection<CCMProjectData>
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public CCMProjectDataCollection()
		{
		}
	}

	#endregion CCMProjectDataCollection

	#region CCMProjectIdentityCollection

	/// <summary>
	/// A collection of CCM project identities
	/// </summary>
	[CollectionDataContract]
	public class CCMProjectIdentityCollection : BaseCollection<CCMProjectIdentity>
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public CCMProjectIdentityCollection() { }
	}

	#endregion CCMProjectIdentityCollection

	#region CCMServerCollection

	/// <summary>
	/// A collection of CCMServers
	/// </summary>
	[CollectionDataContract]
	public class CCMServerCollection : BaseCollection<CCMServer>
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public CCMServerCollection() { }
	}

	#endregion CCMServerCollection

	#region OrganisationalMetaDataCollection
	/// <summary>
	/// A collection of OrganisationalMetaData
	/// </summary>
	[CollectionDataContract]
	public class OrganisationalMetaDataCollection : BaseCollection<OrganisationalMetaData>
	{
		/// <summary> Constructor </summary>
		public OrganisationalMetaDataCollection() { }
	}

	#endregion OrganisationalMetaDataCollection
}
