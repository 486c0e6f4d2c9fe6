/*
 * Builds a filtered collection of node type codes for a given dynamic resource filter type. The
 * source values come either from the NodeType list passed to the list constructor or, when none
 * was passed, from the short values this collection holds. GetAllowableNodeTypes picks one or two
 * category filters according to the filter type, puts NodeType.None first, and copies the result
 * into a new collection as short values. The category helpers only read the source and return new
 * lists, so the switch can change their results without touching the source.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model
{
    /// <summary>
    /// Class NodeTypeCollection. <br />
    /// Used to get the list of allowable node types
    /// (of the workflow map).
    /// </summary>
    [CollectionDataContract]
    public class NodeTypeCollection : BaseCollection<short>
    {
        /// <summary>
        /// Set only by the List&lt;NodeType&gt; constructor; the other constructors leave it null,
        /// so GetAllowableNodeTypes filters the values the collection holds on instances built that way.
        /// </summary>
        private List<NodeType> nodeTypes;

        /// <summary>
        /// Constructor
        /// </summary>
        public NodeTypeCollection()
        {
        }

        /// <summary>
        /// Constructor taking a generic List of NodeType
        /// </summary>
        public NodeTypeCollection(List<NodeType> collection)
        {
            // Only the reference is kept, so later changes to the caller's list show up in
            // filtering, while the base collection itself stays empty.
            nodeTypes = collection;
        }

        

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="collection">The collection.</param>
        public NodeTypeCollection(IEnumerable<Int16> collection)
            : base(collection)
        {
        }

        /// <summary>
        /// Gets the list of allowable NodeTypes
        /// </summary>
        /// <param name="dynamicResourceFilterType">Type of the dynamic resource filter.</param>
        /// <returns>A filtered <see cref="NodeTypeCollection"/></returns>
        public NodeTypeCollection GetAllowableNodeTypes(DynamicResourceFilterType dynamicResourceFilterType)
        {
            // The result is built with the parameterless constructor, so its nodeTypes field is
            // null and calling GetAllowableNodeTypes on it filters the short values it holds.
            var nodeTypeCollection = new NodeTypeCollection();
            // This empty list is what remains for any filter type the switch does not match, so
            // such input yields a collection holding only None.
            var filteredNodeTypes = new List<NodeType>();

            switch (dynamicResourceFilterType)
            {
                case DynamicResourceFilterType.TransformationServerService:
                    // FindAll returns a new list, so the later Insert of None does not alter the
                    // source values.
                    filteredNodeTypes = GetTransformationServerNodeTypes();
                    break;
                case DynamicResourceFilterType.ExportService:
                    // Only Export is kept; for example, source {Export, OCRActivity} gives [None,
                    // Export], and a source without Export gives just [None].
                    filteredNodeTypes = GetSourceNodeTypes().FindAll(ts => ts == NodeType.Export);
                    break;
                case DynamicResourceFilterType.CoreWorkerService:
                    filteredNodeTypes = GetCoreWorkerNodeTypes();
                    break;
                case DynamicResourceFilterType.System:
                    // Transformation server types come first, in source order, followed by core
                    // worker types; AddRange extends the new list from FindAll, not the source.
                    filteredNodeTypes = GetTransformationServerNodeTypes();
                    var coreWorkerServiceNodeTypes = GetCoreWorkerNodeTypes();
                    filteredNodeTypes.AddRange(coreWorkerServiceNodeTypes);
                    break;
                case DynamicResourceFilterType.AssignedResource:
                // Both filter types fall through to the same manual activity list.
                case DynamicResourceFilterType.Anyone:
                    filteredNodeTypes = GetManualNodeTypes();
                    break;
            }

            // None is placed at index 0 in every case. It appears exactly once, because none of
            // the category filters keep None even when the source holds it.
            filteredNodeTypes.Insert(0, NodeType.None);
            foreach (var nodeType in filteredNodeTypes)
            {
                // Each value is cast back to short because the collection stores node types as
                // Int16 codes.
                nodeTypeCollection.Add((short)nodeType);
            }

            return nodeTypeCollection;
        }

        private List<NodeType> GetSourceNodeTypes()
        {
            // With no list from the constructor, each stored short is cast to NodeType. A short
            // that matches no named member casts without error but matches no category filter, so
            // it is dropped from every result.
            return nodeTypes ?? this.ConvertAll(value => (NodeType)value);
        }

        private List<NodeType> GetManualNodeTypes()
        {
            // Keeps the manual and capture activities handled by people. FindAll keeps source
            // order and any duplicate entries.
            return GetSourceNodeTypes().FindAll(ts =>
                ts == NodeType.OrdinaryActivity ||
                ts == NodeType.ScanCaptureActivity ||
                ts == NodeType.DocumentReviewCaptureActivity ||
                ts == NodeType.ValidationCaptureActivity ||
                ts == NodeType.VerificationCaptureActivity ||
                ts == NodeType.ManualAdhoc || ts == NodeType.AlertTask);
        }

        private List<NodeType> GetTransformationServerNodeTypes()
        {
            // Keeps the capture and image or document processing types used by the
            // TransformationServerService filter, and also by System together with the core worker
            // types.
            return GetSourceNodeTypes().FindAll(ts =>
                ts == NodeType.ExtractionCaptureActivity ||
                ts == NodeType.SeparationClassificationCaptureActivity ||
                ts == NodeType.ImageProcessing ||
                ts == NodeType.PDFGenerationActivity ||
                ts == NodeType.DocumentConversion ||
                ts == NodeType.BarcodePatchcodeDetection ||
                ts == NodeType.ImageQualityAnalysis ||
                ts == NodeType.OCRActivity);
        }

        /// <summary>
        /// The attribute silences the complexity analysis warning raised by the long chain of OR
        /// comparisons in the lambda below.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is required")]
        private List<NodeType> GetCoreWorkerNodeTypes()
        {
            // Any node type not named here is excluded from the CoreWorkerService result and from
            // the core worker part of the System result.
            return GetSourceNodeTypes().FindAll(ts =>
                ts == NodeType.DotNetActivity ||
                ts == NodeType.WebServiceActivity ||
                ts == NodeType.CreateNewJobActivity ||
                ts == NodeType.CreateSubJobActivity ||
                ts == NodeType.DataAccessActivity ||
                ts == NodeType.SynchronizationActivity ||
                ts == NodeType.DesignActivity ||
                ts == NodeType.LoopActivity ||
                ts == NodeType.ExpressionActivity ||
                ts == NodeType.BusinessRuleActivity ||
                ts == NodeType.EmailActivity ||
                ts == NodeType.GenerativeAI ||
                ts == NodeType.AddToRagKnowledgeBase ||
                ts == NodeType.SearchRagKnowledgeBase ||
                ts == NodeType.DeleteFromRagKnowledgeBase ||
                ts == NodeType.Kapow ||
                ts == NodeType.GarrotixSignDocuments ||
                ts == NodeType.CCMCompose ||
                ts == NodeType.CCMDistribute ||
                ts == NodeType.CCMPack ||
                ts == NodeType.SharePointCreateSite ||
                ts == NodeType.SharePointCreateFolder ||
                ts == NodeType.SharePointAddItem ||
                ts == NodeType.SharePointDeleteItem ||
                ts == NodeType.SharePointUpLoader ||
                ts == NodeType.SharePointMoveItem ||
                ts == NodeType.SharePointGetDocument ||
                ts == NodeType.DynamicsCRM || ts == NodeType.ExchangeServerGetAttachments ||
                ts == NodeType.CMISGetDocument ||
                ts == NodeType.CMISAddDocument ||
                ts == NodeType.CMISUpdateDocument ||
                ts == NodeType.CMISCreateFolder ||
                ts == NodeType.CMISCheckInDocument ||
                ts == NodeType.CMISCancelCheckoutDocument ||
                ts == NodeType.CMISFindDocument ||
                ts == NodeType.TrimAddDocument ||
                ts == NodeType.TrimGetDocument ||
                ts == NodeType.TrimCreateFolder ||
                ts == NodeType.ScriptActivity ||
                ts == NodeType.CSharpActivity ||
                ts == NodeType.VBNetActivity ||
                ts == NodeType.XmlActivity ||
                ts == NodeType.ResourceInfoActivity ||
                ts == NodeType.JobOwnerActivity ||
                ts == NodeType.JobVariableInfoActivity ||
                ts == NodeType.SleepActivity ||
                ts == NodeType.CustomerData ||
                ts == NodeType.RESTfulService ||
                ts == NodeType.DocumentGenerationActivity ||
                ts == NodeType.ReadyForReview ||
                ts == NodeType.Transfer ||
                ts == NodeType.AutoStore ||
                ts == NodeType.AzureBlobStorageImport ||
                ts == NodeType.AzureBlobStorageExport ||
                ts == NodeType.ComplexVariable);
        }
    }
}
