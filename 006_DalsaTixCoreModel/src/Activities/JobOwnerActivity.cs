/*
 * Holds the settings of an activity whose owner is either a static resource id or a variable id,
 * both kept in OwnerResource. LoadFromRepository and SaveToRepository move these settings through
 * the activity repository. ConvertFromXml reads jobowneridinfo and jobownervaridinfo under
 * activitydata. ConvertToXml creates no elements itself: it sets JobOwnerIdInfo and
 * JobOwnerVariableIdInfo on the export options around base.ConvertToXml and nulls them afterwards.
 * Validate requires at least one owner source, and CompareWith reports changes in both the owner
 * kind and the owner name.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.XPath;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Compare;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Common.Xml;



namespace DalsaTix.Core.Model.Activities
{
    /// <summary>   JobOwnerActivity Definition. </summary>
    [DataContract]
    public class JobOwnerActivity : ActivityNode, IXmlConvertible
    {
        #region Constructors

        /// <summary>   Initializes a new instance of the JobOwnerActivity class. </summary>
        public JobOwnerActivity()
        {
            // As in the process constructor, OwnerResource is created here; deserialization or
            // repository load may replace it.
            this.OwnerResource = new ActivityResource();
            // Initialize does not create OwnerResource, so a deserialized instance has one only if
            // the serialized data contains it.
            this.Initialize();
        }

        /// <summary>   Initializes a new instance of the JobOwnerActivity class. </summary>
        /// <param name="process">  The process. </param>
        public JobOwnerActivity(ProcessSummary process)
            : base(process) 
        {
            // This matches Initialize plus the OwnerResource creation. JobOwner and SubJobId stay
            // null on both constructor paths.
            this.OwnerResource = new ActivityResource();
            this.NodeType = NodeType.JobOwnerActivity;
            this.GetRuntimeData = false;
            this.JobId = string.Empty;
            this.AssociatedCaseId = string.Empty;
            this.NodeColorGroup = NodeColorGroup.AutomaticGeneral;
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>   Gets or sets the Owner Resource. </summary>
        /// <value> The Owner Resource. </value>
        [DataMember]
        public ActivityResource OwnerResource { get; set; }

        /// <summary>   Gets or sets the job owner. </summary>
        /// <value> The job owner. </value>
        [DataMember]
        public string JobOwner { get; set; }

        /// <summary>   Gets or sets the job id. </summary>
        /// <value> The job id. </value>
        [DataMember]
        public string JobId { get; set; }

        /// <summary>   Gets or sets identifier of the associated case. </summary>
        /// <value> The identifier of the associated case. </value>
        [DataMember]
        public string AssociatedCaseId { get; set; }


        [DataMember]
        public bool GetRuntimeData { get; set; }

        /// <summary>   Gets or sets the sub job Id. </summary>
        /// <value> The sub job Id. </value>
        [DataMember]
        public string SubJobId { get; set; }


        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// The base loads the common node data first. The repository then fills this instance's
        /// owner fields in place.
        /// </summary>
        public override void LoadFromRepository()
        {
            base.LoadFromRepository();
            RepositoryFactory.CreateActivityRepository().GetJobOwnerActivity((JobOwnerActivity)this);
        }

        /// <summary>
        /// Saving goes through UpdateJobOwnerActivity, and the identity it returns replaces
        /// Identity.
        /// </summary>
        public override void SaveToRepository()
        {
            base.SaveToRepository();
            IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();
            this.Identity = activityRepository.UpdateJobOwnerActivity((JobOwnerActivity)this);
        }

        #region IXmlConvertible implementation

        /// <summary>
        /// Both elements are required: a missing one makes nodetmp null, and reading its Value
        /// throws a NullReferenceException. An empty element leaves that owner source as it was.
        /// The method always returns null.
        /// </summary>
        public override object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            base.ConvertFromXml(xmlData, converterFilter);

            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            XPathNavigator nav = xmlData.XmlNode.SelectSingleNode("activitydata");

            XPathNavigator nodetmp = nav.SelectSingleNode("jobowneridinfo");
            // Only non-empty text creates a StaticResource, so an exported empty value does not
            // create an identity with an empty id.
            if (!string.IsNullOrEmpty(nodetmp.Value))
            {
                // Load the static resource id;
                this.OwnerResource.StaticResource = new ResourceIdentity();
                this.OwnerResource.StaticResource.Id = nodetmp.Value;
            }

            nodetmp = nav.SelectSingleNode("jobownervaridinfo");
            if (!string.IsNullOrEmpty(nodetmp.Value))
            {
                // Load the dynamic resource variable id;
                this.OwnerResource.DynamicResourceVariable = new VariableIdentity();
                this.OwnerResource.DynamicResourceVariable.Id = nodetmp.Value;
            }

            return null;
        }

        public override XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            base.ConvertToXml(existingXmlData, options);

            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            // A non-ProcessExportOptions value throws an InvalidCastException here.
            ProcessExportOptions expOptions = ((ProcessExportOptions)options);

            // Write, the owner id
            if (this.OwnerResource.StaticResource != null)
            {
                // Document exports show the static resource's Name; other exports write its Id,
                // which ConvertFromXml reads back.
                if (expOptions.ProcessDocument)
                {
                    expOptions.JobOwnerIdInfo = this.OwnerResource.StaticResource.Name;
                }
                else
                {
                    expOptions.JobOwnerIdInfo = this.OwnerResource.StaticResource.Id;

                }
            }
            // The variable id is written the same way for both export kinds.
            if (this.OwnerResource.DynamicResourceVariable != null)
            {
                expOptions.JobOwnerVariableIdInfo = this.OwnerResource.DynamicResourceVariable.Id;
            }
            base.ConvertToXml(existingXmlData, options);
            // Both values are nulled after the base call, so they do not remain on the shared
            // options object.
            expOptions.JobOwnerVariableIdInfo = null;
            expOptions.JobOwnerIdInfo = null;
            return existingXmlData;
        }

        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "5#", Justification = "Required")]
        public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables, VariableCollection caseVariables, VariableCollection processVariables, bool overwrite, ref bool isSecureVariableUsedInactivity)
        {
            // An error is added only when both the dynamic variable and the static resource are
            // missing or have an empty id. Either one alone passes.
            ArgumentValidator.ValidateForNotNull("error list", errorsList);
            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, overwrite, ref isSecureVariableUsedInactivity);
            // Check the variable is there
            if ((this.OwnerResource.DynamicResourceVariable == null) || (string.IsNullOrEmpty(this.OwnerResource.DynamicResourceVariable.Id)))
            {
                if ((this.OwnerResource.StaticResource == null) || (string.IsNullOrEmpty(this.OwnerResource.StaticResource.Id)))
                {
                    errorsList.Add(this.Identity.Name + Strings.GetString(StringName.sErrorsAndWarningsSeperator) + Strings.GetString(StringName.sVal_JobOwnerNotSet));
                }
            }
        }

        #endregion IXmlConvertible implementation

        #endregion Public Methods

        #region Overrides

        /// <summary>   A compare. </summary>
        /// <param name="nodeCompareInfo">  Information describing the node compare. </param>
        /// <returns>   The ArtefactCompareResult. </returns>
        public override ArtefactCompareResult CompareWith(NodeCompareInfo nodeCompareInfo)
        {
            #region Step 0: Argument validations
            ArgumentValidator.ValidateForNotNull("nodeCompareInfo", nodeCompareInfo);
            ArgumentValidator.ValidateForNotNull("NodeToCompareWith", nodeCompareInfo.NodeToCompareWith);
            #endregion

            #region Step 1: Basic Node Properties
            ArtefactCompareResult compareResult = base.CompareWith(nodeCompareInfo);
            #endregion

            // Property checks run only for nodes of the same DesignTimeType; otherwise only the
            // base result is returned.
            if (this.DesignTimeType == nodeCompareInfo.NodeToCompareWith.DesignTimeType)
            {
                JobOwnerActivity jobOwner = nodeCompareInfo.NodeToCompareWith as JobOwnerActivity;
                // A switch between a static and a dynamic owner is reported through each side's
                // resource-type text.
                if (this.OwnerResource.Dynamic != jobOwner.OwnerResource.Dynamic)
                {
                    compareResult.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.sOwnerResourceType), this.OwnerResource.GetResourceTypeAsString(), jobOwner.OwnerResource.GetResourceTypeAsString(), ArtefactCompareResultStatus.Changed);
                }

                //Check for the hard reference or Dynamic reference
                string prevResource = this.OwnerResource.Dynamic ? this.OwnerResource.DynamicResourceVariable.DisplayName :this.OwnerResource.StaticResource.Name;
                string currResource = jobOwner.OwnerResource.Dynamic ? jobOwner.OwnerResource.DynamicResourceVariable.DisplayName : jobOwner.OwnerResource.StaticResource.Name;

                // A dynamic owner is represented by the variable's DisplayName and a static owner
                // by the resource's Name. The names are compared ordinally without case, so
                // "Admin" and "admin" add no entry.
                if (! prevResource.Equals(currResource, StringComparison.OrdinalIgnoreCase))
                {
                     compareResult.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.sOwnerResource), prevResource, currResource, ArtefactCompareResultStatus.Changed);
                }
            }

            return compareResult;
        }
        #endregion Overrides

        #region Private Methods

        /// <summary>   Initializes this object. </summary>
        private void Initialize()
        {
            // OwnerResource, JobOwner and SubJobId are not touched here, so deserialized values or
            // constructor-set values for them are kept.
            this.GetRuntimeData = false;
            this.JobId = string.Empty;
            this.AssociatedCaseId = string.Empty;
            this.NodeType = NodeType.JobOwnerActivity;
            this.NodeColorGroup = NodeColorGroup.AutomaticGeneral;
        }

        /// <summary>
        /// DataContract deserialization skips constructors. This callback applies the Initialize
        /// defaults before the serialized members are read.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion Private Methods
    }
}
