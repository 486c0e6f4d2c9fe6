using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.XPath;

using DalsaTix.Common.Utilities;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using System.Collections;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.GroupArtifacts
{
    /// <summary>
    /// This class represents a GroupArtifact in particular Pool.
    /// </summary>
    [DataContract]
    public class GroupArtifact
    {
        #region Private Variables

        private short nodeId;

        private double height;
        private double width;
        /// <summary>
        /// -1 marks a position that has not been placed yet. Initialize sets the same value again.
        /// </summary>
        private double groupArtifactXPosition = -1;
        private double groupArtifactYPosition = -1;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="GroupArtifact"/> class.
        /// </summary>
        public GroupArtifact()
        {
            Initialize();
        }
        #endregion

        /// <summary>
        /// Gets or sets the group artifact identity.
        /// </summary>
        /// <value>
        /// The group artifact identity.
        /// </value>
        [DataMember]
        public GroupArtifactIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the process.
        /// </summary>
        /// <value>
        /// The process.
        /// </value>
        [DataMember]
        public Process Process { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>
        /// The height.
        /// </value>
        [DataMember]
        public double Height
        {
            get
            {
                return this.height;

            }
            set
            {
                this.height = value;
            }
        }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        [DataMember]
        public double Width
        {
            get
            {
                return this.width;

            }
            set
            {
                this.width = value;
            }
        }

        /// <summary>
        /// Gets or sets the group artifact X position.
        /// </summary>
        /// <value>
        /// The group artifact X position.
        /// </value>
        [DataMember]
        public double GroupArtifactXPosition
        {
            get
            {
                return groupArtifactXPosition;
            }

            set
            {
                groupArtifactXPosition = value;
            }
        }

        /// <summary>
        /// Gets or sets the group artifact Y position.
        /// </summary>
        /// <value>
        /// The group artifact Y position.
        /// </value>
        [DataMember]
        public double GroupArtifactYPosition
        {
            get
            {
                return groupArtifactYPosition;
            }

            set
            {
                groupArtifactYPosition = value;
            }
        }
        /// <summary>
        /// Gets or sets the Node Id of the artifact in the Group.
        /// </summary>
        /// <value>The node id.</value>
        [DataMember]
        public short NodeId
        {
            get
            {
                return this.nodeId;
            }
            set
            {
                this.nodeId = value;
            }
        }

        #region Public Methods

        /// <summary>
        /// Converts from xml.
        /// </summary>
        /// <param name="xmlData">The xml data.</param>
        public void ConvertFromXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

            // The XML does not carry an id, so the Id generated in Initialize is kept.
            if (Identity == null)
            {
                Identity = new GroupArtifactIdentity();
                Identity.Id = BinaryConverter.GenerateGuid();
            }

            // Unlike MessageFlow, every element here is required. A missing xposition, yposition,
            // width, height or name makes SelectSingleNode return null and the next line throws.
            XPathNavigator xpath = xmlData.XmlNode.SelectSingleNode("xposition");
            this.GroupArtifactXPosition = xpath.ValueAsDouble;

            xpath = xmlData.XmlNode.SelectSingleNode("yposition");
            this.GroupArtifactYPosition = xpath.ValueAsDouble;

            xpath = xmlData.XmlNode.SelectSingleNode("width");
            this.Width = xpath.ValueAsDouble;

            xpath = xmlData.XmlNode.SelectSingleNode("height");
            this.Height = xpath.ValueAsDouble;

            xpath = xmlData.XmlNode.SelectSingleNode("name");
            this.Identity.Name = xpath.Value;
        }

        /// <summary>
        /// Converts to xml.
        /// </summary>
        /// <param name="xmlData">The xml data.</param>
        /// <returns>The xml</returns>
        public XmlData ConvertToXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

            var groupArtifactsNode = xmlData.Document.CreateElement("groupartifact");

            // Values are written in invariant culture so that ValueAsDouble can read them back on
            // any locale.
            var xpos = xmlData.Document.CreateElement("xposition");
            xpos.InnerText = Convert.ToString(this.GroupArtifactXPosition,
                CultureInfo.InvariantCulture);
            groupArtifactsNode.AppendChild(xpos);

            var ypos = xmlData.Document.CreateElement("yposition");
            ypos.InnerText = Convert.ToString(this.GroupArtifactYPosition,
                CultureInfo.InvariantCulture);
            groupArtifactsNode.AppendChild(ypos);

            var width = xmlData.Document.CreateElement("width");
            width.InnerText = Convert.ToString(this.Width,
                CultureInfo.InvariantCulture);
            groupArtifactsNode.AppendChild(width);

            var height = xmlData.Document.CreateElement("height");
            height.InnerText = Convert.ToString(this.Height,
                CultureInfo.InvariantCulture);
            groupArtifactsNode.AppendChild(height);

            var name = xmlData.Document.CreateElement("name");
            // Identity must not be null at this point. Validate and Initialize both make sure of
            // that.
            name.InnerText = Convert.ToString(this.Identity.Name,
                CultureInfo.InvariantCulture);
            groupArtifactsNode.AppendChild(name);

            xmlData.Xml = groupArtifactsNode.OuterXml;

            return xmlData;
        }

        /// <summary>
        /// Validates GroupArtifact artifact
        /// </summary>
        /// <param name="errorsList">Errors list</param>
        public virtual void Validate(ArrayList errorsList)
        {
            ArgumentValidator.ValidateForNotNull("Error list", errorsList);

            // Validate fixes missing data instead of reporting it: it supplies an identity or an
            // empty name and adds nothing to errorsList.
            if (Identity == null)
            {
                Identity = new GroupArtifactIdentity();
            }
            else
            {
                if (Identity.Name == null)
                {
                    Identity.Name = string.Empty;
                }
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        ///   Initializes the members of this instance.
        /// </summary>
        private void Initialize()
        {
            // Shared by the constructor and by deserialization, so both start with size 0,
            // position -1 and a newly generated Id.
            height = 0;
            width = 0;
            groupArtifactXPosition = -1;
            groupArtifactYPosition = -1;
            Identity = new GroupArtifactIdentity();
            nodeId = 0;
            // Every new or deserializing instance gets a fresh Id. A serialized Id then overwrites
            // it, because OnDeserializing runs before the members are read.
            Identity.Id = BinaryConverter.GenerateGuid();
        }
        #endregion

        #region On Serialize/Deserialize Methods

        /// <summary>
        /// Init members on deserialize.
        /// </summary>
        /// <param name="context">
        /// The streaming context indicating the source or destination of the streamed artifact.
        /// </param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer skips constructors, so this hook restores the defaults and
            // the new Id before the members are filled in.
            Initialize();
        }
        #endregion
    }

    /// <summary>
    /// This class is a collection of GroupArtifacts.
    /// </summary>
    [CollectionDataContract]
    public class GroupArtifactCollection : BaseCollection<GroupArtifact>
    {
        /// <summary>
        /// Converts from xml.
        /// </summary>
        /// <param name="xmlData">The xml data.</param>
        public void ConvertFromXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

            // select group artifacts
            XPathNodeIterator iterator = xmlData.XmlNode.SelectSingleNode("groupartifacts").Select("groupartifact");

            // enumerate through the xml
            while (iterator.MoveNext())
            {
                // create group artifact
                GroupArtifact groupArtifact = new GroupArtifact();

                XPathNavigator currentNode = iterator.Current;
                // The child wrapper shares the parent XmlData context and points at the current
                // groupartifact node.
                XmlData currentNodeXml = new XmlData(currentNode, xmlData);

                // NOTE: Needed for later conversion
                currentNodeXml.Xml = currentNode.InnerXml;

                // This throws if any required child element is missing from this groupartifact
                // node.
                groupArtifact.ConvertFromXml(currentNodeXml);

                // add this group artifact to this collection
                this.Add(groupArtifact);
            }
        }

        /// <summary>
        /// Converts to xml.
        /// </summary>
        /// <param name="xmlData">The xml data.</param>
        /// <returns>The xml</returns>
        public XmlData ConvertToXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            // create group artifacts element
            XmlElement groupArtifacts = xmlData.Document.CreateElement("groupartifacts");

            // Artifacts are written in collection order into one "groupartifacts" wrapper. An
            // empty collection still writes the wrapper.
            foreach (GroupArtifact groupArtifact in this)
            {
                // create group artifact entity
                groupArtifacts.InnerXml += groupArtifact.ConvertToXml(xmlData).Xml;
            }

            xmlData.Xml = groupArtifacts.OuterXml;

            return xmlData;
        }

        /// <summary>
        /// Validates GroupArtifact artifacts
        /// </summary>
        /// <param name="errorsList">Errors list</param>
        public void Validate(System.Collections.ArrayList errorsList)
        {
            for (int i = 0; i < this.Count; i++)
            {
                // Each artifact may replace its own Identity or name while it is validated.
                this[i].Validate(errorsList);
            }
        }
    }
}
