/*
 * Models a thread pool as a data contract: an identity plus size, minimum, maximum, urgency and
 * type. Both the constructor and the deserialization hook call Initialize, so Identity starts out
 * non-null however the object is created. ConvertToXml reads Identity.Id and Identity.Name and
 * writes every field out by hand as a flat XML fragment.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Processes
{
    [DataContract]
    public class ThreadPool
    {
        public ThreadPool()
        {
            this.Initialize();
        }

        [DataMember]
        public ThreadPoolIdentity Identity { get; set; }

        [DataMember]
        public short Size { get; set; }

        [DataMember]
        public Int32 Max { get; set; }

        [DataMember]
        public Int32 Min { get; set; }

        [DataMember]
        public Int32 Urgency { get; set; }

        [DataMember]
        public short ThreadPoolType { get; set; }

        #region Convert Xml

        /// <summary>
        /// Builds one threadpool element with seven children in fixed order, formatted with the
        /// invariant culture. The element is created from the document but never appended to it;
        /// only its markup string goes into xmlData.Xml, and the same instance is returned.
        /// </summary>
        public XmlData ConvertToXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

            XmlElement rootNode = xmlData.Document.CreateElement("threadpool");

            XmlElement id = xmlData.Document.CreateElement("poolid");
            // Needs Identity to be non-null; a caller who assigns null to it makes this line
            // throw.
            id.InnerText = Convert.ToString(this.Identity.Id, CultureInfo.InvariantCulture);
            rootNode.AppendChild(id);

            XmlElement name = xmlData.Document.CreateElement("name");
            name.InnerText = Convert.ToString(this.Identity.Name, CultureInfo.InvariantCulture);
            rootNode.AppendChild(name);

            XmlElement size = xmlData.Document.CreateElement("size");
            // For example, a Size of 8 gives the child element size with text 8.
            size.InnerText = Convert.ToString(this.Size, CultureInfo.InvariantCulture);
            rootNode.AppendChild(size);

            XmlElement max = xmlData.Document.CreateElement("max");
            max.InnerText = Convert.ToString(this.Max, CultureInfo.InvariantCulture);
            rootNode.AppendChild(max);

            XmlElement min = xmlData.Document.CreateElement("min");
            min.InnerText = Convert.ToString(this.Min, CultureInfo.InvariantCulture);
            rootNode.AppendChild(min);

            XmlElement urgency = xmlData.Document.CreateElement("urgency");
            urgency.InnerText = Convert.ToString(this.Urgency, CultureInfo.InvariantCulture);
            rootNode.AppendChild(urgency);

            XmlElement threadPoolType = xmlData.Document.CreateElement("threadpooltype");
            threadPoolType.InnerText = Convert.ToString(this.ThreadPoolType, CultureInfo.InvariantCulture);
            rootNode.AppendChild(threadPoolType);

            xmlData.Xml = rootNode.OuterXml;
            return xmlData;
        }
        #endregion

        private void Initialize()
        {
            this.Identity = new ThreadPoolIdentity();
        }

        /// <summary>
        /// DataContractSerializer does not run constructors, so this hook creates the default
        /// Identity before members are read; a serialized Identity then replaces it.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
