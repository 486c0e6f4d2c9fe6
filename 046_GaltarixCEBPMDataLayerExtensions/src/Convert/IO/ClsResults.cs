/*
 * Writes and reads the ClsResults element holding the classification results of an
 * IClassificationResults, one ClsItem per result. The key-to-id dictionary travels through
 * Results.ExtendedDataProvider under Results.Name: ToXml fetches it and hands it to each
 * ClsResult, while ParseXml lets each ClsResult add its mapping to this instance's dictionary and
 * stores that dictionary back, so export and import share one mapping.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert.IO
{
    [FileScope(FileScope.XFolder | FileScope.XDocument)]
    internal class ClsResults : Element
    {
        public const string ElementName = "ClsResults";
        private static readonly InvocationInfo[] _invocationInfo =
        {
            new InvocationInfo("ClsCount", "Results.Results.Count", InvocationFlags.XmlOnly)
        };

        protected readonly IClassificationResults Results;
        private Dictionary<string, int> _classificationIds = new Dictionary<string, int>();

        public ClsResults(IClassificationResults results)
        {
            if (results == null)
            {
                throw new ArgumentNullException("results");
            }

            Results = results;
        }

        public override string Name
        {
            get { return ElementName; }
        }

        [NameTable("ClsItem")]
#pragma warning disable 169

        private static object ClassificationResultString { get; set; }

#pragma warning restore 169
        protected internal override InvocationInfo[] InvocationInfo
        {
            get { return _invocationInfo; }
        }

        public override void ToXml(XmlWriter xmlWriter)
        {
            // Nothing is written when there are no results, not even an empty element.
            if (Results.Results.Count > 0)
            {
                _classificationIds = Results.ExtendedDataProvider.GetValue(Results.Name) as Dictionary<string, int>;
                xmlWriter.WriteStartElement(Name);
                base.ToXml(xmlWriter);

                foreach (ClassificationResult classificationResult in Results.Results)
                {
                    new ClsResult(classificationResult, _classificationIds).ToXml(xmlWriter);
                }

                xmlWriter.WriteEndElement();
            }
        }

        public override void ParseXml(XmlReader xmlReader)
        {
            if (xmlReader == null)
            {
                throw new ArgumentNullException("xmlReader");
            }

            // Results are gathered into a new collection that replaces Results.Results after the
            // loop, so earlier results are discarded rather than merged.
            var classificationResults = new ReadOnlyCollection<ClassificationResult>();

            base.ParseXml(xmlReader);

            XmlReader subtreeReader = xmlReader.ReadSubtree();
            subtreeReader.MoveToContent();
            // This Read moves off the ClsResults start element so the loop begins at its first
            // child.
            subtreeReader.Read();
            while (!subtreeReader.EOF)
            {
                if (subtreeReader.NodeType == XmlNodeType.Element)
                {
                    // ClassificationResultString is typed object, so this == compares references;
                    // a match needs the property to hold the same string instance the reader
                    // returns for the name.
                    if (subtreeReader.Name == ClassificationResultString)
                    {
                        ClassificationResult classificationResult = new ClassificationResult();
                        ClsResult classificationResultElement = new ClsResult(classificationResult, _classificationIds);
                        classificationResultElement.ParseXml(subtreeReader);
                        // Items whose ClassGuid was missing are parsed but left out of the
                        // collection.
                        if (classificationResultElement.HasUnknownClassId == false)
                        {
                            classificationResults.Add(classificationResult);
                        }
                    }
                }

                subtreeReader.Read();
            }

            Results.Results = classificationResults;
            Results.ExtendedDataProvider.SetValue(Results.Name, _classificationIds);
        }
    }
}
