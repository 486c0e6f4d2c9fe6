/*
 * Carries the state shared by one XPDL package import: processes, message flows, pools, server
 * variables, resources, the namespace manager used for XPath, associations, annotations,
 * attachments and group artifacts. Collections built in the constructor are ready at once.
 * WorkflowProcessCollection, ServerVariables and Resources stay null until
 * InitializeOtherXpdlElements runs or their setters are used. FindInAnnotations marks annotations
 * as mapped and FindAnnotationAssociationsWithProcess returns only unmapped ones, so node lookups
 * have to run before the process-level query.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Annotations;
using DalsaTix.Core.Model.Attachments;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.GroupArtifacts;
using DalsaTix.Core.Model.Integration.Xpdl;
using DalsaTix.Core.Model.Pools;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Integration.Xpdl
{
    [DataContractAttribute()]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
    public class XpdlPackageLevelElement
    {
        /// <summary>
        /// Backs Resources; it is null until InitializeOtherXpdlElements or the setter assigns it.
        /// </summary>
        private ResourceCollection resources;
        /// <summary>
        /// This and the next three fields are exposed through read-only properties that carry no
        /// DataMember attribute, so DataContractSerializer leaves them out.
        /// </summary>
        private XpdlNodeTransitionCollection associations;
        private XpdlAnnotationCollection annotations;
        private AttachmentCollection attachments;
        private XpdlGroupArtifactCollection groupArtifacts;

        public XpdlPackageLevelElement()
        {
            associations = new XpdlNodeTransitionCollection();
            annotations = new XpdlAnnotationCollection();
            attachments = new AttachmentCollection();
            groupArtifacts = new XpdlGroupArtifactCollection();
            MessageFlows = new XpdlMessageFlowCollection();
            Pools = new XpdlPoolCollection();
            WarningsAndErrors = new XpdlImportErrorCollection();
        }

        [DataMemberAttribute()]
        public XpdlProcessCollection WorkflowProcessCollection { get; set; }

        [DataMemberAttribute()]
        public XpdlMessageFlowCollection MessageFlows { get; set; }

        [DataMemberAttribute()]
        public XpdlPoolCollection Pools { get; set; }

        [DataMemberAttribute()]
        public XpdlVariableCollection ServerVariables { get; set; }

        [DataMemberAttribute()]
        public XpdlImportErrorCollection WarningsAndErrors { get; set; }

        [DataMemberAttribute()]
        public XmlNamespaceManager NamespaceManager { get; set; }

        [DataMemberAttribute()]
        public Category Category { get; set; }

        [DataMemberAttribute()]
        public String ResourceId { get; set; }

        public XpdlNodeTransitionCollection Associations
        {
            get { return associations; }
        }

        public XpdlAnnotationCollection Annotations
        {
            get { return annotations; }
        }

        public AttachmentCollection Attachments
        {
            get { return attachments; }
        }

        public XpdlGroupArtifactCollection Groups
        {
            get { return groupArtifacts; }
        }

        [DataMemberAttribute()]
        public ResourceCollection Resources
        {
            get
            {
                return resources;
            }
            set
            {
                resources = value;
            }
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
        public void InitializeOtherXpdlElements(String catId, String serverId)
        {
            // Replaces the process collection, server variables and resources with new empty ones,
            // so calling it again discards what was loaded into them.
            WorkflowProcessCollection = new XpdlProcessCollection();
            ServerVariables = new XpdlVariableCollection(catId, serverId);
            resources = new ResourceCollection();
        }

        /// <summary>
        /// Returns the distinct ids at the other end of every association touching nodeTextId, in
        /// first-seen order. Trailing whitespace is trimmed from the argument only. Ids match
        /// ignoring case, but duplicates are removed with ArrayList.Contains, which compares
        /// strings case-sensitively. Example: associations N1→T1, T2→N1 and N1→T1 with "N1 " give
        /// T1 and T2.
        /// </summary>
        public ArrayList FindArtifactAssociations(String nodeTextId)
        {
            ArgumentValidator.ValidateForNotNull("nodeTextId", nodeTextId);
            ArrayList ownerIds = new ArrayList();
            nodeTextId = nodeTextId.TrimEnd();

            foreach (XpdlNodeTransition nodeTransition in Associations)
            {
                String ownerNodeId = String.Empty;

                // Origin is tested first, so a self-association yields the node's own id once.
                if (!String.IsNullOrEmpty(nodeTransition.OriginNode) && String.Compare(nodeTransition.OriginNode, nodeTextId, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    ownerNodeId = nodeTransition.DestinationNode;
                }
                else if (!String.IsNullOrEmpty(nodeTransition.DestinationNode) && String.Compare(nodeTransition.DestinationNode, nodeTextId, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    ownerNodeId = nodeTransition.OriginNode;
                }

                if (!String.IsNullOrEmpty(ownerNodeId) && !ownerIds.Contains(ownerNodeId))
                {
                    ownerIds.Add(ownerNodeId);
                }
            }

            return ownerIds;
        }

        /// <summary>
        /// Returns the first annotation whose id matches ignoring case and marks its wrapper as
        /// mapped, which drops it from FindAnnotationAssociationsWithProcess; null when none
        /// matches.
        /// </summary>
        public Annotation FindInAnnotations(String annotationId)
        {
            foreach (XpdlAnnotation xpdlAnnotation in Annotations)
            {
                if (String.Compare(xpdlAnnotation.Id, annotationId, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    xpdlAnnotation.Mapped = true;
                    return xpdlAnnotation.Annotation;
                }
            }

            return null;
        }

        /// <summary>
        /// Same lookup for group artifacts by text id, but nothing is marked, so a group found here
        /// still appears in FindGroupAssociationsWithProcess.
        /// </summary>
        public GroupArtifact FindInGroupArtifacts(String groupId)
        {
            foreach (XpdlGroupArtifact xpdlGroupArtifact in Groups)
            {
                if (String.Compare(xpdlGroupArtifact.TextId, groupId, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return xpdlGroupArtifact.GroupArtifact;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the annotations not yet mapped to a node. Those with a lane pool id are matched
        /// against the given pools.
        /// </summary>
        public AnnotationCollection FindAnnotationAssociationsWithProcess(PoolCollection pools)
        {
            ArgumentValidator.ValidateForNotNull("pools", pools);

            AnnotationCollection processLevelAnnotations = new AnnotationCollection();

            foreach (XpdlAnnotation xpdlAnnotation in this.Annotations)
            {
                if (!xpdlAnnotation.Mapped)
                {
                    // The annotation is added once per pool with a matching id, so duplicate pool
                    // ids add it twice, and a pool id matching none of the pools leaves it out;
                    // one with no lane or pool id is kept whatever the pools are.
                    if (xpdlAnnotation.Annotation.SwimLane != null && !String.IsNullOrEmpty(xpdlAnnotation.Annotation.SwimLane.PoolId))
                    {
                        foreach (Pool pool in pools)
                        {
                            if (String.Compare(xpdlAnnotation.Annotation.SwimLane.PoolId, pool.Identity.Id, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                processLevelAnnotations.Add(xpdlAnnotation.Annotation);
                            }
                        }
                    }
                    else
                    {
                        processLevelAnnotations.Add(xpdlAnnotation.Annotation);
                    }
                }
            }

            return processLevelAnnotations;
        }

        /// <summary>
        /// Applies the pool rule of FindAnnotationAssociationsWithProcess to every group artifact,
        /// with no mapped filter. A group whose lane pool id matches a pool is added once per
        /// match, and one without a lane or pool id is added. One whose pool id matches none of the
        /// pools is left out.
        /// </summary>
        public GroupArtifactCollection FindGroupAssociationsWithProcess(PoolCollection pools)
        {
            ArgumentValidator.ValidateForNotNull("pools", pools);
            GroupArtifactCollection groupCollection = new GroupArtifactCollection();

            foreach (XpdlGroupArtifact xpdlGroupArtifact in groupArtifacts)
            {
                if (xpdlGroupArtifact.Lane != null && !String.IsNullOrEmpty(xpdlGroupArtifact.Lane.PoolId))
                {
                    foreach (Pool pool in pools)
                    {
                        if (String.Compare(xpdlGroupArtifact.Lane.PoolId, pool.Identity.Id, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            groupCollection.Add(xpdlGroupArtifact.GroupArtifact);
                        }
                    }
                }
                else
                {
                    groupCollection.Add(xpdlGroupArtifact.GroupArtifact);
                }
            }

            return groupCollection;
        }
    }
}
