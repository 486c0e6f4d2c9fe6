namespace Agility.Sdk.Model.Activities.CaptureActivities
{
	using Agility.Sdk.Model.Interfaces.CoreModelConversion;
	using DalsaTix.Core.Model.Activities;
	using DalsaTix.Core.Model.Enumerations;
	using Agility.Sdk.Model.Nodes;
	using System.ComponentModel;
	using System.Runtime.Serialization;
	using System.Xml.Serialization;
	using Agility.Sdk.Model.Variables;
	using Agility.Sdk.Model.Processes;
	using Agility.Common.Validation;
	using DalsaTix.Core.Model.Factories;


	#region CompositeActivity

	/// <summary>
	/// Represents settings for Composite Activity
	/// </summary>
	[DataContract(Name = "CompositeActivity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class CompositeActivity : ActivityNode, INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Nodes.Node>
	{
		#region Private Data Members

		/// <summary>
		/// These backing fields exist so the setters can raise PropertyChanged.
		/// OutputMappedVariables has none and raises no notification.
		/// </summary>
		private short createJobType;
		private short referenceType;
		private VariableIdentity selectedVariable;
		private VariableMappingCollection inputMappedVariables;
		private ProcessIdentity jobProcess;

		#endregion

		#region Constructor

		/// <summary>
		/// Main constructor
		/// </summary>
		public CompositeActivity()
		{
			// ConvertToCoreModel passes NodeType to NodeFactory and casts the result to the core
			// CompositeActivity. The value must keep producing that type or the cast throws.
			this.NodeType = 109;
			// This must come before PageRenditionLevel is set, because that property writes
			// through to the settings object created here.
			this.ActivitySettings = new CompositeCaptureActivitySettings();
			this.CreateJobProcess = new ProcessIdentity();
			this.InputMappedVariables = new VariableMappingCollection();
			this.OutputMappedVariables = new VariableMappingCollection();
			this.SelectedVariable = new VariableIdentity();
			this.PageRenditionLevel = 1;
			this.NodeColorGroup = 4;
		}

		/// <summary>
		/// Constructor for process
		/// </summary>
		/// <param name="process">Object of Process to create reference</param>
		public CompositeActivity(ProcessSummary process) : base(process)
		{
			this.NodeType = 109;
			// This constructor does not create ActivitySettings. It relies on base(process) having
			// set a CompositeCaptureActivitySettings, because PageRenditionLevel below writes into
			// it.
			this.CreateJobProcess = new ProcessIdentity();
			this.InputMappedVariables = new VariableMappingCollection();
			this.OutputMappedVariables = new VariableMappingCollection();
			this.SelectedVariable = new VariableIdentity();
			this.PageRenditionLevel = 1;
			this.NodeColorGroup = 4;
		}

		#endregion

		#region Public Properties
		/// <summary>
		/// Reference to process to whose output job will be sent
		/// </summary>
		[DataMember(Name = "CreateJobProcess", Order = 1, IsRequired = false)]
		public ProcessIdentity CreateJobProcess
		{
			get
			{
				return this.jobProcess;
			}
			set
			{
				this.jobProcess = value;
				OnPropertyChanged("CreateJobProcess");
			}
		}

		/// <summary>
		/// This property represents a set of variable mapping for input variables.
		/// </summary>
		[DataMember(Name = "InputMappedVariables", Order = 2, IsRequired = false)]
		public VariableMappingCollection InputMappedVariables
		{
			get { return this.inputMappedVariables;}
			set
			{
				this.inputMappedVariables = value;
				OnPropertyChanged("InputMappedVariables");
			}
		}

		/// <summary>
		/// This property represents a set of variable mapping for output variables.
		/// </summary>
		[DataMember(Name = "OutputMappedVariables", Order = 3, IsRequired = false)]
		public VariableMappingCollection OutputMappedVariables { get; set; }

		/// <summary>
		/// Represents variable from collection input mapped variables
		/// from which all variables will be taken to create job
		/// </summary>
		[DataMember(Name = "SelectedVariable", Order = 4, IsRequired = false)]
		public VariableIdentity SelectedVariable
		{
			get { return this.selectedVariable; }
			set
			{
				this.selectedVariable = value;
				OnPropertyChanged("SelectedVariable");
			}
		}

		/// <summary>
		/// This property represents CreateJob options
		/// </summary>
		[DataMember(Name = "CreateJobType", Order = 5, IsRequired = false)]
		public short CreateJobType
		{
			get { return this.createJobType; }
			set
			{
				this.createJobType = value;
				OnPropertyChanged("CreateJobType");
			}
		}

		/// <summary>
		/// This property represents ReferenceType
		/// </summary>
		[DataMember(Name = "ReferenceType", Order = 6, IsRequired = false)]
		public short ReferenceType
		{
			get { return this.referenceType; }
			set
			{
				this.referenceType = value;
				OnPropertyChanged("ReferenceType");
			}
		}

		/// <summary>
		/// This property represents a page rendition level for compression
		/// </summary>
		[DataMember(Name = "PageRenditionLevel", Order = 7, IsRequired = false)]
		public short PageRenditionLevel
		{
			// The rendition, backup, compression, PDF and reject properties keep no state of their
			// own. They read and write the CompositeCaptureActivitySettings held in
			// ActivitySettings. A null ActivitySettings throws NullReferenceException, and a
			// different settings type throws InvalidCastException.
			get { return ((CompositeCaptureActivitySettings)this.ActivitySettings).PageRenditionLevel; }
			set
			{
				((CompositeCaptureActivitySettings)this.ActivitySettings).PageRenditionLevel = value;
				OnPropertyChanged("PageRenditionLevel");
			}
		}

		/// <summary>
		/// This property represents a flag to whether store or not backup input image.
		/// </summary>
		[DataMember(Name = "BackupInputImageAsPageRendition", Order = 8, IsRequired = false)]
		public bool BackupInputImageAsPageRendition
		{
			get { return ((CompositeCaptureActivitySettings)this.ActivitySettings).BackupInputImageAsPageRendition; }
			set
			{
				((CompositeCaptureActivitySettings)this.ActivitySettings).BackupInputImageAsPageRendition = value;
				OnPropertyChanged("BackupInputImageAsPageRendition");
			}
		}

		/// <summary>
		/// This property represents an incoming compression for input image.
		/// </summary>
		[DataMember(Name = "InputImagePageRendition", Order = 9, IsRequired = false)]
		public short InputImagePageRendition
		{
			get { return ((CompositeCaptureActivitySettings)this.ActivitySettings).InputImagePageRendition; }
			set
			{
				((CompositeCaptureActivitySettings)this.ActivitySettings).InputImagePageRendition = value;
				OnPropertyChanged("InputImagePageRendition");
			}
		}

		/// <summary>
		/// This property represents a flag to if store or not pdf data.
		/// </summary>
		[DataMember(Name = "SavePagePdfData", Order = 10, IsRequired = false)]
		public bool SavePagePdfData
		{
			// Unlike the neighbouring write-through properties, this one and
			// RejectDocumentsOnExceptions raise no PropertyChanged.
			get { return ((CompositeCaptureActivitySettings)this.ActivitySettings).SavePagePdfData; }
			set { ((CompositeCaptureActivitySettings)this.ActivitySettings).SavePagePdfData = value; }
		}
		/// <summary>
		/// This property represents a set of Exceptions to check which causes to Reject documents as run-time exception occurred
		/// </summary>
		[DataMember(Name = "RejectDocumentsOnExceptions", Order = 11, IsRequired = false)]
		public short RejectDocumentsOnExceptions
		{
			get { return ((CompositeCaptureActivitySettings)this.ActivitySettings).RejectDocumentsOnExceptions; }
			set { ((CompositeCaptureActivitySettings)this.ActivitySettings).RejectDocumentsOnExceptions = value; }
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// this method will be implemented by all the nodes so that their own properties
		/// can be mapped with the operating node's properties
		/// </summary>
		/// <param name="nodeToMap">pass the operating node</param>
		public void MapProperties(Node nodeToMap)
		{
			ArgumentValidator.ValidateForNotNull("nodeToMap", nodeToMap);
			// Only the base mapping runs. No composite-specific properties are mapped here.
			base.MapProperties(nodeToMap);
		}

		/// <summary>
		/// This method converts SDK object to Core model
		/// </summary>
		/// <returns>Returns CompositeActivity object for server model</returns>
		public override DalsaTix.Core.Model.Nodes.Node ConvertToCoreModel()
		{
			// NodeType selects the core node type, and Process must be non-null because it is
			// converted unconditionally.
			var coreModelObj = (DalsaTix.Core.Model.Activities.CaptureActivities.CompositeActivity)NodeFactory.CreateNode((DalsaTix.Core.Model.Enumerations.NodeType)this.NodeType, this.Process.ConvertToCoreModel(), null);
			// The base conversion copies the common node fields into the node the factory created.
			coreModelObj = (DalsaTix.Core.Model.Activities.CaptureActivities.CompositeActivity)this.ConvertToCoreModel(coreModelObj);
			if (this.ActivitySettings != null)
				coreModelObj.ActivitySettings = (DalsaTix.Core.Model.Activities.CompositeCaptureActivitySettings)this.ActivitySettings.ConvertToCoreModel();
			if (this.CreateJobProcess != null)
				coreModelObj.CreateJobProcess = this.CreateJobProcess.ConvertToCoreModel();
			if (this.InputMappedVariables != null)
			{
				// Mappings are appended to the new node's collections rather than replacing them.
				// Any entries the factory created stay in front of them.
				foreach (DalsaTix.Core.Model.Variables.VariableMapping vMap in this.InputMappedVariables.ConvertToCoreModel())
				{
					coreModelObj.InputMappedVariables.Add(vMap);
				}
			}
			if (this.OutputMappedVariables != null)
			{
				foreach (DalsaTix.Core.Model.Variables.VariableMapping vMap in this.OutputMappedVariables.ConvertToCoreModel())
				{
					coreModelObj.OutputMappedVariables.Add(vMap);
				}
			}
			if (this.SelectedVariable != null)
				coreModelObj.SelectedVariable = this.SelectedVariable.ConvertToCoreModel();
			// The short is cast to CreateJobType without checking that it names a defined member.
			coreModelObj.CreateJobType = (DalsaTix.Core.Model.Enumerations.CreateJobType)this.CreateJobType;
			// ReferenceType is copied as a plain short on both sides, with no enum conversion.
			coreModelObj.ReferenceType = this.ReferenceType;
			return coreModelObj;
		}

		/// <summary>
		/// This method converts Core model object to  SDK model
		/// </summary>
		/// <param name="coreModelObject">object of core model object</param>
		public override void ConvertFromCoreModel(DalsaTix.Core.Model.Nodes.Node coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			// The base fields are converted from the uncast node first. The composite-specific
			// fields follow.
			base.ConvertFromCoreModel(coreModelObject);
			var coreModelObj = coreModelObject as DalsaTix.Core.Model.Activities.CaptureActivities.CompositeActivity;
			// Each sub-object is filled in place, relying on the constructor having created it. A
			// null in the core object leaves the SDK value untouched.
			if (coreModelObj.ActivitySettings != null)
				this.ActivitySettings.ConvertFromCoreModel(coreModelObj.ActivitySettings);
			if (coreModelObj.CreateJobProcess != null)
				this.CreateJobProcess.ConvertFromCoreModel(coreModelObj.CreateJobProcess);
			if (coreModelObj.InputMappedVariables != null)
				this.InputMappedVariables.ConvertFromCoreModel(coreModelObj.InputMappedVariables);
			if (coreModelObj.OutputMappedVariables != null)
				this.OutputMappedVariables.ConvertFromCoreModel(coreModelObj.OutputMappedVariables);
			if (coreModelObj.SelectedVariable != null)
				this.SelectedVariable.ConvertFromCoreModel(coreModelObj.SelectedVariable);
			// This is the inverse of the casts in ConvertToCoreModel, so values round-trip
			// unchanged.
			this.CreateJobType = (short)coreModelObj.CreateJobType;
			this.ReferenceType = coreModelObj.ReferenceType;
		}

		#endregion
	}

	#endregion
}
