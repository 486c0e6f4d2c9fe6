/*
 * Maps each activity node kind to a short constant taken from a NodeType member. The cast to short
 * gives the numeric form that node type fields carry, so callers can compare and range-test
 * without the enum. The constants hold no logic of their own; each one is exactly the matching
 * NodeType value.
 */
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Constants
{
	/// <summary>
	/// Task types of .NET activity nodes as the process export writes them: the design time
	/// node type each SDK method stands for (callers test ranges of the node type values).
	/// </summary>
	public static class DotNetActivityTypes
	{
		/// <summary>
		/// Each is a compile-time constant, so its value is copied into every calling assembly at
		/// build time. A change to NodeType only reaches those callers once they are recompiled. A
		/// NodeType value that did not fit in a short would stop this file from compiling.
		/// </summary>
		public const short CustomActivityNode = (short)NodeType.CustomNode;
		/// <summary>
		/// Several names differ from their NodeType member, such as the connector name here against
		/// ExchangeServerGetAttachments. To trace one, search for the member on the right, not for
		/// the constant's name.
		/// </summary>
		public const short ExchangeConnectorActivityNode = (short)NodeType.ExchangeServerGetAttachments;
		/// <summary>
		/// The CMIS constants are not guaranteed to be consecutive, because their order follows the
		/// NodeType members each one names.
		/// </summary>
		public const short CmisAddDocumentActivityNode = (short)NodeType.CMISAddDocument;
		public const short CmisGetDocumentActivityNode = (short)NodeType.CMISGetDocument;
		public const short CmisUpdateMetadataActivityNode = (short)NodeType.CMISUpdateDocument;
		public const short CmisCreateFolderActivityNode = (short)NodeType.CMISCreateFolder;
		public const short CmisCheckinDocumentActivityNode = (short)NodeType.CMISCheckInDocument;
		public const short CmisCancelCheckoutActivityNode = (short)NodeType.CMISCancelCheckoutDocument;
		public const short CmisFindDocumentsActivityNode = (short)NodeType.CMISFindDocument;
		public const short CaptureDocumentActivityNode = (short)NodeType.Delete;
		public const short CreateDocumentActivityNode = (short)NodeType.DocumentGenerationActivity;
		public const short DocumentExportActivityNode = (short)NodeType.Export;
		public const short EvaluateBusinessRuleActivityNode = (short)NodeType.BusinessRuleActivity;
		public const short CustomServiceActivityNode = (short)NodeType.CustomServiceActivity;
		public const short SendEmailActivityNode = (short)NodeType.EmailActivity;
		public const short ExecuteGenerativeAIActivityNode = (short)NodeType.GenerativeAI;
		public const short AddUpdateDocsRagActivityNode = (short)NodeType.AddToRagKnowledgeBase;
		public const short RagSearch2ActivityNode = (short)NodeType.SearchRagKnowledgeBase;
		public const short DeleteDocsRagActivityNode = (short)NodeType.DeleteFromRagKnowledgeBase;
		public const short LoopNodeActivityNode = (short)NodeType.LoopActivity;
		public const short ExpressionNodeActivityNode = (short)NodeType.ExpressionActivity;
		public const short AutoStoreNodeActivityNode = (short)NodeType.AutoStore;
		public const short DynamicsCrmActivityNode = (short)NodeType.DynamicsCRM;
		/// <summary>
		/// The upload constant reads from NodeType.SharePointUpLoader, spelled as it stands in the
		/// enum.
		/// </summary>
		public const short SharePointCreateSiteActivityNode = (short)NodeType.SharePointCreateSite;
		public const short SharePointCreateFolderActivityNode = (short)NodeType.SharePointCreateFolder;
		public const short SharePointAddItemActivityNode = (short)NodeType.SharePointAddItem;
		public const short SharePointDeleteItemActivityNode = (short)NodeType.SharePointDeleteItem;
		public const short SharePointUploadDocumentActivityNode = (short)NodeType.SharePointUpLoader;
		public const short SharePointMoveItemActivityNode = (short)NodeType.SharePointMoveItem;
		public const short SharePointGetDocumentActivityNode = (short)NodeType.SharePointGetDocument;
		public const short AzureBlobStorageImportActivityNode = (short)NodeType.AzureBlobStorageImport;
		public const short AzureBlobStorageExportActivityNode = (short)NodeType.AzureBlobStorageExport;
		/// <summary>
		/// The web frame constants map to the document node types ConfirmDocument,
		/// DocumentReceived, DocumentState and AddDocumentType.
		/// </summary>
		public const short WebFrameConfirmJobDocumentsActivityNode = (short)NodeType.ConfirmDocument;
		public const short WebFrameReceivedJobDocumentsActivityNode = (short)NodeType.DocumentReceived;
		public const short WebFrameUpdateReceivedJobDocumentsStatusActivityNode = (short)NodeType.DocumentState;
		public const short WebFrameAddJobDocumentRuleActivityNode = (short)NodeType.AddDocumentType;
		public const short CCMComposeActivityNode = (short)NodeType.CCMCompose;
		public const short CCMDistributeActivityNode = (short)NodeType.CCMDistribute;
		public const short CCMPackActivityNode = (short)NodeType.CCMPack;
		/// <summary>
		/// JobComplexVariable takes the complex variable node type and, unlike its neighbours, does
		/// not end in ActivityNode.
		/// </summary>
		public const short JobComplexVariable = (short)NodeType.ComplexVariable;
		public const short PerceptiveCreateFolderActivityNode = (short)NodeType.CreatePerceptiveFolder;
		public const short PerceptiveAddDocumentActivityNode = (short)NodeType.AddPerceptiveDocument;
		public const short PerceptiveUpdateDocumentActivityNode = (short)NodeType.UpdatePerceptiveDocument;
		public const short PerceptiveGetDocumentActivityNode = (short)NodeType.GetPerceptiveDocument;
		public const short PerceptiveUndoCheckoutActivityNode = (short)NodeType.CancelCheckoutPerceptiveDocument;
		public const short PerceptiveFindDocumentsActivityNode = (short)NodeType.FindPerceptiveDocument;
		public const short PerceptiveCheckinDocumentActivityNode = (short)NodeType.CheckInPerceptiveDocument;
		public const short PerceptiveDeleteDocumentActivityNode = (short)NodeType.DeletePerceptiveDocument;
		/// <summary>
		/// DataListServiceMethods maps to NodeType.DataList.
		/// </summary>
		public const short DataListServiceMethods = (short)NodeType.DataList;
	}
}
