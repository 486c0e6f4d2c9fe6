/*
 * Maps one classification result to and from a ClsItem element. The static InvocationInfo table
 * pairs attribute names with member paths on this element, and ConvertClassId translates between
 * the repository's document type key and the integer ClassId written to XML, using a dictionary
 * shared with the caller. On parse, a ClsItem without a ClassGuid sets HasUnknownClassId so
 * ClsResults can leave it out.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert.IO
{
    [FileScope(FileScope.XDocument)]
    internal class ClsResult : Element
    {
        public const string ElementName = "ClsItem";

        /// <summary>
        /// ConvertClassId reads ClassGuid while parsing, so it depends on the ClassGuid entry
        /// having been filled before the ClassId attribute is converted.
        /// </summary>
        private static readonly InvocationInfo[] _invocationInfo =
        {
            new InvocationInfo("ClassGuid", "ClassGuid", string.Empty, InvocationFlags.CheckDefault),
            new InvocationInfo("conf", "_classificationResult.Confidence"),
            new InvocationInfo("restype", "_classificationResult.ResultType"),
            new InvocationInfo("ClassId", "_classificationResult.DocumentTypeId", ConvertClassId)
        };

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "Used via reflection.")]
        private readonly ClassificationResult _classificationResult;
        private readonly Dictionary<string, int> _classificationIds;

        public ClsResult(ClassificationResult classificationResult, Dictionary<string, int> classificationIds)
        {
            _classificationResult = classificationResult;
            _classificationIds = classificationIds;
        }

        public override string Name
        {
            get { return ElementName; }
        }

        private string ClassGuid { get; set; }

        internal bool HasUnknownClassId { get; private set; }

        protected internal override InvocationInfo[] InvocationInfo
        {
            get { return _invocationInfo; }
        }

        public override void ToXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement(Name);
            base.ToXml(xmlWriter);
            xmlWriter.WriteEndElement();
        }

        public override void ParseXml(XmlReader xmlReader)
        {
            if (xmlReader == null)
            {
                throw new ArgumentNullException("xmlReader");
            }

            base.ParseXml(xmlReader);
        }

        private static object ConvertClassId(Mode mode, InvocationInfo info, Element element, object value, CancelArgs args)
        {
            ClsResult classificationResultElement = element as ClsResult;
            if (mode == Mode.RepositoryToXml)
            {
                string key = value as string;
                // Writing needs a mapping for every document type key; a key with no entry aborts
                // the conversion with a ConversionException.
                if (!classificationResultElement._classificationIds.ContainsKey(key))
                {
                    throw new ConversionException(string.Format(CultureInfo.InvariantCulture, Properties.Resources.ClsResult_ConvertClassId_Internal_program_error__Missing_classification_id_mapping_));
                }

                return classificationResultElement._classificationIds[key];
            }

            if (mode == Mode.XmlToRepository)
            {
                int classId = System.Convert.ToInt32(value, CultureInfo.InvariantCulture);
                // Without a ClassGuid the id cannot be turned back into a key, so the result is
                // flagged and args.Cancel is set instead of returning a value.
                if (string.IsNullOrEmpty(classificationResultElement.ClassGuid))
                {
                    classificationResultElement.HasUnknownClassId = true;
                    args.Cancel = true;
                    return null;
                }

                Guid newGuidKey = new Guid(classificationResultElement.ClassGuid);
                // Normalizes the guid to 32 uppercase hex digits without braces or dashes, e.g.
                // {0f8fad5b-d9cb-469f-a165-70867728950e} becomes 0F8FAD5BD9CB469FA16570867728950E;
                // that key is recorded against the class id in the shared dictionary and returned.
                string newKey = newGuidKey.ToString("N").ToUpper(CultureInfo.InvariantCulture);
                classificationResultElement._classificationIds[newKey] = classId;
                return newKey;
            }

            return null;
        }
    }
}
