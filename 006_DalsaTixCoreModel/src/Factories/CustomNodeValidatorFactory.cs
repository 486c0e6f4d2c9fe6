/*
 * Turns a node's stored design-time type code into the validator object for that kind of workflow
 * node. Each call builds a new validator from the given node and process summary. Node kinds with
 * no case here get null. The result is kept in a per-thread static field that every call
 * overwrites, so that field holds only the latest validator for the current thread.
 */
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Validations;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Factories
{
	/// <summary>
	/// Using this factory class to create custom Node Validator class
	/// </summary>
	public static class CustomNodeValidatorFactory
	{
		/// <summary>
		/// custom node validator
		/// </summary>
		[System.ThreadStatic]
		private static CustomNodeValidator nodeValidator;

		/// <summary>
		/// Create Custom Node validator for the specified node
		/// </summary>
		/// <param name="designTimeType">version of node</param>
		/// <param name="node"> Process Node</param>
		/// <param name="process"> Proceess Summary</param>
		/// <returns>returns CustomNodevalidator</returns>
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required")]
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is required")]
		public static CustomNodeValidator ValidateCustomNode(short designTimeType, DotNetActivity node, ProcessSummary process)
		{
			// Casting a short to the enum never fails. A code that matches no named NodeType
			// member still converts and simply reaches the default branch instead of raising an
			// error.
			NodeType nodeType = (NodeType)designTimeType;
			// Every case passes the same two arguments, the node and the process, to its
			// validator's constructor. Adding a validator for a new node kind means adding a case
			// here; without one, that kind silently gets null.
			switch (nodeType)
			{
				// Each branch replaces the thread's stored validator with a new instance rather
				// than reusing an earlier one. Any state an earlier validator held is not carried
				// over to the next call.
				case NodeType.Delete:
					nodeValidator = new DeleteCaptureNodeValidator(node, process);
					break;
				case NodeType.SharePointCreateSite:
					nodeValidator = new SharePointCreateSiteNodeValidator(node, process);
					break;
				case NodeType.ExpressionActivity:
					nodeValidator = new ExpressionNodeValidator(node, process);
					break;
				case NodeType.DocumentGenerationActivity:
					nodeValidator = new DocumentGenerationNodeValidator(node, process);
					break;
				case NodeType.TrimAddDocument:
					nodeValidator = new TrimAddDocumentValidator(node, process);
					break;
				case NodeType.TrimCreateFolder:
					nodeValidator = new TrimCreateFolderValidator(node, process);
					break;
				case NodeType.TrimGetDocument:
					nodeValidator = new TrimGetDocumentValidator(node, process);
					break;
				case NodeType.CCMDistribute:
					nodeValidator = new CCMDistributeNodeValidator(node, process);
					break;
				case NodeType.DynamicsCRM:
					nodeValidator = new DynamicsCrmNodeValidator(node, process);
					break;
				case NodeType.Transfer:
					nodeValidator = new TransferNodeValidator(node, process);
					break;
				case NodeType.LoopActivity:
					nodeValidator = new LoopActivityNodeValidator(node, process);
					break;
				case NodeType.RESTfulService:
					nodeValidator = new RestfulNodeValidator(node, process);
					break;
				case NodeType.Export:
					nodeValidator = new ExportConnectorNodeValidator(node, process);
					break;
				case NodeType.SharePointAddItem:
					nodeValidator = new SharePointAddItemNodeValidator(node, process);
					break;
				case NodeType.SharePointMoveItem:
					nodeValidator = new SharePointMoveItemNodeValidator(node, process);
					break;
				case NodeType.SharePointDeleteItem:
					nodeValidator = new SharePointDeleteItemNodeValidator(node, process);
					break;
				case NodeType.CCMCompose:
					nodeValidator = new CCMComposeNodeValidator(node, process);
					break;
				case NodeType.EmailActivity:
					nodeValidator = new EmailNodeValidator(node, process);
					break;
				case NodeType.CCMPack:
					nodeValidator = new CCMPackNodeValidator(node, process);
					break;
				case NodeType.DocumentState:
					nodeValidator = new DocumentStateActivityValidator(node, process);
					break;
				case NodeType.CMISCreateFolder:
					nodeValidator = new CMISCreateFolderNodeValidator(node, process);
					break;
				case NodeType.CMISAddDocument:
					nodeValidator = new CMISAddDocumentNodeValidator(node, process);
					break;
				case NodeType.CMISCheckInDocument:
					nodeValidator = new CMISCheckInDocumentNodeValidator(node, process);
					break;
				case NodeType.AddDocumentType:
					nodeValidator = new AddDocumentTypeValidator(node, process);
					break;
				case NodeType.CMISGetDocument:
					nodeValidator = new CmisGetDocumentNodeValidator(node, process);
					break;
				case NodeType.CMISUpdateDocument:
					nodeValidator = new CMISUpdateDocumentNodeValidator(node, process);
					break;
				case NodeType.CMISCancelCheckoutDocument:
					nodeValidator = new CmisCancelCheckoutDocumentNodeValidator(node, process);
					break;
				// DocumentReceived and CustomerData are handled next to each other. The
				// CustomerData case builds SupportingInfoNodeValidator, whose name does not follow
				// the case label, so search by the case label when tracing which validator a node
				// kind uses.
				case NodeType.DocumentReceived:
					nodeValidator = new DocumentReceivedNodeValidator(node, process);
					break;
				case NodeType.CustomerData:
					nodeValidator = new SupportingInfoNodeValidator(node, process);
					break;
				case NodeType.SharePointCreateFolder:
					nodeValidator = new SharePointCreateFolderNodeValidator(node, process);
					break;
				case NodeType.SharePointGetDocument:
					nodeValidator = new SharepointGetDocumentNodeValidator(node, process);
					break;
				case NodeType.CMISFindDocument:
					nodeValidator = new CMISFindDocumentNodeValidator(node, process);
					break;
				case NodeType.ExchangeServerGetAttachments:
					nodeValidator = new ExchangeServerGetAttachmentsNodeValidator(node, process);
					break;
				case NodeType.ReadyForReview:
					nodeValidator = new ReadyForReviewNodeValidator(node, process);
					break;
				case NodeType.SharePointUpLoader:
					nodeValidator = new SharePointUpLoaderNodeValidator(node, process);
					break;
				// AutoStore nodes are checked by AutoStoreDocumentSubmissionNodeValidator. As with
				// CustomerData, the validator's name is longer than the enum label, so match by
				// case when looking for it.
				case NodeType.AutoStore:
					nodeValidator = new AutoStoreDocumentSubmissionNodeValidator(node, process);
					break;
				case NodeType.MarkFinished:
					nodeValidator = new MarkFinishedNodeValidator(node, process);
					break;
				case NodeType.ComplexVariable:
					nodeValidator = new ComplexVariableNodeValidator(node, process);
					break;
				case NodeType.AddJobDocument:
					nodeValidator = new AddJobDocumentNodeValidator(node, process);
					break;
				case NodeType.DataList:
					nodeValidator = new DataListNodeValidator(node, process);
					break;
				case NodeType.GenerativeAI:
					nodeValidator = new GenerativeAINodeValidator(node, process);
					break;

				// The three RAG knowledge base node types map to validators whose class names drop
				// the Rag part. For example, AddToRagKnowledgeBase builds
				// AddToKnowledgeBaseNodeValidator.
				case NodeType.AddToRagKnowledgeBase:
					nodeValidator = new AddToKnowledgeBaseNodeValidator(node, process);
					break;
				case NodeType.SearchRagKnowledgeBase:
					nodeValidator = new SearchKnowledgeBaseNodeValidator(node, process);
					break;
				case NodeType.DeleteFromRagKnowledgeBase:
					nodeValidator = new DeleteFromKnowledgeBaseNodeValidator(node, process);
					break;

				// The Azure Blob Storage import and export node types each get their own validator
				// rather than sharing one.
				case NodeType.AzureBlobStorageImport:
					nodeValidator = new AzureBlobStorageImportNodeValidator(node, process);
					break;
				case NodeType.AzureBlobStorageExport:
					nodeValidator = new AzureBlobStorageExportNodeValidator(node, process);
					break;

				// This branch handles both real node types that need no custom validation and
				// codes with no enum member. Callers must therefore treat null as a normal result.
				// Setting the field to null here also stops a validator from an earlier call on
				// the same thread from being returned for this node.
				default:
					nodeValidator = null;
					break;
			}

			// The result is also kept in a per-thread static field, so each thread returns its own
			// validator.
			return nodeValidator;
		}
	}
}
