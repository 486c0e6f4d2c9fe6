namespace DalsaTix.Core.Model.Enumerations
{
	/// <summary>
	/// Enum for the Ai call grouping
	/// </summary>
	public enum AIGrouping
	{
		/// <summary>
		/// Creates an Ai call for a process
		/// </summary>
		Process,
		
		/// <summary>
		/// Creates an Ai call for DataModel
		/// </summary>
		DataModel,

		/// <summary>
		/// Creates the Ai prompt for a form
		/// </summary>
		Form,

		/// <summary>
		/// Creates the Ai call for translations
		/// </summary>
		Translations,

		/// <summary>
		/// Creates the Ai call for a Business Rule
		/// </summary>
		BusinessRule,

		/// <summary>
		/// Creates the Ai call for a form with an image
		/// </summary>
		FormWithImage,

		/// <summary>
		/// Creates an Ai call for a process with an image
		/// </summary>
		ProcessWithImage,

		/// <summary>
		/// Creates the Ai call for a Business Rule with an image
		/// </summary>
		BusinessRuleWithImage,

		/// <summary>
		/// Creates the Ai call for a lookup
		/// </summary>
		Lookup,

		/// <summary>
		/// Creates the Ai call for a dashboard
		/// </summary>
		Dashboard,

        /// <summary>
        /// Creates the Ai call for a decision table
        /// </summary>
        DecisionTable,

        /// <summary>
        /// Creates the Ai call for a decision table with an image 
        /// </summary>
        DecisionTableWithImage,

		/// <summary>
		/// Creates the Ai call for a RAG case retrieval data
		/// </summary>
		RagCaseInputData,

		/// <summary>
		/// Creates the Ai call for a case data retrieval
		/// </summary>
		CaseInputData,

        /// <summary>
        /// Creates the Ai call for the html response formatting
        /// </summary>
        ResponseFormattingHtml,

        /// <summary>
        /// Creates the Ai call for the html response formatting for a rag
        /// </summary>
        RagResponseFormattingHtml,

        /// <summary>
        /// Creates the Ai call for a word cloud
        /// </summary>
        WordCloud,
        None,
        ActionPostProcessing,
        ActionPostProcessingWithImage,
        ActionPostProcessingWithName,
        ActionPostProcessingWithNameAndImage,
        CaseRelated,
        ChatCompletionCustomFieldsJson,
        ChatCompletionDashboardGeneration,
        ChatCompletionFormFillingJson,
        ChatCompletionTranslator,
        Classification,
        DashboardPrompts,
        DashboardWordcloudPrompts,
        Data,
        DataWithImages,
        Document,
        DocumentReference,
        DocumentWithImages,
        FilesPerBatch,
        HTMLFormatting,
        InputData,
        ItemsAndTranslationsPerBatch,
        TextCompletionFormDetectionJson,
        TextCompletionPageSegmentationJson,
        TextCompletionProcessJson,
        TextCompletionProcessXml,
        TextCompletionTitleTagging,
    }
}
