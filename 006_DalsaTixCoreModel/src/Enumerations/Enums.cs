namespace DalsaTix.Core.Model.Enumerations
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Linq;
	using System.Security.Cryptography;
	using System.Xml;
	using System.Xml.XPath;
	using Agility.Common.Validation;
	using DalsaTix.Common.ErrorHandling;
	using DalsaTix.Core.Model.Activities;
	using DalsaTix.Core.Model.Constants;
	using DalsaTix.Core.Model.Forms.Controls;
	using DalsaTix.Core.Model.Nodes;
	using DalsaTix.Core.Model.Tenants;

    /// <summary>
    /// Class that contains all the public static enums used used thru out the system.
    /// </summary>
    public static class Enums
	{
		/// <summary>
		/// Gets a value indicating whether this provider is a custom provider (like AIAgent and CustomLLM)
		/// </summary>
		/// <param name="providerType">The type of provider</param>
		/// <returns>True if Provider is a CustomLLM or AIAgent Type, False otherwise</returns>
        public static bool IsCustomProvider(this AIProviderType providerType) => providerType == AIProviderType.CustomLLM || providerType == AIProviderType.AIAgent;

        /// <summary>
		/// Return taldero node type from the given node type.
		/// </summary>
		/// <param name="nodeType">The node type.</param>
		/// <returns><see cref="NodeType"/></returns>
		public static NodeType GetTaldeRoNodeTypeFromNodeType(NodeType nodeType)
		{
			// All the activity kinds tested below collapse into OrdinaryActivity. Every other node
			// type, such as the capture activities or None, is returned unchanged.
			var actualNodeType = nodeType;

			if (nodeType == NodeType.DotNetActivity || nodeType == NodeType.WebServiceActivity || 
				nodeType == NodeType.ScriptActivity || nodeType == NodeType.CreateNewJobActivity || 
				nodeType == NodeType.CreateSubJobActivity || nodeType == NodeType.XmlActivity || 
				nodeType == NodeType.VBNetActivity || nodeType == NodeType.DataAccessActivity || 
				nodeType == NodeType.CSharpActivity || nodeType == NodeType.COMActivity || 
				nodeType == NodeType.DesignActivity || nodeType == NodeType.SleepActivity || 
				nodeType == NodeType.JobVariableInfoActivity || nodeType == NodeType.ResourceInfoActivity || 
				nodeType == NodeType.JobOwnerActivity || nodeType == NodeType.TransactionalActivity || 
				nodeType == NodeType.EventActivity || nodeType == NodeType.SynchronizationActivity || 
				nodeType == NodeType.ConditionActivity || nodeType == NodeType.CustomNode || 
				nodeType == NodeType.OrdinaryActivity)
			{
				actualNodeType = NodeType.OrdinaryActivity;
			}
			
			return actualNodeType;
		}

		/// <summary>
		/// Return node type from the given activity type.
		/// </summary>
		/// <param name="activityType">The activity type.</param>
		/// <returns> <see cref="NodeType"/>
		/// </returns>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Need to have a lot of conditions for all different activity types")]
		public static NodeType GetNodeTypeFromActivityType(this ActivityType activityType)
		{
			// Starts as OrdinaryActivity, so activity types without a case map to it, for example
			// OrdinaryActivity itself, ExportCaptureActivity or StraightThroughActivity. None has
			// its own case so that it does not fall to that default.
			var nodeType = NodeType.OrdinaryActivity;
			switch (activityType)
			{
				case ActivityType.None:
					nodeType = NodeType.None;
					break;
				case ActivityType.ScriptActivity:
					nodeType = NodeType.ScriptActivity;
					break;
				case ActivityType.ComActivity:
					nodeType = NodeType.COMActivity;
					break;
				case ActivityType.TransactionalActivity:
					nodeType = NodeType.TransactionalActivity;
					break;
				case ActivityType.DotNetActivity:
					nodeType = NodeType.DotNetActivity;
					break;
				case ActivityType.WebServiceActivity:
					nodeType = NodeType.WebServiceActivity;
					break;
				case ActivityType.XmlActivity:
					nodeType = NodeType.XmlActivity;
					break;
				case ActivityType.CSharpActivity:
					nodeType = NodeType.CSharpActivity;
					break;
				case ActivityType.VBNetActivity:
					nodeType = NodeType.VBNetActivity;
					break;
				case ActivityType.CreateNewJobActivity:
					nodeType = NodeType.CreateNewJobActivity;
					break;
				case ActivityType.CreateSubJobActivity:
					nodeType = NodeType.CreateSubJobActivity;
					break;
				case ActivityType.DataAccessActivity:
					nodeType = NodeType.DataAccessActivity;
					break;
				case ActivityType.DesignActivity:
					nodeType = NodeType.DesignActivity;
					break;
				case ActivityType.SynchronizationActivity:
					nodeType = NodeType.SynchronizationActivity;
					break;
				case ActivityType.SleepActivity:
					nodeType = NodeType.SleepActivity;
					break;
				case ActivityType.JobOwnerActivity:
					nodeType = NodeType.JobOwnerActivity;
					break;
				case ActivityType.JobVariableInfoActivity:
					nodeType = NodeType.JobVariableInfoActivity;
					break;
				case ActivityType.ResourceInfoActivity:
					nodeType = NodeType.ResourceInfoActivity;
					break;
				case ActivityType.EventActivity:
					nodeType = NodeType.EventActivity;
					break;
				case ActivityType.ExtractionCaptureActivity:
					nodeType = NodeType.ExtractionCaptureActivity;
					break;
				case ActivityType.SeparationClassificationCaptureActivity:
					nodeType = NodeType.SeparationClassificationCaptureActivity;
					break;
				case ActivityType.PDFGenerationActivity:
					nodeType = NodeType.PDFGenerationActivity;
					break;
				case ActivityType.ScanCaptureActivity:
					nodeType = NodeType.ScanCaptureActivity;
					break;
				case ActivityType.ValidationCaptureActivity:
					nodeType = NodeType.ValidationCaptureActivity;
					break;
				case ActivityType.VerificationCaptureActivity:
					nodeType = NodeType.VerificationCaptureActivity;
					break;
				case ActivityType.DocumentReviewCaptureActivity:
					nodeType = NodeType.DocumentReviewCaptureActivity;
					break;
				case ActivityType.ImageProcessingCaptureActivity:
					nodeType = NodeType.ImageProcessing;
					break;
				case ActivityType.ImageQualityAnalysisCaptureActivity:
					nodeType = NodeType.ImageQualityAnalysis;
					break;
				case ActivityType.CompositeCaptureActivity:
					nodeType = NodeType.Composite;
					break;
				case ActivityType.GarrotixSignDocumentsActivity:
					nodeType = NodeType.GarrotixSignDocuments;
					break;
				case ActivityType.CCMComposeActivity:
					nodeType = NodeType.CCMCompose;
					break;
				case ActivityType.CCMDistributeActivity:
					nodeType = NodeType.CCMDistribute;
					break;
				case ActivityType.DocumentConversionActivity:
					nodeType = NodeType.DocumentConversion;
					break;
				case ActivityType.BarcodePatchcodeDetection:
					nodeType = NodeType.BarcodePatchcodeDetection;
					break;
				case ActivityType.AutoStoreDocumentSubmissionActivity:
					nodeType = NodeType.AutoStore;
					break;
				case ActivityType.ComplexVariableActivity:
					nodeType = NodeType.ComplexVariable;
					break;
				case ActivityType.ConditionActivity:
					nodeType = NodeType.ConditionActivity;
					break;
				case ActivityType.OCRActivity:
					nodeType = NodeType.OCRActivity;
					break;
				case ActivityType.DataListActivity:
					nodeType = NodeType.DataList;
					break;
			}
			
			return nodeType;
		}

		/// <summary>
		/// Gets the import warning type for the given capture object type.
		/// </summary>
		/// <param name="captureObjectType">The capture object type.</param>
		/// <returns>The <see cref="ImportWarningType"/></returns>
		public static ImportWarningType GetImportWarningTypeFromCaptureObjectType(CaptureObjectType captureObjectType)
		{
			// Only the capture objects listed can clash on import and get a duplicate warning; any
			// other object type returns None.
			switch (captureObjectType)
			{
				case CaptureObjectType.DocumentGroupProject:
					return ImportWarningType.DuplicateDocumentGroup;
				case CaptureObjectType.ClassificationGroupProject:
					return ImportWarningType.DuplicateClassificationGroup;
				case CaptureObjectType.SharedProject:
					return ImportWarningType.DuplicateCaptureProjects;
				case CaptureObjectType.Folder:
					return ImportWarningType.DuplicateFolder;
				case CaptureObjectType.SeparationProfile:
					return ImportWarningType.DuplicateSeparationProfile;
				case CaptureObjectType.ScanVrsProfile:
					return ImportWarningType.DuplicateScanVrsProfile;
				case CaptureObjectType.PdfGenerationProfile:
					return ImportWarningType.DuplicatePdfGenerationProfile;
				default:
					return ImportWarningType.None;
			}
		}

		/// <summary>
		/// Get the IndexTag operator type
		/// </summary>
		/// <param name="operatorType">The operator type to convert</param>
		/// <returns>The converted operator type</returns>
		public static string GetOperatorType(IndexTagOperatorType operatorType)
		{
			string strResult = string.Empty;
			// Anything other than the four ordered comparisons, including an equality operator or
			// an undefined value, becomes "=".
			switch (operatorType)
			{
				case IndexTagOperatorType.GreaterThan:
					strResult = ">";
					break;
				case IndexTagOperatorType.GreaterThanEqualTo:
					strResult = ">=";
					break;
				case IndexTagOperatorType.LessThan:
					strResult = "<";
					break;
				case IndexTagOperatorType.LessThanEqualTo:
					strResult = "<=";
					break;
				default:
					strResult = "=";
					break;
			}

			return strResult;
		}

	    /// <summary>
	    /// Returns the DocumentFileType Value from a given input object
	    /// </summary>
	    /// <param name="input">Input object for whose <see cref="DocumentFileType"/> is to be derived</param>
	    /// <returns>The <see cref="DocumentFileType"/></returns>
	    public static DocumentFileType GetEnumFromDocumentFileTypeObject(object input)
	    {
		    // Null, and any object whose ToString is null or empty, is rejected at once with the
		    // same error used when nothing below can convert the value.
		    if (input == null || string.IsNullOrEmpty(input.ToString()))
		    {
			    throw ExceptionHandler.CreateUserException(ErrorCode.DocumentServices_DocumentFileType_TypeValueNotPresent, null);
		    }

		    // Conversion order: an enum instance is returned as is and a boxed short is cast
		    // directly. Anything else goes through its string form, first via Enum.TryParse,
		    // ignoring case, then as an int. A boxed int is not a short, so it takes the string
		    // path.
		    if (input is DocumentFileType type)
		    {
			    return type;
		    }

		    // The cast does not consult Enum.IsDefined, so any short comes back as a
		    // DocumentFileType, named or not.
		    if (input is short intType)
		    {
			    var convertedType = (DocumentFileType)intType;
			    return convertedType;
		    }

		    // Enum.TryParse also accepts numeric strings and comma-separated names, and it does
		    // not require the result to be a declared member.
		    if (Enum.TryParse(input.ToString(), true, out DocumentFileType documentFileType))
		    {
			    return documentFileType;
		    }

		    if (int.TryParse(input.ToString(), out var intDocType))
		    {
			    var convertedType = (DocumentFileType)intDocType;
			    return convertedType;
		    }

		    // throw exception if we can't convert
		    throw ExceptionHandler.CreateUserException(ErrorCode.DocumentServices_DocumentFileType_TypeValueNotPresent, null);
	    }

		/// <summary>
		/// Deriving the Image type based on the input document file after
		/// excluding the TIFF ,PDF, XML & OCR text files.
		/// </summary>
		/// <param name="documentFileType">Input document file type</param>
		/// <returns>
		/// Returns the image type respectively.
		/// </returns>
		public static string GetImageTypeBasedOnDocumentFileType(DocumentFileType documentFileType)
		{
			string imageType = null;
			// Only GIF, JPEG and PNG have an image type. Every other file type, TIFF and PDF
			// included, returns null, which callers must handle.
			switch (documentFileType)
			{
				case DocumentFileType.GIF:
					imageType = "gif";
					break;
				case DocumentFileType.JPEG:
					imageType = "jpeg";
					break;
				case DocumentFileType.PNG:
					imageType = "png";
					break;
			}

			return imageType;
		}

		/// <summary>
		/// Return activity type from the given node type.
		/// </summary>
		/// <param name="nodeType">The node type.</param>
		/// <returns>Activity type or if not found then ActivityType.None</returns>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Need to have a lot of conditions for all different activity types")]
		public static ActivityType GetActivityTypeFromNodeType(short nodeType)
		{
			// Maps raw stored node type codes, not NodeType members. Several codes share a result;
			// for example 8, 9, 19, 24 and 152 all give SynchronizationActivity. Each code appears
			// only once, so case order does not affect the result.
			var activityType = ActivityType.None;

			switch (nodeType)
			{
				case 1:
					activityType = ActivityType.OrdinaryActivity;
					break;
				case 7:
					activityType = ActivityType.ScriptActivity;
					break;
				case 8:
					activityType = ActivityType.SynchronizationActivity;
					break;
				case 9:
					activityType = ActivityType.SynchronizationActivity;
					break;
				case 10:
				case 33:
				case 99:
				case 111:
				case 112:
				case 115:
					activityType = ActivityType.DotNetActivity;
					break;
				case 11:
					activityType = ActivityType.WebServiceActivity;
					break;
				case 12:
					activityType = ActivityType.XmlActivity;
					break;
				case 13:
					activityType = ActivityType.CSharpActivity;
					break;
				case 14:
					activityType = ActivityType.VBNetActivity;
					break;
				case 15:
					activityType = ActivityType.CreateNewJobActivity;
					break;
				case 16:
					activityType = ActivityType.CreateSubJobActivity;
					break;
				case 17:
					activityType = ActivityType.DataAccessActivity;
					break;
				case 23:
					activityType = ActivityType.SleepActivity;
					break;
				case 18:
					activityType = ActivityType.DesignActivity;
					break;
				case 22:
					activityType = ActivityType.JobVariableInfoActivity;
					break;
				case 20:
					activityType = ActivityType.ResourceInfoActivity;
					break;
				case 21:
					activityType = ActivityType.JobOwnerActivity;
					break;
				case 19:
					activityType = ActivityType.SynchronizationActivity;
					break;
				case 24:
					activityType = ActivityType.SynchronizationActivity;
					break;
				case 25:
					activityType = ActivityType.ExtractionCaptureActivity;
					break;
				case 26:
					activityType = ActivityType.SeparationClassificationCaptureActivity;
					break;
				case 41:
					activityType = ActivityType.PDFGenerationActivity;
					break;
				case 27:
					activityType = ActivityType.ScanCaptureActivity;
					break;
				case 28:
					activityType = ActivityType.ValidationCaptureActivity;
					break;
				case 29:
					activityType = ActivityType.VerificationCaptureActivity;
					break;
				case 30:
					activityType = ActivityType.DocumentReviewCaptureActivity;
					break;
				case 108:
					activityType = ActivityType.ImageProcessingCaptureActivity;
					break;
				case 146:
					activityType = ActivityType.ImageQualityAnalysisCaptureActivity;
					break;
				case 109:
					activityType = ActivityType.CompositeCaptureActivity;
					break;
				case 122:
					activityType = ActivityType.ExportCaptureActivity;
					break;
				case 131:
					activityType = ActivityType.GarrotixSignDocumentsActivity;
					break;
				case 132:
					activityType = ActivityType.CCMComposeActivity;
					break;
				case 133:
					activityType = ActivityType.CCMDistributeActivity;
					break;
				case 145:
					activityType = ActivityType.DocumentConversionActivity;
					break;
				case 147:
					activityType = ActivityType.AutoStoreDocumentSubmissionActivity;
					break;
				case 149:
					activityType = ActivityType.ComplexVariableActivity;
					break;
				case 152:
					activityType = ActivityType.SynchronizationActivity;
					break;
				case 154:
					activityType = ActivityType.BarcodePatchcodeDetection;
					break;
				case 155:
					activityType = ActivityType.OCRActivity;
					break;
				case 156:
					activityType = ActivityType.DataListActivity;
					break;
				case 158:
					activityType = ActivityType.AzureBlobStorageImport;
					break;
				case 159:
					activityType = ActivityType.AzureBlobStorageExport;
					break;
				default:
					// All codes of 10001 and above count as .NET activities, as do the listed
					// codes 10, 33, 99, 111, 112 and 115. Any other unlisted code returns None.
					// Example: 10500 gives DotNetActivity, 200 gives None.
					if (nodeType >= 10001)
					{
						activityType = ActivityType.DotNetActivity;
					}

					break;
			}

			return activityType;
		}

		/// <summary>
		/// Temporary method for correct display of TA activity node types.
		/// </summary>
		/// <param name="activityNode">the activity node.</param>
		/// <returns>The <see cref="NodeType"/></returns>
		[SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "ok")]
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is ok")]
		public static NodeType GetDesignTimeNodeType(ActivityNode activityNode)
		{
			ArgumentValidator.ValidateForNotNull(nameof(activityNode), activityNode);

			// Activities that are not .NET activities keep their stored NodeType. .NET activities
			// are recognised by exact, case-sensitive ClassName and MethodName pairs and shown as
			// a dedicated design-time node. The first matching branch wins, so a new pair must
			// come before any broader test that would also match it. Pairs that match nothing fall
			// back to activityNode.NodeType.
			DotNetActivity dotnetActivity = activityNode as DotNetActivity;

			if (dotnetActivity == null)
			{
				return activityNode.NodeType;
			}

			if (dotnetActivity.ClassName == "TaldeRo.Sdk.ServerService" && dotnetActivity.MethodName == "ExecuteLoop")
			{
				return NodeType.LoopActivity;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.CloudStorageService" && dotnetActivity.MethodName == "ExecuteAzureBlobStorageExportActivity")
			{
				return NodeType.AzureBlobStorageExport;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.ServerService" && dotnetActivity.MethodName == "SendEmail")
			{
				return NodeType.EmailActivity;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.AIService" && dotnetActivity.MethodName == "ExecuteGenerativeAIPrompt")
			{
				return NodeType.GenerativeAI;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.AIService" && dotnetActivity.MethodName == "ExecuteAddUpdateDocsRagActivity")
			{
				return NodeType.AddToRagKnowledgeBase;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.AIService" && dotnetActivity.MethodName == "ExecuteRagSearch2")
			{
				return NodeType.SearchRagKnowledgeBase;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.AIService" && dotnetActivity.MethodName == "ExecuteDeleteDocsRagActivity")
			{
				return NodeType.DeleteFromRagKnowledgeBase;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.JobService" && dotnetActivity.MethodName == "ConfirmJobDocuments")
			{
				return NodeType.ConfirmDocument;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.JobService" && dotnetActivity.MethodName == "UpdateReceivedJobDocumentsStatus")
			{
				return NodeType.DocumentState;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.JobService" && dotnetActivity.MethodName == "ReceivedJobDocuments")
			{
				return NodeType.DocumentReceived;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.JobService" && dotnetActivity.MethodName == "AddJobDocumentRule")
			{
				return NodeType.AddDocumentType;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.JobService" && dotnetActivity.MethodName == "UpdateJobCustomerData")
			{
				return NodeType.CustomerData;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.ChecklistService" && dotnetActivity.MethodName == "ReviewChecklistVariables")
			{
				return NodeType.ReadyForReview;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.CaptureDocumentService" && (dotnetActivity.MethodName == "DeleteDocument" || dotnetActivity.MethodName == "DeleteFolder"))
			{
				return NodeType.Delete;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.CaptureDocumentService" && (dotnetActivity.MethodName == "MarkDocumentAsFinished" || dotnetActivity.MethodName == "MarkFolderDocumentsAsFinished"))
			{
				return NodeType.MarkFinished;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.DynamicsCrmIntegrationService" && (dotnetActivity.MethodName == "ProcessCrmNode" || dotnetActivity.MethodName == "GetCrmRecord"))
			{
				return NodeType.DynamicsCRM;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.DynamicsAxIntegrationService" && (dotnetActivity.MethodName == "ProcessDaxNode" || dotnetActivity.MethodName == "GetCrmRecord"))
			{
				// Unlike the other branches, this one parses the activity's parameter mapping.
				// Malformed XML makes LoadXml throw, so a bad mapping aborts the whole lookup
				// instead of falling back to the node's own type.
				XmlDocument paramsMappingXML = new XmlDocument();
				paramsMappingXML.LoadXml(dotnetActivity.ParamsMappingXML);

				XPathNavigator rootNavigator = paramsMappingXML.CreateNavigator();
				rootNavigator.MoveToRoot();
				// This path needs more than two param matches. The iterator starts before the
				// first node, so after the two MoveNext calls Current is the second param element.
				// With two or fewer params, or when that param has no children, the chain is left
				// and the final return gives activityNode.NodeType.
				XPathNodeIterator parametersNodeIterator = rootNavigator.Select("/parameters/param");
				if (parametersNodeIterator != null && parametersNodeIterator.Count > 2)
				{
					parametersNodeIterator.MoveNext();
					parametersNodeIterator.MoveNext();

					XPathNavigator paramNode = parametersNodeIterator.Current;
					if (paramNode.HasChildren)
					{
						// Moves to the param's first child and reads its value attribute.
						// GetAttribute returns an empty string when the attribute is missing, and
						// Enum.Parse then throws; it also throws for any text that is not a
						// DynamicsAxActionType member. Case is ignored.
						paramNode.MoveToFirstChild();
						DynamicsAxActionType actionType = (DynamicsAxActionType)Enum.Parse(typeof(DynamicsAxActionType), paramNode.GetAttribute("value", string.Empty), true);
						// Only QueryEntity maps to the search node type; every other action type
						// is shown as the general DynamicsAX node.
						if (actionType == DynamicsAxActionType.QueryEntity)
						{
							return NodeType.DynamicsAXSearch;
						}
						else
						{
							return NodeType.DynamicsAX;
						}
					}
				}
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.BusinessRuleService" && dotnetActivity.MethodName.Contains("EvaluateBusinessRule"))
			{
				return NodeType.BusinessRuleActivity;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.ServerService" && dotnetActivity.MethodName == "ExecuteCalculationNode")
			{
				return NodeType.ExpressionActivity;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.SharepointIntegrationService" && dotnetActivity.MethodName == "CreateSite")
			{
				return NodeType.SharePointCreateSite;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.CloudStorageService" && dotnetActivity.MethodName == "ExecuteAzureBlobStorageImportActivity")
			{
				return NodeType.AzureBlobStorageImport;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.CloudStorageService" && dotnetActivity.MethodName == "ExecuteAzureBlobStorageExportActivity")
			{
				return NodeType.AzureBlobStorageExport;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.DocumentGenerationService" && (dotnetActivity.MethodName == "CreateDocument" || dotnetActivity.MethodName == "CreateDocument2" || dotnetActivity.MethodName == "CreateDocument3"))
			{
				return NodeType.DocumentGenerationActivity;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.SharepointIntegrationService" && dotnetActivity.MethodName == "CreateFolder")
			{
				return NodeType.SharePointCreateFolder;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.SharepointIntegrationService" && (dotnetActivity.MethodName == "UploadDocument" || dotnetActivity.MethodName == "UploadDocument2"))
			{
				return NodeType.SharePointUpLoader;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.SharepointIntegrationService" && dotnetActivity.MethodName == "AddItem2")
			{
				return NodeType.SharePointAddItem;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.SharepointIntegrationService" && dotnetActivity.MethodName == "DeleteItem")
			{
				return NodeType.SharePointDeleteItem;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.SharepointIntegrationService" && dotnetActivity.MethodName == "MoveItem")
			{
				return NodeType.SharePointMoveItem;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.SharepointIntegrationService" && dotnetActivity.MethodName == "GetDocument")
			{
				return NodeType.SharePointGetDocument;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.ServerService" && (dotnetActivity.MethodName == "ExecuteRestfulWebService" || dotnetActivity.MethodName == "ExecuteRestfulWebService2"))
			{
				return NodeType.RESTfulService;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.TrimIntegrationService" && dotnetActivity.MethodName == "CreateFolder")
			{
				return NodeType.TrimCreateFolder;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.TrimIntegrationService" && dotnetActivity.MethodName == "AddDocument")
			{
				return NodeType.TrimAddDocument;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.TrimIntegrationService" && dotnetActivity.MethodName == "CheckoutDocument")
			{
				return NodeType.TrimGetDocument;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.CmisIntegrationService" && dotnetActivity.MethodName == "GetDocument")
			{
				return NodeType.CMISGetDocument;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.CmisIntegrationService" && dotnetActivity.MethodName == "CancelCheckout")
			{
				return NodeType.CMISCancelCheckoutDocument;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.CmisIntegrationService" && dotnetActivity.MethodName == "CreateFolder")
			{
				return NodeType.CMISCreateFolder;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.CmisIntegrationService" && dotnetActivity.MethodName == "UpdateMetadata")
			{
				return NodeType.CMISUpdateDocument;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.CmisIntegrationService" && dotnetActivity.MethodName == "CheckinDocument")
			{
				return NodeType.CMISCheckInDocument;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.CmisIntegrationService" && dotnetActivity.MethodName == "CheckinDocument2")
			{
				return NodeType.CMISCheckInDocument;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.CmisIntegrationService" && dotnetActivity.MethodName == "AddDocument")
			{
				return NodeType.CMISAddDocument;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.CmisIntegrationService" && dotnetActivity.MethodName == "AddDocument2")
			{
				return NodeType.CMISAddDocument;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.CmisIntegrationService" && dotnetActivity.MethodName == "FindDocuments")
			{
				return NodeType.CMISFindDocument;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.CmisIntegrationService" && dotnetActivity.MethodName == "FindDocuments2")
			{
				return NodeType.CMISFindDocument;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.ExportConnectorService" && NodeConstants.IsExecuteExportConnectorMethod(dotnetActivity.MethodName))
			{
				return NodeType.Export;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.ExchangeIntegrationService" && dotnetActivity.MethodName == "GetEmailAttachments")
			{
				return NodeType.ExchangeServerGetAttachments;
			}
			else if (dotnetActivity.MethodName == "ExecuteRobot" || dotnetActivity.MethodName == "ExecuteRobot2")
			{
				return NodeType.Kapow;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.LinkedServerService" && dotnetActivity.MethodName == "ExecuteTransferActivity")
			{
				return NodeType.Transfer;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.ServerService" && dotnetActivity.MethodName == "ExecuteAutoStoreNode")
			{
				return NodeType.AutoStore;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.JobService" && (dotnetActivity.MethodName == "UpdateJobComplexVariable" || dotnetActivity.MethodName == "GetJobComplexVariableRows"))
			{
				return NodeType.ComplexVariable;
			}
			else if (dotnetActivity.ClassName == "TaldeRo.Sdk.JobService" && (dotnetActivity.MethodName == "UpdateJobDataListVariable" || dotnetActivity.MethodName == "GetJobDataListRows"))
			{
				return NodeType.DataList;
			}

			return activityNode.NodeType;
		}

		/// <summary>
		/// Return process reference type from the given integration type.
		/// </summary>
		/// <param name="integrationType">The integration Type</param>
		/// <returns>The <see cref="ProcessReferenceType"/></returns>
		public static ProcessReferenceType GetProcessReferenceType(IntegrationType integrationType)
		{
			// Starts at -1, which stays in place for integration types that have no case below,
			// such as GIT and DynamicsAx. Callers then receive a value outside the named members
			// and must test for it explicitly.
			ProcessReferenceType processReferenceType = (ProcessReferenceType)(-1);
			
			switch (integrationType)
			{
				case IntegrationType.AutoStore:
					{
						processReferenceType = ProcessReferenceType.AutoStoreReference;
						break;
					}
				case IntegrationType.CCM:
					{
						processReferenceType = ProcessReferenceType.CCMReference;
						break;
					}
				case IntegrationType.Cmis:
					{
						processReferenceType = ProcessReferenceType.CMISReference;
						break;
					}
				case IntegrationType.DotNetLocal:
					{
						processReferenceType = ProcessReferenceType.DotNetLocalReference;
						break;
					}
				case IntegrationType.DotNetStore:
					{
						processReferenceType = ProcessReferenceType.DotnetStoreReference;
						break;
					}
				case IntegrationType.DynamicsCRM:
					{
						processReferenceType = ProcessReferenceType.DynamicsCrmReference;
						break;
					}
				case IntegrationType.Exchange:
					{
						processReferenceType = ProcessReferenceType.ExchangeReference;
						break;
					}
				case IntegrationType.Kapow:
					{
						processReferenceType = ProcessReferenceType.KapowReference;
						break;
					}
				case IntegrationType.LinkedServer:
					{
						processReferenceType = ProcessReferenceType.LinkedServerReference;
						break;
					}
				case IntegrationType.SharePoint:
					{
						processReferenceType = ProcessReferenceType.SharePointReference;
						break;
					}
				case IntegrationType.SignDoc:
					{
						processReferenceType = ProcessReferenceType.SignDocReference;
						break;
					}
				case IntegrationType.Trim:
					{
						processReferenceType = ProcessReferenceType.TRIMReference;
						break;
					}
				case IntegrationType.WebService:
					{
						processReferenceType = ProcessReferenceType.WebServiceReference;
						break;
					}
				case IntegrationType.AIProvider:
					{
						processReferenceType = ProcessReferenceType.AIConnectionReference;
						break;
					}
				case IntegrationType.ImportSettings:
					{
						processReferenceType = ProcessReferenceType.ImportSettings;
						break;
					}
				case IntegrationType.AzureStorage:
					{
						processReferenceType = ProcessReferenceType.CloudStorageReference;
						break;
					}
				case IntegrationType.AIRag:
					{
						processReferenceType = ProcessReferenceType.AIRagReference;
						break;
					}
				case IntegrationType.MCPServer:
					{
						processReferenceType = ProcessReferenceType.MCPServerReference;
						break;
					}
			}
			
			return processReferenceType;
		}

		/// <summary>
		/// Return form reference type from the given integration type.
		/// </summary>
		/// <param name="integrationType">The integration Type</param>
		/// <returns>The <see cref="FormReferenceType"/></returns>
		public static FormReferenceType GetFormReferenceType(IntegrationType integrationType)
		{
			// Only the integration types listed have a form reference type; the rest return None.
			// DotNetLocal and DotNetStore share DotNetReference.
			FormReferenceType formReferenceType = FormReferenceType.None;
			
			switch (integrationType)
			{
				case IntegrationType.DotNetLocal:
				case IntegrationType.DotNetStore:
					{
						formReferenceType = FormReferenceType.DotNetReference;
						break;
					}
				case IntegrationType.WebService:
					{
						formReferenceType = FormReferenceType.WebService;
						break;
					}
				case IntegrationType.Kapow:
					{
						formReferenceType = FormReferenceType.Kapow;
						break;
					}
				case IntegrationType.CCM:
					{
						formReferenceType = FormReferenceType.CCM;
						break;
					}
				case IntegrationType.AIProvider:
					{
						formReferenceType = FormReferenceType.AIProvider;
						break;
					}
				case IntegrationType.AIRag:
					{
						formReferenceType = FormReferenceType.AIRag;
						break;
					}
				case IntegrationType.MCPServer:
					{
						formReferenceType = FormReferenceType.MCPServer;
						break;
					}
			}
			
			return formReferenceType;
		}

		/// <summary>
		/// Return activity type from the given live activity type.
		/// </summary>
		/// <param name="liveActivityType">The live activity type.</param>
		/// <returns>The <see cref="ActivityType"/></returns>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Need to have a lot of conditions for all different activity types")]
		public static ActivityType GetActivityTypeFromLiveActivityType(this LiveActivityType liveActivityType)
		{
			// Reverse of GetLiveActivityTypeFromActivityType, for single values only. The switch
			// compares exact values, so a value carrying AdvWorkflowRulesOn or the concurrent or
			// sequential marker bits reaches the default and yields None. Manual and auto variants
			// collapse to one activity type; for example ManualCom and AutoCom both give
			// ComActivity.
			ActivityType activityType = ActivityType.OrdinaryActivity;
			
			switch (liveActivityType)
			{
				case LiveActivityType.ManualOrdinary:
				case LiveActivityType.ManualAdhoc:
				case LiveActivityType.ManualMobile:
					{
						activityType = ActivityType.OrdinaryActivity;
						break;
					}
				case LiveActivityType.ManualCom:
				case LiveActivityType.AutoCom:
					{
						activityType = ActivityType.ComActivity;
						break;
					}
				case LiveActivityType.ManualScript:
				case LiveActivityType.AutoScript:
					{
						activityType = ActivityType.ScriptActivity;
						break;
					}
				case LiveActivityType.ManualCreateNewJob:
				case LiveActivityType.AutoCreateNewJob:
					{
						activityType = ActivityType.CreateNewJobActivity;
						break;
					}
				case LiveActivityType.AutoTransactional:
					{
						activityType = ActivityType.TransactionalActivity;
						break;
					}
				case LiveActivityType.ManualDotNet:
				case LiveActivityType.AutoDotNet:
					{
						activityType = ActivityType.DotNetActivity;
						break;
					}
				case LiveActivityType.ManualWebService:
				case LiveActivityType.AutoWebService:
					{
						activityType = ActivityType.WebServiceActivity;
						break;
					}
				case LiveActivityType.AutoCreateNewSubJob:
					{
						activityType = ActivityType.CreateSubJobActivity;
						break;
					}
				case LiveActivityType.EmbeddedStraightThrough:
					{
						activityType = ActivityType.EmbeddedStraightThrough;
						break;
					}
				case LiveActivityType.ManualXml:
				case LiveActivityType.AutoXml:
					{
						activityType = ActivityType.XmlActivity;
						break;
					}
				case LiveActivityType.ManualCSharp:
				case LiveActivityType.AutoCSharp:
					{
						activityType = ActivityType.CSharpActivity;
						break;
					}
				case LiveActivityType.ManualVBNet:
				case LiveActivityType.AutoVBNet:
					{
						activityType = ActivityType.VBNetActivity;
						break;
					}
				case LiveActivityType.AutoDataAccess:
					{
						activityType = ActivityType.DataAccessActivity;
						break;
					}
				case LiveActivityType.AutoDesign:
					{
						activityType = ActivityType.DesignActivity;
						break;
					}
				case LiveActivityType.AutoSynch:
					{
						activityType = ActivityType.SynchronizationActivity;
						break;
					}
				case LiveActivityType.AutoSleep:
					{
						activityType = ActivityType.SleepActivity;
						break;
					}
				case LiveActivityType.AutoJobOwner:
					{
						activityType = ActivityType.JobOwnerActivity;
						break;
					}
				case LiveActivityType.AutoGetJobVariableNode:
					{
						activityType = ActivityType.JobVariableInfoActivity;
						break;
					}
				case LiveActivityType.AutoBam:
					{
						activityType = ActivityType.EventActivity;
						break;
					}
				case LiveActivityType.AutoResInfo:
					{
						activityType = ActivityType.ResourceInfoActivity;
						break;
					}
				case LiveActivityType.AutoExtractionCapture:
					{
						activityType = ActivityType.ExtractionCaptureActivity;
						break;
					}
				case LiveActivityType.AutoSeparationClassificationCapture:
					{
						activityType = ActivityType.SeparationClassificationCaptureActivity;
						break;
					}
				case LiveActivityType.AutoPDFGenerationCapture:
					{
						activityType = ActivityType.PDFGenerationActivity;
						break;
					}
				case LiveActivityType.ManualScanCapture:
					{
						activityType = ActivityType.ScanCaptureActivity;
						break;
					}
				case LiveActivityType.ManualValidationCapture:
					{
						activityType = ActivityType.ValidationCaptureActivity;
						break;
					}
				case LiveActivityType.ManualVerificationCapture:
					{
						activityType = ActivityType.VerificationCaptureActivity;
						break;
					}
				case LiveActivityType.ManualDocumentReviewCapture:
					{
						activityType = ActivityType.DocumentReviewCaptureActivity;
						break;
					}
				case LiveActivityType.AutoCompositeCapture:
					{
						activityType = ActivityType.CompositeCaptureActivity;
						break;
					}
				case LiveActivityType.AutoImageProcessingCapture:
					{
						activityType = ActivityType.ImageProcessingCaptureActivity;
						break;
					}
				case LiveActivityType.AutoImageQualityAnalysisCapture:
					{
						activityType = ActivityType.ImageQualityAnalysisCaptureActivity;
						break;
					}
				case LiveActivityType.StraightThrough:
					{
						activityType = ActivityType.StraightThroughActivity;
						break;
					}

				case LiveActivityType.ManualGarrotixSignDocumentsActivity:
					{
						activityType = ActivityType.GarrotixSignDocumentsActivity;
						break;
					}

				case LiveActivityType.ManualCCMComposeActivity:
					{
						activityType = ActivityType.CCMComposeActivity;
						break;
					}

				case LiveActivityType.ManualCCMDistributeActivity:
					{
						activityType = ActivityType.CCMDistributeActivity;
						break;
					}
				case LiveActivityType.AutoDocumentConversionCapture:
				    {
				        activityType = ActivityType.DocumentConversionActivity;
				        break;
				    }
				case LiveActivityType.BarcodePatchcodeDetection:
				    {
				        activityType = ActivityType.BarcodePatchcodeDetection;
				        break;
				    }
				case LiveActivityType.AutoOCRActivity:
					{
						activityType = ActivityType.OCRActivity;
						break;
					}
				// The starting OrdinaryActivity is never returned for unmatched input. Unmatched
				// values, including AlertTask and combined flag values, end here as None.
				default:
					{
						activityType = ActivityType.None;
						break;
					}
			}
			
			return activityType;
		}

		/// <summary>
		/// Return variable type from the given business data type.
		/// </summary>
		/// <param name="businessData">The business Data Type</param>
		/// <returns>The <see cref="VariableType"/></returns>
		public static VariableType GetVariableTypeFromBusinessDataType(this BusinessDataType businessData)
		{
			// Unlisted business data types return Empty.
			VariableType variableType = VariableType.Empty;
			
			switch (businessData)
			{
				case BusinessDataType.Bool:
					{
						variableType = VariableType.Bool;
						break;
					}
				case BusinessDataType.Date:
					{
						variableType = VariableType.Date;
						break;
					}
				case BusinessDataType.Number:
					{
						variableType = VariableType.Double;
						break;
					}
				case BusinessDataType.String:
					{
						variableType = VariableType.String;
						break;
					}
			}
			
			return variableType;
		}

		/// <summary>
		/// Derives the source control item type from the input process type
		/// </summary>
		/// <param name="processType">
		/// Input process type
		/// </param>
		/// <returns>
		/// Returns the <see cref="SourceControlItemType"/>
		/// </returns>
		public static SourceControlItemType GetSourceControlItemTypeFromProcessType(ProcessType processType)
		{
			// Process types without a source control item type, such as DecisionTree,
			// DecisionTable and DigitalAssistant, fall back to BusinessProcess.
			SourceControlItemType sourceControlItemType = SourceControlItemType.BusinessProcess;
			
			switch (processType)
			{
				case ProcessType.BusinessProcess:
					{
						sourceControlItemType = SourceControlItemType.BusinessProcess;
						break;
					}
				case ProcessType.CaseDefinition:
					{
						sourceControlItemType = SourceControlItemType.CaseDefinition;
						break;
					}
				case ProcessType.CaseFragment:
					{
						sourceControlItemType = SourceControlItemType.CaseFragment;
						break;
					}
				case ProcessType.BusinessRule:
					{
						sourceControlItemType = SourceControlItemType.BusinessRule;
						break;
					}
				case ProcessType.CustomService:
					{
						sourceControlItemType = SourceControlItemType.CustomService;
						break;
					}
			}
			
			return sourceControlItemType;
		}

		/// <summary>
		/// Return business data type from the given variable type.
		/// </summary>
		/// <param name="variableType">The variable type.</param>
		/// <returns>The <see cref="BusinessDataType"/></returns>
		public static BusinessDataType GetBusinessDataTypeFromVariableType(this VariableType variableType)
		{
			// Defaults to String, so variable types without a case, such as Long, Decimal and
			// Short, become String rather than Number. Only Double maps to Number.
			BusinessDataType businessDataType = BusinessDataType.String;
			
			switch (variableType)
			{
				case VariableType.Bool:
					{
						businessDataType = BusinessDataType.Bool;
						break;
					}
				case VariableType.Date:
					{
						businessDataType = BusinessDataType.Date;
						break;
					}
				case VariableType.Double:
					{
						businessDataType = BusinessDataType.Number;
						break;
					}
				case VariableType.String:
					{
						businessDataType = BusinessDataType.String;
						break;
					}
			}
			
			return businessDataType;
		}

		/// <summary>
		/// Gets the variable type from xml variable return type
		/// </summary>
		/// <param name="xmlVarType">The xml variable type</param>
		/// <returns>Variable type similar to the xml variable type</returns>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Need to have a lot of conditions for all different activity types")]
		public static VariableType GetVariableTypeFromXmlExpressionVarReturnType(XmlExpressionVarReturnType xmlVarType)
		{
			// Unlisted return types fall back to Bool.
			VariableType returnType = VariableType.Bool;
			switch(xmlVarType)
			{
				case XmlExpressionVarReturnType.Bool:
					{
						returnType = VariableType.Bool;
						break;
					}
				case XmlExpressionVarReturnType.Byte:
					{
						returnType = VariableType.Byte;
						break;
					}
				case XmlExpressionVarReturnType.Currency:
					{
						returnType = VariableType.Currency;
						break;
					}
				case XmlExpressionVarReturnType.Date:
					{
						returnType = VariableType.Date;
						break;
					}
				case XmlExpressionVarReturnType.Decimal:
					{
						returnType = VariableType.Decimal;
						break;
					}
				case XmlExpressionVarReturnType.Double:
					{
						returnType = VariableType.Double;
						break;
					}
				case XmlExpressionVarReturnType.Float:
					{
						returnType = VariableType.Float;
						break;
					}
				case XmlExpressionVarReturnType.Long:
					{
						returnType = VariableType.Long;
						break;
					}
				case XmlExpressionVarReturnType.Text:
					{
						returnType = VariableType.Text;
						break;
					}
				case XmlExpressionVarReturnType.Short:
					{
						returnType = VariableType.Short;
						break;
					}
				case XmlExpressionVarReturnType.String:
					{
						returnType = VariableType.String;
						break;
					}
				case XmlExpressionVarReturnType.Xml:
					{
						returnType = VariableType.Xml;
						break;
					}
			}

			return returnType;
		}

		/// <summary>
		/// Returns a compound live activity type from the combination of activity type and other properties.
		/// </summary>
		/// <param name="activityType">The live activity type.</param>
		/// <param name="automatic">If an activity is automatic.</param>
		/// <param name="isMobile">If an activity is mobile.</param>
		/// <param name="isAdhoc">If an activity is adhoc.</param>
		/// <param name="hasAdvWorkflowRules">When true ORs the Advance workflow rules bit with the return value.</param>
		/// <param name="concurrentAccess">When true ORs the AutoWebService bit with the return value.</param>
		/// <param name="sequentialAccess">When true ORs the AutoDotNet bit with the return value.</param>
		/// <param name="isStraightThrough">If an activity is StraightThrough.</param>
		/// <param name="isEmbeddedStraightThrough">If an activity is assigned to an embedded ST node.</param>
		/// <returns>
		/// see <see cref="LiveActivityType"/>
		/// </returns>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Adhoc", Justification = "This spelling is OK")]
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Need to have a lot of conditions for all different activity types")]
		public static LiveActivityType GetLiveActivityTypeFromActivityType(ActivityType activityType, bool automatic, bool isMobile, bool isAdhoc, bool hasAdvWorkflowRules, bool concurrentAccess, bool sequentialAccess, bool isStraightThrough, bool isEmbeddedStraightThrough)
		{
			// Builds the runtime code stored for an activity. The straight-through flags win over
			// the activity type and over every other flag. When either is set, the result is plain
			// StraightThrough or EmbeddedStraightThrough, and the rules, concurrent and sequential
			// bits are not added. isStraightThrough wins when both are true.
			LiveActivityType liveActivityType = LiveActivityType.None;

			// first check if activity is StraightThrough before checking the other properties.
			// This is done to ensure live activity type is set to StraightThrough even if 
			// activity is assigned to more than one ST node.
			if (isStraightThrough)
			{
				liveActivityType = LiveActivityType.StraightThrough;
			}
			else if (isEmbeddedStraightThrough)
			{
				liveActivityType = LiveActivityType.EmbeddedStraightThrough;
			}
			else
			{
				// automatic only matters for types with both a manual and an auto variant. Types
				// such as TransactionalActivity, CreateSubJobActivity or the capture activities
				// get one fixed value whatever it says. Types without a case, such as
				// ExportCaptureActivity, produce None before the flag bits are ORed on.
				switch (activityType)
				{
					case ActivityType.ScriptActivity:
						if (automatic)
						{
							liveActivityType = LiveActivityType.AutoScript;
						}
						else
						{
							liveActivityType = LiveActivityType.ManualScript;
						}

						break;
					case ActivityType.ComActivity:
						if (automatic)
						{
							liveActivityType = LiveActivityType.AutoCom;
						}
						else
						{
							liveActivityType = LiveActivityType.ManualCom;
						}

						break;
					case ActivityType.OrdinaryActivity:
						// isMobile is checked before isAdhoc, so an ordinary activity marked as
						// both is recorded as ManualMobile.
						if (isMobile)
						{
							liveActivityType = LiveActivityType.ManualMobile;
						}
						else if (isAdhoc)
						{
							liveActivityType = LiveActivityType.ManualAdhoc;
						}
						else
						{
							liveActivityType = LiveActivityType.ManualOrdinary;
						}

						break;
					case ActivityType.TransactionalActivity:
						liveActivityType = LiveActivityType.AutoTransactional;
						break;
					case ActivityType.CreateNewJobActivity:
						if (automatic)
						{
							liveActivityType = LiveActivityType.AutoCreateNewJob;
						}
						else
						{
							liveActivityType = LiveActivityType.ManualCreateNewJob;
						}

						break;
					case ActivityType.DotNetActivity:
						if (automatic)
						{
							liveActivityType = LiveActivityType.AutoDotNet;
						}
						else
						{
							liveActivityType = LiveActivityType.ManualDotNet;
						}

						break;
					case ActivityType.WebServiceActivity:
						if (automatic)
						{
							liveActivityType = LiveActivityType.AutoWebService;
						}
						else
						{
							liveActivityType = LiveActivityType.ManualWebService;
						}

						break;
					case ActivityType.CreateSubJobActivity:
						liveActivityType = LiveActivityType.AutoCreateNewSubJob;
						break;
					case ActivityType.XmlActivity:
						if (automatic)
						{
							liveActivityType = LiveActivityType.AutoXml;
						}
						else
						{
							liveActivityType = LiveActivityType.ManualXml;
						}

						break;
					case ActivityType.CSharpActivity:
						if (automatic)
						{
							liveActivityType = LiveActivityType.AutoCSharp;
						}
						else
						{
							liveActivityType = LiveActivityType.ManualCSharp;
						}

						break;
					case ActivityType.VBNetActivity:
						if (automatic)
						{
							liveActivityType = LiveActivityType.AutoVBNet;
						}
						else
						{
							liveActivityType = LiveActivityType.ManualVBNet;
						}

						break;
					case ActivityType.DataAccessActivity:
						liveActivityType = LiveActivityType.AutoDataAccess;
						break;
					case ActivityType.DesignActivity:
						liveActivityType = LiveActivityType.AutoDesign;
						break;
					case ActivityType.SynchronizationActivity:
						liveActivityType = LiveActivityType.AutoSynch;
						break;
					case ActivityType.SleepActivity:
						liveActivityType = LiveActivityType.AutoSleep;
						break;
					case ActivityType.JobOwnerActivity:
						liveActivityType = LiveActivityType.AutoJobOwner;
						break;
					case ActivityType.JobVariableInfoActivity:
						liveActivityType = LiveActivityType.AutoGetJobVariableNode;
						break;
					case ActivityType.ResourceInfoActivity:
						liveActivityType = LiveActivityType.AutoResInfo;
						break;
					case ActivityType.EventActivity:
						liveActivityType = LiveActivityType.AutoBam;
						break;
					case ActivityType.ExtractionCaptureActivity:
						liveActivityType = LiveActivityType.AutoExtractionCapture;
						break;
					case ActivityType.SeparationClassificationCaptureActivity:
						liveActivityType = LiveActivityType.AutoSeparationClassificationCapture;
						break;
					case ActivityType.PDFGenerationActivity:
						liveActivityType = LiveActivityType.AutoPDFGenerationCapture;
						break;
					case ActivityType.ScanCaptureActivity:
						liveActivityType = LiveActivityType.ManualScanCapture;
						break;
					case ActivityType.ValidationCaptureActivity:
						liveActivityType = LiveActivityType.ManualValidationCapture;
						break;
					case ActivityType.VerificationCaptureActivity:
						liveActivityType = LiveActivityType.ManualVerificationCapture;
						break;
					case ActivityType.DocumentReviewCaptureActivity:
						liveActivityType = LiveActivityType.ManualDocumentReviewCapture;
						break;
					case ActivityType.CompositeCaptureActivity:
						liveActivityType = LiveActivityType.AutoCompositeCapture;
						break;
					case ActivityType.ImageProcessingCaptureActivity:
						liveActivityType = LiveActivityType.AutoImageProcessingCapture;
						break;
					case ActivityType.ImageQualityAnalysisCaptureActivity:
						liveActivityType = LiveActivityType.AutoImageQualityAnalysisCapture;
						break;
					case ActivityType.GarrotixSignDocumentsActivity:
						liveActivityType = LiveActivityType.ManualGarrotixSignDocumentsActivity;
						break;
					case ActivityType.CCMComposeActivity:
						liveActivityType = LiveActivityType.ManualCCMComposeActivity;
						break;

					case ActivityType.CCMDistributeActivity:
						liveActivityType = LiveActivityType.ManualCCMDistributeActivity;
						break;
					case ActivityType.DocumentConversionActivity:
					    liveActivityType = LiveActivityType.AutoDocumentConversionCapture;
					    break;
					case ActivityType.BarcodePatchcodeDetection:
					    liveActivityType = LiveActivityType.BarcodePatchcodeDetection;
					    break;
					case ActivityType.OCRActivity:
						liveActivityType = LiveActivityType.AutoOCRActivity;
						break;
					default:
						liveActivityType = LiveActivityType.None;
						break;
				}

				// AdvWorkflowRulesOn is ORed onto whatever the switch produced, None included, so
				// the result can be a combination that matches no single member. Methods that
				// compare by exact value, such as GetActivityTypeFromLiveActivityType,
				// GetSyncTypeFromCombinedActivityType and
				// GetActivityTypeFilterFromLiveActivityType, then fall to their defaults.
				// IsActivityAutomatic tests this bit first and reports the activity as manual.
				if (hasAdvWorkflowRules)
				{
					liveActivityType |= LiveActivityType.AdvWorkflowRulesOn;
				}

				// The AutoWebService bit is reused here to mark concurrent access.
				// IsActivityAutomatic tests HasFlag(AutoWebService), so a ManualOrdinary activity
				// with concurrentAccess set is later reported as automatic unless
				// AdvWorkflowRulesOn is also present.
				if (concurrentAccess)
				{
					liveActivityType |= LiveActivityType.AutoWebService;
				}

				// The AutoDotNet bit marks sequential access in the same way. A manual type
				// carrying it reads as automatic in IsActivityAutomatic, which checks
				// HasFlag(AutoDotNet). Both marker bits may be set together with the rules bit.
				if (sequentialAccess)
				{
					liveActivityType |= LiveActivityType.AutoDotNet;
				}
			}
			return liveActivityType;
		}

		/// <summary>
		/// Return the variableBase type from the given simpleVariableType
		/// </summary>
		/// <param name="simpleVariableType">The simple variable type</param>
		/// <returns><see cref="VariableBaseType"/></returns>
		public static VariableBaseType GetVariableBaseType(SimpleVariableType simpleVariableType)
		{
			// Complex and DynamicComplex both count as Complex, XmlExpression has its own base
			// type, and every other value, undefined ones included, is Simple.
			VariableBaseType variableBaseType = VariableBaseType.Simple;
			
			if (simpleVariableType == SimpleVariableType.Complex || simpleVariableType == SimpleVariableType.DynamicComplex)
			{
				variableBaseType = VariableBaseType.Complex;
			}
			else if (simpleVariableType == SimpleVariableType.XmlExpression)
			{
				variableBaseType = VariableBaseType.XmlExpression;
			}
			
			return variableBaseType;
		}

		/// <summary>
		/// Is manual activity for end user.
		/// </summary>
		/// <param name="activityType">The activity Type.</param>
		/// <returns><b>True</b> when activity is manual else <b>False</b></returns>
		public static bool IsManualActivityForEndUser(LiveActivityType activityType)
		{
			// The three Manual* types checked below count as end-user work even when
			// IsActivityAutomatic reports them as automatic. Every other value simply inverts
			// IsActivityAutomatic, so values carrying the rules bit come out as manual.
			bool automatic = IsActivityAutomatic(activityType);
			
			if (automatic)
			{
				if (activityType == LiveActivityType.ManualGarrotixSignDocumentsActivity ||
				    activityType == LiveActivityType.ManualCCMComposeActivity ||
				    activityType == LiveActivityType.ManualCCMDistributeActivity)
				{
					automatic = false;  
				}
			}
			
			return !automatic;
		}

		/// <summary>
		/// Is activity automatic.
		/// </summary>
		/// <param name="activityType">The activity type.</param>
		/// <returns><b>True</b> when activity Automatic else <b>False</b></returns>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Live activity type is more than 32, max. int is 2^32, this breaks hasflags method, hence if checks are required")]
		public static bool IsActivityAutomatic(this LiveActivityType activityType)
		{
			// Checked first: any value carrying the advanced workflow rules bit is manual,
			// whichever Auto bits it also carries.
			if (activityType.HasFlag(LiveActivityType.AdvWorkflowRulesOn))
			{
				return false;
			}

			// These manual capture types are matched by exact value ahead of the HasFlag tests, so
			// they return false whatever bits their values share with the Auto flags below. A
			// capture value combined with extra bits no longer matches here and goes on to the
			// flag tests.
			if (activityType == LiveActivityType.ManualDocumentReviewCapture ||
			    activityType == LiveActivityType.ManualVerificationCapture ||
			    activityType == LiveActivityType.ManualValidationCapture ||
			    activityType == LiveActivityType.ManualScanCapture)
			{
				return false;
			}

            // Capture types matched by exact value and reported as automatic. A combined value is
            // not matched here and is judged only by the bit tests that follow.
            if (activityType == LiveActivityType.AutoCompositeCapture ||
                activityType == LiveActivityType.AutoImageProcessingCapture ||
                activityType == LiveActivityType.AutoImageQualityAnalysisCapture ||
                activityType == LiveActivityType.AutoPDFGenerationCapture ||
                activityType == LiveActivityType.AutoOnlineLearningCapture ||
                activityType == LiveActivityType.AutoSeparationClassificationCapture ||
                activityType == LiveActivityType.AutoExtractionCapture ||
                activityType == LiveActivityType.AutoDocumentConversionCapture ||
                activityType == LiveActivityType.BarcodePatchcodeDetection ||
				activityType == LiveActivityType.AutoOCRActivity)
			{
				return true;
			}

			// HasFlag is true when every bit of the flag is present. A combined value, for example
			// a manual type carrying the concurrent or sequential marker bits from
			// GetLiveActivityTypeFromActivityType, therefore counts as automatic once it contains
			// any one of these Auto values in full.
			if (activityType.HasFlag(LiveActivityType.AutoCom) ||
			    activityType.HasFlag(LiveActivityType.AutoScript) ||
			    activityType.HasFlag(LiveActivityType.AutoTransactional) ||
			    activityType.HasFlag(LiveActivityType.AutoDotNet) ||
			    activityType.HasFlag(LiveActivityType.AutoWebService) ||
			    activityType.HasFlag(LiveActivityType.AutoCreateNewJob) ||
			    activityType.HasFlag(LiveActivityType.AutoCreateNewSubJob) ||
			    activityType.HasFlag(LiveActivityType.AutoXml) ||
			    activityType.HasFlag(LiveActivityType.AutoCSharp) ||
			    activityType.HasFlag(LiveActivityType.AutoVBNet) ||
			    activityType.HasFlag(LiveActivityType.AutoDataAccess) ||
			    activityType.HasFlag(LiveActivityType.AutoDesign) ||
			    activityType.HasFlag(LiveActivityType.AutoSynch) ||
			    activityType.HasFlag(LiveActivityType.AutoSleep) ||
			    activityType.HasFlag(LiveActivityType.AutoJobOwner) ||
			    activityType.HasFlag(LiveActivityType.AutoGetJobVariableNode) ||
			    activityType.HasFlag(LiveActivityType.AutoBam) ||
			    activityType.HasFlag(LiveActivityType.AutoResInfo))
			{
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// Gets the live activity type from node type.
		/// </summary>
		/// <param name="nodeType">The node type</param>
		/// <param name="automatic">If an activity is automatic.</param>
		/// <param name="isMobile">If an activity is mobile.</param>
		/// <param name="isAdhoc">If an activity is adhoc.</param>
		/// <param name="hasAdvWorkflowRules">When true ORs the Advance workflow rules bit with the return value.</param>
		/// <param name="concurrentAccess">When true ORs the AutoWebService bit with the return value.</param>
		/// <param name="sequentialAccess">When true ORs the AutoDotNet bit with the return value.</param>
		/// <param name="isStraightThrough">If an activity is StraightThrough.</param>
		/// <param name="isEmbeddedStraightThrough">If an activity is assigned to an embedded ST node.</param>
		/// <returns>
		/// see <see cref="LiveActivityType"/>
		/// </returns>
		public static LiveActivityType GetLiveActivityTypeFromNodeType(short nodeType, bool automatic, bool isMobile, bool isAdhoc, bool hasAdvWorkflowRules, bool concurrentAccess, bool sequentialAccess, bool isStraightThrough, bool isEmbeddedStraightThrough)
		{
			// Codes that GetActivityTypeFromNodeType cannot map become ActivityType.None, which
			// yields LiveActivityType.None before any flag bits are added.
			var activityType = GetActivityTypeFromNodeType(nodeType);
			return GetLiveActivityTypeFromActivityType(activityType, automatic, isMobile, isAdhoc, hasAdvWorkflowRules, concurrentAccess, sequentialAccess, isStraightThrough, isEmbeddedStraightThrough);
		}

		/// <summary>
		/// Return sync type from the given combined activity type.
		/// </summary>
		/// <param name="combinedActivityType">The combined activity type.</param>
		/// <returns>
		/// The <see cref="SyncType"/>
		/// </returns>
		public static SyncType GetSyncTypeFromCombinedActivityType(LiveActivityType combinedActivityType)
		{
			// Exact comparison. StraightThrough and AutoCreateNewJob share CreateNewJobSync, and
			// AutoCreateNewSubJob gives CreateSubJobSync. Every other value, including
			// combinations with extra bits, gives EmbeddedSTNode. The NonSTEvaluate starting value
			// is always overwritten, so this method never returns it.
			SyncType syncType = SyncType.NonSTEvaluate;
			
			if (combinedActivityType == LiveActivityType.StraightThrough || combinedActivityType == LiveActivityType.AutoCreateNewJob)
			{
				syncType = SyncType.CreateNewJobSync;
			}
			else if (combinedActivityType == LiveActivityType.AutoCreateNewSubJob)
			{
				syncType = SyncType.CreateSubJobSync;
			}
			else
			{
				syncType = SyncType.EmbeddedSTNode;
			}
			
			return syncType;
		}

		/// <summary>
		/// Return variable type from the given processDataType.
		/// </summary>
		/// <param name="processDataType">The process data type.</param>
		/// <returns>
		/// The <see cref="VariableType"/>
		/// </returns>
		public static VariableType GetVariableTypeFromProcessDataType(ProcessDataType processDataType)
		{
			// Currency, Choice and Lookups are stored as String; unlisted process data types
			// return Empty.
			VariableType variableType = VariableType.Empty;
			
			switch (processDataType)
			{
				case ProcessDataType.SingleLineOfText:
					{
						variableType = VariableType.String;
						break;
					}
				case ProcessDataType.MultipleLinesOfText:
					{
						variableType = VariableType.String;
						break;
					}
				case ProcessDataType.YesNo:
					{
						variableType = VariableType.Bool;
						break;
					}
				case ProcessDataType.Number:
					{
						variableType = VariableType.Double;
						break;
					}
				case ProcessDataType.DateTime:
					{
						variableType = VariableType.Date;
						break;
					}
				case ProcessDataType.Currency:
					{
						variableType = VariableType.String;
						break;
					}
				case ProcessDataType.Choice:
					{
						variableType = VariableType.String;
						break;
					}
				case ProcessDataType.Lookups:
					{
						variableType = VariableType.String;
						break;
					}
			}
			
			return variableType;
		}

		/// <summary>
		/// Return virtual folder field type from the given variableType.
		/// </summary>
		/// <param name="varType">The variable Type.</param>
		/// <returns>The <see cref="VirtualFolderFieldType"/> </returns>
		public static VirtualFolderFieldType GetVirtualFolderFieldTypeFromVariableType(VariableType varType)
		{
			// Unlisted variable types, such as Text, Xml or Complex, fall back to Bool.
			VirtualFolderFieldType returnType = VirtualFolderFieldType.Bool;
			
			switch (varType)
			{
				case VariableType.Bool:
					returnType = VirtualFolderFieldType.Bool;
					break;
				case VariableType.Byte:
					returnType = VirtualFolderFieldType.Byte;
					break;
				case VariableType.Currency:
					returnType = VirtualFolderFieldType.Currency;
					break;
				case VariableType.Date:
					returnType = VirtualFolderFieldType.Date;
					break;
				case VariableType.Decimal:
					returnType = VirtualFolderFieldType.Decimal;
					break;
				case VariableType.Double:
					returnType = VirtualFolderFieldType.Double;
					break;
				case VariableType.Float:
					returnType = VirtualFolderFieldType.Float;
					break;
				case VariableType.Long:
					returnType = VirtualFolderFieldType.Long;
					break;
				case VariableType.Short:
					returnType = VirtualFolderFieldType.Short;
					break;
				case VariableType.String:
					returnType = VirtualFolderFieldType.String;
					break;
				case VariableType.NullableDate:
					returnType = VirtualFolderFieldType.NullableDate;
					break;
				case VariableType.NullableString:
					returnType = VirtualFolderFieldType.NullableString;
					break;
			}

			return returnType;
		}

		/// <summary>
		/// Return source control type from the given form controlType.
		/// </summary>
		/// <param name="formControlType">The form control Type.</param>
		/// <returns>
		/// The <see cref="SourceControlType"/>
		/// </returns>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Need to have a lot of conditions for all different controls")]
		public static SourceControlType GetSourceControlTypeFromFormControlType(FormControlType formControlType)
		{
			// Scan is both the value for CaptureCreateNewActivityScan and the fallback for every
			// other control type.
			SourceControlType sourceType = SourceControlType.Scan;
			
			switch (formControlType)
			{
				case FormControlType.CaptureValidation:
					sourceType = SourceControlType.Validation;
					break;
				case FormControlType.CaptureVerification:
					sourceType = SourceControlType.Verification;
					break;
				case FormControlType.CaptureDocumentReview:
					sourceType = SourceControlType.DocumentReview;
					break;
				case FormControlType.CaptureCreateNewActivityScan:
					sourceType = SourceControlType.Scan;
					break;
			}
			
			return sourceType;
		}

		/// <summary>
		/// Is document or folder form.
		/// </summary>
		/// <param name="formType">The form Type.</param>
		/// <returns><b>True</b> when form type is document or folder form else, <b>False</b></returns>
		public static bool IsDocumentOrFolderForm(this FormType formType)
		{
			// This list must stay the union of the IsDocumentForm and IsFolderForm lists; a form
			// type added to either one needs adding here too.
			if (formType == FormType.DocumentScan || formType == FormType.DocumentValidation ||
				formType == FormType.DocumentVerification || formType == FormType.DocumentDocumentReview ||
				formType == FormType.FolderScan || formType == FormType.FolderValidation ||
				formType == FormType.FolderVerification || formType == FormType.FolderDocumentReview)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Is document form.
		/// </summary>
		/// <param name="formType">The form Type.</param>
		/// <returns><b>True</b> when form type is a document form else <b>False</b></returns>
		public static bool IsDocumentForm(this FormType formType)
		{
			if (formType == FormType.DocumentScan || formType == FormType.DocumentValidation ||
				formType == FormType.DocumentVerification || formType == FormType.DocumentDocumentReview)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Gets the data model field type is simple or not
		/// </summary>
		/// <param name="dataModelFieldType">The DataModelFieldType field type</param>
		/// <returns>
		/// Whether the data model field type is simple or not
		/// </returns>
		public static bool IsSimpleDataModelFieldType(this DataModelFieldType dataModelFieldType)
		{
			if (dataModelFieldType == DataModelFieldType.Boolean || 
				dataModelFieldType == DataModelFieldType.Date || 
				dataModelFieldType == DataModelFieldType.Number || 
				dataModelFieldType == DataModelFieldType.Text)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns <b>True</b> when the form type is folder form else, <b>False</b>.
		/// </summary>
		/// <param name="formType">The form type.</param>
		/// <returns>
		/// <b>True</b> when form type is folder form else, <b>False</b>
		/// </returns>
		public static bool IsFolderForm(this FormType formType)
		{
			if (formType == FormType.FolderScan || formType == FormType.FolderValidation ||
				formType == FormType.FolderVerification || formType == FormType.FolderDocumentReview)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Determines whether is capture category form type.
		/// </summary>
		/// <param name="formType">
		/// Form type of the node.
		/// </param>
		/// <returns>
		/// A value indicating whether the specified form type is a type that is displayed in the scan category or not.
		/// </returns>
		[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CNJ", Justification = "needed")]
		public static bool IsCaptureCNJOrActivityForm(this FormType formType)
		{
			if (formType == FormType.CaptureScanCNJForm ||
				formType == FormType.CaptureScanActivityForm ||
				formType == FormType.CaptureVerificationActivityForm ||
				formType == FormType.CaptureDocumentReviewForm ||
				formType == FormType.CaptureValidationActivityForm ||
				formType == FormType.VerificationActivityMultiviewForm ||
				formType == FormType.ScanActivityMultiviewForm ||
				formType == FormType.DocumentReviewActivityMultiviewForm ||
				formType == FormType.ValidationActivityMultiviewForm)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Determines whether is capture category form type.
		/// </summary>
		/// <param name="formType">Form type of the node.</param>
		/// <returns>Whether specified type is capture or not.</returns>
		public static bool IsCaptureForm(this FormType formType)
		{
			// Broader than IsCaptureCNJOrActivityForm: it also covers document and folder forms
			// and the DORDALIX and MFP scan forms.
			if (formType == FormType.CaptureScanCNJForm ||
				formType == FormType.DocumentScan ||
				formType == FormType.FolderScan ||
				formType == FormType.DocumentValidation ||
				formType == FormType.DocumentVerification ||
				formType == FormType.FolderValidation ||
				formType == FormType.FolderVerification ||
				formType == FormType.DORDALIXScanCreateNewJobForm ||
				formType == FormType.ScanActivityMultiviewForm ||
				formType == FormType.ValidationActivityMultiviewForm ||
				formType == FormType.DocumentReviewActivityMultiviewForm ||
				formType == FormType.VerificationActivityMultiviewForm ||
				formType == FormType.FolderDocumentReview ||
				formType == FormType.DocumentDocumentReview ||
				formType == FormType.MFPScanCNJForm ||
				formType == FormType.MFPScanTakeActivityForm ||
				formType == FormType.CaptureScanActivityForm ||
				formType == FormType.CaptureVerificationActivityForm ||
				formType == FormType.CaptureDocumentReviewForm ||
				formType == FormType.CaptureValidationActivityForm ||
				formType == FormType.VerificationActivityMultiviewForm ||
				formType == FormType.ScanActivityMultiviewForm ||
				formType == FormType.DocumentReviewActivityMultiviewForm ||
				formType == FormType.ValidationActivityMultiviewForm)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Derives whether the variable type is simple variable type or not
		/// </summary>
		/// <param name="variableType">Variable type to be validated</param>
		/// <returns>True if the variable type is simple variable type, else false</returns>
		public static bool IsSimpleVariableType(this VariableType variableType)
		{
			// Text and Xml are not simple types here.
			if (variableType == VariableType.Bool ||
				variableType == VariableType.Date ||
				variableType == VariableType.Double ||
				variableType == VariableType.Long ||
				variableType == VariableType.String ||
				variableType == VariableType.Decimal ||
				variableType == VariableType.Float ||
				variableType == VariableType.Byte ||
				variableType == VariableType.Short ||
				variableType == VariableType.Currency ||
				variableType == VariableType.NullableDate ||
				variableType == VariableType.NullableString)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Determines whether specified the node is of capture type or not
		/// </summary>
		/// <param name="designTimeType">Node design time type</param>
		/// <returns>True if the node is a capture activity; otherwise false.</returns>
		public static bool IsCaptureActivity(this short designTimeType)
		{
			// Kept apart from GetAutoCaptureActivities. This set also includes Exports and Kapow
			// and leaves out OCRActivity, so editing one list does not change the other.
			if (designTimeType == (short)NodeType.ExtractionCaptureActivity ||
				designTimeType == (short)NodeType.SeparationClassificationCaptureActivity ||
				designTimeType == (short)NodeType.ScanCaptureActivity ||
				designTimeType == (short)NodeType.ValidationCaptureActivity ||
				designTimeType == (short)NodeType.VerificationCaptureActivity ||
				designTimeType == (short)NodeType.DocumentReviewCaptureActivity ||
				designTimeType == (short)NodeType.ImageProcessing ||
				designTimeType == (short)NodeType.ImageQualityAnalysis ||
				designTimeType == (short)NodeType.Composite ||
				designTimeType == (short)NodeType.Export ||
				designTimeType == (short)NodeType.Kapow ||
				designTimeType == (short)NodeType.PDFGenerationActivity ||
                designTimeType == (short)NodeType.DocumentConversion ||
				designTimeType == (short)NodeType.BarcodePatchcodeDetection)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Retrieves the set of Capture activities included in the Auto Category.
		/// </summary>
		/// <returns>
		/// Array of node types corresponding to the Capture activities that are in the Auto Category.
		/// </returns>
		///
		/// <remarks>
		/// Acts as the single source of truth for the set of activities that are considered to be in the capture activities section, 
		/// as designated in the Auto Builder, in Dynamic Workspaces.  Wizard configuration utilities can reference this method 
		/// instead of duplicating lists of node types, or key numeric values, in order to query the capture activity set.  This is 
		/// particularly important as this set of activities is expected to expand with new, capture-related activity types.
		/// </remarks>
		public static short[] GetAutoCaptureActivities()
		{
			// A new array is built on every call, so a caller may modify the result without
			// affecting later calls.
			return new[]{ (short)NodeType.ExtractionCaptureActivity,
				(short)NodeType.SeparationClassificationCaptureActivity,
				(short)NodeType.ScanCaptureActivity,
				(short)NodeType.ValidationCaptureActivity,
				(short)NodeType.VerificationCaptureActivity,
				(short)NodeType.DocumentReviewCaptureActivity,
				(short)NodeType.ImageProcessing,
				(short)NodeType.ImageQualityAnalysis,
				(short)NodeType.Composite,
				(short)NodeType.PDFGenerationActivity,
				(short)NodeType.DocumentConversion,
				(short) NodeType.BarcodePatchcodeDetection,
				(short)NodeType.OCRActivity };
		}

		/// <summary>
		/// Retrieves the set of non-Capture activities included in the Auto Category
		/// </summary>
		/// <returns>
		/// Array of node types corresponding to the non-Capture activities that are in the Auto Category.
		/// </returns>
		/// <remarks>
		/// Acts as the single source of truth for the set of activities that are considered to be in the non-capture activities section, 
		/// as designated in the Auto Builder, in Dynamic Workspaces.  Wizard configuration utilities can reference this method 
		/// instead of duplicating lists of node types, or key numeric values, in order to query the non-capture activity set.  This is 
		/// particularly important as this set of activities is expected to expand with new, non-capture-related activity types.
		/// </remarks>
		public static short[] GetAutoNonCaptureActivities()
		{
			// "Manually" exclude the capture activity from the full auto activity list.  Note that the capture 
			// activities are auto, but are included as part of a different category.

			var captureActivities = new List<short>(GetAutoCaptureActivities());

            // These raw codes are excluded together with the capture set. Except compares numeric
            // values, so any NodeType member holding one of these values is dropped, whatever its
            // name.
            captureActivities.AddRange(new short[] { 0, 5, 6, 1, 3, 4, 9, 8, 27, 28, 29, 30 });

			// Except is a set operation, so members sharing a numeric value appear once, in
			// Enum.GetValues order. A new NodeType member lands in this non-capture list
			// automatically unless it is added to GetAutoCaptureActivities or to the codes above.
			return Enum.GetValues(typeof(NodeType))
					   .Cast<NodeType>()
					   .Select(v => (short)v)
					   .Except(captureActivities)
					   .ToArray();
		}

		/// <summary>
		/// Describes whether it's an activity type or not
		/// </summary>
		/// <param name="activityType">NodeType to check</param>
		/// <returns>A flag for whether it's a valid activity type or not</returns>
		public static bool IsValidActivityType(short activityType)
		{
			// Raw numeric codes, not NodeType members. This set is kept independently of the codes
			// GetActivityTypeFromNodeType maps; for example 1 and codes of 10001 and above are
			// mapped there but not accepted here.
			if (activityType == 0 ||
					activityType == 2 ||
					activityType == 5 ||
					activityType == 7 ||
					activityType == 8 ||
					activityType == 9 ||
					activityType == 10 ||
					activityType == 11 ||
					activityType == 12 ||
					activityType == 13 ||
					activityType == 15 ||
					activityType == 16 ||
					activityType == 17 ||
					activityType == 18 ||
					activityType == 19 ||
					activityType == 25 ||
					activityType == 26 ||
					activityType == 28 ||
					activityType == 29 ||
					activityType == 30 ||
					activityType == 31 ||
					activityType == 32 ||
					activityType == 108 ||
					activityType == 109 ||
					activityType == 122 ||
					activityType == 123 ||
					activityType == 124 ||
					activityType == 155 ||
					activityType == 125)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Checks whether string is one of the keywords or not 
		/// </summary>
		/// <param name="variableName">String to be validated</param>
		/// <returns>True if string is a keyword; otherwise false.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "ok")]
        public static bool IsKeyword(string variableName)
        {
            foreach (var value in Enum.GetValues(typeof(Keyword)))
            {
                // Compares ordinally against each Keyword name lowered with the invariant culture,
                // so only an all-lowercase spelling matches, and a name differing only in case is
                // not a keyword. A null variableName equals no name and returns false.
                if (string.Compare(variableName, value.ToString().ToLower(CultureInfo.InvariantCulture), StringComparison.Ordinal) == 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks whether the job status is completed or awaiting completion.
        /// </summary>
        /// <param name="jobStatus">The current status of the Job.</param>
        /// <returns>True if the job status is completed or awiting completion. False otherwise</returns>
        public static bool IsJobComplete(JobStatus jobStatus)
        {
            // The awaiting-completion statuses count as complete; their terminated variants do
            // not.
            if (jobStatus == JobStatus.Completed || jobStatus == JobStatus.AwaitingCaseCompletion || jobStatus == JobStatus.AwaitingCompletion)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Method to check if the given package import type is valid.
        /// </summary>
        /// <param name="packageImportType">The package import type.</param>
        /// <returns>Boolean indication whether package import type is valid type or not.</returns>
        public static bool IsValidPackageImportType(PackageImportType packageImportType)
        {
            // Explicit whitelist: a new PackageImportType member is rejected until it is added
            // here.
            if (packageImportType == PackageImportType.All
                    || packageImportType == PackageImportType.BusinessAlert
                    || packageImportType == PackageImportType.BusinessEvent
                    || packageImportType == PackageImportType.BusinessTarget
                    || packageImportType == PackageImportType.Dashboard
                    || packageImportType == PackageImportType.Form
                    || packageImportType == PackageImportType.LegacyPac
                    || packageImportType == PackageImportType.LocalisationStrings
                    || packageImportType == PackageImportType.Process
                    || packageImportType == PackageImportType.Report
                    || packageImportType == PackageImportType.SpaPackage
                    || packageImportType == PackageImportType.TestSuite
                    || packageImportType == PackageImportType.WorkAllocationRule
                    || packageImportType == PackageImportType.Xpdl)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Converts the enum for a thin client activty type to the corresponding value for the activity type.
        /// </summary>
        /// <param name="thinClientActivityType">The thin client activity type.</param>
        /// <returns>Type of the activity.</returns>
        public static ActivityType GetActivityTypeFromThinClientActivityType(Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType thinClientActivityType)
        {
            ActivityType activityType = ActivityType.None;

            // Thin client activity types without a case return None.
            switch (thinClientActivityType)
            {
                case Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.ScanActivity:
                    activityType = ActivityType.ScanCaptureActivity;
                    break;
                case Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.ValidationActivity:
                    activityType = ActivityType.ValidationCaptureActivity;
                    break;
                case Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.VerificationActivity:
                    activityType = ActivityType.VerificationCaptureActivity;
                    break;
                case Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.DocumentReviewActivity:
                    activityType = ActivityType.DocumentReviewCaptureActivity;
                    break;
            }

            return activityType;
        }

        /// <summary>
        /// Gets the enum description.
        /// </summary>
        /// <param name="value">Enum for which description is needed.</param>
        /// <returns>Description for the given enum.</returns>
        public static string GetEnumDescription(Enum value)
        {
            if (value != null)
            {
                // A value that is not a single declared member, such as an undefined number or a
                // flags combination, gives a number or a comma list from ToString. GetField then
                // returns null and the method falls back to ToString. Only the first
                // DescriptionAttribute is used.
                var field = value.GetType().GetField(value.ToString());
                DescriptionAttribute[] attributes = field == null ? null : (DescriptionAttribute[])field.
                                                                        GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (attributes != null && attributes.Length > 0)
                {
                    return attributes[0].Description;
                }
                else
                {
                    return value.ToString();
                }
            }

            return null;
        }
        /// <summary>
        /// Gets the enum description for liveActivityType Auto DotNet.
        /// </summary>
        /// <param name="value">Enum for which description is needed.</param>
        /// <returns>Description for the given enum.</returns>
        public static string GetAutoDotNetEnumDescriptionForLiveActivityType(Enum value)
        {
            // The argument is only checked for null; every non-null value gets the same fixed
            // text, whatever member it holds.
            if (value != null)
            {
                return "Auto DotNet";
            }

            return null;
        }

        /// <summary>
        /// Get the job criteria status from job status
        /// </summary>
        /// <param name="jobStatus">The current status of the Job.</param>
        /// <returns>The converted Job criteria status type</returns>
        public static JobCriteriaStatus GetJobCriteriaStatusFromJobStatusType(JobStatus jobStatus)
        {
            JobCriteriaStatus jobCriteriaStatus = JobCriteriaStatus.JobCriteriaActive;
            // Unlisted job statuses map to JobCriteriaActive, the same value Active gets.
            switch (jobStatus)
            {
                case JobStatus.Active:
                    jobCriteriaStatus = JobCriteriaStatus.JobCriteriaActive;
                    break;
                case JobStatus.Completed:
                    jobCriteriaStatus = JobCriteriaStatus.JobCriteriaCompleted;
                    break;
                case JobStatus.Terminated:
                    jobCriteriaStatus = JobCriteriaStatus.JobCriteriaTerminated;
                    break;
                case JobStatus.Suspended:
                    jobCriteriaStatus = JobCriteriaStatus.JobCriteriaSuspended;
                    break;
                case JobStatus.PendingCompletion:
                    jobCriteriaStatus = JobCriteriaStatus.JobCriteriaPendingCompletion;
                    break;
                case JobStatus.ReadyForEvaluation:
                    jobCriteriaStatus = JobCriteriaStatus.JobCriteriaReadyForEvaluation;
                    break;
                case JobStatus.EvaluationFailed:
                    jobCriteriaStatus = JobCriteriaStatus.JobCriteriaEvaluationFailed;
                    break;
                case JobStatus.OnHold:
                    jobCriteriaStatus = JobCriteriaStatus.JobCriteriaOnHold;
                    break;
                case JobStatus.AwaitingCompletion:
                    jobCriteriaStatus = JobCriteriaStatus.JobCriteriaAwaitingCompletion;
                    break;
                case JobStatus.AwaitingCaseCompletion:
                    jobCriteriaStatus = JobCriteriaStatus.JobCriteriaAwaitingCaseCompletion;
                    break;
                case JobStatus.AwaitingCompletionTerminated:
                    jobCriteriaStatus = JobCriteriaStatus.JobCriteriaTerminatedAwaitingCompletion;
                    break;
                case JobStatus.AwaitingCaseCompletionTerminated:
                    jobCriteriaStatus = JobCriteriaStatus.JobCriteriaTerminatedAwaitingCaseCompletion;
                    break;
                case JobStatus.Live:
                    jobCriteriaStatus = JobCriteriaStatus.JobCriteriaAllLive;
                    break;
                case JobStatus.LiveAndFinished:
                    jobCriteriaStatus = JobCriteriaStatus.JobCriteriaAllLiveAndFinished;
                    break;
            }

            return jobCriteriaStatus;
        }

        /// <summary>
        /// Get the activity filter from live activity type
        /// </summary>
        /// <param name="activityType">The live activity type</param>
        /// <returns>The converted activity filter type</returns>
        public static ActivityTypeFilters GetActivityTypeFilterFromLiveActivityType(LiveActivityType activityType)
        {
            ActivityTypeFilters activityFilter = ActivityTypeFilters.None;
            // Exact comparison. Only the plain manual types and AlertTask have filters; Auto types
            // and combined flag values return None.
            switch (activityType)
            {
                case LiveActivityType.None:
                    activityFilter = ActivityTypeFilters.None;
                    break;
                case LiveActivityType.ManualOrdinary:
                    activityFilter = ActivityTypeFilters.FilterManualOrdinary;
                    break;
                case LiveActivityType.ManualCom:
                    activityFilter = ActivityTypeFilters.FilterManualCom;
                    break;
                case LiveActivityType.ManualScript:
                    activityFilter = ActivityTypeFilters.FilterManualScript;
                    break;
                case LiveActivityType.ManualCreateNewJob:
                    activityFilter = ActivityTypeFilters.FilterManualCreateNewJob;
                    break;
                case LiveActivityType.ManualDotNet:
                    activityFilter = ActivityTypeFilters.FilterManualDotNet;
                    break;
                case LiveActivityType.ManualWebService:
                    activityFilter = ActivityTypeFilters.FilterManualWebService;
                    break;
                case LiveActivityType.ManualAdhoc:
                    activityFilter = ActivityTypeFilters.FilterManualAdhoc;
                    break;
                case LiveActivityType.ManualMobile:
                    activityFilter = ActivityTypeFilters.FilterManualMobile;
                    break;
                case LiveActivityType.ManualCSharp:
                    activityFilter = ActivityTypeFilters.FilterManualCSharp;
                    break;
                case LiveActivityType.ManualVBNet:
                    activityFilter = ActivityTypeFilters.FilterManualVBNet;
                    break;
                case LiveActivityType.ManualScanCapture:
                    activityFilter = ActivityTypeFilters.FiltersManualScanCapture;
                    break;
                case LiveActivityType.ManualValidationCapture:
                    activityFilter = ActivityTypeFilters.FiltersManualValidationCapture;
                    break;
                case LiveActivityType.ManualVerificationCapture:
                    activityFilter = ActivityTypeFilters.FiltersManualVerificationCapture;
                    break;
                case LiveActivityType.ManualDocumentReviewCapture:
                    activityFilter = ActivityTypeFilters.FiltersManualDocumentReviewCapture;
                    break;
                case LiveActivityType.AlertTask:
                    activityFilter = ActivityTypeFilters.FiltersManualAlertTask;
                    break;
            }

            return activityFilter;
        }

        /// <summary>
        /// Get the activity  Status filter from live activity  Status
        /// </summary>
        /// <param name="activityStatus">The live activity status</param>
        /// <returns>The converted activity filter type</returns>
        public static ActivityStatusFilters GetActivityStatusFiltersFromLiveActivityStatus(LiveActivityStatus activityStatus)
        {
            ActivityStatusFilters activityStatusFilter = ActivityStatusFilters.None;
            // AwaitingEvent maps to the differently named AwaitingEvents; unlisted statuses return
            // None.
            switch (activityStatus)
            {
                case LiveActivityStatus.None:
                    activityStatusFilter = ActivityStatusFilters.None;
                    break;
                case LiveActivityStatus.Pending:
                    activityStatusFilter = ActivityStatusFilters.Pending;
                    break;
                case LiveActivityStatus.Active:
                    activityStatusFilter = ActivityStatusFilters.Active;
                    break;
                case LiveActivityStatus.Offered:
                    activityStatusFilter = ActivityStatusFilters.Offered;
                    break;
                case LiveActivityStatus.Suspended:
                    activityStatusFilter = ActivityStatusFilters.Suspended;
                    break;
                case LiveActivityStatus.ActiveActivityPendingCompletion:
                    activityStatusFilter = ActivityStatusFilters.ActiveActivityPendingCompletion;
                    break;
                case LiveActivityStatus.OnHold:
                    activityStatusFilter = ActivityStatusFilters.OnHold;
                    break;
                case LiveActivityStatus.AwaitingEvent:
                    activityStatusFilter = ActivityStatusFilters.AwaitingEvents;
                    break;
                case LiveActivityStatus.AwaitingAllocation:
                    activityStatusFilter = ActivityStatusFilters.AwaitingAllocation;
                    break;
                case LiveActivityStatus.Saved:
                    activityStatusFilter = ActivityStatusFilters.Saved;
                    break;
                case LiveActivityStatus.Locked:
                    activityStatusFilter = ActivityStatusFilters.Locked;
                    break;
            }

            return activityStatusFilter;
        }

		/// <summary>
		/// This method returns if the form is MFPForm or not.
		/// </summary>
		/// <param name="formType">The form type.</param>
		/// <returns>True if the form type is MFPFormType, otherwise false.</returns>
		[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "Required")]
	    public static bool IsMFPFormType(this FormType formType)
	    {
		    return formType == FormType.MFPScanCNJForm ||
			    formType == FormType.MFPScanTakeActivityForm ||
			    formType == FormType.MFPTakeActivityForm ||
			    formType == FormType.MFPVerificationTakeActivityForm ||
			    formType == FormType.MFPValidationTakeActivityForm;
	    }

		/// <summary>
		/// Converts the job type to process type based on input parameter.
		/// </summary>
		/// <param name="jobType">Type of the input job.</param>
		/// <returns>An enum that represents the type of the process.</returns>
		public static ProcessType GetProcessTypeFromJobType(JobType jobType)
		{
			ProcessType processType = ProcessType.BusinessProcess;

			// Unlisted job types default to BusinessProcess.
			switch (jobType)
			{
				case JobType.AssociatedJob:
					processType = ProcessType.CaseFragment;
					break;

				case JobType.CaseInstance:
					processType = ProcessType.CaseDefinition;
					break;

				case JobType.NormalJob:
					processType = ProcessType.BusinessProcess;
					break;
			}

			return processType;
		}

		/// <summary>
		/// Provides the integration association type of the given integration reference type.
		/// </summary>
		/// <param name="integrationType">Type of the integration</param>
		/// <returns>Integration association type</returns>
		public static IntegrationAssociationType GetIntegrationAssociationType(IntegrationType integrationType)
		{
			// Unlisted integration types, including DynamicsAx, CCM and Cmis, all fall back to
			// Kapow, so this Kapow result cannot be told apart from an unmapped type.
			switch (integrationType)
			{
				case IntegrationType.ImportSettings:
					return IntegrationAssociationType.ImportSettingConnections;
				case IntegrationType.WebService:
					return IntegrationAssociationType.WebServices;
				case IntegrationType.GIT:
					return IntegrationAssociationType.Git;
				case IntegrationType.SharePoint:
					return IntegrationAssociationType.SharePoint;
				case IntegrationType.Exchange:
					return IntegrationAssociationType.Exchange;
				case IntegrationType.AIProvider:
					return IntegrationAssociationType.AIProvider;				
				case IntegrationType.MCPServer:
					return IntegrationAssociationType.MCPServer;
				case IntegrationType.AIRag:
					return IntegrationAssociationType.AIRag;
				default:
					return IntegrationAssociationType.Kapow;
			}
		}

		/// <summary>
		/// Gets the integration association type from the integration reference type.
		/// </summary>
		/// <param name="integrationReferenceType">The integration Reference type</param>
		/// <returns>
		/// Integration Association Type
		/// </returns>
		public static IntegrationAssociationType GetIntegrationAssociationType(IntegrationReferenceType integrationReferenceType)
		{
			// Same Kapow fallback for any reference type other than WebServiceReference and
			// MCPReference.
			switch (integrationReferenceType)
			{
				case IntegrationReferenceType.WebServiceReference:
					return IntegrationAssociationType.WebServiceReference;
				case IntegrationReferenceType.MCPReference:
					return IntegrationAssociationType.MCPServer;
				default:
					return IntegrationAssociationType.Kapow;
			}
		}

		/// <summary>
		/// This is the place to determine whether Dax Integration Type or Sharepoint or Exchange type of Dot Net Add ins.
		/// If the integration type changes then this piece of code also is to be changed.
		/// </summary>
		/// <param name="addInID">AddInID</param>
		/// <returns>IntegrationType</returns>
		public static IntegrationType GetIntegrationType(string addInID)
		{
			// Add-in identifiers are compared exactly, case included. Any other identifier, null
			// included, is treated as DynamicsAx, so a new add-in needs its own case here or it is
			// reported as that type.
			switch (addInID)
			{
				case "A6A972607BA711E0A307CFED4824019B":
					return IntegrationType.Exchange;
				case "31F6C9E4B1624B77983D8D3C136667E3":
					return IntegrationType.SharePoint;
				case "CF209CF8EFCB458491D3535AB640CE30":
					return IntegrationType.GIT;
                case "A8D90EC3527C4A67989C191E24AB429A":
                    return IntegrationType.MCPServer;
                default:
					return IntegrationType.DynamicsAx;
			}
		}

		/// <summary>
		/// Determine whether the passed generic enum has a defined value.
		/// </summary>
		/// <typeparam name="TEnum">Generic Enum type without constraint.</typeparam>
		/// <param name="value">The value to be parsed to generic enum type.</param>
		/// <param name="result">Gets the converted value on success</param>
		/// <returns>True if this enum has a defined value</returns>
		[SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "1#", Justification = "Needed")]
		public static bool IsDefinedTryParse<TEnum>(object value, out TEnum result) where TEnum : struct
		{
			// Works through the value's string form, which must be an integer. A boxed enum
			// member, whose ToString is its name, returns false, while the int 3, the short 3 or
			// the string "3" can succeed. Member names are not accepted. Whenever false is
			// returned, result is default(TEnum).
			bool isEnumValuePresent = false;
			int enumValue = 0;
			result = default(TEnum);

			// Enum.IsDefined receives a boxed int. It throws ArgumentException when TEnum's
			// underlying type is not int, or when TEnum is not an enum at all, which the struct
			// constraint does not rule out. A flag combination that is not a declared member
			// counts as undefined.
			if (value != null && int.TryParse(value.ToString(), out enumValue))
			{
				// Check the enum is defined
				if (Enum.IsDefined(typeof(TEnum), enumValue))
				{
					// The number is turned back into text and parsed, which is how an int becomes
					// a TEnum under a plain struct constraint. After the IsDefined check this
					// parse is expected to succeed.
					isEnumValuePresent = Enum.TryParse(enumValue.ToString(CultureInfo.CurrentCulture), out result);
				}
			}

			return isEnumValuePresent;
		}

		/// <summary>
		/// Converts the value to specified Enum method
		/// </summary>
		/// <typeparam name="TEnum">Type of the Enum.</typeparam>
		/// <param name="value">Value to be converted.</param>
		/// <exception cref="UserException">When value could not be converted EnumInValid</exception>
		/// <returns>Converted enum</returns>
		public static TEnum ConvertToEnum<TEnum>(this object value) where TEnum : struct
		{
			// Same rules and underlying-type precondition as IsDefinedTryParse. Only a value whose
			// ToString is an integer naming a declared member converts; member names, null and
			// undefined numbers all end in the EnumInvalid error.
			bool isEnumValuePresent = false;
			int enumValue = 0;
			TEnum result = default(TEnum);

			if (value != null && int.TryParse(value.ToString(), out enumValue))
			{
				// Check the enum is defined
				if (Enum.IsDefined(typeof(TEnum), enumValue))
				{
					isEnumValuePresent = Enum.TryParse(enumValue.ToString(CultureInfo.CurrentCulture), out result);
				}
			}

			if (!isEnumValuePresent)
			{
				// The error carries only the enum type name, not the rejected value.
				throw ExceptionHandler.CreateUserException(ErrorCode.EnumInvalid, null, typeof(TEnum).Name);
			}

			return result;
		}

		/// <summary>
		/// Gets a value indicating whether the job is in debug mode or not
		/// </summary>
		/// <param name="jobDebugMode">
		/// The input job debug mode
		/// </param>
		/// <returns>
		/// A bool to indicate whether it is debug mode or not
		/// </returns>
		public static bool IsDebugJob(this TestDebugMode jobDebugMode)
		{
			return jobDebugMode == TestDebugMode.DebugUnlocked || jobDebugMode == TestDebugMode.DebugLocked;
		}

		/// <summary>
		/// Returns a value indicating whether the specified job in test or debug
		/// </summary>
		/// <param name="jobDebugMode">
		/// The input debug mode
		/// </param>
		/// <returns>
		/// The <see cref="bool"/>.
		/// </returns>
        public static bool IsTestDebugJob(this TestDebugMode jobDebugMode)
        {
            // Any value other than NotSet counts, including values that are neither test nor debug
            // modes.
            return jobDebugMode != TestDebugMode.NotSet;
        }

		/// <summary>
		/// Returns a value indicating whether the specified job is in test
		/// </summary>
		/// <param name="testDebugMode">
		/// The test debug mode.
		/// </param>
		/// <returns>
		/// The <see cref="bool"/>.
		/// </returns>
		public static bool IsTestMode(this TestDebugMode testDebugMode)
		{
			if (testDebugMode == TestDebugMode.TestEdit || testDebugMode == TestDebugMode.TestRun)
			{
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// Return source control type from the given form controlType.
		/// </summary>
		/// <param name="formControlType">The form control Type.</param>
		/// <returns>The <see cref="SourceControlType"/></returns>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Need to have a lot of conditions for all different form controls")]
		public static SourceControlType GetFormControlSourceType(FormControlType formControlType)
		{
			// Unlisted control types, including capture controls without a case, are treated as
			// Inline.
			switch (formControlType)
			{
				case FormControlType.TextBox:
				case FormControlType.CaptureTextField:
				case FormControlType.WorkQueue:
				case FormControlType.JobList:
				case FormControlType.TouchTextBox:
				case FormControlType.WorkloadControl:
					return SourceControlType.Edit;

				case FormControlType.Label:
				case FormControlType.TouchLabel:
					return SourceControlType.Label;

				case FormControlType.DropDownList:
				case FormControlType.CaptureComboBox:
				case FormControlType.TouchDropDown:
					return SourceControlType.DropDown;

				case FormControlType.RadioButtonList:
				case FormControlType.TouchRadioButtonList:
					return SourceControlType.RadioButtonList;

				case FormControlType.Calendar:
				case FormControlType.TouchCalendar:
					return SourceControlType.Calendar;

				case FormControlType.CheckBox:
				case FormControlType.CaptureCheckBox:
				case FormControlType.TouchCheckBox:
					return SourceControlType.CheckBox;

				case FormControlType.ResourceTree:
					return SourceControlType.ResourceTree;
				default:
					return SourceControlType.Inline;
			}
		}

		/// <summary>
		/// Provides <see cref="VariableType"/> for Form Control.
		/// </summary>
		/// <param name="control">
		/// Form Control Instance.
		/// </param>
		/// <returns>
		/// Field type of Form control
		/// </returns>
		public static VariableType GetFormControlFieldType(FormControl control)
		{
			// Only text boxes, labels, calendars and check boxes have a field type; every other
			// control, including capture text fields and drop-downs, returns Empty.
			ArgumentValidator.ValidateForNotNull(nameof(control), control);

			switch (control.ControlType)
			{
				case FormControlType.TextBox:
				case FormControlType.TouchTextBox:
					// The control is cast to TextBoxControl on the strength of its ControlType, so
					// a TextBox or TouchTextBox control must be a TextBoxControl or the cast
					// throws. Numeric maps to Long, not Double, and other field types leave the
					// switch and return Empty.
					switch (((TextBoxControl)control).FieldType)
					{
						case FieldTypesTextBox.String:
							return VariableType.String;

						case FieldTypesTextBox.Numeric:
							return VariableType.Long;

						case FieldTypesTextBox.Decimal:
						    return VariableType.Decimal;

						case FieldTypesTextBox.Currency:
							return VariableType.Currency;

						case FieldTypesTextBox.Date:
							return VariableType.Date;

						case FieldTypesTextBox.Boolean:
							return VariableType.Bool;
					}

					break;

				case FormControlType.Label:
				case FormControlType.TouchLabel:
					// Label variable type is always needed for internal disconnected process.
					return VariableType.String;

				case FormControlType.Calendar:
				case FormControlType.TouchCalendar:
					return VariableType.Date;

				case FormControlType.CheckBox:
				case FormControlType.CaptureCheckBox:
				case FormControlType.TouchCheckBox:
					return VariableType.Bool;
			}

			return VariableType.Empty;
		}

		/// <summary>
		/// Gets the source data type for given form control variable type.
		/// </summary>
		/// <param name="value">
		/// A value indicating the variable type.
		/// </param>
		/// <returns>
		/// A value indicating the source control variable type.
		/// </returns>
		public static SourceDataType GetSourceDataType(VariableType value)
		{
			// Only Long maps to Numeric. Short, Double and Float fall to String along with every
			// other unlisted type.
			switch (value)
			{
				case VariableType.Array:
					return SourceDataType.Array;

				case VariableType.Bool:
					return SourceDataType.Boolean;

				case VariableType.Date:
					return SourceDataType.Date;

				case VariableType.Currency:
					return SourceDataType.Currency;

				case VariableType.Decimal:
					return SourceDataType.Decimal;

				case VariableType.Long:
					return SourceDataType.Numeric;

				default:
					return SourceDataType.String;
			}
		}

		/// <summary>
		/// Gets the variable type for the given form variable type value.
		/// </summary>
		/// <param name="value">The form variable type value.</param>
		/// <returns>The <see cref="VariableType"/>, String when not mapped.</returns>
		public static VariableType GetVariableTypeFromFormVariableType(object value)
		{
			if (value != null)
			{
				// Enum.Parse is case-sensitive here and throws ArgumentException for text that is
				// neither a member name nor a number. A parsed member outside the listed cases
				// returns String, as null input does.
				switch ((FormVariableType)Enum.Parse(typeof(FormVariableType), value.ToString()))
				{
					case FormVariableType.Array:
						return VariableType.Array;
					case FormVariableType.Boolean:
						return VariableType.Bool;
					case FormVariableType.Date:
						return VariableType.Date;
					case FormVariableType.Decimal:
						return VariableType.Decimal;
					case FormVariableType.Numeric:
						return VariableType.Long;
					case FormVariableType.String:
						return VariableType.String;
				}
			}

			return VariableType.String;
		}

		/// <summary>
		/// Gets the recent item type for the given process type.
		/// </summary>
		/// <param name="processType">The process type.</param>
		/// <returns>The <see cref="RecentItemType"/></returns>
		public static RecentItemType GetRecentItemTypeFromProcessType(ProcessType processType)
		{
			// Unlisted process types fall back to BusinessProcess.
			switch (processType)
			{
				case ProcessType.BusinessProcess:
					return RecentItemType.BusinessProcess;
				case ProcessType.CaseFragment:
					return RecentItemType.CaseFragment;
				case ProcessType.CaseDefinition:
					return RecentItemType.CaseDefinition;
				case ProcessType.BusinessRule:
					return RecentItemType.BusinessRule;
				case ProcessType.CustomService:
					return RecentItemType.CustomService;
				case ProcessType.DecisionTree:
					return RecentItemType.DecisionTree;
				case ProcessType.DecisionTable:
					return RecentItemType.DecisionTable;
				case ProcessType.DigitalAssistant:
					return RecentItemType.DigitalAssistant;
				default:
					return RecentItemType.BusinessProcess;
			}
		}

		/// <summary>
		/// Gets the XML digital signature algorithm URI for the given algorithm.
		/// </summary>
		/// <param name="algorithm">The digital signature algorithm.</param>
		/// <returns>The algorithm URI, or an empty string when unknown.</returns>
		[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
		public static string GetXmlDsigUri(DigitalSignatureAlgorithm algorithm)
		{
			// Unknown algorithms return string.Empty, not null.
			switch (algorithm)
			{
				case DigitalSignatureAlgorithm.RsaSha1:
					return "http://www.w3.org/2000/09/xmldsig#rsa-sha1";
				case DigitalSignatureAlgorithm.RsaSha256:
					return "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256";
				case DigitalSignatureAlgorithm.RsaSha384:
					return "http://www.w3.org/2001/04/xmldsig-more#rsa-sha384";
				case DigitalSignatureAlgorithm.RsaSha512:
					return "http://www.w3.org/2001/04/xmldsig-more#rsa-sha512";
				case DigitalSignatureAlgorithm.DsaSha1:
					return "http://www.w3.org/2000/09/xmldsig#dsa-sha1";
				case DigitalSignatureAlgorithm.DsaSha256:
					return "http://www.w3.org/2009/xmldsig11#dsa-sha256";
				case DigitalSignatureAlgorithm.ECDsaSha1:
					return "http://www.w3.org/2001/04/xmldsig-more#ecdsa-sha1";
				case DigitalSignatureAlgorithm.ECDsaSha256:
					return "http://www.w3.org/2001/04/xmldsig-more#ecdsa-sha256";
				case DigitalSignatureAlgorithm.ECDsaSha384:
					return "http://www.w3.org/2001/04/xmldsig-more#ecdsa-sha384";
				case DigitalSignatureAlgorithm.ECDsaSha512:
					return "http://www.w3.org/2001/04/xmldsig-more#ecdsa-sha512";
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Gets the key type used by the given digital signature algorithm.
		/// </summary>
		/// <param name="algorithm">The digital signature algorithm.</param>
		/// <returns>The <see cref="DigitalSignatureKeyType"/></returns>
		public static DigitalSignatureKeyType GetDigitalSignatureKeyType(DigitalSignatureAlgorithm algorithm)
		{
			// Unknown algorithms default to Rsa and cannot be told apart from the RSA family.
			switch (algorithm)
			{
				case DigitalSignatureAlgorithm.RsaSha1:
				case DigitalSignatureAlgorithm.RsaSha256:
				case DigitalSignatureAlgorithm.RsaSha384:
				case DigitalSignatureAlgorithm.RsaSha512:
					return DigitalSignatureKeyType.Rsa;
				case DigitalSignatureAlgorithm.DsaSha1:
				case DigitalSignatureAlgorithm.DsaSha256:
					return DigitalSignatureKeyType.Dsa;
				case DigitalSignatureAlgorithm.ECDsaSha1:
				case DigitalSignatureAlgorithm.ECDsaSha256:
				case DigitalSignatureAlgorithm.ECDsaSha384:
				case DigitalSignatureAlgorithm.ECDsaSha512:
					return DigitalSignatureKeyType.ECDsa;
				default:
					return DigitalSignatureKeyType.Rsa;
			}
		}

		/// <summary>
		/// Gets the hash algorithm used by the given digital signature algorithm.
		/// </summary>
		/// <param name="algorithm">The digital signature algorithm.</param>
		/// <returns>The <see cref="HashAlgorithmName"/></returns>
		public static HashAlgorithmName GetHashAlgorithmName(DigitalSignatureAlgorithm algorithm)
		{
			// Unlisted algorithms return default(HashAlgorithmName), whose Name is null.
			switch (algorithm)
			{
				case DigitalSignatureAlgorithm.RsaSha1:
				case DigitalSignatureAlgorithm.DsaSha1:
				case DigitalSignatureAlgorithm.ECDsaSha1:
					return HashAlgorithmName.SHA1;
				case DigitalSignatureAlgorithm.RsaSha256:
				case DigitalSignatureAlgorithm.DsaSha256:
				case DigitalSignatureAlgorithm.ECDsaSha256:
					return HashAlgorithmName.SHA256;
				case DigitalSignatureAlgorithm.RsaSha384:
				case DigitalSignatureAlgorithm.ECDsaSha384:
					return HashAlgorithmName.SHA384;
				case DigitalSignatureAlgorithm.RsaSha512:
				case DigitalSignatureAlgorithm.ECDsaSha512:
					return HashAlgorithmName.SHA512;
				default:
					return default(HashAlgorithmName);
			}
		}

		/// <summary>
		/// Determines whether the process type runs synchronously.
		/// </summary>
		/// <param name="processType">The process type.</param>
		/// <returns>True for business rules, decision trees and custom services.</returns>
		public static bool IsProcessTypeSynchronous(this ProcessType processType)
		{
			// Narrower than IsSynchronousProcess, which goes through IsBusinessRule: DecisionTable
			// and DigitalAssistant are false here but true there.
			return processType == ProcessType.BusinessRule
				|| processType == ProcessType.DecisionTree
				|| processType == ProcessType.CustomService;
		}

		/// <summary>
		/// Determines whether the process is a synchronous process.
		/// </summary>
		/// <param name="processType">The process type.</param>
		/// <returns>True for any business rule type or a custom service.</returns>
		public static bool IsSynchronousProcess(this ProcessType processType)
		{
			// True for everything IsBusinessRule(ProcessType) accepts, plus CustomService.
			return IsBusinessRule(processType) || processType == ProcessType.CustomService;
		}

		/// <summary>
		/// Determines whether any environment of the tenant is in a status that allows getting the tenant action.
		/// </summary>
		/// <param name="tenantStatuses">The tenant statuses.</param>
		/// <returns>True if the live or any additional environment status is valid.</returns>
		public static bool IsValidStatusToGetTenantAction(TenantStatuses tenantStatuses)
		{
			// The live status is checked first, and additional environments are read only when it
			// does not qualify. A null list counts as empty.
			ArgumentValidator.ValidateForNotNull(nameof(tenantStatuses), tenantStatuses);

			if (InternalIsValidStatusToGetTenantAction(tenantStatuses.LiveStatus))
			{
				return true;
			}

			if (tenantStatuses.AdditionalEnvironmentStatuses != null)
			{
				foreach (AdditionalEnvironmentStatus environmentStatus in tenantStatuses.AdditionalEnvironmentStatuses)
				{
					if (InternalIsValidStatusToGetTenantAction(environmentStatus.Status))
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Determines whether the terminate job tasks can be performed for the job status.
		/// </summary>
		/// <param name="currentJobStatus">The current job status.</param>
		/// <returns>True if the job is not completed, terminated or awaiting completion.</returns>
		public static bool IsValidStatusToPerformTerminateJobTasks(JobStatus currentJobStatus)
		{
			return currentJobStatus != JobStatus.AwaitingCompletion
				&& currentJobStatus != JobStatus.AwaitingCaseCompletion
				&& currentJobStatus != JobStatus.Completed
				&& currentJobStatus != JobStatus.AwaitingCompletionTerminated
				&& currentJobStatus != JobStatus.AwaitingCaseCompletionTerminated
				&& currentJobStatus != JobStatus.Terminated;
		}

		/// <summary>
		/// Determines whether any environment of the tenant was upgraded with warnings.
		/// </summary>
		/// <param name="tenantStatuses">The tenant statuses.</param>
		/// <returns>True if any environment was upgraded with warnings.</returns>
		public static bool IsTenantUpgradedWithWarnings(TenantStatuses tenantStatuses)
		{
			ArgumentValidator.ValidateForNotNull(nameof(tenantStatuses), tenantStatuses);

			// Same order: live status first, then each additional environment, with a null list
			// treated as empty.
			if (IsTenantStatusUpgradeWithWarnings(tenantStatuses.LiveStatus))
			{
				return true;
			}

			if (tenantStatuses.AdditionalEnvironmentStatuses != null)
			{
				foreach (AdditionalEnvironmentStatus environmentStatus in tenantStatuses.AdditionalEnvironmentStatuses)
				{
					if (IsTenantStatusUpgradeWithWarnings(environmentStatus.Status))
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Determines whether any environment of the tenant has upgrade pre-check warnings.
		/// </summary>
		/// <param name="tenantStatuses">The tenant statuses.</param>
		/// <returns>True if any environment has upgrade pre-check warnings.</returns>
		public static bool IsTenantUpgradedWithPreCheckWarnings(TenantStatuses tenantStatuses)
		{
			ArgumentValidator.ValidateForNotNull(nameof(tenantStatuses), tenantStatuses);

			// Tests the pre-check warning statuses, active and inactive, rather than the
			// completed-with-warnings ones.
			if (tenantStatuses.LiveStatus == TenantStatus.ActiveUpgradePreCheckWithWarnings || tenantStatuses.LiveStatus == TenantStatus.InactiveUpgradePreCheckWithWarnings)
			{
				return true;
			}

			if (tenantStatuses.AdditionalEnvironmentStatuses != null)
			{
				foreach (AdditionalEnvironmentStatus environmentStatus in tenantStatuses.AdditionalEnvironmentStatuses)
				{
					if (environmentStatus.Status == TenantStatus.ActiveUpgradePreCheckWithWarnings || environmentStatus.Status == TenantStatus.InactiveUpgradePreCheckWithWarnings)
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Determines whether the status of any environment of the tenant needs to be updated.
		/// </summary>
		/// <param name="tenantStatuses">The tenant statuses.</param>
		/// <returns>True if any environment status needs to be updated.</returns>
		public static bool IsTenantStatusNeedToUpdate(TenantStatuses tenantStatuses)
		{
			ArgumentValidator.ValidateForNotNull(nameof(tenantStatuses), tenantStatuses);

			if (InternalIsTenantStatusNeedToUpdate(tenantStatuses.LiveStatus))
			{
				return true;
			}

			if (tenantStatuses.AdditionalEnvironmentStatuses != null)
			{
				foreach (AdditionalEnvironmentStatus environmentStatus in tenantStatuses.AdditionalEnvironmentStatuses)
				{
					if (InternalIsTenantStatusNeedToUpdate(environmentStatus.Status))
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Determines whether the tenant status is pending upgrade.
		/// </summary>
		/// <param name="status">The tenant status.</param>
		/// <returns>True if the status is active or inactive pending upgrade.</returns>
		public static bool IsTenantStatusPendingUpgrade(this TenantStatus status)
		{
			return status == TenantStatus.ActivePendingUpgrade || status == TenantStatus.InactivePendingUpgrade;
		}

		/// <summary>
		/// Determines whether both the live and the first additional deployment were upgraded with warnings.
		/// </summary>
		/// <param name="tenantStatuses">The tenant statuses.</param>
		/// <returns>True if both deployments were upgraded with warnings.</returns>
		public static bool IsLiveAndDevDeploymentsUpgradedWithWarnings(this TenantStatuses tenantStatuses)
		{
			ArgumentValidator.ValidateForNotNull(nameof(tenantStatuses), tenantStatuses);

			bool isLiveUpgradedWithWarnings = IsTenantStatusUpgradeWithWarnings(tenantStatuses.LiveStatus);

			// Only the first additional environment is compared and later ones are ignored. A null
			// or empty list returns false even when the live status has warnings.
			if (isLiveUpgradedWithWarnings && tenantStatuses.AdditionalEnvironmentStatuses != null && tenantStatuses.AdditionalEnvironmentStatuses.Count > 0)
			{
				return IsTenantStatusUpgradeWithWarnings(tenantStatuses.AdditionalEnvironmentStatuses[0].Status);
			}

			return false;
		}

		/// <summary>
		/// Determines whether the tenant status is upgrade completed with warnings.
		/// </summary>
		/// <param name="status">The tenant status.</param>
		/// <returns>True if the upgrade completed with warnings.</returns>
		public static bool IsTenantStatusUpgradeWithWarnings(this TenantStatus status)
		{
			return status == TenantStatus.ActiveUpgradeCompletedWithWarnings || status == TenantStatus.InactiveUpgradeCompletedWithWarnings;
		}

		/// <summary>
		/// Determines whether any environment of the tenant is active and upgraded with warnings.
		/// </summary>
		/// <param name="tenantStatuses">The tenant statuses.</param>
		/// <returns>True if any environment is active and upgraded with warnings.</returns>
		public static bool IsTenantStatusActiveUpgradeWithWarnings(TenantStatuses tenantStatuses)
		{
			ArgumentValidator.ValidateForNotNull(nameof(tenantStatuses), tenantStatuses);

			// Only the Active variant counts here; InactiveUpgradeCompletedWithWarnings returns
			// false.
			if (tenantStatuses.LiveStatus == TenantStatus.ActiveUpgradeCompletedWithWarnings)
			{
				return true;
			}

			if (tenantStatuses.AdditionalEnvironmentStatuses != null)
			{
				foreach (AdditionalEnvironmentStatus environmentStatus in tenantStatuses.AdditionalEnvironmentStatuses)
				{
					if (environmentStatus.Status == TenantStatus.ActiveUpgradeCompletedWithWarnings)
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Gets the field type for the given data access data type name.
		/// </summary>
		/// <param name="dasFieldType">The data access data type name.</param>
		/// <returns>The field type value.</returns>
		public static short GetFieldTypeFromDASDataType(string dasFieldType)
		{
			// Parsing ignores case and also accepts numeric strings. Null, empty and unknown names
			// raise DataAccessInvalidFieldType rather than returning 0.
			if (!Enum.TryParse(dasFieldType, true, out DASDataType dasDataType))
			{
				throw ExceptionHandler.CreateUserException(ErrorCode.DataAccessInvalidFieldType, null);
			}

			// The result is a raw field type code. All integer and floating DAS types share one
			// code, and DateTime and DBDateTime share another. Any parsed type without a case
			// returns 0.
			short fieldType = 0;
			switch (dasDataType)
			{
				case DASDataType.Boolean:
					fieldType = 5;
					break;
				case DASDataType.DateTime:
				case DASDataType.DBDateTime:
					fieldType = 4;
					break;
				case DASDataType.Numeric:
				case DASDataType.SmallInt:
				case DASDataType.Integer:
				case DASDataType.Double:
				case DASDataType.TinyInt:
				case DASDataType.UTinyInt:
				case DASDataType.USmallInt:
				case DASDataType.UInt:
				case DASDataType.BigInt:
				case DASDataType.UBigInt:
				case DASDataType.Float:
					fieldType = 1;
					break;
				case DASDataType.Decimal:
					fieldType = 2;
					break;
				case DASDataType.Money:
					fieldType = 3;
					break;
				default:
					fieldType = 0;
					break;
			}

			return fieldType;
		}

		/// <summary>
		/// Gets the data model association type for the given process type.
		/// </summary>
		/// <param name="processType">The process type.</param>
		/// <returns>The <see cref="DataModelAssociationType"/></returns>
		public static DataModelAssociationType GetDataModelAssociationTypeFromProcessType(ProcessType processType)
		{
			// Process types without an association type, such as DecisionTree, default to
			// BusinessProcess.
			DataModelAssociationType associationType = DataModelAssociationType.BusinessProcess;
			switch (processType)
			{
				case ProcessType.BusinessRule:
					associationType = DataModelAssociationType.BusinessRule;
					break;
				case ProcessType.BusinessProcess:
					associationType = DataModelAssociationType.BusinessProcess;
					break;
				case ProcessType.CustomService:
					associationType = DataModelAssociationType.CustomService;
					break;
				case ProcessType.CaseDefinition:
					associationType = DataModelAssociationType.CaseDefinition;
					break;
				case ProcessType.CaseFragment:
					associationType = DataModelAssociationType.CaseFragment;
					break;
			}

			return associationType;
		}

		/// <summary>
		/// Gets the document set field type for the given data model field type.
		/// </summary>
		/// <param name="fieldType">The data model field type.</param>
		/// <returns>The <see cref="DocumentSetFieldType"/></returns>
		public static DocumentSetFieldType GetDocumentSetFieldTypeFromDataModelFieldType(DataModelFieldType fieldType)
		{
			// Unlisted field types default to String.
			DocumentSetFieldType documentSetFieldType = DocumentSetFieldType.String;
			switch (fieldType)
			{
				case DataModelFieldType.Text:
					documentSetFieldType = DocumentSetFieldType.String;
					break;
				case DataModelFieldType.Boolean:
					documentSetFieldType = DocumentSetFieldType.Bool;
					break;
				case DataModelFieldType.Number:
					documentSetFieldType = DocumentSetFieldType.Number;
					break;
				case DataModelFieldType.Date:
					documentSetFieldType = DocumentSetFieldType.Date;
					break;
			}

			return documentSetFieldType;
		}

		/// <summary>
		/// Determines whether the control type is a capture control.
		/// </summary>
		/// <param name="controlType">The form control type.</param>
		/// <returns>True if the control is a capture control.</returns>
		public static bool IsCaptureControl(FormControlType controlType)
		{
			// Relies on the numeric layout of FormControlType. Values 24 to 28 inclusive are
			// capture controls, so 24 and 28 return true while 23 and 29 return false. Inserting
			// or renumbering members in that range changes the answer with no change here.
			int controlTypeValue = (int)controlType;
			return controlTypeValue >= 24 && controlTypeValue <= 28;
		}

		/// <summary>
		/// Determines whether the control type is a capture form control.
		/// </summary>
		/// <param name="controlType">The form control type.</param>
		/// <returns>True if the control is a capture form control.</returns>
		public static bool IsCaptureForm(this FormControlType controlType)
		{
			// Same range rule for 30 to 34 inclusive. This overload takes FormControlType, while
			// the IsCaptureForm overload taking FormType uses an explicit list; the compiler picks
			// by argument type.
			int controlTypeValue = (int)controlType;
			return controlTypeValue >= 30 && controlTypeValue <= 34;
		}

		/// <summary>
		/// Determines whether the process type is a business rule type.
		/// </summary>
		/// <param name="processType">The process type.</param>
		/// <returns>True for business rules, decision trees, decision tables and digital assistants.</returns>
		public static bool IsBusinessRule(this ProcessType processType)
		{
			return processType == ProcessType.BusinessRule
				|| processType == ProcessType.DecisionTree
				|| processType == ProcessType.DecisionTable
				|| processType == ProcessType.DigitalAssistant;
		}

		/// <summary>
		/// Determines whether the rule type is a business rule type.
		/// </summary>
		/// <param name="ruleType">The rule type.</param>
		/// <returns>True for process rules, decision trees, decision tables and digital assistants.</returns>
		public static bool IsBusinessRule(this RuleType ruleType)
		{
			return ruleType == RuleType.Process
				|| ruleType == RuleType.DecisionTree
				|| ruleType == RuleType.DecisionTable
				|| ruleType == RuleType.DigitalAssistant;
		}

		/// <summary>
		/// Gets the comma separated task types handled by the given worker task type.
		/// </summary>
		/// <param name="taskType">The worker task type.</param>
		/// <returns>The task types, or an empty string when none apply.</returns>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "required")]
		public static string GetWorkerTaskTypes(WorkerTaskType taskType)
		{
			// Some task types return fixed code lists separated by ", ", and the large group of
			// cases further down returns an empty string. A task type with no case returns its own
			// numeric value as invariant text; for example a task whose value is 7 gives "7".
			string taskTypes = string.Empty;
			switch (taskType)
			{
				case WorkerTaskType.ArchiveJobsSystemTask:
					taskTypes = "12, 32, 40, 50";
					break;
				case WorkerTaskType.CreateExceptionsSystemTask:
					taskTypes = "9";
					break;
				case WorkerTaskType.CreateJobsSystemTask:
					taskTypes = "10";
					break;
				case WorkerTaskType.ProcessActivitiesSystemTask:
					taskTypes = "11";
					break;
				case WorkerTaskType.ProcessStateActionsSystemTask:
					taskTypes = "13";
					break;
				case WorkerTaskType.ProcessCaptureTimeoutsSystemTask:
					taskTypes = "24";
					break;
				case WorkerTaskType.IngestSystemTask:
					taskTypes = "44";
					break;
				case WorkerTaskType.EvaluateJobsSystemTask:
					taskTypes = "26, 38";
					break;
				case WorkerTaskType.RetentionPolicySystemTask:
					taskTypes = "32";
					break;
				case WorkerTaskType.UpgradeJobsSystemTask:
					taskTypes = "35, 36";
					break;
				case WorkerTaskType.CaptureDataCleanUpSystemTask:
					taskTypes = "41";
					break;
				case WorkerTaskType.SchedulingSystemTask:
				case WorkerTaskType.MonitoringSystemTask:
				case WorkerTaskType.PerformAutoActivitiesSystemTask:
				case WorkerTaskType.ProcessSessionTimeoutsSystemTask:
				case WorkerTaskType.TransformationServerExecutionSystemTask:
				case WorkerTaskType.OnlineLearningSystemTask:
				case WorkerTaskType.ObrefenFtpFetchSystemTask:
				case WorkerTaskType.KMFtpFetchSystemTask:
				case WorkerTaskType.DeviceManagementCleanupSystemTask:
				case WorkerTaskType.ReportingSystemTask:
				case WorkerTaskType.LicenseMonitoringSystemTask:
				case WorkerTaskType.OAuthServerTokenRefreshSystemTask:
				case WorkerTaskType.ExchangeEventsSystemTask:
				case WorkerTaskType.SharepointOnlineEventsSystemTask:
				case WorkerTaskType.MonitorReportingSystemTask:
				case WorkerTaskType.GenerativeAISystemTask:
				case WorkerTaskType.AbandonedScanSessionsRetentionSystemTask:
				case WorkerTaskType.ManagementConsoleSystemTask:
					break;
				default:
					taskTypes = ((short)taskType).ToString(CultureInfo.InvariantCulture);
					break;
			}

			return taskTypes;
		}

		/// <summary>
		/// Determines whether the form type is an activity form.
		/// </summary>
		/// <param name="formType">The form type.</param>
		/// <returns>True if the form is used to take an activity.</returns>
		public static bool IsActivityForm(FormType formType)
		{
			// MFPVerificationTakeActivityForm and MFPValidationTakeActivityForm, which
			// IsMFPFormType accepts, are not activity forms here.
			switch (formType)
			{
				case FormType.TakeActivity:
				case FormType.TakeActivityWorkspaceForm:
				case FormType.CaptureValidationActivityForm:
				case FormType.CaptureVerificationActivityForm:
				case FormType.CaptureDocumentReviewForm:
				case FormType.CaptureScanActivityForm:
				case FormType.ScanActivityMultiviewForm:
				case FormType.ValidationActivityMultiviewForm:
				case FormType.DocumentReviewActivityMultiviewForm:
				case FormType.VerificationActivityMultiviewForm:
				case FormType.MFPScanTakeActivityForm:
				case FormType.MFPTakeActivityForm:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Determines whether the worker task type is a system task.
		/// </summary>
		/// <param name="taskType">The worker task type.</param>
		/// <returns>True if the task is a system task.</returns>
		public static bool IsSystemWorkerTask(this WorkerTaskType taskType)
		{
			// This list is kept apart from GetWorkerTaskTypes and GetInMemoryWorkerTaskCollection.
			// Several system tasks here, such as TelemetrySystemTask, have no case there and get
			// their own numeric value from GetWorkerTaskTypes.
			switch (taskType)
			{
				case WorkerTaskType.ArchiveJobsSystemTask:
				case WorkerTaskType.CreateExceptionsSystemTask:
				case WorkerTaskType.CreateJobsSystemTask:
				case WorkerTaskType.SchedulingSystemTask:
				case WorkerTaskType.MonitoringSystemTask:
				case WorkerTaskType.PerformAutoActivitiesSystemTask:
				case WorkerTaskType.ProcessActivitiesSystemTask:
				case WorkerTaskType.ProcessSessionTimeoutsSystemTask:
				case WorkerTaskType.ProcessStateActionsSystemTask:
				case WorkerTaskType.TransformationServerExecutionSystemTask:
				case WorkerTaskType.OnlineLearningSystemTask:
				case WorkerTaskType.ObrefenFtpFetchSystemTask:
				case WorkerTaskType.KMFtpFetchSystemTask:
				case WorkerTaskType.ProcessCaptureTimeoutsSystemTask:
				case WorkerTaskType.IngestSystemTask:
				case WorkerTaskType.DeviceManagementCleanupSystemTask:
				case WorkerTaskType.ReportingSystemTask:
				case WorkerTaskType.EvaluateJobsSystemTask:
				case WorkerTaskType.RetentionPolicySystemTask:
				case WorkerTaskType.LicenseMonitoringSystemTask:
				case WorkerTaskType.UpgradeJobsSystemTask:
				case WorkerTaskType.CaptureDataCleanUpSystemTask:
				case WorkerTaskType.OAuthServerTokenRefreshSystemTask:
				case WorkerTaskType.ExchangeEventsSystemTask:
				case WorkerTaskType.IngestSharedConnectorsSystemTask:
				case WorkerTaskType.TelemetrySystemTask:
				case WorkerTaskType.CloudOCRSystemTask:
				case WorkerTaskType.SharepointOnlineEventsSystemTask:
				case WorkerTaskType.MonitorReportingSystemTask:
				case WorkerTaskType.GenerativeAISystemTask:
				case WorkerTaskType.AbandonedScanSessionsRetentionSystemTask:
				case WorkerTaskType.ManagementConsoleSystemTask:
				case WorkerTaskType.TMSRetentionPolicySystemTask:
				case WorkerTaskType.TMSLicenseNotificationSystemTask:
				case WorkerTaskType.LicenseExpirationSystemTask:
				case WorkerTaskType.TMSDeactivateOrDeleteTenantsSystemTask:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Determines whether the source variable type is compatible with the target variable type.
		/// </summary>
		/// <param name="sourceVariableType">
		/// Source variable type.
		/// </param>
		/// <param name="targetVariableType">
		/// Target variable type.
		/// </param>
		/// <returns>
		/// Returns whether the source variable type is compatible with the target variable type
		/// </returns>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Need to have a lot of conditions for all different activity types")]
		public static bool IsCompatibleVariableType(VariableType sourceVariableType, VariableType targetVariableType)
		{
			// The relation is directed, not symmetric. Short may go to Byte, but Byte only to
			// Byte. Long and Float may go to Float, but Double, Decimal, Currency and Short may
			// not. Only Currency may go to Currency. String types may also go to DataObject, but
			// DataObject as a source hits the default. Types without a case, such as Text or
			// Array, are incompatible even with themselves.
			switch (sourceVariableType)
			{
				case VariableType.String:
				case VariableType.NullableString:
					return targetVariableType == VariableType.String ||
						targetVariableType == VariableType.NullableString || targetVariableType == VariableType.DataObject;
				case VariableType.Bool:
					return targetVariableType == VariableType.Bool;
				case VariableType.Date:
				case VariableType.NullableDate:
					return targetVariableType == VariableType.Date || targetVariableType == VariableType.NullableDate;

				case VariableType.Double:
				case VariableType.Decimal:
					return targetVariableType == VariableType.Short
						|| targetVariableType == VariableType.Long
						|| targetVariableType == VariableType.Double
						|| targetVariableType == VariableType.Decimal
                        || targetVariableType == VariableType.Byte;
				case VariableType.Long:
				    return targetVariableType == VariableType.Short
				           || targetVariableType == VariableType.Long
				           || targetVariableType == VariableType.Double
				           || targetVariableType == VariableType.Decimal
                           || targetVariableType == VariableType.Byte
				           || targetVariableType == VariableType.Float;
                case VariableType.Float:
					return targetVariableType == VariableType.Short
						|| targetVariableType == VariableType.Long
						|| targetVariableType == VariableType.Double
                        || targetVariableType == VariableType.Decimal
                        || targetVariableType == VariableType.Byte
						|| targetVariableType == VariableType.Float;
				case VariableType.Currency:
					return targetVariableType == VariableType.Short
						|| targetVariableType == VariableType.Long
						|| targetVariableType == VariableType.Double
						|| targetVariableType == VariableType.Currency
						|| targetVariableType == VariableType.Decimal
                        || targetVariableType == VariableType.Byte;
				case VariableType.Xml:
					return targetVariableType == VariableType.Xml;

				case VariableType.Folder:
					return targetVariableType == VariableType.Folder;

				case VariableType.Checklist:
					return targetVariableType == VariableType.Checklist;

				case VariableType.Document:
					return targetVariableType == VariableType.Document;

				case VariableType.Entity:
					return targetVariableType == VariableType.Entity;

				case VariableType.Complex:
					return targetVariableType == VariableType.Complex;

				case VariableType.Short:
					return targetVariableType == VariableType.Short
						|| targetVariableType == VariableType.Long
						|| targetVariableType == VariableType.Double
						|| targetVariableType == VariableType.Decimal
                        || targetVariableType == VariableType.Byte;
				case VariableType.Byte:
					return targetVariableType == VariableType.Byte;
				default:
					return false;
			}
		}

		/// <summary>
		/// Returns a value indicating whether the variable type is a valid type to set the label text.
		/// </summary>
		/// <param name="variableType">
		/// Variable type to be checked for.
		/// </param>
		/// <param name="ignoreTypeCheck">
		/// Whether to ignore the type check.
		/// </param>
		/// <returns>
		/// The <see cref="bool"/>.
		/// </returns>
		public static bool IsValidTypeToSetLabelText(VariableType variableType, bool ignoreTypeCheck)
		{
			// ignoreTypeCheck widens the accepted set rather than skipping the check. When true,
			// the listed scalar, date, string, JSON, data table and data list types are accepted;
			// when false, only Bool and JsonExpression are. Example: String returns true with
			// ignoreTypeCheck set and false without it.
			if (ignoreTypeCheck)
			{
				switch (variableType)
				{
					case VariableType.Short:
					case VariableType.Long:
					case VariableType.Float:
					case VariableType.Double:
					case VariableType.Currency:
					case VariableType.Date:
					case VariableType.String:
					case VariableType.Byte:
					case VariableType.Bool:
					case VariableType.Decimal:
					case VariableType.JsonExpression:
					case VariableType.DataTable:
					case VariableType.DataList:
					    return true;
					default:
						return false;
				}
			}
			else
			{
				if (variableType == VariableType.Bool || variableType == VariableType.JsonExpression)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Determines whether the permission type greater than or equal to read write
		/// </summary>
		/// <param name="permissionType">
		/// The permissionType.
		/// </param>
		/// <returns>
		/// A value indicating whether the permission type greater than or equal to read write.
		/// </returns>
		public static bool IsPermissionAtLeastReadWrite(this PermissionType permissionType)
		{
			// Any value other than None, NoAccess (what 017 answers for a user with no token) and Read counts as
			// read-write or higher, undefined values included.
			if (permissionType == PermissionType.None || permissionType == PermissionType.NoAccess || permissionType == PermissionType.Read)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Determines whether the permission type greater than or equal to the read only
		/// </summary>
		/// <param name="permissionType">
		/// The permissionType.
		/// </param>
		/// <returns>
		/// A value indicating whether the permission type greater than or equal to the read only, else false
		/// </returns>
		public static bool IsPermissionAtLeastReadOnly(this PermissionType permissionType)
		{
			// Every value except None and NoAccess grants at least read access.
			if (permissionType == PermissionType.None || permissionType == PermissionType.NoAccess)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Retrieves the package item type based on the spa item type.
		/// </summary>
		/// <param name="spaPackageItemType">
		/// The spa package item type
		/// </param>
		/// <returns>
		/// The corresponding package item type
		/// </returns>
		public static PackageItemType GetPackageItemTypeForSpaPackageItemType(SpaPackageItemType spaPackageItemType)
		{
			// Case and CaseFragment both map to Process, as Process itself does; unlisted item
			// types return All.
			switch (spaPackageItemType)
			{
				case SpaPackageItemType.Asset:
					return PackageItemType.Asset;
				case SpaPackageItemType.BusinessRule:
					return PackageItemType.BusinessRule;
				case SpaPackageItemType.Case:
				case SpaPackageItemType.CaseFragment:
					return PackageItemType.Process;
				case SpaPackageItemType.Category:
					return PackageItemType.Category;
				case SpaPackageItemType.ClassificationGroup:
					return PackageItemType.ClassificationGroup;
				case SpaPackageItemType.CustomService:
					return PackageItemType.CustomService;
				case SpaPackageItemType.CustomServiceGroup:
					return PackageItemType.CustomServiceGroup;
				case SpaPackageItemType.ExtractionGroup:
					return PackageItemType.ExtractionGroup;
				case SpaPackageItemType.Folder:
					return PackageItemType.FolderType;
				case SpaPackageItemType.Form:
					return PackageItemType.Form;
				case SpaPackageItemType.FormTemplate:
					return PackageItemType.FormTemplate;
				case SpaPackageItemType.Process:
					return PackageItemType.Process;
				case SpaPackageItemType.Skin:
					return PackageItemType.Skin;
				case SpaPackageItemType.Lookup:
					return PackageItemType.Lookup;
				case SpaPackageItemType.Navigation:
					return PackageItemType.Navigation;
				case SpaPackageItemType.Persona:
					return PackageItemType.Persona;
				case SpaPackageItemType.Site:
					return PackageItemType.Site;
				case SpaPackageItemType.Query:
					return PackageItemType.Query;
				case SpaPackageItemType.Theme:
					return PackageItemType.Theme;
				case SpaPackageItemType.MiscellaneousFile:
					return PackageItemType.MiscellaneousFile;
				case SpaPackageItemType.WorkAllocationRule:
					return PackageItemType.WorkAllocationRule;
				case SpaPackageItemType.Resource:
					return PackageItemType.Resource;
				case SpaPackageItemType.DataModel:
					return PackageItemType.DataModel;
				case SpaPackageItemType.Package:
					return PackageItemType.Package;
				case SpaPackageItemType.ImportConnection:
					return PackageItemType.ImportConnection;
				case SpaPackageItemType.ImportSource:
					return PackageItemType.ImportSource;
				case SpaPackageItemType.FieldFormatter:
					return PackageItemType.FieldFormatter;
				case SpaPackageItemType.Alert:
					return PackageItemType.Alert;
				case SpaPackageItemType.Event:
					return PackageItemType.Event;
				case SpaPackageItemType.Target:
					return PackageItemType.Target;
				case SpaPackageItemType.BenchmarkSet:
					return PackageItemType.BenchmarkSet;
				case SpaPackageItemType.JobSchedule:
					return PackageItemType.JobSchedule;
				case SpaPackageItemType.DotnetReference:
					return PackageItemType.DotnetReference;
				case SpaPackageItemType.Dll:
					return PackageItemType.Dll;
				default:
					return PackageItemType.All;
			}
		}

		/// <summary>
		/// Gets the worker task types that are kept in memory.
		/// </summary>
		/// <returns>The in-memory worker task types.</returns>
		public static WorkerTaskTypeCollection GetInMemoryWorkerTaskCollection()
		{
			// A new collection is returned on each call, so callers may change it.
			return new WorkerTaskTypeCollection
			{
				WorkerTaskType.ArchiveJobsSystemTask,
				WorkerTaskType.CreateExceptionsSystemTask,
				WorkerTaskType.CreateJobsSystemTask,
				WorkerTaskType.PerformAutoActivitiesSystemTask,
				WorkerTaskType.ProcessActivitiesSystemTask,
				WorkerTaskType.ProcessStateActionsSystemTask,
				WorkerTaskType.EvaluateJobsSystemTask,
				WorkerTaskType.UpgradeJobsSystemTask,
				WorkerTaskType.GenerativeAISystemTask,
				WorkerTaskType.AbandonedScanSessionsRetentionSystemTask
			};
		}

		/// <summary>
		/// Determines whether the tenant status allows getting the tenant action.
		/// </summary>
		/// <param name="status">The tenant status.</param>
		/// <returns>True if the status is a failed, in-progress or warning status.</returns>
		private static bool InternalIsValidStatusToGetTenantAction(TenantStatus status)
		{
			// Failed, in-progress and with-warnings statuses all allow the tenant action; any
			// status not listed does not.
			return status == TenantStatus.CreateFailed
				|| status == TenantStatus.UpdateFailed
				|| status == TenantStatus.DeleteFailed
				|| status == TenantStatus.UpgradeFailed
				|| status == TenantStatus.Creating
				|| status == TenantStatus.Deleting
				|| status == TenantStatus.Updating
				|| status == TenantStatus.Upgrading
				|| status == TenantStatus.ActiveUpgradeCompletedWithWarnings
				|| status == TenantStatus.InactiveUpgradeCompletedWithWarnings
				|| status == TenantStatus.ActiveUpgradePreCheckWithWarnings
				|| status == TenantStatus.InactiveUpgradePreCheckWithWarnings;
		}

		/// <summary>
		/// Determines whether the tenant status needs to be updated.
		/// </summary>
		/// <param name="status">The tenant status.</param>
		/// <returns>True if the status needs to be updated.</returns>
		private static bool InternalIsTenantStatusNeedToUpdate(TenantStatus status)
		{
			// The raw value 0 also counts, whether or not a named member holds it, so
			// default(TenantStatus) is treated as needing an update.
			return status == TenantStatus.Upgrading
				|| (int)status == 0
				|| status == TenantStatus.Inaccessible
				|| status == TenantStatus.ActivePendingUpgrade
				|| status == TenantStatus.InactivePendingUpgrade
				|| status == TenantStatus.UpgradeFailed
				|| status == TenantStatus.ActiveUpgradeCompletedWithWarnings
				|| status == TenantStatus.InactiveUpgradeCompletedWithWarnings
				|| status == TenantStatus.ActiveUpgradePreCheckWithWarnings
				|| status == TenantStatus.InactiveUpgradePreCheckWithWarnings;
		}
	}
}
