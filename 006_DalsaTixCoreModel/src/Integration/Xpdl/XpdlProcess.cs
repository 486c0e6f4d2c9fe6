/*
 * Holds one imported XPDL WorkflowProcess: its text id and name, its formal parameters and its
 * data fields, along with collaboration nodes and a message flow mapping that ConvertFromXpdl does
 * not touch. ConvertFromXpdl reads the identity, then the formal parameters, then the
 * process-level data fields, then the data fields declared inside each activity. All data fields
 * go into the same DataFields collection. Id starts unset, and
 * XpdlProcessCollection.UpdateProcessInfo assigns it and may clear ValidProcess.
 */
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.CollaborationNodes;
using DalsaTix.Core.Model.Enumerations;
using System;
using Agility.Common;

namespace DalsaTix.Core.Model.Integration.Xpdl
{
    /// <summary>
    /// XpdlProcess contains the information for each process
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
    public class XpdlProcess
    {
        /// <summary>
        /// Exposed only through the read-only FormalParameters property. Neither carries
        /// DataMember, so formal parameters are not part of the serialized contract.
        /// </summary>
        private XpdlVariableCollection formalParameters;

        /// <summary>
        /// Constructor
        /// </summary>
        public XpdlProcess()
        {
            formalParameters = new XpdlVariableCollection(string.Empty, string.Empty);
            DataFields = new XpdlVariableCollection(string.Empty, string.Empty);
            CollaborationNodeCollection = new CollaborationNodeCollection();
            // A process starts valid, and UpdateProcessInfo sets this to false when its name
            // matches more than one stored process.
            ValidProcess = true;
            MessageFlowMapping = new System.Collections.ArrayList();
        }
        /// <summary>
        /// Gets or sets the message flow collection
        /// </summary>
        [DataMember]
        public System.Collections.ArrayList MessageFlowMapping
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the process id
        /// </summary>
        [DataMember]
        public string Id
        {
            // Model id, separate from TextProcessId. UpdateProcessInfo sets it, and FindProcess
            // accepts either value.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the process name
        /// </summary>
        [DataMember]
        public string Name
        {
            get;
            set;
        }

        [DataMember]
        public bool ValidProcess
        {
            get;
            set;
        }

        [DataMember]
        public CollaborationNodeCollection CollaborationNodeCollection
        {
            get;
            set;
        }

        [DataMember]
        public XpdlVariableCollection DataFields
        {
            get;
            set;
        }

        [DataMember]
        public string TextProcessId
        {
            get;
            set;
        }

        public XpdlVariableCollection FormalParameters
        {
            get
            {
                return formalParameters;
            }
        }

        /// <summary>
        /// Convert from XPDL
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
        public void ConvertFromXpdl(XmlNode xmlNode, XpdlPackageLevelElement packageLevelElement)
        {
            ArgumentValidator.ValidateForNotNull("packageLevelElement", packageLevelElement);

            // Get element identity name and id
            XpdlElementIdentity elementIdentity = XpdlUtilityMethods.SetElementIdentity(xmlNode, packageLevelElement, "WorkflowProcess");

            // The XPDL text id that pools reference through their Process attribute.
            TextProcessId = elementIdentity.Id;
            Name = elementIdentity.Name;

            // formalParameters and dataFields
            formalParameters.ConvertFromXpdl(false, xmlNode, XpdlVariableTagType.formal, packageLevelElement, null);
            // DataFields receives the formal parameters as its last argument, so the call above
            // must run first.
            DataFields.ConvertFromXpdl(false, xmlNode, XpdlVariableTagType.datafield, packageLevelElement, formalParameters);

            // Activity-level data fields are merged into the same DataFields collection after the
            // process-level ones. A null list adds none.
            XmlNodeList nodeList = XpdlUtilityMethods.SelectNodeList(xmlNode, XpdlUtilityMethods.ConstructXPath("Activities", "Activity"), packageLevelElement);
            if (nodeList != null)
            {
                foreach (XmlNode activityNode in nodeList)
                {
                    DataFields.ConvertFromXpdl(false, activityNode, XpdlVariableTagType.datafield, packageLevelElement, formalParameters);
                }
            }
        }
    }
}
