using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.XPath;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.WorkAllocation;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Queries;

namespace DalsaTix.Core.Model.Resources
{
    /// <summary>
    /// An ordered list of resources for a step, with helpers for delegation, exclusion, ordering
    /// and de-duplication.
    /// </summary>
    [CollectionDataContract]
    public class ActivityResourceCollection : BaseCollection<ActivityResource>
    {

        /// <summary>
        /// Add a list of resources to collection.
        /// </summary>
        public void AddResources(ResourceIdentityCollection resources)
        {
            ArgumentValidator.ValidateForNotNull("resources", resources);
            foreach (ResourceIdentity resourceIdentity in resources)
            {
                ActivityResource activityResource = new ActivityResource();
                activityResource.Id = resourceIdentity.Id;
                this.Add(activityResource);
            }
        }

        /// <summary>
        /// Find resource in back list.
        /// </summary>
        /// <param name="resourceId">Resource id.</param>
        public ActivityResource FindResource(string resourceId)
        {
            foreach (ActivityResource activityResource in this)
            {
                // Returns the first match only, comparing ids with ordinal equality.
                if (activityResource.Id == resourceId)
                {
                    return activityResource;
                }
            }
            return null;
        }

        /// <summary>
        /// Determines whether according to this list of resources, the typical day resource needs to be used at runtime.
        /// </summary>
        public bool UseDynamicResources()
        {
            foreach (ActivityResource activityResource in this)
            {
                if (activityResource.Dynamic)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Append new resources to the collection.
        /// </summary>
        public void Append(ActivityResourceCollection newResources, bool ignoreDuplicates)
        {
            ArgumentValidator.ValidateForNotNull("newResources", newResources);
            foreach (ActivityResource newResource in newResources)
            {
                bool doAppend = true;
                if (ignoreDuplicates)
                {
                    // Only entries already in this collection are checked, including ones added
                    // earlier in this loop. Two duplicates inside newResources therefore add just
                    // one copy.
                    ActivityResource foundResource = this.FindResource(newResource.Id);
                    if (foundResource != null)
                    {
                        doAppend = false;
                    }
                }
                if (doAppend)
                {
                    this.Add(newResource);
                }
            }
        }

        /// <summary>
        /// Remove resource according to the resource id.
        /// </summary>
        public bool RemoveResource(string resourceId)
        {
            bool find = false;
            for (int i = 0; i < Count; i++)
            {
                ActivityResource candidate = this[i];
                // Every matching entry is removed, not just the first. Stepping i back keeps the
                // element that shifts into the removed slot from being skipped.
                if (resourceId == candidate.StaticResource.Id)
                {
                    this.RemoveAt(i);
                    find = true;
                    i = i - 1;
                }
            }
            return find;
        }

        /// <summary>
        /// Removes a set of resources.
        /// </summary>
        public void RemoveResources(ActivityResourceCollection resourcesToBeRemoved)
        {
            ArgumentValidator.ValidateForNotNull("resourcesToBeRemoved", resourcesToBeRemoved);
            foreach (ActivityResource resource in resourcesToBeRemoved)
            {
                this.RemoveResource(resource.Id);
            }
        }

        /// <summary>
        /// Convert an activity resource list to list of resource id.
        /// </summary>
        public ResourceIdentityCollection ConvertToResourceIdentityCollection()
        {
            ResourceIdentityCollection resources = new ResourceIdentityCollection();
            foreach (ActivityResource activityResource in this)
            {
                // Adds the same StaticResource references, not copies, so edits through the result
                // affect these entries. Null StaticResource entries are added as null.
                resources.Add(activityResource.StaticResource);
            }
            return resources;
        }

        /// <summary>
        /// A null collection leaves the list untouched; a non-null one, even empty, replaces all
        /// entries with the delegatees.
        /// </summary>
        public void SetDelegate(DelegateInfoCollection delegateCollection)
        {
            if (delegateCollection != null)
            {
                this.Clear();
                foreach (DelegateInfo delegateInfo in delegateCollection)
                {
                    ActivityResource activityResource = new ActivityResource();
                    activityResource.DelegatorResourceId = delegateInfo.Delegator;                   
                    activityResource.StaticResource = new ResourceIdentity();
                    activityResource.StaticResource.Id=delegateInfo.Delegatee.Id;
                    
                    Add(activityResource);
                }
            }
        }

        /// <summary>
        /// Set to the delegatee if necessary.
        /// </summary>
        public void SetDelegateeInfoIfNecessary(ActivityResource resource)
        {
            if (resource != null)
            {
                foreach (ActivityResource activityResource in this)
                {
                    if (activityResource.DelegatorResourceId != null)
                    {
                        // Only the first delegation whose delegator matches is updated.
                        if (resource.StaticResource.Id == activityResource.DelegatorResourceId.Id)
                        {
                            activityResource.SubNodeId = resource.SubNodeId;
                            activityResource.SequentialOrder = resource.SequentialOrder;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Set subnode Id for each resource if necessary (based on whether the resource has concurrent access right). 
        /// Set the delegatee to its real resource id if one resource has delegator. 
        /// So that the resource id in the list identifies the real node to claim the task if the step processing mode is 'Auto',
        /// </summary>
        public void ProcessUsableResources(bool concurrentAccess, ActivityResourceCollection delegations)
        {
            if (delegations != null)
            {
                // With concurrent access each resource gets its own sub-node 1, 2, 3…; without it
                // all get 0. Nothing happens at all when delegations is null.
                short subNodeSeq = 0;
                foreach (ActivityResource resource in this)
                {
                    if (concurrentAccess)
                    {
                        subNodeSeq++;
                    }
                    resource.SubNodeId = subNodeSeq;
                    delegations.SetDelegateeInfoIfNecessary(resource);
                }
            }
        }

        /// <summary>
        /// Retrieve minimal OrderNo among resources.
        /// </summary>
        public short RetrieveMinOrderNoResource()
        {
            // With an empty collection this returns 32767 (short.MaxValue); callers must treat
            // that as "no resources".
            short minOrderNo = 32767;
            foreach (ActivityResource activityResource in this)
            {
                if (activityResource.SequentialOrder < minOrderNo)
                {
                    minOrderNo = activityResource.SequentialOrder;
                }
            }
            return minOrderNo;
        }

        /// <summary>
        /// Retrieve largest OrderNo among resources.
        /// </summary>
        public short RetrieveMaxOrderNoResource()
        {
            // With an empty collection, or when every order is zero or negative, this returns 0.
            short maxOrderNo = 0;
            foreach (ActivityResource activityResource in this)
            {
                if (activityResource.SequentialOrder > maxOrderNo)
                {
                    maxOrderNo = activityResource.SequentialOrder;
                }
            }
            return maxOrderNo;
        }

        /// <summary>
        /// Add a single resource to the collection. No SequentialOrder need to be Added.
        /// </summary>
        public void AddResource(string resourceId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
            // This one id is silently never added; no exception is raised for it.
            if (resourceId != "7DF43CCDF24611D2804B00104B71BD10")
            {
                ActivityResource activityResource = new ActivityResource();
                activityResource.Id = resourceId;
                this.Add(activityResource);
            }
        }

        /// <summary>
        /// Appends a collection of Excluded resources to the collection. The exclusion flag is set to true here.
        /// </summary>
        public void AppendExcludedResources(ActivityResourceCollection excludedResources)
        {
            ArgumentValidator.ValidateForNotNull("excludedResources", excludedResources);
            foreach (ActivityResource excludedResource in excludedResources)
            {
                ActivityResource resource = this.FindResource(excludedResource.Id);
                if (resource == null)
                {
                    // The incoming object is added and flagged in place, so the flag is also
                    // visible to the caller's collection.
                    excludedResource.Excluded = true;
                    this.Add(excludedResource);
                }
                else
                {
                    resource.Excluded = true;
                }
            }
        }

        /// <summary>
        /// Gathers the usable and excluded resources from the resourceCollection into usableResources and excludedResources.
        /// </summary>
        /// <param name="getExcludedResourcesOnly">If true, send back only the excluded resources in the Collection. Do not empty the usableResources.</param>
        public void FilterResources(ActivityResourceCollection usableResources, ActivityResourceCollection excludedResources, bool getExcludedResourcesOnly)
        {
            ArgumentValidator.ValidateForNotNull("usableResources", usableResources);
            ArgumentValidator.ValidateForNotNull("excludedResources", excludedResources);

            // In excluded-only mode usableResources keeps its earlier contents, but
            // excludedResources is always cleared first.
            if (!getExcludedResourcesOnly)
                usableResources.Clear();
            excludedResources.Clear();
            foreach (ActivityResource activityResource in this)
            {
                if (activityResource.Excluded)
                {
                    excludedResources.Add(activityResource);
                }
                else if (!getExcludedResourcesOnly)
                {
                    usableResources.Add(activityResource);
                }
            }
        }

        /// <summary>
        /// check existing of resource based on the orderNo 
        /// </summary>
        /// <param name="resource">resource</param>
        /// <param name="useOrder">If judge the existence according to the resource order</param>
        public bool FindStaticResourceWithOrder(ActivityResource resource, bool useOrder)
        {
            if (resource != null)
            {
                foreach (ActivityResource listResource in this)
                {
                    if (useOrder)
                    {
                        if (resource.Id == listResource.Id && resource.SequentialOrder == listResource.SequentialOrder)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        if (resource.Id == listResource.Id)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// check existing of resource based on the orderNo 
        /// </summary>
        /// <param name="resource">resource</param>
        /// <param name="useOrder">If judge the existence according to the resource order.</param>
        public bool FindDynamicResourceWithOrder(ActivityResource resource, bool useOrder)
        {
            if (resource != null)
            {
                foreach (ActivityResource listResource in this)
                {
                    if (useOrder)
                    {
                        // Entries without a DynamicResourceVariable are skipped; the searched
                        // resource must have one set.
                        if (listResource.DynamicResourceVariable != null
                            && resource.DynamicResourceVariable.Id == listResource.DynamicResourceVariable.Id
                            && resource.SequentialOrder == listResource.SequentialOrder)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        if (listResource.DynamicResourceVariable != null
                            && resource.DynamicResourceVariable.Id == listResource.DynamicResourceVariable.Id)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// check existing of resource based on the orderNo 
        /// </summary>
        /// <param name="resource">resource</param>
        /// <param name="useOrder">If judge the existence according to the resource order</param>
        public bool FindSameResourceWithOrder(ActivityResource resource, bool useOrder)
        {
            bool isfound=false;
            if (resource != null)
            {
                if (!resource.Dynamic)
                {
                    isfound = FindStaticResourceWithOrder(resource, useOrder);
                }
                else
                {
                    isfound = FindDynamicResourceWithOrder(resource, useOrder);
                }
            }
           return  isfound;
        }

        /// <summary>
        /// Sorts the collection according to the SequentialOrder key.
        /// </summary>
        public void SortByOrder()
        {
            // OrderBy is a stable sort, so entries with equal order keep their relative position.
            // ToArray snapshots the entries before Clear. The result is renumbered from 1, e.g.
            // orders 5, 2, 5 become 1, 2, 3 in the sequence 2, 5, 5.
            var sortedResources = this.ToArray().OrderBy(pet => pet.SequentialOrder);
            this.Clear();
            short orderNo = 1;
            foreach (ActivityResource resource in sortedResources)
            {
                resource.SequentialOrder = orderNo++;
                this.Add(resource);
            }
        }

        /// <summary>
        /// Sorts the collection according to the Name key.
        /// </summary>
        public void SortByName()
        {
            // Null names sort first. Name throws if any entry has no StaticResource.
            var sortedResources = this.ToArray().OrderBy(pet => pet.Name);
            this.Clear();
            short orderNo = 1;
            foreach (ActivityResource resource in sortedResources)
            {
                resource.SequentialOrder = orderNo++;
                this.Add(resource);
            }
        }

        /// <summary>
        /// add the specified resources to again, and reset the order no.
        /// <param name="startOrderNo">The order no to be the start point. </param>
        /// <param name="usableResources">The resources available</param>
        /// </summary>
        public void AddResourcesWithOrder(short startOrderNo, ActivityResourceCollection usableResources)
        {
            if (usableResources != null)
            {
                foreach (ActivityResource resource in usableResources)
                {
                    // An entry whose id is already present keeps its own order and is still added,
                    // so duplicate ids can result. New entries get max(current max, startOrderNo)
                    // + 1, e.g. max 3 with start 5 gives 6. The max is recomputed after each add.
                    bool isfound = FindStaticResourceWithOrder(resource, false);
                    if (!isfound)
                    {
                        short maxOrderNo = RetrieveMaxOrderNoResource();
                        if (startOrderNo > maxOrderNo)
                            maxOrderNo = startOrderNo;
                        // reset the order
                        resource.SequentialOrder = (short)(maxOrderNo + 1);
                    }
                    this.Add(resource);
                }
            }
        }

        /// <summary>
        /// Add a RoleResourceCollection
        /// </summary>
        public void AddRoleResource(string resourceId, short subNodeId, string roleId, string roleName, short sequentialOrder)
        {
            ActivityResource activityResource = new ActivityResource();
            activityResource.Id = resourceId;
            activityResource.SubNodeId = subNodeId;
            // The role is kept as AssignedResource, while Id holds the resolved resource it maps
            // to.
            activityResource.AssignedResource = new ResourceIdentity() { Id = roleId, Name = roleName };
            activityResource.SequentialOrder = sequentialOrder;
            this.Add(activityResource);  
        }
    }
}
