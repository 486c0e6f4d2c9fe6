/*
 * Defines the serializable collections and filter types used to pass resources, work patterns,
 * ACLs and related records through data contracts. ResourceCollection is the only type with real
 * behaviour: it finds a resource by user id, imports resources from XPDL nodes, and adds resources
 * while skipping ones whose identity id is already present. During XPDL import, per-node failures
 * are recorded in the package-level warnings list instead of stopping the loop.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.Xpdl;
using DalsaTix.Core.Model.Server;
using System.Text;

namespace DalsaTix.Core.Model.Resources
{
  [CollectionDataContractAttribute]
  public class OnLoanResourceAvailabilityCollection : BaseCollection<OnLoanResourceAvailability>
  {

  }

  [CollectionDataContractAttribute]
  public class ResourceAvailabilityCollection : BaseCollection<ResourceAvailability>
  {
  }

  [CollectionDataContractAttribute]
  public class ResourceExtensionFieldCollection : BaseCollection<ResourceExtensionField>
  {
  }

  [CollectionDataContractAttribute]
  public class ResourceOnLoanCollection : BaseCollection<ResourceOnLoan>
  {
  }

  [CollectionDataContractAttribute]
  public class ServerResourceCollection : BaseCollection<ServerResource>
  {
  }

  [DataContractAttribute]
  public class SupervisorFilter
  {
    #region Members
    [DataMemberAttribute]
    public ResourceIdentity ResourceIdentity { get; set; }

    [DataMemberAttribute]
    public CategoryIdentity CategoryIdentity { get; set; }

    [DataMemberAttribute]
    public short ManagerialLevel { get; set; }

    #endregion
  }

  [CollectionDataContractAttribute]
  public class WorkPatternAuditLogEntryCollection : BaseCollection<WorkPatternAuditLogEntry>
  {
  }

  /// <summary>
  /// FromDate and ToDate are nullable, so either bound of the date range can be left unset.
  /// </summary>
  [DataContractAttribute]
  public class WorkPatternAuditLogFilter
  {
    #region Members

    [DataMemberAttribute]
    public WorkPattern WorkPatternIdentity { get; set; }

    [DataMemberAttribute]
    public ResourceIdentity ResourceIdentity { get; set; }

    [DataMemberAttribute]
    public DateTime? FromDate { get; set; }

    [DataMemberAttribute]
    public DateTime? ToDate { get; set; }

    #endregion
  }

  [CollectionDataContractAttribute]
  public class WorkPatternCollection : BaseCollection<WorkPattern>
  {
  }

  [CollectionDataContractAttribute]
  public class NoteIdentityCollection : BaseCollection<NoteIdentity>
  {

  }

  [CollectionDataContractAttribute]
  public class DelegateInfoCollection : BaseCollection<DelegateInfo>
  {
  }

  [CollectionDataContractAttribute]
  public class LoggedOnUserCollection : BaseCollection<LoggedOnUser>
  {
  }

  [CollectionDataContractAttribute]
  public class ResourceProcessSkillLevelCollection : BaseCollection<ResourceProcessSkillLevel>
  {
  }


  [DataContractAttribute]
  public class ResourceAcl
  {
    #region members

    [DataMemberAttribute()]
    public ResourceIdentity ResourceIdentity { get; set; }

    [DataMemberAttribute()]
    public AclType AclType { get; set; }

    [DataMemberAttribute()]
    public PermissionType PermissionType { get; set; }

    #endregion
  }

  [CollectionDataContractAttribute]
  public class ResourceAclCollection : BaseCollection<ResourceAcl>, IXmlConvertible
  {

    #region IXmlConvertable Members

    public object ConvertFromXml(XmlData xmlData, object converterFilter)
    {			
			ArgumentValidator.ValidateForNotNull("xmlData", xmlData);
			return null;
    }

    public XmlData ConvertToXml(XmlData existingXmlData, object options)
    {
			ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
			return existingXmlData;
		}

    #endregion
  }

  [CollectionDataContractAttribute]
  public class ResourceCollection : BaseCollection<Resource>
  {
    #region Public Methods
    /// <summary>
    /// Scans the collection in order and returns the first resource whose user id matches, using an
    /// ordinal ignore-case comparison, so "JSmith" finds "jsmith"; returns null when nothing
    /// matches or the collection is empty.
    /// </summary>
    public Resource FindResource(string userId)
    {
      foreach (Resource resource in this)
      {
        if (String.Compare(resource.Identity.UserId, userId, StringComparison.OrdinalIgnoreCase) == 0)
          return resource;
      }
      return null;
    }

    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
    public void ConvertFromXpdl(XmlNodeList resourceList, string categoryId, bool serverLevel, XpdlPackageLevelElement packageLevelElements)
    {
      ArgumentValidator.ValidateForNotNull("resourceList", resourceList);
      ArgumentValidator.ValidateForNotNull("packageLevelElements", packageLevelElements);
			string failedElementNames = string.Empty;
			foreach (XmlNode resourceNode in resourceList)
      {
        // Only a server-level node can convert to a worker, which the casts to WorkerResource
        // need, so such a node starts as a WorkerResource.
        Resource tempResource = serverLevel ? new WorkerResource() : new Resource();
        // The category and server id are assigned before conversion; the same categoryId is later
        // reused as a worker's WorkingCategory.
        tempResource.Category = new CategoryIdentity(categoryId, string.Empty);
        tempResource.Server = new ServerIdentity();
        tempResource.Server.Id = GlobalSettings.ServerId;
        try
        {
          tempResource.ConvertFromXpdl(resourceNode, serverLevel, packageLevelElements);
          // Nonhuman-only resources are parsed but never added to the collection.
          if ((tempResource.Identity.ResourceType != ResourceType.NonhumanOnly))
          {
            // The cast is valid because a Worker type is only expected from a server-level node,
            // which was created as a WorkerResource.
            if ((tempResource.Identity.ResourceType == ResourceType.Worker))
              ((WorkerResource)tempResource).WorkingCategory = new CategoryIdentity(categoryId, string.Empty);
            Add(tempResource);
          }

        }
        catch (UserException exception)
        {
          XpdlImportError xpdlImportError = new XpdlImportError();
          xpdlImportError.FailedReason = exception.Message;
          string newElementName = Strings.GetString(StringName.Resource);
          if ((tempResource.Identity != null))
            newElementName += tempResource.Identity.Name;
          xpdlImportError.ElementName = newElementName;
          packageLevelElements.WarningsAndErrors.Add(xpdlImportError);
        }
        catch (System.Exception)
        {
					string failedElementName = string.Empty;
	        if ((tempResource.Identity != null))
		        failedElementName += tempResource.Identity.Name;
					failedElementNames = XpdlUtilityMethods.HandleImportErrors(failedElementNames, failedElementName, false);
        }
      }

			// The combined entry is added only when the accumulated names are non-empty. It
			// carries the generic unknown-error message as its reason.
			if (!string.IsNullOrEmpty(failedElementNames))
			{
				XpdlImportError xpdlImportError = new XpdlImportError();
				xpdlImportError.FailedReason = Strings.GetString(StringName.GenericUnknownErrorMessage);
				xpdlImportError.ElementName = failedElementNames;
				packageLevelElements.WarningsAndErrors.Add(xpdlImportError);
			}
		}

    /// <summary>
    /// Uniqueness is judged by Identity.Id through a linear Find, so the first resource with a
    /// given id wins and later ones are silently dropped. Adding n resources this way costs O(n²)
    /// comparisons.
    /// </summary>
    public void AddUniqueResource(Resource resource)
    {
      Resource resourceFound = Find(delegate(Resource tempResource) { return tempResource.Identity.Id == resource.Identity.Id; });
      if (resourceFound == null)
        Add(resource);
    }

    /// <summary>
    /// A null or empty argument does nothing. Duplicates inside the argument itself are also
    /// dropped, because each check sees the resources added earlier in the same loop.
    /// </summary>
    public void AddUniqueRange(ResourceCollection resources)
    {
      if (resources != null && resources.Count > 0)
      {
        foreach (Resource resource in resources)
          AddUniqueResource(resource);
      }
    }
    #endregion
  }

  [CollectionDataContractAttribute]
  public class ResourceDetailsCollection : BaseCollection<ResourceDetails>
  {

  }
}
