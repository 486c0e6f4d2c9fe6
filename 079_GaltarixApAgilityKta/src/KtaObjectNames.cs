namespace Galtarix.ApAgility.Kta
{
    /// <summary>
    /// This class contains names of objects e.g. category, process, variable etc.
    /// IMPORTANT NOTE: Please, be aware that names are case sensitive!
    /// </summary>
    public static class KtaObjectNames
    {
        /// <summary>
        /// Category ID ("InvoiceProcessingAgility")
        /// </summary>
        public const string IpaCategoryId = "3EF0471B54A54990959616192D0E5F76";

        /// <summary>
        /// Category name ("InvoiceProcessingAgility")
        /// </summary>
        public const string IpaCategoryName = "InvoiceProcessingAgility";

        /// <summary>
        /// Category ID ("AP Agility")
        /// </summary>
        public const string ApCategoryId = "4BEA36B4977042BAA1AE3186823A355F";

        /// <summary>
        /// Category name ("AP Agility")
        /// </summary>
        public const string ApCategoryName = "AP Agility";

        /// <summary>
        /// Invoices Document Type ID ("AP Agility")
        /// </summary>
        public const string ApDocumentTypeId = "09EE5BD9977D46BAB4DCC76BDB6D6E87";

        /// <summary>
        /// AP Agility Case Process ID ("AP Agility")
        /// </summary>
        public const string ApCaseProcessId = "66207EA0F67C489FA60A22F6A69BF15F";

        /// <summary>
        /// Id of the extraction group used with the InvoiceProcessingAgility category.
        /// </summary>
        public const string IpaExtractionGroupId = "961D7C904E2E4D3AA389CA6586A317A8";

        /// <summary>
        /// Invoices Document Type ID ("InvoiceProcessingAgility")
        /// </summary>
        public const string IpaDocumentTypeId = "B1290565473F48E6901FF2BED5965D8E";

        /// <summary>
        /// Invoices Document Type Name ("InvoiceProcessingAgility")
        /// </summary>
        public const string IpaDocumentTypeName = "Invoices";

        /// <summary>
        /// AP Case Reference Template Variable Id
        /// </summary>
        public const string ApCaseReferenceTemplateVariableId = "APCASEREFERENCETEMPLATE";
    }
}
