/*
 * Converts this collection of resource access entries to and from an XML fragment. Each entry
 * pairs a ResourceIdentity with an AccessType and a PermissionType. On reading, ConvertFromXml
 * accepts either flat resourceaccess elements or one wrapper element per access type holding
 * resource children, and appends a ResourceAccess for each resource;
 * ConvertMaintenanceAccessFromXml reads only the maintenance wrapper. On writing, ConvertToXml
 * groups entries by access type through FindResourcesForAccessType, renders each group through
 * GetAccessTokenAsXml and ConvertResourceAccessToXml, and appends one wrapper per type to the
 * target XmlData. It leaves the maintenance entries out when GetProtectedAccessIfRequired reports
 * a process protected by this server. The writers share one scratch XmlData whose Xml text each
 * helper overwrites, so every result is read right after the call that produced it.
 */
using System;
using System.Data;
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.XPath;
using System.Globalization;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Security;

namespace DalsaTix.Core.Model.Resources
{
	#region Resource Access Collection

	/// <summary>
	/// Resource Access Collection to hold permission information.
	/// </summary>
	[CollectionDataContract]
	public class ResourceAccessCollection : BaseCollection<ResourceAccess>, IXmlConvertible
	{
        #region IXmlConvertible Members
        /// <summary>
        /// Fills this collection from xmlData.XmlNode and returns null rather than the collection,
        /// so callers read the result from this instance. Two layouts are accepted: if the node has
        /// at least one resourceaccess child, only those are read and every wrapper element is
        /// ignored; otherwise each known wrapper element is read in turn. Entries are appended and
        /// nothing is cleared first, so calling it twice on one instance keeps the first call's
        /// entries as well.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Required for backwards compatibility")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification ="we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Performance", "CA1809:local variables", Justification = "need to have local variables")]
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            // Only xmlData itself is validated; a null argument stops the call before anything is
            // added to the collection.
            ArgumentValidator.ValidateForNotNull("existingXmlData", xmlData);

            // Added to accommodate both API data and Config import usage.
            XPathNodeIterator iterateResourceAccess = xmlData.XmlNode.Select("resourceaccess");
            // The flat layout wins whenever it is present. Example: a node with two resourceaccess
            // children and a creationaccess wrapper yields exactly two entries, and neither the
            // wrappers nor the Everyone defaults further down are applied.
            if (iterateResourceAccess != null && iterateResourceAccess.Count > 0)
            {
                // Each iteration handles one resourceaccess element; MoveNext repositions Current,
                // so every child is read relative to the current element before the next call.
                while (iterateResourceAccess.MoveNext())
                {
                    // A fresh ResourceIdentity is attached before any identity field is set,
                    // because the following assignments write through the ResourceIdentity
                    // property.
                    ResourceAccess newEntityAccess = new ResourceAccess();
                    newEntityAccess.ResourceIdentity = new ResourceIdentity();

                    // Reading old attribute data
                    XPathNavigator restype = iterateResourceAccess.Current.SelectSingleNode("resource");
                    // In the flat layout the identity fields sit in a nested resource child, while
                    // accesstype and resourcepermissiontype are direct children of resourceaccess.
                    // Each of these elements is expected to be present; a missing one makes the
                    // following property access throw and ends the whole conversion part way
                    // through.
                    XPathNavigator resourceType = restype.SelectSingleNode("resourcetype");
                    // ValueAsInt requires the text to parse as an integer and throws otherwise;
                    // the enum cast accepts any integer, including numbers that name no
                    // ResourceType member.
                    newEntityAccess.ResourceIdentity.ResourceType = (ResourceType)resourceType.ValueAsInt;
                    XPathNavigator resourceName = restype.SelectSingleNode("resourcename");
                    newEntityAccess.ResourceIdentity.Name = resourceName.Value;
                    XPathNavigator resourceId = restype.SelectSingleNode("resourceid");
                    newEntityAccess.ResourceIdentity.Id = resourceId.Value;
                    // Here accesstype carries the AccessType itself, unlike the wrapper layout
                    // below, where the element of the same name holds the PermissionType and the
                    // access type comes from the wrapper's name.
                    XPathNavigator accessType = iterateResourceAccess.Current.SelectSingleNode("accesstype");
                    newEntityAccess.AccessType = (AccessType)accessType.ValueAsInt;
                    // resourcepermissiontype is read only in the flat layout, where it supplies
                    // the PermissionType.
                    XPathNavigator resourcePermissionType = iterateResourceAccess.Current.SelectSingleNode("resourcepermissiontype");
                    newEntityAccess.PermissionType = (PermissionType)resourcePermissionType.ValueAsInt;

                    // Entries are appended in document order, one per resourceaccess element.
                    this.Add(newEntityAccess);
                }
            }
            else
            {
                //
                // MaintenanceAccess
                //
                XPathNavigator entityNode = xmlData.XmlNode.SelectSingleNode("maintenanceaccess");
                // Each wrapper element is optional; when one is absent, that access type
                // contributes nothing, except for the document container and business data types
                // further down, which fall back to a default.
                if (entityNode != null)
                {
                    // Only direct resource children of the wrapper are read; an empty wrapper
                    // yields no entries.
                    XPathNodeIterator iterateResource = entityNode.Select("resource");
                    while (iterateResource.MoveNext())
                    {
                        ResourceAccess maintenanceAccess = new ResourceAccess();
                        // The access type is fixed by which wrapper is being read, not by any
                        // value inside the resource element.
                        maintenanceAccess.AccessType = AccessType.MaintenanceAccess;
                        maintenanceAccess.ResourceIdentity = new ResourceIdentity();
                        XPathNavigator resourceIdNode = iterateResource.Current.SelectSingleNode("resourceid");
                        maintenanceAccess.ResourceIdentity.Id = resourceIdNode.Value;
                        XPathNavigator resourceNameNode = iterateResource.Current.SelectSingleNode("resourcename");
                        maintenanceAccess.ResourceIdentity.Name = resourceNameNode.Value;
                        XPathNavigator resourceTypeNode = iterateResource.Current.SelectSingleNode("resourcetype");
                        maintenanceAccess.ResourceIdentity.ResourceType = (ResourceType)resourceTypeNode.ValueAsInt;
                        XPathNavigator accessTypeNode = iterateResource.Current.SelectSingleNode("accesstype");
                        // The child named accesstype is stored as PermissionType. This mirrors
                        // ConvertResourceAccessToXml, which writes PermissionType under that name,
                        // so exported entries read back with the same permissions.
                        maintenanceAccess.PermissionType = (PermissionType)accessTypeNode.ValueAsInt;
                        this.Add(maintenanceAccess);
                    }
                }

                //
                // CreationAccess
                //
                entityNode = xmlData.XmlNode.SelectSingleNode("creationaccess");
                // Creation access follows the same per-resource pattern as maintenance access,
                // tagged AccessType.CreationAccess.
                if (entityNode != null)
                {
                    XPathNodeIterator iterateResource = entityNode.Select("resource");
                    while (iterateResource.MoveNext())
                    {
                        ResourceAccess creationAccess = new ResourceAccess();
                        creationAccess.AccessType = AccessType.CreationAccess;
                        creationAccess.ResourceIdentity = new ResourceIdentity();
                        XPathNavigator resourceIdNode = iterateResource.Current.SelectSingleNode("resourceid");
                        creationAccess.ResourceIdentity.Id = resourceIdNode.Value;
                        XPathNavigator resourceNameNode = iterateResource.Current.SelectSingleNode("resourcename");
                        creationAccess.ResourceIdentity.Name = resourceNameNode.Value;
                        XPathNavigator resourceTypeNode = iterateResource.Current.SelectSingleNode("resourcetype");
                        creationAccess.ResourceIdentity.ResourceType = (ResourceType)resourceTypeNode.ValueAsInt;
                        XPathNavigator accessTypeNode = iterateResource.Current.SelectSingleNode("accesstype");
                        creationAccess.PermissionType = (PermissionType)accessTypeNode.ValueAsInt;
                        this.Add(creationAccess);
                    }
                }

                //
                // SuspendAccess
                //
                entityNode = xmlData.XmlNode.SelectSingleNode("suspendaccess");
                // Suspend access uses the same pattern, tagged AccessType.SuspendAccess.
                if (entityNode != null)
                {
                    XPathNodeIterator iterateResource = entityNode.Select("resource");
                    while (iterateResource.MoveNext())
                    {
                        ResourceAccess suspendAccess = new ResourceAccess();
                        suspendAccess.AccessType = AccessType.SuspendAccess;
                        suspendAccess.ResourceIdentity = new ResourceIdentity();
                        XPathNavigator resourceIdNode = iterateResource.Current.SelectSingleNode("resourceid");
                        suspendAccess.ResourceIdentity.Id = resourceIdNode.Value;
                        XPathNavigator resourceNameNode = iterateResource.Current.SelectSingleNode("resourcename");
                        suspendAccess.ResourceIdentity.Name = resourceNameNode.Value;
                        XPathNavigator resourceTypeNode = iterateResource.Current.SelectSingleNode("resourcetype");
                        suspendAccess.ResourceIdentity.ResourceType = (ResourceType)resourceTypeNode.ValueAsInt;
                        XPathNavigator accessTypeNode = iterateResource.Current.SelectSingleNode("accesstype");
                        suspendAccess.PermissionType = (PermissionType)accessTypeNode.ValueAsInt;
                        this.Add(suspendAccess);
                    }
                }

                //
                // TerminateAccess
                //
                entityNode = xmlData.XmlNode.SelectSingleNode("terminateaccess");
                // Terminate access uses the same pattern, tagged AccessType.TerminateAccess.
                if (entityNode != null)
                {
                    XPathNodeIterator iterateResource = entityNode.Select("resource");
                    while (iterateResource.MoveNext())
                    {
                        ResourceAccess terminateAccess = new ResourceAccess();
                        terminateAccess.AccessType = AccessType.TerminateAccess;
                        terminateAccess.ResourceIdentity = new ResourceIdentity();
                        XPathNavigator resourceIdNode = iterateResource.Current.SelectSingleNode("resourceid");
                        terminateAccess.ResourceIdentity.Id = resourceIdNode.Value;
                        XPathNavigator resourceNameNode = iterateResource.Current.SelectSingleNode("resourcename");
                        terminateAccess.ResourceIdentity.Name = resourceNameNode.Value;
                        XPathNavigator resourceTypeNode = iterateResource.Current.SelectSingleNode("resourcetype");
                        terminateAccess.ResourceIdentity.ResourceType = (ResourceType)resourceTypeNode.ValueAsInt;
                        XPathNavigator accessTypeNode = iterateResource.Current.SelectSingleNode("accesstype");
                        terminateAccess.PermissionType = (PermissionType)accessTypeNode.ValueAsInt;
                        this.Add(terminateAccess);
                    }
                }

                //
                // RestartAccess
                //
                entityNode = xmlData.XmlNode.SelectSingleNode("restartaccess");
                // Restart access uses the same pattern, tagged AccessType.RestartAccess.
                if (entityNode != null)
                {
                    XPathNodeIterator iterateResource = entityNode.Select("resource");
                    while (iterateResource.MoveNext())
                    {
                        ResourceAccess restartAccess = new ResourceAccess();
                        restartAccess.AccessType = AccessType.RestartAccess;
                        restartAccess.ResourceIdentity = new ResourceIdentity();
                        XPathNavigator resourceIdNode = iterateResource.Current.SelectSingleNode("resourceid");
                        restartAccess.ResourceIdentity.Id = resourceIdNode.Value;
                        XPathNavigator resourceNameNode = iterateResource.Current.SelectSingleNode("resourcename");
                        restartAccess.ResourceIdentity.Name = resourceNameNode.Value;
                        XPathNavigator resourceTypeNode = iterateResource.Current.SelectSingleNode("resourcetype");
                        restartAccess.ResourceIdentity.ResourceType = (ResourceType)resourceTypeNode.ValueAsInt;
                        XPathNavigator accessTypeNode = iterateResource.Current.SelectSingleNode("accesstype");
                        restartAccess.PermissionType = (PermissionType)accessTypeNode.ValueAsInt;
                        this.Add(restartAccess);
                    }
                }

                //
                // HoldAccess
                //
                entityNode = xmlData.XmlNode.SelectSingleNode("holdaccess");
                // Hold access uses the same pattern, tagged AccessType.HoldAccess.
                if (entityNode != null)
                {
                    XPathNodeIterator iterateResource = entityNode.Select("resource");
                    while (iterateResource.MoveNext())
                    {
                        ResourceAccess holdAccess = new ResourceAccess();
                        holdAccess.AccessType = AccessType.HoldAccess;
                        holdAccess.ResourceIdentity = new ResourceIdentity();
                        XPathNavigator resourceIdNode = iterateResource.Current.SelectSingleNode("resourceid");
                        holdAccess.ResourceIdentity.Id = resourceIdNode.Value;
                        XPathNavigator resourceNameNode = iterateResource.Current.SelectSingleNode("resourcename");
                        holdAccess.ResourceIdentity.Name = resourceNameNode.Value;
                        XPathNavigator resourceTypeNode = iterateResource.Current.SelectSingleNode("resourcetype");
                        holdAccess.ResourceIdentity.ResourceType = (ResourceType)resourceTypeNode.ValueAsInt;
                        XPathNavigator accessTypeNode = iterateResource.Current.SelectSingleNode("accesstype");
                        holdAccess.PermissionType = (PermissionType)accessTypeNode.ValueAsInt;
                        this.Add(holdAccess);
                    }
                }

                //
                // ViewAccess
                //
                entityNode = xmlData.XmlNode.SelectSingleNode("jobdetailviewaccess");
                // The wrapper is named jobdetailviewaccess, but its entries become
                // AccessType.ViewAccess; ConvertToXml writes ViewAccess entries back under the
                // same element name.
                if (entityNode != null)
                {
                    XPathNodeIterator iterateResource = entityNode.Select("resource");
                    while (iterateResource.MoveNext())
                    {
                        ResourceAccess viewAccess = new ResourceAccess();
                        viewAccess.AccessType = AccessType.ViewAccess;
                        viewAccess.ResourceIdentity = new ResourceIdentity();
                        XPathNavigator resourceIdNode = iterateResource.Current.SelectSingleNode("resourceid");
                        viewAccess.ResourceIdentity.Id = resourceIdNode.Value;
                        XPathNavigator resourceNameNode = iterateResource.Current.SelectSingleNode("resourcename");
                        viewAccess.ResourceIdentity.Name = resourceNameNode.Value;
                        XPathNavigator resourceTypeNode = iterateResource.Current.SelectSingleNode("resourcetype");
                        viewAccess.ResourceIdentity.ResourceType = (ResourceType)resourceTypeNode.ValueAsInt;
                        XPathNavigator accessTypeNode = iterateResource.Current.SelectSingleNode("accesstype");
                        viewAccess.PermissionType = (PermissionType)accessTypeNode.ValueAsInt;
                        this.Add(viewAccess);
                    }
                }

                //
                // CustomizeAccess
                //
                entityNode = xmlData.XmlNode.SelectSingleNode("customiseaccess");
                // The element name uses the spelling customiseaccess, while the enum member is
                // CustomizeAccess. Reader and writer both use this exact spelling, so changing it
                // on one side alone would drop these entries on a round trip.
                if (entityNode != null)
                {
                    XPathNodeIterator iterateResource = entityNode.Select("resource");
                    while (iterateResource.MoveNext())
                    {
                        ResourceAccess customizeAccess = new ResourceAccess();
                        customizeAccess.AccessType = AccessType.CustomizeAccess;
                        customizeAccess.ResourceIdentity = new ResourceIdentity();
                        XPathNavigator resourceIdNode = iterateResource.Current.SelectSingleNode("resourceid");
                        customizeAccess.ResourceIdentity.Id = resourceIdNode.Value;
                        XPathNavigator resourceNameNode = iterateResource.Current.SelectSingleNode("resourcename");
                        customizeAccess.ResourceIdentity.Name = resourceNameNode.Value;
                        XPathNavigator resourceTypeNode = iterateResource.Current.SelectSingleNode("resourcetype");
                        customizeAccess.ResourceIdentity.ResourceType = (ResourceType)resourceTypeNode.ValueAsInt;
                        XPathNavigator accessTypeNode = iterateResource.Current.SelectSingleNode("accesstype");
                        customizeAccess.PermissionType = (PermissionType)accessTypeNode.ValueAsInt;
                        this.Add(customizeAccess);
                    }
                }

                //
                // ScanVrsProfileAccess
                //
                entityNode = xmlData.XmlNode.SelectSingleNode("scanvrsprofileaccess");
                // Scan VRS profile access uses the same pattern, tagged
                // AccessType.ScanVrsProfileAccess.
                if (entityNode != null)
                {
                    XPathNodeIterator iterateResource = entityNode.Select("resource");
                    while (iterateResource.MoveNext())
                    {
                        ResourceAccess scanVrsProfileAccess = new ResourceAccess();
                        scanVrsProfileAccess.AccessType = AccessType.ScanVrsProfileAccess;
                        scanVrsProfileAccess.ResourceIdentity = new ResourceIdentity();
                        XPathNavigator resourceIdNode = iterateResource.Current.SelectSingleNode("resourceid");
                        scanVrsProfileAccess.ResourceIdentity.Id = resourceIdNode.Value;
                        XPathNavigator resourceNameNode = iterateResource.Current.SelectSingleNode("resourcename");
                        scanVrsProfileAccess.ResourceIdentity.Name = resourceNameNode.Value;
                        XPathNavigator resourceTypeNode = iterateResource.Current.SelectSingleNode("resourcetype");
                        scanVrsProfileAccess.ResourceIdentity.ResourceType = (ResourceType)resourceTypeNode.ValueAsInt;
                        XPathNavigator accessTypeNode = iterateResource.Current.SelectSingleNode("accesstype");
                        scanVrsProfileAccess.PermissionType = (PermissionType)accessTypeNode.ValueAsInt;
                        this.Add(scanVrsProfileAccess);
                    }
                }

                //
                // SeparationProfileAccess
                //
                entityNode = xmlData.XmlNode.SelectSingleNode("separationprofileaccess");
                // Separation profile access uses the same pattern, tagged
                // AccessType.SeparationProfileAccess.
                if (entityNode != null)
                {
                    XPathNodeIterator iterateResource = entityNode.Select("resource");
                    while (iterateResource.MoveNext())
                    {
                        ResourceAccess separationProfileAccess = new ResourceAccess();
                        separationProfileAccess.AccessType = AccessType.SeparationProfileAccess;
                        separationProfileAccess.ResourceIdentity = new ResourceIdentity();
                        XPathNavigator resourceIdNode = iterateResource.Current.SelectSingleNode("resourceid");
                        separationProfileAccess.ResourceIdentity.Id = resourceIdNode.Value;
                        XPathNavigator resourceNameNode = iterateResource.Current.SelectSingleNode("resourcename");
                        separationProfileAccess.ResourceIdentity.Name = resourceNameNode.Value;
                        XPathNavigator resourceTypeNode = iterateResource.Current.SelectSingleNode("resourcetype");
                        separationProfileAccess.ResourceIdentity.ResourceType = (ResourceType)resourceTypeNode.ValueAsInt;
                        XPathNavigator accessTypeNode = iterateResource.Current.SelectSingleNode("accesstype");
                        separationProfileAccess.PermissionType = (PermissionType)accessTypeNode.ValueAsInt;
                        this.Add(separationProfileAccess);
                    }
                }

                //
                // UpdateDocumentContainerAccess
                //
                entityNode = xmlData.XmlNode.SelectSingleNode("updatedocumentcontaineraccess");

                //  If document container access has a configuration in the process, use the settings.
                if (entityNode != null)
                {
                    // When the wrapper exists, only its listed resources are used, even if it
                    // lists none; the Everyone default below applies only when the element is
                    // missing altogether.
                    XPathNodeIterator iterateResource = entityNode.Select("resource");
                    while (iterateResource.MoveNext())
                    {
                        ResourceAccess documentContainerAccess = new ResourceAccess();


                        // Entries read from this wrapper are tagged UpdateDocumentContainerAccess
                        // regardless of any value inside each resource.
                        documentContainerAccess.AccessType = AccessType.UpdateDocumentContainerAccess;
                        documentContainerAccess.ResourceIdentity = new ResourceIdentity();
                        XPathNavigator resourceIdNode = iterateResource.Current.SelectSingleNode("resourceid");
                        documentContainerAccess.ResourceIdentity.Id = resourceIdNode.Value;
                        XPathNavigator resourceNameNode = iterateResource.Current.SelectSingleNode("resourcename");
                        documentContainerAccess.ResourceIdentity.Name = resourceNameNode.Value;
                        XPathNavigator resourceTypeNode = iterateResource.Current.SelectSingleNode("resourcetype");
                        documentContainerAccess.ResourceIdentity.ResourceType = (ResourceType)resourceTypeNode.ValueAsInt;
                        XPathNavigator accessTypeNode = iterateResource.Current.SelectSingleNode("accesstype");
                        documentContainerAccess.PermissionType = (PermissionType)accessTypeNode.ValueAsInt;
                        this.Add(documentContainerAccess);
                        
                    }
                }

                //  If document container access has no configuration in the process, set default to everyone.
                else
                {
                    // With no updatedocumentcontaineraccess element at all, one entry is added
                    // instead of leaving this access type empty. It grants FullControl to a Worker
                    // identity named Everyone with a fixed Id.
                    ResourceAccess documentContainerAccess = new ResourceAccess();
                    documentContainerAccess.AccessType = AccessType.UpdateDocumentContainerAccess;
                    documentContainerAccess.ResourceIdentity = new ResourceIdentity();
                    // The Id is a fixed literal paired with the name Everyone; the business data
                    // default below uses the same literal and name, so both defaults refer to one
                    // identity.
                    documentContainerAccess.ResourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
                    documentContainerAccess.ResourceIdentity.Name = "Everyone";
                    documentContainerAccess.ResourceIdentity.ResourceType = ResourceType.Worker;
                    documentContainerAccess.PermissionType = PermissionType.FullControl;
                    this.Add(documentContainerAccess);
                    
                }
                
                //
                // EditBusinessDataAccess
                //
                entityNode = xmlData.XmlNode.SelectSingleNode("editbusinessdataaccess");

                //  If business data access has a configuration in the process, use the settings.
                if (entityNode != null)
                {
                    // As with document container access, a present wrapper is taken as the
                    // complete list of EditBusinessData entries.
                    XPathNodeIterator iterateResource = entityNode.Select("resource");
                    while (iterateResource.MoveNext())
                    {
                        ResourceAccess businessDataAccess = new ResourceAccess();
                        businessDataAccess.AccessType = AccessType.EditBusinessData;
                        businessDataAccess.ResourceIdentity = new ResourceIdentity();
                        XPathNavigator resourceIdNode = iterateResource.Current.SelectSingleNode("resourceid");
                        businessDataAccess.ResourceIdentity.Id = resourceIdNode.Value;
                        XPathNavigator resourceNameNode = iterateResource.Current.SelectSingleNode("resourcename");
                        businessDataAccess.ResourceIdentity.Name = resourceNameNode.Value;
                        XPathNavigator resourceTypeNode = iterateResource.Current.SelectSingleNode("resourcetype");
                        businessDataAccess.ResourceIdentity.ResourceType = (ResourceType)resourceTypeNode.ValueAsInt;
                        XPathNavigator accessTypeNode = iterateResource.Current.SelectSingleNode("accesstype");
                        businessDataAccess.PermissionType = (PermissionType)accessTypeNode.ValueAsInt;
                        this.Add(businessDataAccess);
                    }
                }

                //  If business data access has no configuration in the process, set default to everyone.
                else
                {
                    // This is the same default as for document container access: a missing
                    // editbusinessdataaccess element yields one Everyone, Worker, FullControl
                    // entry. XML produced by ConvertToXml always contains this wrapper, even when
                    // it is empty, so such data keeps the entries that were exported rather than
                    // receiving this default.
                    ResourceAccess businessDataAccess = new ResourceAccess();
                    businessDataAccess.AccessType = AccessType.EditBusinessData;
                    businessDataAccess.ResourceIdentity = new ResourceIdentity();
                    businessDataAccess.ResourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
                    businessDataAccess.ResourceIdentity.Name = "Everyone";
                    businessDataAccess.ResourceIdentity.ResourceType = ResourceType.Worker;
                    businessDataAccess.PermissionType = PermissionType.FullControl;
                    this.Add(businessDataAccess);
                }
            }

            // Null is returned in both layouts; the parsed entries are held only by this
            // collection.
            return null;
        }

        /// <summary>
        /// Reads only the maintenanceaccess wrapper under xmlData.XmlNode and appends its resources
        /// as MaintenanceAccess entries. It then returns this collection, so the call can be
        /// assigned or chained. Unlike ConvertFromXml, it ignores the flat resourceaccess layout
        /// and every other wrapper, and it adds no defaults.
        /// </summary>
        public object ConvertMaintenanceAccessFromXml(XmlData xmlData, object converterFilter)
        {
            // Both arguments must be non-null; either being null stops the call before anything is
            // added.
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);
            ArgumentValidator.ValidateForNotNull("converterFilter", converterFilter);

            XPathNavigator entityNode;
            XPathNodeIterator iterateResource;

            // Retrieve maintenance access resources including admin user.
            entityNode = xmlData.XmlNode;
            // A null XmlNode is tolerated: the method then adds nothing and returns the collection
            // unchanged.
            if (entityNode != null)
            {
                // SelectSingleNode takes only the first maintenanceaccess child; any further
                // elements of that name are not read.
                entityNode = entityNode.SelectSingleNode("maintenanceaccess");

                // If maintenance access has a configuration in the process, use the settings.
                if (entityNode != null && !entityNode.IsEmptyElement)
                {
                    // IsEmptyElement is true only for a self-closing maintenanceaccess element. An
                    // element written with start and end tags but no children passes the test and
                    // simply produces no iterations.
                    iterateResource = entityNode.Select("resource");
                    while (iterateResource.MoveNext())
                    {
                        ResourceAccess maintenanceAccess = new ResourceAccess();
                        maintenanceAccess.AccessType = AccessType.MaintenanceAccess;
                        maintenanceAccess.ResourceIdentity = new ResourceIdentity();
                        XPathNavigator resourceIdNode = iterateResource.Current.SelectSingleNode("resourceid");
                        maintenanceAccess.ResourceIdentity.Id = resourceIdNode.Value;
                        XPathNavigator resourceNameNode = iterateResource.Current.SelectSingleNode("resourcename");
                        maintenanceAccess.ResourceIdentity.Name = resourceNameNode.Value;
                        XPathNavigator resourceTypeNode = iterateResource.Current.SelectSingleNode("resourcetype");
                        maintenanceAccess.ResourceIdentity.ResourceType = (ResourceType)resourceTypeNode.ValueAsInt;
                        XPathNavigator accessTypeNode = iterateResource.Current.SelectSingleNode("accesstype");
                        // As in ConvertFromXml's wrapper layout, the accesstype child holds the
                        // PermissionType, and the access type is fixed to MaintenanceAccess.
                        maintenanceAccess.PermissionType = (PermissionType)accessTypeNode.ValueAsInt;
                        this.Add(maintenanceAccess);
                    }
                }
            }

            // The returned instance holds any earlier entries plus the maintenance entries just
            // read.
            return this;
        }
		
		/// <summary>
		/// Converts the current object to xmlData format.
		/// </summary>
		/// <param name="existingXmlData">An XmlData object where the output will be written. The output
		/// holds one wrapper element per access type, each containing a resource element per access entry.
        /// </param>
        /// <param name="options">The conversion options, used to detect a locally protected process on export.</param>
        /// <returns>XmlData</returns>
        public XmlData ConvertToXml(XmlData existingXmlData, Object options)
		{
            // Only existingXmlData is validated. options may be null, which
            // GetProtectedAccessIfRequired treats as not protected.
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);

            // Discards any previous content, so the result holds only the wrappers appended below.
            // Each wrapper is appended as text, which gives twelve sibling elements in a fixed
            // order with no common root element.
            existingXmlData.Xml = string.Empty;

            // This scratch XmlData is shared by all sections. GetAccessTokenAsXml and
            // ConvertResourceAccessToXml overwrite its Xml on every call, so each result is read
            // immediately and never kept across sections.
            XmlData newXmlData = new XmlData();
            XmlElement wrapperElement;

            //
            // Add Maintenance Access
            //
            wrapperElement = existingXmlData.Document.CreateElement("maintenanceaccess");

            // Starts empty so that, for a process protected by this server, the maintenance
            // wrapper is written with no resource children.
            ResourceAccessCollection resourceAccesses = new ResourceAccessCollection();

            // Maintenance entries are exported only when the options do not identify a protected
            // process owned by this server. Example: ProcessExportOptions for a process whose
            // protected item carries the local ServerId gives true here, so maintenanceaccess is
            // written empty even if the collection holds maintenance entries.
            if (!GetProtectedAccessIfRequired(options))
            {
                resourceAccesses = FindResourcesForAccessType(AccessType.MaintenanceAccess);
            }
            // InnerXml parses the concatenated resource elements as children of the wrapper; an
            // empty string leaves the wrapper without children.
            wrapperElement.InnerXml = GetAccessTokenAsXml(newXmlData, resourceAccesses).Xml;
            // The wrapper's OuterXml is appended as text. The element is created by
            // existingXmlData.Document but never inserted into it; the Document only serves as the
            // factory.
            existingXmlData.Xml += wrapperElement.OuterXml;

            //
            // Add Creation Access
            //
            wrapperElement = existingXmlData.Document.CreateElement("creationaccess");

            // Every access type other than maintenance is exported without the protection check.
            ResourceAccessCollection accessTokens = FindResourcesForAccessType(AccessType.CreationAccess);
            wrapperElement.InnerXml = GetAccessTokenAsXml(newXmlData, accessTokens).Xml;
            existingXmlData.Xml += wrapperElement.OuterXml;

            //
            // Add Suspend Access
            //
            wrapperElement = existingXmlData.Document.CreateElement("suspendaccess");

            accessTokens = FindResourcesForAccessType(AccessType.SuspendAccess);
            wrapperElement.InnerXml = GetAccessTokenAsXml(newXmlData, accessTokens).Xml;
            existingXmlData.Xml += wrapperElement.OuterXml;

            //
            // Add Terminate Access
            //
            wrapperElement = existingXmlData.Document.CreateElement("terminateaccess");

            accessTokens = FindResourcesForAccessType(AccessType.TerminateAccess);
            wrapperElement.InnerXml = GetAccessTokenAsXml(newXmlData, accessTokens).Xml;
            existingXmlData.Xml += wrapperElement.OuterXml;

            //
            // Add Restart Access
            //
            wrapperElement = existingXmlData.Document.CreateElement("restartaccess");

            accessTokens = FindResourcesForAccessType(AccessType.RestartAccess);
            wrapperElement.InnerXml = GetAccessTokenAsXml(newXmlData, accessTokens).Xml;
            existingXmlData.Xml += wrapperElement.OuterXml;

            //
            // Add Hold Access
            //
            wrapperElement = existingXmlData.Document.CreateElement("holdaccess");

            accessTokens = FindResourcesForAccessType(AccessType.HoldAccess);
            wrapperElement.InnerXml = GetAccessTokenAsXml(newXmlData, accessTokens).Xml;
            existingXmlData.Xml += wrapperElement.OuterXml;

            //
            // Add Customiseaccess
            //
            wrapperElement = existingXmlData.Document.CreateElement("customiseaccess");

            accessTokens = FindResourcesForAccessType(AccessType.CustomizeAccess);
            if (accessTokens != null)
            {
                wrapperElement.InnerXml = GetAccessTokenAsXml(newXmlData, accessTokens).Xml;
                existingXmlData.Xml += wrapperElement.OuterXml;
            }

            //
            // Add Jobdetailviewaccess
            //
            wrapperElement = existingXmlData.Document.CreateElement("jobdetailviewaccess");

            // ViewAccess entries are written under jobdetailviewaccess, the name ConvertFromXml
            // reads. The order of wrappers here differs from the reader's order, which does not
            // matter because the reader looks each wrapper up by name.
            accessTokens = FindResourcesForAccessType(AccessType.ViewAccess);
            wrapperElement.InnerXml = GetAccessTokenAsXml(newXmlData, accessTokens).Xml; 
            existingXmlData.Xml += wrapperElement.OuterXml;

            //
            // Add Scanvrsprofileaccess
            //
            wrapperElement = existingXmlData.Document.CreateElement("scanvrsprofileaccess");

            // The scan VRS profile and separation profile wrappers follow the same pattern, and
            // each appears even when it has no entries.
            accessTokens = FindResourcesForAccessType(AccessType.ScanVrsProfileAccess);
            wrapperElement.InnerXml = GetAccessTokenAsXml(newXmlData, accessTokens).Xml;
            existingXmlData.Xml += wrapperElement.OuterXml;

            //
            // Add SeparationProfileAccess
            //
            wrapperElement = existingXmlData.Document.CreateElement("separationprofileaccess");

            accessTokens = FindResourcesForAccessType(AccessType.SeparationProfileAccess);
            wrapperElement.InnerXml = GetAccessTokenAsXml(newXmlData, accessTokens).Xml;
            existingXmlData.Xml += wrapperElement.OuterXml;

			//
			// Add UpdateDocumentContainerAccess
			//
			wrapperElement = existingXmlData.Document.CreateElement("updatedocumentcontaineraccess");

			// The document container and business data wrappers are written even when empty. On
			// reading, a present but empty wrapper keeps ConvertFromXml from adding its Everyone
			// default, which applies only to a missing element.
			accessTokens = FindResourcesForAccessType(AccessType.UpdateDocumentContainerAccess);
			wrapperElement.InnerXml = GetAccessTokenAsXml(newXmlData, accessTokens).Xml;
			existingXmlData.Xml += wrapperElement.OuterXml;

			//
			// Add EditBusinessDataAccess
			//
			wrapperElement = existingXmlData.Document.CreateElement("editbusinessdataaccess");

			accessTokens = FindResourcesForAccessType(AccessType.EditBusinessData);
			wrapperElement.InnerXml = GetAccessTokenAsXml(newXmlData, accessTokens).Xml;
			existingXmlData.Xml += wrapperElement.OuterXml;

            // The returned object is the argument itself, now holding only the generated wrappers.
            return existingXmlData;
		}

		/// <summary>
		/// Writer only MaintenanceAccess Element and its Child Element to XML
		/// </summary>
		/// <param name="existingXmlData">An XmlData object where the output will be written. </param>
		/// <returns>XmlData</returns>
		public XmlData ConvertMaintenanceAccessToXml(XmlData existingXmlData)
		{
			// Writes the same maintenance section as ConvertToXml but without the protection
			// check, so every MaintenanceAccess entry is included; the previous Xml content is
			// discarded first.
			ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);

			existingXmlData.Xml = string.Empty;

            XmlData newXmlData = new XmlData();
            XmlElement wrapperElement;

            //
            // Add Maintenance Access
            //
            wrapperElement = existingXmlData.Document.CreateElement("maintenanceaccess");

            // An empty match still produces a maintenanceaccess wrapper, just with no resource
            // children.
            ResourceAccessCollection resourceAccesses = FindResourcesForAccessType(AccessType.MaintenanceAccess);
            wrapperElement.InnerXml = GetAccessTokenAsXml(newXmlData, resourceAccesses).Xml;
            existingXmlData.Xml += wrapperElement.OuterXml;
			// The output is a single maintenanceaccess element, the shape that
			// ConvertMaintenanceAccessFromXml reads.
			return existingXmlData;
		}

		/// <summary>
		/// Finds all the collection items having specific access type
		/// </summary>
		/// <param name="accessType">The access type to match</param>
		/// <returns>A new instance of ResourceAccessCollection having specified accessType</returns>
		public ResourceAccessCollection FindResourcesForAccessType(AccessType accessType)
		{
			// A new collection is returned on every call. It is empty when nothing matches and
			// never null, so callers can enumerate it without a check. The matched items are added
			// as they are, without conversion.
			ResourceAccessCollection matchingResourceAccesses = new ResourceAccessCollection();
            // Matching compares AccessType only, so resource and permission values play no part;
            // matches are added in the order FindAll yields them.
            foreach (ResourceAccess accessToken in FindAll(s => s.AccessType == accessType))
			{
				matchingResourceAccesses.Add(accessToken);
			}

			return matchingResourceAccesses;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns the access tokens of the given collection as an XML string.
        /// </summary>
        /// <param name="existingXmlData">The XmlData object used to build and hold the output.</param>
        /// <param name="accessTokens">The access tokens to convert.</param>
        /// <returns>An XmlData holding the XML representation of the access tokens</returns>
        private XmlData GetAccessTokenAsXml(XmlData existingXmlData, ResourceAccessCollection accessTokens)
        {
            // Builds the fragment by concatenating one resource element per token. Example: two
            // tokens give two adjacent resource elements with no wrapper; no tokens give an empty
            // string.
            string accessTokenXml = string.Empty;

            foreach (ResourceAccess accessToken in accessTokens)
            {
                // The returned object's Xml must be taken right away, because the next iteration's
                // call overwrites the same existingXmlData.
                accessTokenXml += ConvertResourceAccessToXml(accessToken, existingXmlData).Xml;
            }

            // Overwrites the shared object's Xml with the full fragment; callers read Xml
            // immediately, before the next section reuses the object.
            existingXmlData.Xml = accessTokenXml;
            return existingXmlData;
        }

        /// <summary>
        /// To simulate the Export of a process if a process security item is required.
        /// This is due to the process security items only using the localised ServerId
        /// whereas other SPA items will using ServerIds of process package.
        /// </summary>
        /// <param name="options">The object of the options</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Need to allow build to succeed")]
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification="Required")]
        private bool GetProtectedAccessIfRequired(Object options)
        {
            // Returns true only when all of these hold: options is a ProcessExportOptions whose
            // ProcessIdentity has a non-empty Id, a protected item for that process is found, and
            // that item's ServerId equals GlobalSettings.ServerId. Every other case yields false,
            // including null options and other option types.
            ProtectedItem resultItem = null;
            ProtectedItem currentItem = null;
            bool protectedAccessRequired = false;
            // The is test is false for null, so null options fall straight through to a false
            // result.
            if (options is ProcessExportOptions)
            {
                ProcessExportOptions exportOptions = (ProcessExportOptions)options;

                // Try to locate process
                if (exportOptions.ProcessIdentity != null && !string.IsNullOrEmpty(exportOptions.ProcessIdentity.Id))
                {
                    // Builds a lookup key from the process Id and the Process item type; FindItem
                    // decides what counts as a match and leaves resultItem null when nothing is
                    // found.
                    currentItem = new ProtectedItem(exportOptions.ProcessIdentity.Id, SpaPackageItemType.Process);
                    resultItem = exportOptions.ProtectedItems.FindItem(currentItem); 
                }
            }
            // The SPA Export also returns SPA items as protected but in this case 
            // we do nothing as the ServerIds in the access tokens would be
            // returned in entityIdData - not in a separate collection as this process

            if (resultItem != null && resultItem.ServerId == GlobalSettings.ServerId) 
            {
                // We have a local protected resource so must deal with it and not pass it back
                // to full process as a simulation of gett protected process
                protectedAccessRequired = true;
            }

            return protectedAccessRequired;
        }

        /// <summary>
        /// Converts resource access information into XML format.
        /// </summary>
        /// <param name="resourceAccess">The resource access (also contains resource) instance to convert to xml</param>
        /// <returns>XmlData</returns>
        private XmlData ConvertResourceAccessToXml(ResourceAccess resourceAccess, XmlData existingXmlData)
        {
            // Take the untyped XmlDocument that the original implementation used and add
            // the new data to it. 
            XmlElement al = existingXmlData.Document.CreateElement("resource");

            // Children are appended in a fixed order: resourcetype, resourcename, resourceid,
            // serverid, unavailability, accesstype, seqassignorder, excluded. The readers in this
            // class look children up by name, so they do not depend on this order.
            XmlElement resourceTypeElement = existingXmlData.Document.CreateElement("resourcetype");
            // Enum values are written as numbers. The cast to short and the invariant culture give
            // plain digits, for example a type value of 3 becomes "3", which the readers parse
            // back with ValueAsInt.
            resourceTypeElement.InnerText = Convert.ToString((short)resourceAccess.ResourceIdentity.ResourceType, CultureInfo.InvariantCulture);
            al.AppendChild(resourceTypeElement);

            XmlElement resourceNameElement = existingXmlData.Document.CreateElement("resourcename");
            // Name and Id are written as given. Setting InnerText escapes markup characters, so
            // the stored text reads back unchanged through Value.
            resourceNameElement.InnerText = resourceAccess.ResourceIdentity.Name;
            al.AppendChild(resourceNameElement);

            XmlElement resourceIdElement = existingXmlData.Document.CreateElement("resourceid");
            resourceIdElement.InnerText = resourceAccess.ResourceIdentity.Id;
            al.AppendChild(resourceIdElement);

            // Every exported resource is stamped with this server's GlobalSettings.ServerId rather
            // than a value taken from the entry; the readers in this class do not read serverid.
            XmlElement serverIdElement = existingXmlData.Document.CreateElement("serverid");
            serverIdElement.InnerText = GlobalSettings.ServerId;
            al.AppendChild(serverIdElement);

            // unavailability, seqassignorder and excluded are written with constant values and are
            // not read back by this class.
            XmlElement unavailabilityElement = existingXmlData.Document.CreateElement("unavailability");
            unavailabilityElement.InnerText = "Default";
            al.AppendChild(unavailabilityElement);

            XmlElement accessTypeElement = existingXmlData.Document.CreateElement("accesstype");
            // PermissionType is written under the accesstype element; the access type itself is
            // conveyed only by the enclosing wrapper element.
            accessTypeElement.InnerText = Convert.ToString((short)resourceAccess.PermissionType, CultureInfo.InvariantCulture);
            al.AppendChild(accessTypeElement);

            XmlElement seqAssignOrderElement = existingXmlData.Document.CreateElement("seqassignorder");
            seqAssignOrderElement.InnerText = "0";
            al.AppendChild(seqAssignOrderElement);

            XmlElement excludedElement = existingXmlData.Document.CreateElement("excluded");
            excludedElement.InnerText = "0";
            al.AppendChild(excludedElement);

            // Overwrites the shared existingXmlData's Xml with just this one element and returns
            // the same object, so the caller must copy the text before making the next call.
            existingXmlData.Xml = al.OuterXml;
            return existingXmlData;
        }

        #endregion
    }

    #endregion
}
