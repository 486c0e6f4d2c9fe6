namespace Galtarix.CEBPM.DataLayer.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    using Api;

    /// <summary>
    /// Class used to emulate a folder when a <see cref="IDocument"/> is exported using <see cref="Document.Export"/>.
    /// In this case client does not call <see cref="IFolder.CreateDocument()"/> but simply provides the document
    /// to <see cref="IDocument.Export(IFolder, IWorkflowData, ObjectTypeDictionary, ObjectTypeDictionary)"/>. However algorithms
    /// executed within the document require a valid folder.
    /// </summary>
    internal class SingleDocumentFolder : FolderFacade
    {
        /// <summary>
        /// Input variables are exposed as text extensions named "&lt;prefix&gt;.&lt;key&gt;". For
        /// example, the key "Amount" becomes "XValue.KTA.InputVariable.Amount".
        /// </summary>
        private const string XValueInputVariablePrefix = "XValue.KTA.InputVariable";

        private readonly Dictionary<string, string> _inputVariables = new Dictionary<string, string>();

        public SingleDocumentFolder(IDocument document, Dictionary<string, string> inputVariables)
        {
            // The document is added first so that Id works even when inputVariables is null.
            AddDocument(document);

            if (inputVariables == null)
            {
                return;
            }

            foreach (var item in inputVariables)
            {
                // Add throws on a duplicate name. That cannot happen because the source keys are
                // already unique.
                _inputVariables.Add(
                    string.Format(
                        System.Globalization.CultureInfo.InvariantCulture, 
                        "{0}.{1}",
                        XValueInputVariablePrefix,
                        item.Key), 
                    item.Value);
            }
        }

        public override Api.IReadOnlyCollection<string> ExtensionNames
        {
            get
            {
                // A new list is built on every call, so callers cannot change the stored variables
                // through it.
                var result = new Convert.ReadOnlyCollection<string>();

                foreach (var item in _inputVariables)
                {
                    result.Add(item.Key);
                }

                return result;
            }
        }

        public override string Id
        {
            get
            {
                // The folder always holds exactly the one document from the constructor, so its Id
                // stands in as the folder Id.
                return DocumentCollection[0].Id;
            }
        }

        public override string GetTextExtension(string name)
        {
            if (!_inputVariables.ContainsKey(name))
            {
                // Unknown names return null rather than throwing.
                return null;
            }

            return _inputVariables[name];
        }
    }
}
