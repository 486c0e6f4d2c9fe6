/*
 * Rewrites display names and descriptions in place on process, skin, work queue, job, activity,
 * state, milestone, role, category, SLA and page-rendition objects, using strings for the current
 * culture, and does nothing when GlobalSettings.EnableMultilingualProcesses is off. Every lookup
 * builds a LocalisationIdentity from an owner Id, a version, the culture name and an owner type.
 * It asks a ServerReader for that owner's LocalisedStringCollection, then finds an entry by a key
 * made from a LocalisationIdentityIds constant, an underscore and an item's id or name. A value
 * replaces the current text only when the entry exists and is non-empty, so untranslated items
 * keep their text. Collection entry points first gather de-duplicated identities with the private
 * GetAll... helpers, fetch them in one GetLocalizedStringsCollection call, then pick each item's
 * strings by owner Id and version. The Ids and versions a helper gathers must therefore match the
 * ones later used to pick.
 */
namespace DalsaTix.Core.Localization
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Xml;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Constants;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Milestones;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Queries;
    using DalsaTix.Core.Model.Roles;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Skins;
    using DalsaTix.Core.Model.States;
    using DalsaTix.Core.Model.WorkQueueDefinitions;
    using DalsaTix.Core.Server;
    using DalsaTix.Integration.Common.Utilities;

    /// <summary>
    /// A static class with no state apart from two owner-Id constants. Each member either mutates
    /// the objects passed in or, for LocalizeProcessName and LocalizeSlaStatusCollection, returns a
    /// result. Each method creates its own ServerReader for its requests.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Ok")]
    public static class LocalizationHelper
    {
        /// <summary>
        /// Owner Id under which the SLA status strings are requested. It is used by
        /// LocalizeSlaStatusCollection and by both job-activity summary paths, including as the
        /// fallback owner when a grouped summary has no process Id.
        /// </summary>
        private const string SlaStatusOwnerId = "7EEB1BCB082E4BBE87447679A4106897";

        /// <summary>
        /// Owner Id under which LocalizePageRenditions requests page rendition names.
        /// </summary>
        private const string PageRenditionOwnerId = "A85C727BA2D84AD297F4CF2C5978143D";

        /// <summary>
        /// Localizes a work queue in three steps that share one work queue definition string
        /// collection: the definition identity's name, then every job activity summary (process,
        /// node, state, SLA, action and field texts), then the work queue's field summaries. When
        /// the identity is null or has no Id, no definition strings are fetched. The summaries are
        /// still localized from their process strings, and field localization is skipped.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Workqueue", Justification = "ok")]
        [SuppressMessage("Microsoft.NamDing", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "workQueue", Justification = "ok")]
        public static void LocalizeWorkqueue(WorkQueue workQueue, WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
        {
            if (GlobalSettings.EnableMultilingualProcesses && workQueue != null)
            {
                ServerReader serverReader = new ServerReader();
                LocalisedStringCollection localisedStringCollectionForWorkqueueDefinition = null;

                // Version is always 0 for work queue definition owners throughout this class.
                if (workQueueDefinitionIdentity != null && !string.IsNullOrEmpty(workQueueDefinitionIdentity.Id))
                {
                    LocalisationIdentity workqueueIdentity = new LocalisationIdentity
                                                                 {
                                                                     Id = workQueueDefinitionIdentity.Id,
                                                                     Version = 0,
                                                                     Language = LocalisationHelper.GetCurrentCulture().Name,
                                                                     OwnerType = OwnerType.WorkQueueDefinition
                                                                 };
                    // The same collection is reused below for the work queue name and field texts
                    // of every summary, so it is fetched once here rather than once per summary.
                    localisedStringCollectionForWorkqueueDefinition = serverReader.GetLocalizedStrings(workqueueIdentity);
                    InternalLocalizeWorkQueueDefinitionIdentity(workQueueDefinitionIdentity, localisedStringCollectionForWorkqueueDefinition);
                }

                // Runs even when the definition collection is null.
                // InternalLocalizeJobActivitySummary then skips the work queue name, and
                // InternalLocalizeWorkQueueDefinitionFields returns at once for a null collection.
                LocalizeJobActivitySummaryCollection(workQueue.JobActivitySummaryCollection, localisedStringCollectionForWorkqueueDefinition, workQueueDefinitionIdentity);

                // Field display names depend only on the definition strings, so without them there
                // is nothing to look up.
                if (localisedStringCollectionForWorkqueueDefinition != null)
                {
                    InternalLocalizeWorkQueueDefinitionFieldSummaryCollection(workQueue.WorkQueueFields, localisedStringCollectionForWorkqueueDefinition);
                }
            }
        }

        /// <summary>
        /// Same three-step flow as LocalizeWorkqueue, applied to a JobActivities container's
        /// summaries and WorkQueueFields instead of a WorkQueue's.
        /// </summary>
        public static void LocalizeJobActivities(JobActivities jobActivities, WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
        {
            if (GlobalSettings.EnableMultilingualProcesses && jobActivities != null)
            {
                ServerReader serverReader = new ServerReader();
                LocalisedStringCollection localisedStringCollectionForWorkqueueDefinition = null;

                if (workQueueDefinitionIdentity != null && !string.IsNullOrEmpty(workQueueDefinitionIdentity.Id))
                {
                    LocalisationIdentity workqueueIdentity = new LocalisationIdentity
                    {
                        Id = workQueueDefinitionIdentity.Id,
                        Version = 0,
                        Language = LocalisationHelper.GetCurrentCulture().Name,
                        OwnerType = OwnerType.WorkQueueDefinition
                    };
                    localisedStringCollectionForWorkqueueDefinition = serverReader.GetLocalizedStrings(workqueueIdentity);
                    InternalLocalizeWorkQueueDefinitionIdentity(workQueueDefinitionIdentity, localisedStringCollectionForWorkqueueDefinition);
                }

                LocalizeJobActivitySummaryCollection(jobActivities.JobActivitySummaryCollection, localisedStringCollectionForWorkqueueDefinition, workQueueDefinitionIdentity);

                if (localisedStringCollectionForWorkqueueDefinition != null)
                {
                    InternalLocalizeWorkQueueDefinitionFieldSummaryCollection(jobActivities.WorkQueueFields, localisedStringCollectionForWorkqueueDefinition);
                }
            }
        }

        /// <summary>
        /// Localizes grouped activity summaries so that each group's GroupByValue shows translated
        /// text. Which strings are fetched and which key is searched depend on
        /// groupByField.FieldType.
        /// </summary>
        public static void LocalizeJobActivities(JobActivitiesSummaryCollection jobActivities, ActivityField groupByField)
        {
            // Validation comes before the multilingual check, so a null groupByField throws even
            // when multilingual processes are disabled or the collection is null.
            ArgumentValidator.ValidateForNotNull("Group By Field", groupByField);
            if (GlobalSettings.EnableMultilingualProcesses && jobActivities != null)
            {
                LocalizeJobActivitySummaryCollection(jobActivities, groupByField);
            }
        }

        /// <summary>
        /// Localizes a skin from three string sets. The base process supplies unmodified node
        /// texts, the skin itself supplies its name, its description and modified node texts, and
        /// the capture constants supply the category name.
        /// </summary>
        public static void LocalizeSkin(Skin skin)
        {
            if (GlobalSettings.EnableMultilingualProcesses)
            {
                if (skin != null)
                {
                    ServerReader serverReader = new ServerReader();
                    LocalisationIdentity identity = new LocalisationIdentity
                    {
                        Id = skin.ProcessId,
                        Version = skin.ProcessVersion,
                        Language = LocalisationHelper.GetCurrentCulture().Name,
                        OwnerType = OwnerType.Process
                    };

                    LocalisedStringCollection localisedStringCollectionForProcess = serverReader.GetLocalizedStrings(identity);

                    // One identity object is mutated and reused for the skin request and then for
                    // the capture constants request, with Language kept from above. Each group of
                    // assignments must stay directly before the request it configures.
                    identity.Id = skin.SkinId;
                    identity.Version = skin.Version;
                    identity.OwnerType = OwnerType.Skin;
                    LocalisedStringCollection localisedStringCollectionForSkin = serverReader.GetLocalizedStrings(identity);
                    identity.Id = CaptureConstants.OwnerId;
                    identity.Version = CaptureConstants.OwnerVersion;
                    identity.OwnerType = OwnerType.CaptureConstants;
                    LocalisedStringCollection localisedStringCollectionForCaptureConstants = serverReader.GetLocalizedStrings(identity);
                    // The skin's own name is stored under the process-name key of the skin's
                    // strings, not under a skin-specific key.
                    LocalisedString localizedString = localisedStringCollectionForSkin.FindLocalisedStringBasedOnId(Localization.LocalisationIdentityIds.Process.ProcessName);
                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        skin.SkinName = localizedString.Value;
                    }

                    localizedString = localisedStringCollectionForSkin.FindLocalisedStringBasedOnId(Localization.LocalisationIdentityIds.Process.Description);
                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        skin.Description = localizedString.Value;
                    }

                    // Nodes whose name or description was changed in the skin take text from the
                    // skin strings; the others fall back to the base process strings.
                    LocalizeSkinNodeCollection(skin.SkinNodes, localisedStringCollectionForProcess, localisedStringCollectionForSkin);
                    // Category keys append the category Id. For example, a CategoryId of 7 looks
                    // up the CategoryName constant followed by "_7".
                    localizedString = localisedStringCollectionForCaptureConstants.FindLocalisedStringBasedOnId(Localization.LocalisationIdentityIds.CaptureConstants.CategoryName + "_" + skin.CategoryId);
                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        skin.CategoryName = localizedString.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Localizes skins one at a time through LocalizeSkin, which makes three string requests
        /// per skin; LocalizeSkin repeats the flag check for each skin.
        /// </summary>
        public static void LocalizeSkinCollection(SkinCollection skinCollection)
        {
            if (GlobalSettings.EnableMultilingualProcesses && skinCollection != null)
            {
                foreach (Skin skin in skinCollection)
                {
                    LocalizeSkin(skin);
                }
            }
        }

        /// <summary>
        /// Batched version for skin summaries. One request covers every distinct skin plus the
        /// capture constants. Each summary's name then comes from its own skin strings and its
        /// category name from the capture constants strings.
        /// </summary>
        public static void LocalizeSkinSummary2Collection(SkinSummary2Collection skinCollection)
        {
            if (GlobalSettings.EnableMultilingualProcesses && skinCollection != null)
            {
                // The helper appends the capture constants identity after the skins, which is why
                // the capture constants strings can be picked out of this same batch below.
                LocalisationIdentityCollection ownerIds = GetAllOwnerIdsFromSkinSummaryCollection(skinCollection);
                ServerReader serverReader = new ServerReader();

                LocalisationStringsCollection localisationStringsCollection = serverReader.GetLocalizedStringsCollection(ownerIds);
                foreach (SkinSummary2 skinSummary2 in skinCollection)
                {
                    LocalisedStringCollection localisedStringCollection = localisationStringsCollection.GetLocalisedStrings(skinSummary2.SkinIdentity.Id, skinSummary2.SkinIdentity.Version);
                    // This lookup does not depend on the summary, so it returns the same
                    // collection on every pass of the loop.
                    LocalisedStringCollection localisedStringCollectionForCaptureConstants = localisationStringsCollection.GetLocalisedStrings(CaptureConstants.OwnerId, CaptureConstants.OwnerVersion);
                    LocalisedString localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(Localization.LocalisationIdentityIds.Process.ProcessName);
                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        skinSummary2.SkinIdentity.Name = localizedString.Value;
                    }

                    // Summaries without a category get only the name step.
                    if (skinSummary2.Category != null)
                    {
                        localizedString = localisedStringCollectionForCaptureConstants.FindLocalisedStringBasedOnId(Localization.LocalisationIdentityIds.CaptureConstants.CategoryName + "_" + skinSummary2.Category.Id);
                        if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                        {
                            skinSummary2.Category.Name = localizedString.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects the process identities of every activity and of its available and due-date
        /// milestones, and fetches them in one batch. Each activity is then localized from its own
        /// process strings, with the whole batch passed along for the milestone processes.
        /// </summary>
        public static void LocalizeLiveActivityCollection(LiveActivityCollection activities)
        {
            if (GlobalSettings.EnableMultilingualProcesses && activities != null)
            {
                LocalisationIdentityCollection processIds = GetAllProcessIdsFromLiveActivityCollection(activities);
                ServerReader serverReader = new ServerReader();

                LocalisationStringsCollection localisationStringsCollection = serverReader.GetLocalizedStringsCollection(processIds);
                foreach (LiveActivity liveActivity in activities)
                {
                    LocalisedStringCollection localisedStringCollection = localisationStringsCollection.GetLocalisedStrings(liveActivity.ProcessId, liveActivity.Version);
                    LocalizeLiveActivity(liveActivity, localisedStringCollection, localisationStringsCollection);
                }
            }
        }

        /// <summary>
        /// Localizes an overview's activities without any work queue definition strings, so work
        /// queue names and field display names are left as they are.
        /// </summary>
        public static void LocalizeWorkQueueOverview(WorkQueueOverview workQueueOverview)
        {
            if (GlobalSettings.EnableMultilingualProcesses && workQueueOverview != null)
            {
                LocalizeJobActivitySummaryCollection(workQueueOverview.Activities, null, null);
            }
        }

        /// <summary>
        /// Replaces each milestone summary's name with its translation from the given process's
        /// strings. The key is the Milestone constant, an underscore and the current name; for
        /// example, a milestone named Review uses the Milestone constant followed by "_Review".
        /// </summary>
        public static void LocalizeMilestoneSummaryCollection(MilestoneSummaryCollection milestoneSummaryCollection, ProcessIdentity processIdentity)
        {
            if (GlobalSettings.EnableMultilingualProcesses && milestoneSummaryCollection != null)
            {
                // processIdentity is checked only once localization will actually run, so a null
                // identity passes silently when the flag is off or the collection is null.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                ServerReader serverReader = new ServerReader();
                LocalisationIdentity localisationIdentity = new LocalisationIdentity
                                                                {
                                                                    Id = processIdentity.Id,
                                                                    Version = processIdentity.Version,
                                                                    Language = LocalisationHelper.GetCurrentCulture().Name,
                                                                    OwnerType = OwnerType.Process
                                                                };

                LocalisedStringCollection localisedStringCollection = serverReader.GetLocalizedStrings(localisationIdentity);

                foreach (MilestoneSummary milestoneSummary in milestoneSummaryCollection)
                {
                    LocalisedString localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(
                        LocalisationIdentityIds.Process.Milestone + "_" + milestoneSummary.Identity.Name);
                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        milestoneSummary.Identity.Name = localizedString.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Entry point for a bare summary collection. No work queue definition strings are passed,
        /// so only process-derived texts are translated.
        /// </summary>
        public static void LocalizeJobActivitySummaryCollection(JobActivitySummaryCollection jobActivitySummaryCollection)
        {
            if (GlobalSettings.EnableMultilingualProcesses && jobActivitySummaryCollection != null)
            {
                LocalizeJobActivitySummaryCollection(jobActivitySummaryCollection, null, null);
            }
        }

        /// <summary>
        /// Single-activity version of LocalizeLiveActivityCollection: the same identity gathering
        /// and the same per-activity localization, over a batch built from one activity.
        /// </summary>
        public static void LocalizeLiveActivity(LiveActivity activity)
        {
            if (GlobalSettings.EnableMultilingualProcesses && activity != null)
            {
                LocalisationIdentityCollection processIds = new LocalisationIdentityCollection();
                // ref is used so that the helper adds into the collection created here; the helper
                // only calls Add and never replaces the collection.
                GetAllProcessIdsFromLiveActivity(activity, ref processIds);

                ServerReader serverReader = new ServerReader();
                LocalisationStringsCollection localisationStringsCollection = serverReader.GetLocalizedStringsCollection(processIds);
                LocalisedStringCollection localisedStringCollection = localisationStringsCollection.GetLocalisedStrings(activity.ProcessId, activity.Version);
                LocalizeLiveActivity(activity, localisedStringCollection, localisationStringsCollection);
            }
        }

        /// <summary>
        /// Localizes a job activity's process name and its activity name. Action items are keyed by
        /// their current activity name; every other activity type is keyed by node Id.
        /// </summary>
        public static void LocalizeJobActivity(JobActivity jobActivity)
        {
            if (GlobalSettings.EnableMultilingualProcesses && jobActivity != null)
            {
                ServerReader serverReader = new ServerReader();

                LocalisationIdentity localisationIdentity = new LocalisationIdentity
                                                                {
                                                                    Id = jobActivity.Process.Id,
                                                                    Version = jobActivity.Process.Version,
                                                                    Language = LocalisationHelper.GetCurrentCulture().Name,
                                                                    OwnerType = OwnerType.Process
                                                                };

                LocalisedStringCollection localisedStringCollection = serverReader.GetLocalizedStrings(localisationIdentity);
                LocalisedString localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(Localization.LocalisationIdentityIds.Process.ProcessName);

                if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                {
                    jobActivity.Process.Name = localizedString.Value;
                }

                // LiveActivityType and NodeType are compared by their numeric values, so this
                // branch relies on the two enumerations giving ActionItem the same number.
                if ((int)jobActivity.LiveActivityType == (int)NodeType.ActionItem)
                {
                    // For example, an action item named Approve looks up the ActionName constant
                    // plus "_Approve", while a node with NodeId 5 looks up the NodeName constant
                    // plus "_5".
                    localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(Localization.LocalisationIdentityIds.Node.ActionName + "_" + jobActivity.ActivityName);
                }
                else
                {
                    localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(Localization.LocalisationIdentityIds.Node.NodeName + "_" + jobActivity.NodeId.ToString());
                }

                if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                {
                    jobActivity.ActivityName = localizedString.Value;
                }
            }
        }

        /// <summary>
        /// Replaces a process identity's name with its translation. Identities with no Id are
        /// skipped because there is no owner to request strings for.
        /// </summary>
        public static void LocalizeProcessIdentity(ProcessIdentity processIdentity)
        {
            if (GlobalSettings.EnableMultilingualProcesses)
            {
                if (processIdentity != null && !string.IsNullOrEmpty(processIdentity.Id))
                {
                    ServerReader serverReader = new ServerReader();
                    LocalisationIdentity localisationIdentity = new LocalisationIdentity
                                                                    {
                                                                        Id = processIdentity.Id,
                                                                        Version = processIdentity.Version,
                                                                        Language = LocalisationHelper.GetCurrentCulture().Name,
                                                                        OwnerType = OwnerType.Process
                                                                    };

                    LocalisedStringCollection localisedStringCollection = serverReader.GetLocalizedStrings(localisationIdentity);

                    LocalisedString localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(Localization.LocalisationIdentityIds.Process.ProcessName);
                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        processIdentity.Name = localizedString.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Localizes a work queue definition's name and its fields' display names from one string
        /// request. The definition, its Identity and the Identity's Id must all be present.
        /// </summary>
        public static void LocalizeWorkQueueDefinition(WorkQueueDefinition workQueueDefinition)
        {
            if (GlobalSettings.EnableMultilingualProcesses)
            {
                if (workQueueDefinition != null && workQueueDefinition.Identity != null && !string.IsNullOrEmpty(workQueueDefinition.Identity.Id))
                {
                    ServerReader serverReader = new ServerReader();
                    LocalisationIdentity localisationIdentity = new LocalisationIdentity
                                                                    {
                                                                        Id = workQueueDefinition.Identity.Id,
                                                                        Version = 0,
                                                                        Language = LocalisationHelper.GetCurrentCulture().Name,
                                                                        OwnerType = OwnerType.WorkQueueDefinition
                                                                    };

                    LocalisedStringCollection localisedStringCollection = serverReader.GetLocalizedStrings(localisationIdentity);
                    InternalLocalizeWorkQueueDefinitionIdentity(workQueueDefinition.Identity, localisedStringCollection);
                    // Field texts go into DisplayName while Name stays as it is, so the Name-based
                    // key still matches on a later call.
                    InternalLocalizeWorkQueueDefinitionFields(workQueueDefinition.Fields, localisedStringCollection);
                }
            }
        }

        /// <summary>
        /// Localizes the process identity's name and then the work queue definition identity's name
        /// with two separate requests, process strings first and definition strings second.
        /// </summary>
        public static void LocalizeWorkQueueDefinitionIdentity(WorkQueueDefinitionIdentity workQueueDefinitionIdentity, ProcessIdentity processIdentity)
        {
            if (GlobalSettings.EnableMultilingualProcesses && workQueueDefinitionIdentity != null && !string.IsNullOrEmpty(workQueueDefinitionIdentity.Id))
            {
                // Checked only after the definition identity has passed the guard above.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                ServerReader serverReader = new ServerReader();
                LocalisationIdentity localisationIdentity = new LocalisationIdentity
                                                                {
                                                                    Id = processIdentity.Id,
                                                                    Version = processIdentity.Version,
                                                                    Language = LocalisationHelper.GetCurrentCulture().Name,
                                                                    OwnerType = OwnerType.Process
                                                                };

                LocalisedStringCollection localisedStringCollectionForProcess = serverReader.GetLocalizedStrings(localisationIdentity);

                LocalisedString localizedString = localisedStringCollectionForProcess.FindLocalisedStringBasedOnId(processIdentity.Id);
                if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                {
                    processIdentity.Name = localizedString.Value;
                }

                localisationIdentity = new LocalisationIdentity
                                           {
                                               Id = workQueueDefinitionIdentity.Id,
                                               Version = 0,
                                               Language = LocalisationHelper.GetCurrentCulture().Name,
                                               OwnerType = OwnerType.WorkQueueDefinition
                                           };
                LocalisedStringCollection localisedStringCollectionWorkQueueDefinition =
                    serverReader.GetLocalizedStrings(localisationIdentity);

                InternalLocalizeWorkQueueDefinitionIdentity(workQueueDefinitionIdentity, localisedStringCollectionWorkQueueDefinition);
            }
        }

        /// <summary>
        /// Localizes each definition identity with its own request, reusing one ServerReader.
        /// Identities with a blank Id still reach InternalLocalizeWorkQueueDefinitionIdentity,
        /// whose whitespace check leaves them unchanged.
        /// </summary>
        public static void LocalizeWorkQueueDefinitionIdentityCollection(WorkQueueDefinitionIdentityCollection workQueueDefinitionIdentityCollection)
        {
            if (GlobalSettings.EnableMultilingualProcesses)
            {
                if (workQueueDefinitionIdentityCollection != null)
                {
                    ServerReader serverReader = new ServerReader();
                    foreach (WorkQueueDefinitionIdentity workQueueDefinitionIdentity in workQueueDefinitionIdentityCollection)
                    {
                        LocalisationIdentity localisationIdentity = new LocalisationIdentity
                                                                        {
                                                                            Id = workQueueDefinitionIdentity.Id,
                                                                            Version = 0,
                                                                            Language = LocalisationHelper.GetCurrentCulture().Name,
                                                                            OwnerType = OwnerType.WorkQueueDefinition
                                                                        };

                        LocalisedStringCollection localisedStringCollection = serverReader.GetLocalizedStrings(localisationIdentity);
                        InternalLocalizeWorkQueueDefinitionIdentity(workQueueDefinitionIdentity, localisedStringCollection);
                    }
                }
            }
        }

        /// <summary>
        /// Localizes a category's name and its parent's name from the capture constants strings.
        /// The request sets only the owner Id and the culture, leaving Version and OwnerType at
        /// their defaults.
        /// </summary>
        public static void LocalizeCategory(Category category)
        {
            if (GlobalSettings.EnableMultilingualProcesses)
            {
                if (category != null && category.Identity != null)
                {
                    ServerReader serverReader = new ServerReader();
                    LocalisationIdentity localisationIdentity = new LocalisationIdentity
                                                                    {
                                                                        Id = CaptureConstants.OwnerId,
                                                                        Language = LocalisationHelper.GetCurrentCulture().Name
                                                                    };

                    LocalisedStringCollection localisedStringCollection = serverReader.GetLocalizedStrings(localisationIdentity);
                    InternalLocalizeCategory(category, localisedStringCollection);
                }
            }
        }

        /// <summary>
        /// Localizes a tree of category summaries from one capture constants request;
        /// InternalLocalizeCategorySummary walks the child categories recursively with the same
        /// strings.
        /// </summary>
        public static void LocalizeCategories(CategorySummaryCollection categories)
        {
            if (GlobalSettings.EnableMultilingualProcesses)
            {
                if (categories != null)
                {
                    ServerReader serverReader = new ServerReader();
                    LocalisationIdentity localisationIdentityCategory = new LocalisationIdentity
                                                                            {
                                                                                Id = CaptureConstants.OwnerId,
                                                                                Language = LocalisationHelper.GetCurrentCulture().Name
                                                                            };

                    LocalisedStringCollection localisedStringCollectionCategory = serverReader.GetLocalizedStrings(localisationIdentityCategory);
                    foreach (CategorySummary category in categories)
                    {
                        InternalLocalizeCategorySummary(category, localisedStringCollectionCategory);
                    }
                }
            }
        }

        /// <summary>
        /// Localizes states from the given process. The request goes through the batch API with a
        /// single identity, and the result is then picked by the process Id and version.
        /// </summary>
        public static void LocalizeStates(StateCollection states, ProcessIdentity processIdentity)
        {
            if (GlobalSettings.EnableMultilingualProcesses && states != null)
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                string currentCultureName = LocalisationHelper.GetCurrentCulture().Name;
                LocalisationIdentityCollection identities = new LocalisationIdentityCollection();
                identities.Add(new LocalisationIdentity
                                   {
                                       Id = processIdentity.Id,
                                       Version = processIdentity.Version,
                                       Language = currentCultureName,
                                       OwnerType = OwnerType.Process
                                   });

                ServerReader serverReader = new ServerReader();
                LocalisedStringCollection localisedStringCollection = serverReader.GetLocalizedStringsCollection(identities).GetLocalisedStrings(processIdentity.Id, processIdentity.Version);

                LocalizeStateCollection(states, localisedStringCollection);
            }
        }

        /// <summary>
        /// Same as LocalizeStates but for job milestones: a single-process batch, then DisplayName
        /// updates through LocalizeMilestonesCollection.
        /// </summary>
        public static void LocalizeMilestones(JobMilestoneCollection milestones, ProcessIdentity processIdentity)
        {
            if (GlobalSettings.EnableMultilingualProcesses && milestones != null)
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                string currentCultureName = LocalisationHelper.GetCurrentCulture().Name;
                LocalisationIdentityCollection identities = new LocalisationIdentityCollection();
                identities.Add(new LocalisationIdentity
                {
                    Id = processIdentity.Id,
                    Version = processIdentity.Version,
                    Language = currentCultureName,
                    OwnerType = OwnerType.Process
                });

                ServerReader serverReader = new ServerReader();
                LocalisedStringCollection localisedStringCollection = serverReader.GetLocalizedStringsCollection(identities).GetLocalisedStrings(processIdentity.Id, processIdentity.Version);

                LocalizeMilestonesCollection(milestones, localisedStringCollection);
            }
        }

        /// <summary>
        /// Localizes milestones that may belong to different processes. Each distinct process's
        /// strings are fetched once and kept in a dictionary for the rest of the loop.
        /// </summary>
        public static void LocalizeMilestones(JobMilestoneCollection jobMilestoneCollection)
        {
            if (GlobalSettings.EnableMultilingualProcesses && jobMilestoneCollection != null)
            {
                string currentCultureName = LocalisationHelper.GetCurrentCulture().Name;
                Dictionary<ProcessIdentity,LocalisationStringsCollection> processLocalisedStringCollections = new Dictionary<ProcessIdentity, LocalisationStringsCollection>();

                foreach (JobMilestone milestone in jobMilestoneCollection)
                {

                    // The identity list is built on every pass but is sent only when the
                    // milestone's process is not yet cached.
                    LocalisationIdentityCollection identities = new LocalisationIdentityCollection();
                    identities.Add(new LocalisationIdentity
                                       {
                                           Id = milestone.ProcessIdentity.Id,
                                           Version = milestone.ProcessIdentity.Version,
                                           Language = currentCultureName,
                                           OwnerType = OwnerType.Process
                                       });

                    // The cache is searched by Id and Version through FirstOrDefault rather than
                    // by dictionary key, so ProcessIdentity objects with equal Id and Version
                    // share one fetched collection.
                    KeyValuePair<ProcessIdentity, LocalisationStringsCollection> processLoacilsationStringCollection = processLocalisedStringCollections.FirstOrDefault(l => l.Key.Id == milestone.ProcessIdentity.Id
                                                                                                                   && l.Key.Version == milestone.ProcessIdentity.Version);
                    LocalisationStringsCollection milestoneLocalisedStringCollection = null;
                    // When nothing matches, FirstOrDefault returns the default KeyValuePair, whose
                    // Key is null; that null Key signals a cache miss. For example, three
                    // milestones of process P version 2 cause one request on the first pass and
                    // reuse it on the next two.
                    if (processLoacilsationStringCollection.Key == null)
                    {
                        ServerReader serverReader = new ServerReader();
                        milestoneLocalisedStringCollection = serverReader.GetLocalizedStringsCollection(identities);
                        processLocalisedStringCollections.Add(milestone.ProcessIdentity, milestoneLocalisedStringCollection);
                    }
                    else
                    {
                        milestoneLocalisedStringCollection = processLoacilsationStringCollection.Value;
                    }

                    LocalisedStringCollection localisedStringCollection = milestoneLocalisedStringCollection.GetLocalisedStrings(milestone.ProcessIdentity.Id, milestone.ProcessIdentity.Version);

                    // Each milestone's DisplayName is set from its own process's strings, and Name
                    // stays unchanged.
                    LocalizeMilestone(milestone, localisedStringCollection); 
                }
            }
        }

        /// <summary>
        /// Batched job summary localization. One request covers each distinct parent process or
        /// skin, and no work queue definition strings are passed, so field display names are left
        /// as they are.
        /// </summary>
        public static void LocalizeJobSummaryCollection(JobSummaryCollection jobCollection)
        {
            if (GlobalSettings.EnableMultilingualProcesses && jobCollection != null)
            {
                LocalisationIdentityCollection processIds = GetAllProcessIdsFromJobSummaryCollection(jobCollection);
                ServerReader serverReader = new ServerReader();

                LocalisationStringsCollection localizationStringsCollection = serverReader.GetLocalizedStringsCollection(processIds);
                LocalizeJobSummaries(
                    jobCollection, 
                    localizationStringsCollection, 
                    null);
            }
        }

        /// <summary>
        /// Localizes grouped job summaries. The group value is translated only when grouping by
        /// JobCreatorField.
        /// </summary>
        public static void LocalizeJobsSummaryCollection(JobsSummaryCollection jobsSummaryCollection, JobField groupByField)
        {
            if (GlobalSettings.EnableMultilingualProcesses && jobsSummaryCollection != null)
            {
                LocalisationIdentityCollection processIds = GetAllProcessIdsfromJobsSummary(jobsSummaryCollection);
                ServerReader serverReader = new ServerReader();
                LocalisationStringsCollection jobSummaryLocalizationStringsCollection = serverReader.GetLocalizedStringsCollection(processIds);
                // Skips the loop entirely when the batch came back empty.
                if(jobSummaryLocalizationStringsCollection.Count > 0)
                {
                    foreach(JobsSummary jobsSummary in jobsSummaryCollection)
                    {
                        // Each summary's strings are picked by its ProcessId at version 0.
                        InternalLocalizeJobsSummary(jobSummaryLocalizationStringsCollection.GetLocalisedStrings(jobsSummary.ProcessId, 0), jobsSummary, groupByField);
                    }
                }

            }
        }

        /// <summary>
        /// Job histories may belong to a skin or to a process, so two batches are fetched: one
        /// holding each distinct process and version, and one holding each distinct skin.
        /// LocalizeJobHistories picks from the skin batch when a history has a skin.
        /// </summary>
        public static void LocalizeJobHistoryCollection(JobHistoryCollection jobHistoryCollection)
        {
            if (GlobalSettings.EnableMultilingualProcesses && jobHistoryCollection != null)
            {
                LocalisationIdentityCollection processIds = GetAllProcessIdsFromJobHistoryCollection(jobHistoryCollection);
                LocalisationIdentityCollection skinIds = GetAllSkinIdsFromJobHistoryCollection(jobHistoryCollection);
                ServerReader serverReader = new ServerReader();

                LocalisationStringsCollection localizationStringsCollection = serverReader.GetLocalizedStringsCollection(processIds);
                LocalisationStringsCollection skinLocalisedStringCollection = serverReader.GetLocalizedStringsCollection(skinIds);
                LocalizeJobHistories(jobHistoryCollection, localizationStringsCollection, skinLocalisedStringCollection);
            }
        }

        /// <summary>
        /// Localizes a job's properties: the process name, the job state, roles, milestones and
        /// history entries. The process name comes from the skin strings when the job has a skin
        /// and from the process strings otherwise.
        /// </summary>
        public static void LocalizeJobProperties(JobProperties jobProperties)
        {
            if (GlobalSettings.EnableMultilingualProcesses && jobProperties != null)
            {
                string currentCultureName = LocalisationHelper.GetCurrentCulture().Name;
                ServerReader serverReader = new ServerReader();
                LocalisationStringsCollection skinLocalisedStringCollection = null;
                LocalisedStringCollection skinLocalisedStrings = null;

                // Skin strings are requested at version 0, the same version used to pick them out
                // of the batch just below.
                if (!string.IsNullOrWhiteSpace(jobProperties.SkinId) && jobProperties.SkinId.Length > 0)
                {
                    LocalisationIdentityCollection skinIdenties = new LocalisationIdentityCollection();
                    skinIdenties.Add(new LocalisationIdentity
                    {
                        Id = jobProperties.SkinId,
                        Version = 0,
                        Language = currentCultureName,
                        OwnerType = OwnerType.Skin
                    });

                    skinLocalisedStringCollection = serverReader.GetLocalizedStringsCollection(skinIdenties);
                    skinLocalisedStrings = skinLocalisedStringCollection.GetLocalisedStrings(jobProperties.SkinId, 0);
                }

                // These empty defaults give the state, role, milestone and history steps below a
                // collection to search even when the job has no process identity.
                LocalisedStringCollection localisedStringCollection = new LocalisedStringCollection();
                LocalisationStringsCollection processLocalisedStringCollection = new LocalisationStringsCollection();
                LocalisedString localizedString = null;

                if (jobProperties.ProcessIdentity != null)
                {
                    LocalisationIdentityCollection processIdenties = new LocalisationIdentityCollection();
                    processIdenties.Add(new LocalisationIdentity
                    {
                        Id = jobProperties.ProcessIdentity.Id,
                        Version = jobProperties.ProcessIdentity.Version,
                        Language = currentCultureName,
                        OwnerType = OwnerType.Process
                    });

                    processLocalisedStringCollection = serverReader.GetLocalizedStringsCollection(processIdenties);
                    localisedStringCollection = processLocalisedStringCollection.GetLocalisedStrings(jobProperties.ProcessIdentity.Id, jobProperties.ProcessIdentity.Version);

                    // With a skin, the displayed process name follows the skin's translation
                    // rather than the base process's.
                    if (!string.IsNullOrWhiteSpace(jobProperties.SkinId) && jobProperties.SkinId.Length > 0)
                    {
                        localizedString = skinLocalisedStrings.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Process.ProcessName);
                        if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                        {
                            jobProperties.ProcessIdentity.Name = localizedString.Value;
                        }
                    }
                    else
                    {
                        localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Process.ProcessName);
                        if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                        {
                            jobProperties.ProcessIdentity.Name = localizedString.Value;
                        }
                    }
                }                

                // State keys use the raw state name; for example, state Open looks up the
                // StateName constant plus "_Open". The state is always looked up in the process
                // strings, even when the job has a skin.
                if (!string.IsNullOrEmpty(jobProperties.JobState))
                {
                    localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.State.StateName + "_" + jobProperties.JobState);

                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        jobProperties.JobState = localizedString.Value;
                    }
                }

                // Roles take both DisplayName and Name from the process strings, keyed by role Id.
                if (jobProperties.Roles != null && jobProperties.Roles.Count > 0)
                {
                    LocalizeRoleCollection(jobProperties.Roles, localisedStringCollection);
                }
                if (jobProperties.Milestones != null && jobProperties.Milestones.Count > 0)
                {
                    LocalizeMilestonesCollection(jobProperties.Milestones, localisedStringCollection);
                }
                // History entries use the process batch, or the skin batch for entries that carry
                // a skin.
                if (jobProperties.HistoryCollection.Count > 0)
                {
                    LocalizeJobHistories(jobProperties.HistoryCollection, processLocalisedStringCollection, skinLocalisedStringCollection);
                }
            }
        }

        /// <summary>
        /// Localizes a sub-job's process name and role names from one process request. Process and
        /// Roles must be non-null.
        /// </summary>
        public static void LocalizeSubJobProperties(SubJobProperties subJobProperties)
        {
            if (GlobalSettings.EnableMultilingualProcesses && subJobProperties != null)
            {
                string currentCultureName = LocalisationHelper.GetCurrentCulture().Name;
                ServerReader serverReader = new ServerReader();
                LocalisationIdentityCollection identities = new LocalisationIdentityCollection();
                identities.Add(new LocalisationIdentity
                {
                    Id = subJobProperties.Process.Id,
                    Version = subJobProperties.Process.Version,
                    Language = currentCultureName,
                    OwnerType = OwnerType.Process
                });

                LocalisationStringsCollection processLocalisedStringCollection = serverReader.GetLocalizedStringsCollection(identities);
                LocalisedStringCollection localisedStringCollection = processLocalisedStringCollection.GetLocalisedStrings(subJobProperties.Process.Id, subJobProperties.Process.Version);
                LocalisedString localizedString = null;

                localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Process.ProcessName);
                if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                {
                    subJobProperties.Process.Name = localizedString.Value;
                }
                if (subJobProperties.Roles.Count > 0)
                {
                    LocalizeRoleCollection(subJobProperties.Roles, localisedStringCollection);
                }
            }
        }

        /// <summary>
        /// Batched process summary localization. The batch also carries the capture constants,
        /// which supply the category names for every summary.
        /// </summary>
        public static void LocalizeProcessSummaryCollection(ProcessSummaryCollection processSummaryCollection)
        {
            if (GlobalSettings.EnableMultilingualProcesses && processSummaryCollection != null)
            {
                LocalisationIdentityCollection processIds = GetAllProcessIdsFromProcessSummaryCollection(processSummaryCollection);
                ServerReader serverReader = new ServerReader();

                LocalisationStringsCollection localizationStringsCollection = serverReader.GetLocalizedStringsCollection(processIds);
                foreach (ProcessSummary processSummary in processSummaryCollection)
                {
                    LocalisedStringCollection processLocalisedStringCollection = localizationStringsCollection.GetLocalisedStrings(processSummary.Identity.Id, processSummary.Identity.Version);
                    // The same capture constants collection on every pass, picked by OwnerId and
                    // OwnerVersion.
                    LocalisedStringCollection categoryLocalisedStringCollection = localizationStringsCollection.GetLocalisedStrings(CaptureConstants.OwnerId, CaptureConstants.OwnerVersion);
                    // The private overload also makes a separate request per summary for its work
                    // queue definition name.
                    LocalizeProcessSummary(processSummary, processLocalisedStringCollection, categoryLocalisedStringCollection);
                }
            }
        }

        /// <summary>
        /// Single-summary version of the above, with the process strings and capture constants
        /// strings fetched by two requests over one mutated identity.
        /// </summary>
        public static void LocalizeProcessSummary(ProcessSummary processSummary)
        {
            if (GlobalSettings.EnableMultilingualProcesses && processSummary != null)
            {
                ServerReader serverReader = new ServerReader();
                LocalisationIdentity identity = new LocalisationIdentity
                {
                    Id = processSummary.Identity.Id,
                    Version = processSummary.Identity.Version,
                    Language = LocalisationHelper.GetCurrentCulture().Name,
                    OwnerType = OwnerType.Process
                };
                LocalisedStringCollection processlocalizedStrings = serverReader.GetLocalizedStrings(identity);
                identity.Id = CaptureConstants.OwnerId;
                identity.Version = CaptureConstants.OwnerVersion;
                identity.OwnerType = OwnerType.CaptureConstants;
                LocalisedStringCollection categorylocalizedStrings = serverReader.GetLocalizedStrings(identity);
                LocalizeProcessSummary(processSummary, processlocalizedStrings, categorylocalizedStrings);
            }
        }

        /// <summary>
        /// Translates each milestone's name and the name of the milestone it is relative to.
        /// RelativeToMilestone and its Identity must be non-null for every milestone.
        /// </summary>
        public static void LocalizeMilestoneCollection(MilestoneCollection milestoneCollection, ProcessIdentity processIdentity)
        {
            if (GlobalSettings.EnableMultilingualProcesses && milestoneCollection != null)
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                ServerReader serverReader = new ServerReader();
                LocalisationIdentity localisationIdentity = new LocalisationIdentity
                                                                {
                                                                    Id = processIdentity.Id,
                                                                    Version = processIdentity.Version,
                                                                    Language = LocalisationHelper.GetCurrentCulture().Name,
                                                                    OwnerType = OwnerType.Process
                                                                };

                LocalisedStringCollection localisedStringCollection = serverReader.GetLocalizedStrings(localisationIdentity);

                foreach (Milestone milestone in milestoneCollection)
                {
                    LocalisedString localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Process.Milestone + "_" + milestone.Identity.Name);
                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        milestone.Identity.Name = localizedString.Value;
                    }

                    // The relative milestone is looked up in the same process's strings, by its
                    // own name.
                    localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Process.Milestone + "_" + milestone.RelativeToMilestone.Identity.Name);
                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        milestone.RelativeToMilestone.Identity.Name = localizedString.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Sets each role's DisplayName from the entry keyed by the role's Id. Name is left
        /// unchanged, unlike the private overload, which sets both.
        /// </summary>
        public static void LocalizeRoleCollection(RoleCollection roleCollection, ProcessIdentity processIdentity)
        {
            if (GlobalSettings.EnableMultilingualProcesses && roleCollection != null)
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                ServerReader serverReader = new ServerReader();
                LocalisationIdentity localisationIdentity = new LocalisationIdentity
                {
                    Id = processIdentity.Id,
                    Version = processIdentity.Version,
                    Language = LocalisationHelper.GetCurrentCulture().Name,
                    OwnerType = OwnerType.Process
                };

                LocalisedStringCollection localisedStringCollection = serverReader.GetLocalizedStrings(localisationIdentity);

                foreach (Role role in roleCollection)
                {
                    LocalisedString localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(role.Identity.Id);
                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        role.Identity.DisplayName = localizedString.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Renames one job role's Identity.Name from the process strings, keyed by the role Id.
        /// </summary>
        public static void LocalizeJobRole(JobRole jobRole, ProcessIdentity processIdentity)
        {
            if (GlobalSettings.EnableMultilingualProcesses && jobRole != null)
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                ServerReader serverReader = new ServerReader();
                LocalisationIdentity localisationIdentity = new LocalisationIdentity
                {
                    Id = processIdentity.Id,
                    Version = processIdentity.Version,
                    Language = LocalisationHelper.GetCurrentCulture().Name,
                    OwnerType = OwnerType.Process
                };

                LocalisedStringCollection localisedStringCollection = serverReader.GetLocalizedStrings(localisationIdentity);



                LocalisedString localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(jobRole.RoleData.Identity.Id);
                if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                {
                    jobRole.RoleData.Identity.Name = localizedString.Value;
                }

            }
        }

        /// <summary>
        /// Sets DisplayName for each state from its StateName key, built from the untrimmed Name.
        /// </summary>
        public static void LocalizeStatesForProcess(StateIdentityCollection stateIdentityCollection, ProcessIdentity processIdentity)
        {
            if (GlobalSettings.EnableMultilingualProcesses && stateIdentityCollection != null)
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                ServerReader serverReader = new ServerReader();
                LocalisationIdentity localisationIdentity = new LocalisationIdentity
                                                                {
                                                                    Id = processIdentity.Id,
                                                                    Version = processIdentity.Version,
                                                                    Language = LocalisationHelper.GetCurrentCulture().Name,
                                                                    OwnerType = OwnerType.Process
                                                                };

                LocalisedStringCollection localisedStringCollection = serverReader.GetLocalizedStrings(localisationIdentity);

                foreach (StateIdentity stateIdentity in stateIdentityCollection)
                {
                    LocalisedString localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.State.StateName + "_" + stateIdentity.Name);
                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        stateIdentity.DisplayName = localizedString.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Localizes states from their own processes with one request per state. It then removes
        /// states whose localized names repeat, keeping the first of each name in the original
        /// order.
        /// </summary>
        public static void LocalizeStateIdentityCollection(StateIdentityCollection stateIdentityCollection)
        {
            if (GlobalSettings.EnableMultilingualProcesses && stateIdentityCollection != null)
            {
                foreach (StateIdentity stateIdentity in stateIdentityCollection)
                {
                    ServerReader serverReader = new ServerReader();
                    LocalisationIdentity localisationIdentity = new LocalisationIdentity
                    {
                        Id = stateIdentity.ProcessIdentity.Id,
                        Version = stateIdentity.ProcessIdentity.Version,
                        Language = LocalisationHelper.GetCurrentCulture().Name,
                        OwnerType = OwnerType.Process
                    };

                    LocalisedStringCollection localisedStringCollection = serverReader.GetLocalizedStrings(localisationIdentity);
                    // Name is overwritten rather than DisplayName, so the de-duplication below
                    // compares translated names.
                    LocalisedString localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.State.StateName + "_" + stateIdentity.Name.Trim());
                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        stateIdentity.Name = localizedString.Value;
                    }
                }

                // De-duplication uses exact Name equality. For example, two states from different
                // processes that both end up named Closed leave only the first one in the list.
                // Each check scans the filtered list, so the work grows with the square of the
                // count.
                StateIdentityCollection filtered = new StateIdentityCollection();
                foreach (StateIdentity item in stateIdentityCollection)
                {
                    if (filtered.FirstOrDefault(x => x.Name == item.Name) == null)
                    {
                        filtered.Add(item);
                    }
                }

                // Clearing and refilling keeps the caller's collection instance while dropping the
                // duplicates.
                stateIdentityCollection.Clear();
                stateIdentityCollection.AddRange(filtered);
            }
        }

        /// <summary>
        /// Localizes each association's milestone name, parent milestone name and node name from
        /// one process request. Each part is skipped when it is absent or has no name.
        /// </summary>
        public static void LocalizeMilestoneAssociation(MilestoneAssociationCollection milestoneAssociationCollection, ProcessIdentity processIdentity)
        {
            if (GlobalSettings.EnableMultilingualProcesses && milestoneAssociationCollection != null)
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                ServerReader serverReader = new ServerReader();
                LocalisationIdentity localisationIdentity = new LocalisationIdentity
                {
                    Id = processIdentity.Id,
                    Version = processIdentity.Version,
                    Language = LocalisationHelper.GetCurrentCulture().Name,
                    OwnerType = OwnerType.Process
                };

                LocalisedStringCollection localisedStringCollection = serverReader.GetLocalizedStrings(localisationIdentity);

                foreach (MilestoneAssociation milestoneAssociation in milestoneAssociationCollection)
                {

                    if (milestoneAssociation.Identity != null && !string.IsNullOrEmpty(milestoneAssociation.Identity.Name))
                    {
                        LocalisedString localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Process.Milestone + "_" + milestoneAssociation.Identity.Name);
                        if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                        {
                            milestoneAssociation.Identity.Name = localizedString.Value;
                        }
                    }
                    if (milestoneAssociation.ParentMilestone != null && !string.IsNullOrEmpty(milestoneAssociation.ParentMilestone.Name))
                    {
                        LocalisedString localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Process.Milestone + "_" + milestoneAssociation.ParentMilestone.Name);
                        if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                        {
                            milestoneAssociation.ParentMilestone.Name = localizedString.Value;
                        }
                    }
                    if (milestoneAssociation.NodeIdentity != null && !string.IsNullOrEmpty(milestoneAssociation.NodeIdentity.Name))
                    {
                        // Node names are keyed by node Id even though the guard tests the name.
                        // For example, node Id 4 looks up the NodeName constant plus "_4".
                        LocalisedString localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Node.NodeName + "_" + milestoneAssociation.NodeIdentity.Id.ToString());
                        if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                        {
                            milestoneAssociation.NodeIdentity.Name = localizedString.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the given process's strings, through PopulateProcessAssociations, to every
        /// association in UsedBy and UsesMaps.
        /// </summary>
        public static void LocalizeProcessDependencies(ProcessDependencies processDependencies, ProcessIdentity processIdentity)
        {
            if (GlobalSettings.EnableMultilingualProcesses && processDependencies != null)
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                ServerReader serverReader = new ServerReader();
                LocalisationIdentity localisationIdentity = new LocalisationIdentity
                {
                    Id = processIdentity.Id,
                    Version = processIdentity.Version,
                    Language = LocalisationHelper.GetCurrentCulture().Name,
                    OwnerType = OwnerType.Process
                };

                LocalisedStringCollection localisedStringCollection = serverReader.GetLocalizedStrings(localisationIdentity);

                foreach (ProcessAssociation processAssociation in processDependencies.UsedBy)
                {
                    PopulateProcessAssociations(localisedStringCollection, processAssociation);
                }

                foreach (ProcessAssociation processAssociation in processDependencies.UsesMaps)
                {
                    PopulateProcessAssociations(localisedStringCollection, processAssociation);
                }
            }
        }

        /// <summary>
        /// Renames a batch of process identities; the helper drops repeats of the same Id and
        /// version before the request.
        /// </summary>
        public static void LocalizeProcessIdentityCollection(ProcessIdentityCollection processIdentityCollection)
        {
            if (GlobalSettings.EnableMultilingualProcesses && processIdentityCollection != null)
            {

                LocalisationIdentityCollection processIds = GetAllProcessIdsfromProcessIdentityCollection(processIdentityCollection); 
                ServerReader serverReader = new ServerReader();

                LocalisationStringsCollection localisationStringsCollection = serverReader.GetLocalizedStringsCollection(processIds);

                foreach (ProcessIdentity processIdentity in processIdentityCollection)
                {
                    LocalisedStringCollection localisedStringCollection = localisationStringsCollection.GetLocalisedStrings(processIdentity.Id, processIdentity.Version);
                    LocalisedString localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Process.ProcessName);
                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        processIdentity.Name = localizedString.Value;
                    }
                }
            }           
        }

        /// <summary>
        /// Renames the process and the activity of each process activity summary from one batch.
        /// The activity name comes from the NodeName entry for the summary's node Id.
        /// </summary>
        public static void LocalizeProcessActivitySummaryCollection(ProcessActivitySummaryCollection processSummaryCollection)
        {
            if (GlobalSettings.EnableMultilingualProcesses && processSummaryCollection != null)
            {
                LocalisationIdentityCollection processIds = GetAllProcessIdsfromActivitySummary(processSummaryCollection);
                ServerReader serverReader = new ServerReader();

                LocalisationStringsCollection localizationStringsCollection = serverReader.GetLocalizedStringsCollection(processIds);

                foreach (ProcessActivitySummary processActivitySummary in processSummaryCollection)
                {
                    LocalisedStringCollection localisedStringCollection = localizationStringsCollection.GetLocalisedStrings(processActivitySummary.ProcessActivityIdentity.ProcessId, processActivitySummary.ProcessActivityIdentity.Version);
                    LocalisedString localizedProcessString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Process.ProcessName);
                    if (localizedProcessString != null && !string.IsNullOrEmpty(localizedProcessString.Value))
                    {
                        processActivitySummary.ProcessActivityIdentity.ProcessName = localizedProcessString.Value;
                    }
                    LocalisedString localizedNodeString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Node.NodeName + "_" + processActivitySummary.ProcessActivityIdentity.NodeId.ToString());
                    if (localizedNodeString != null && !string.IsNullOrEmpty(localizedNodeString.Value))
                    {
                        processActivitySummary.ProcessActivityIdentity.ActivityName = localizedNodeString.Value;
                    }
                }

            }
        }

        /// <summary>
        /// Localizes a process info's name and description. The description key is the Description
        /// constant, an underscore and the current description text.
        /// </summary>
        public static void LocalizeProcessInfo(ProcessInfo processInfo)
        {
            if (GlobalSettings.EnableMultilingualProcesses && processInfo != null)
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processInfo.Identity);

                ServerReader serverReader = new ServerReader();
                LocalisationIdentity localisationIdentity = new LocalisationIdentity
                {
                    Id = processInfo.Identity.Id,
                    Version = processInfo.Identity.Version,
                    Language = LocalisationHelper.GetCurrentCulture().Name,
                    OwnerType = OwnerType.Process
                };
                LocalisedStringCollection localisedStringCollection = serverReader.GetLocalizedStrings(localisationIdentity);
                LocalisedString localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Process.ProcessName);
                if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                {
                    processInfo.Identity.Name = localizedString.Value;
                }
                // For example, a description of "Invoice intake" looks up the Description constant
                // plus "_Invoice intake".
                localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Process.Description + "_" + processInfo.Description);
                if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                {
                    processInfo.Description = localizedString.Value;
                }
            }
        }

        /// <summary>
        /// Returns a display name instead of changing the process. The result is the translation
        /// when one exists and otherwise the current Name. It is an empty string when the flag is
        /// off, the identity is null or the identity has no Id.
        /// </summary>
        public static string LocalizeProcessName(ProcessIdentity processIdentity)
        {
            string localizedName = string.Empty;
            if (GlobalSettings.EnableMultilingualProcesses)
            {

                if (processIdentity != null && !string.IsNullOrEmpty(processIdentity.Id))
                {
                    // Starts from the current name so that a missing translation still returns it.
                    localizedName = processIdentity.Name;
                    ServerReader serverReader = new ServerReader();
                    LocalisationIdentity localisationIdentity = new LocalisationIdentity
                    {
                        Id = processIdentity.Id,
                        Version = processIdentity.Version,
                        Language = LocalisationHelper.GetCurrentCulture().Name,
                        OwnerType = OwnerType.Process
                    };

                    LocalisedStringCollection localisedStringCollection = serverReader.GetLocalizedStrings(localisationIdentity);
                    LocalisedString localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Process.ProcessName);

                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        localizedName = localizedString.Value;
                    }
                }

            }
            return localizedName;
        }

        /// <summary>
        /// Localizes only the name of the work queue definition that a query filters on.
        /// </summary>
        public static void LocalizeQuery(Query query)
        {
            if (GlobalSettings.EnableMultilingualProcesses && query != null && query.Data != null)
            {
                WorkQueueDefinition workQueueDefinition = null;
                LocalisedStringCollection localisedStringCollection = null;

                // The work queue filter's definition is preferred; the job filter's is used only
                // when the first is absent.
                if (query.Data.WorkQueueFilter != null && query.Data.WorkQueueFilter.WorkQueueDefinition != null)
                {
                    workQueueDefinition = query.Data.WorkQueueFilter.WorkQueueDefinition;
                }
                else if (query.Data.JobFilter != null && query.Data.JobFilter.WorkQueueDefinition != null)
                {
                    workQueueDefinition = query.Data.JobFilter.WorkQueueDefinition;
                }

                if (workQueueDefinition != null && workQueueDefinition.Identity != null && !string.IsNullOrEmpty(workQueueDefinition.Identity.Id))
                {
                    var serverReader = new ServerReader();
                    var identity = new LocalisationIdentity
                    {
                        Id = workQueueDefinition.Identity.Id,
                        Version = 0,
                        Language = LocalisationHelper.GetCurrentCulture().Name,
                        OwnerType = OwnerType.WorkQueueDefinition
                    };

                    localisedStringCollection = serverReader.GetLocalizedStrings(identity);
                    InternalLocalizeWorkQueueDefinitionIdentity(workQueueDefinition.Identity, localisedStringCollection);
                }
            }
        }

        /// <summary>
        /// Renames a category identity from the capture constants strings, keyed by the
        /// CategoryName constant plus "_" plus the category Id.
        /// </summary>
        public static void LocalizeCategoryIdentity(CategoryIdentity category)
        {
            if (GlobalSettings.EnableMultilingualProcesses)
            {
                if (category != null && !string.IsNullOrEmpty(category.Id))
                {
                    ServerReader serverReader = new ServerReader();
                    LocalisationIdentity localisationIdentity = new LocalisationIdentity
                    {
                        Id = CaptureConstants.OwnerId,
                        Version = CaptureConstants.OwnerVersion,
                        Language = LocalisationHelper.GetCurrentCulture().Name,
                        OwnerType = OwnerType.CaptureConstants
                    };
                    LocalisedStringCollection localisedStringCollection = serverReader.GetLocalizedStrings(localisationIdentity);
                    LocalisedString localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.CaptureConstants.CategoryName + "_" + category.Id);
                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        category.Name = localizedString.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Renames a process activity from its NodeName entry, keyed by the activity identity's Id.
        /// </summary>
        public static void LocalizeProcessActivity(ProcessIdentity processIdentity, ProcessActivity processActivity)
        {
            if (GlobalSettings.EnableMultilingualProcesses)
            {
                if (processActivity != null)
                {
                    ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                    ServerReader serverReader = new ServerReader();
                    LocalisationIdentity localisationIdentity = new LocalisationIdentity
                    {
                        Id = processIdentity.Id,
                        Version = processIdentity.Version,
                        Language = LocalisationHelper.GetCurrentCulture().Name,
                        OwnerType = OwnerType.Process
                    };

                    LocalisedStringCollection localisedStringCollection = serverReader.GetLocalizedStrings(localisationIdentity);
                    LocalisedString localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Node.NodeName + "_" + processActivity.Identity.Id.ToString());

                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        processActivity.Identity.Name = localizedString.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Renames the state of each history entry from the given process's strings, replacing the
        /// StateIdentity's Name itself.
        /// </summary>
        public static void LocalizeStateHistoryCollection(StateHistoryCollection stateHistoryCollection, ProcessIdentity processIdentity)
        {
            if (GlobalSettings.EnableMultilingualProcesses)
            {
                if (stateHistoryCollection != null)
                {
                    ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                    ServerReader serverReader = new ServerReader();
                    LocalisationIdentity localisationIdentity = new LocalisationIdentity
                    {
                        Id = processIdentity.Id,
                        Version = processIdentity.Version,
                        Language = LocalisationHelper.GetCurrentCulture().Name,
                        OwnerType = OwnerType.Process
                    };

                    LocalisedStringCollection localisedStringCollection = serverReader.GetLocalizedStrings(localisationIdentity);

                    foreach (StateHistory stateHistory in stateHistoryCollection)
                    {
                        LocalisedString localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.State.StateName + "_" + stateHistory.StateIdentity.Name);
                        if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                        {
                            stateHistory.StateIdentity.Name = localizedString.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Localizes a job list: each job summary from a batch of its processes or skins, the work
        /// queue definition identity, the field texts carried by each summary, and the list's own
        /// field identities.
        /// </summary>
        public static void LocalizeJobList(JobList jobSearchResult, WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
        {
            if (GlobalSettings.EnableMultilingualProcesses && jobSearchResult != null)
            {
                LocalisationIdentityCollection processIds = GetAllProcessIdsFromJobSummaryCollection(jobSearchResult.JobDetails);
                ServerReader serverReader = new ServerReader();

                LocalisationStringsCollection localizationStringsCollection = serverReader.GetLocalizedStringsCollection(processIds);
                LocalisedStringCollection localisedStringCollectionWorkqueueDefinition = null;


                if (workQueueDefinitionIdentity != null && !string.IsNullOrEmpty(workQueueDefinitionIdentity.Id))
                {
                    LocalisationIdentity localisationIdentity = new LocalisationIdentity
                                                                    {
                                                                        Id = workQueueDefinitionIdentity.Id,
                                                                        Version = 0,
                                                                        Language = LocalisationHelper.GetCurrentCulture().Name,
                                                                        OwnerType = OwnerType.WorkQueueDefinition
                                                                    };

                    localisedStringCollectionWorkqueueDefinition = serverReader.GetLocalizedStrings(localisationIdentity);
                    InternalLocalizeWorkQueueDefinitionIdentity(workQueueDefinitionIdentity, localisedStringCollectionWorkqueueDefinition);
                }

                // The definition strings may be null here, in which case the summaries' fields are
                // left as they are.
                LocalizeJobSummaries(
                    jobSearchResult.JobDetails, 
                    localizationStringsCollection, 
                    localisedStringCollectionWorkqueueDefinition);

                if (localisedStringCollectionWorkqueueDefinition != null)
                {
                    InternalLocalizeWorkQueueDefinitionFieldIdentityCollection(jobSearchResult.WorkQueueFields, localisedStringCollectionWorkqueueDefinition);
                }
            }
        }

        /// <summary>
        /// Localizes a full process: name, description, start node name, every node's name and
        /// description, states, milestones, roles, the process summary and the category. Process
        /// strings and capture constants strings are fetched by two requests over one mutated
        /// identity.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is required in this case")]
        public static void LocalizeProcess(Process processDetails)
        {
            if (GlobalSettings.EnableMultilingualProcesses)
            {
                if (processDetails != null)
                {
                    ServerReader serverReader = new ServerReader();
                    LocalisationIdentity identity = new LocalisationIdentity
                    {
                        Id = processDetails.ProcessIdentity.Id,
                        Version = processDetails.ProcessIdentity.Version,
                        Language = LocalisationHelper.GetCurrentCulture().Name,
                        OwnerType = OwnerType.Process
                    };
                    LocalisedStringCollection processlocalizedStrings = serverReader.GetLocalizedStrings(identity);
                    identity.Id = CaptureConstants.OwnerId;
                    identity.Version = CaptureConstants.OwnerVersion;
                    identity.OwnerType = OwnerType.CaptureConstants;
                    LocalisedStringCollection captureConstantslocalizedStrings = serverReader.GetLocalizedStrings(identity);

                    LocalisedString localizedString = processlocalizedStrings.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Process.ProcessName);
                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        processDetails.ProcessIdentity.Name = localizedString.Value;
                    }

                    localizedString = processlocalizedStrings.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Process.Description);
                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        processDetails.Data.Description = localizedString.Value;
                    }

                    // Node 0 is handled specially: its translated name goes into the process's
                    // design-time settings XML rather than onto a Node object.
                    localizedString = processlocalizedStrings.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Node.NodeName + "_0");
                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        XmlDocument xmlDocument = new XmlDocument();
                        // LoadXml throws on text that is not well-formed XML. SelectSingleNode
                        // returns null when the path is missing, and setting InnerText would then
                        // throw, so the XML must contain this exact element path.
                        xmlDocument.LoadXml(processDetails.Data.DesignTimeSettingsXml);
                        xmlDocument.SelectSingleNode("designtimesettings/startnodes/startnode/designtimesettings/name").InnerText = localizedString.Value;
                        processDetails.Data.DesignTimeSettingsXml = xmlDocument.OuterXml;
                    }

                    foreach (Node node in processDetails.Nodes)
                    {
                        localizedString = processlocalizedStrings.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Node.NodeDescription + "_" + node.Identity.Id.ToString());
                        if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                        {
                            node.NodeDescription = localizedString.Value;
                        }
                        
                        // Node name key: for example, node Id 12 looks up the NodeName constant
                        // plus "_12".
                        localizedString = processlocalizedStrings.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Node.NodeName + "_" + node.Identity.Id.ToString());
                        if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                        {
                            node.Identity.Name = localizedString.Value;
                            // Sticky notes also keep their name in their own design-time XML,
                            // which must contain a designtimesettings/name element. Other node
                            // types only get Identity.Name.
                            if (node.NodeType == NodeType.StickyNote)
                            {
                                var doc = new XmlDocument();
                                doc.LoadXml(node.DesignTimeSettingsXml);
                                doc.SelectSingleNode("designtimesettings/name").InnerText = localizedString.Value;
                                node.DesignTimeSettingsXml = doc.OuterXml;
                            }
                        }
                    }

                    foreach (State state in processDetails.Data.States)
                    {
                        // State keys use the untrimmed state name here.
                        localizedString = processlocalizedStrings.FindLocalisedStringBasedOnId(LocalisationIdentityIds.State.StateName + "_" + state.Identity.Name);
                        if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                        {
                            state.Identity.Name = localizedString.Value;
                        }
                    }

                    foreach (Milestone milestone in processDetails.Data.Milestones)
                    {
                        localizedString = processlocalizedStrings.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Process.Milestone + "_" + milestone.Identity.Name);
                        if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                        {
                            milestone.Identity.Name = localizedString.Value;
                        }
                    }

                    foreach (Role role in processDetails.Data.Roles)
                    {
                        // Role entries are keyed by the bare role Id with no prefix, and here Name
                        // is set rather than DisplayName.
                        localizedString = processlocalizedStrings.FindLocalisedStringBasedOnId(role.Identity.Id);
                        if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                        {
                            role.Identity.Name = localizedString.Value;
                        }
                    }

                    // Reuses the two collections already fetched, although the private overload
                    // still requests the work queue definition name on its own.
                    if (processDetails.Data.ProcessSummary != null)
                    {
                        LocalizeProcessSummary(processDetails.Data.ProcessSummary, processlocalizedStrings, captureConstantslocalizedStrings);
                    }

                    if (processDetails.Data.Category != null)
                    {
                        localizedString = captureConstantslocalizedStrings.FindLocalisedStringBasedOnId(LocalisationIdentityIds.CaptureConstants.CategoryName + "_" + processDetails.Data.Category.Id);
                        if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                        {
                            processDetails.Data.Category.Name = localizedString.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns localized copies instead of changing the input. With the flag on, it returns a
        /// new collection of new SLAStatus objects that copy ImagePath, IsIncluded, Level and Name,
        /// with Name replaced where a translation exists. With the flag off or a null input, it
        /// returns the input itself. Callers must use the return value.
        /// </summary>
        public static SLAStatusCollection LocalizeSlaStatusCollection(SLAStatusCollection statusCollection)
        {
            if (GlobalSettings.EnableMultilingualProcesses && statusCollection != null)
            {
                SLAStatusCollection localizedCollection = new SLAStatusCollection();
                ServerReader serverReader = new ServerReader();

                // Only Id and Language are set on this identity.
                LocalisationIdentity captureConstantsIdentity = new LocalisationIdentity();
                captureConstantsIdentity.Id = SlaStatusOwnerId;
                captureConstantsIdentity.Language = LocalisationHelper.GetCurrentCulture().Name;
                LocalisedStringCollection localisedStringCollection =
                    serverReader.GetLocalizedStrings(captureConstantsIdentity);

                foreach (SLAStatus status in statusCollection)
                {
                    // Each status is copied, so the objects in the input collection keep their
                    // original names.
                    SLAStatus status2 = new SLAStatus()
                    {
                        ImagePath = status.ImagePath,
                        IsIncluded = status.IsIncluded,
                        Level = status.Level,
                        Name = status.Name
                    };

                    // Keyed by SLA level; for example, Level 3 looks up the SLAStatus constant
                    // plus "_3".
                    LocalisedString localizedString =
                        localisedStringCollection.FindLocalisedStringBasedOnId(
                            LocalisationIdentityIds.CaptureConstants.SLAStatus + "_" + status.Level.ToString());
                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        status2.Name = localizedString.Value;
                    }

                    // Copies are added in input order, so the result lines up one to one with the
                    // input.
                    localizedCollection.Add(status2);
                }

                return localizedCollection;
            }

            return statusCollection;
        }

        /// <summary>
        /// Renames page renditions in place from the strings owned by PageRenditionOwnerId, keyed
        /// by the PageRendition constant plus "_" plus the rendition Id.
        /// </summary>
        public static void LocalizePageRenditions(PageRenditionCollection pageRenditions)
        {
            if (GlobalSettings.EnableMultilingualProcesses && pageRenditions != null)
            {
                ServerReader serverReader = new ServerReader();
                LocalisationIdentity captureConstantsIdentity = new LocalisationIdentity();
                captureConstantsIdentity.Id = PageRenditionOwnerId;
                captureConstantsIdentity.Language = LocalisationHelper.GetCurrentCulture().Name;
                LocalisedStringCollection localisedStringCollection =
                    serverReader.GetLocalizedStrings(captureConstantsIdentity);

                foreach (PageRendition pageRendition in pageRenditions)
                {
                    LocalisedString localizedString =
                        localisedStringCollection.FindLocalisedStringBasedOnId(
                            LocalisationIdentityIds.CaptureConstants.PageRendition + "_" + pageRendition.Id.ToString());
                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        pageRendition.Name = localizedString.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Localizes a job's main, sub and evaluation process names from one batch that holds each
        /// distinct process among them. Each identity is skipped when it is absent or has no Id.
        /// </summary>
        public static void LocalizeJob(Job job)
        {
            if (GlobalSettings.EnableMultilingualProcesses && job != null)
            {
                LocalisationStringsCollection localizationStringsCollection = null;
                LocalisedString localizedString = null;

                LocalisationIdentityCollection processIds = GetAllProcessIdsfromJob(job);
                ServerReader serverReader = new ServerReader();
                localizationStringsCollection = serverReader.GetLocalizedStringsCollection(processIds);

                if (job.ProcessIdentity != null && !string.IsNullOrEmpty(job.ProcessIdentity.Id))
                {
                    // Picks this process's strings out of the batch and searches them in one
                    // chained call.
                    localizedString = localizationStringsCollection.GetLocalisedStrings(job.ProcessIdentity.Id, job.ProcessIdentity.Version)
                                                                   .FindLocalisedStringBasedOnId(LocalisationIdentityIds.Process.ProcessName);
                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        // The main process's name goes into job.ProcessName, not
                        // job.ProcessIdentity.Name, while the other two identities are renamed in
                        // place.
                        job.ProcessName = localizedString.Value;
                    }
                }

                if (job.SubProcessIdentity != null && !string.IsNullOrEmpty(job.SubProcessIdentity.Id))
                {
                    localizedString = localizationStringsCollection.GetLocalisedStrings(job.SubProcessIdentity.Id, job.SubProcessIdentity.Version)
                                                                   .FindLocalisedStringBasedOnId(LocalisationIdentityIds.Process.ProcessName);
                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        job.SubProcessIdentity.Name = localizedString.Value;
                    }
                }

                if (job.EvaluationProcessIdentity != null && !string.IsNullOrEmpty(job.EvaluationProcessIdentity.Id))
                {
                    localizedString = localizationStringsCollection.GetLocalisedStrings(job.EvaluationProcessIdentity.Id, job.EvaluationProcessIdentity.Version)
                                                                   .FindLocalisedStringBasedOnId(LocalisationIdentityIds.Process.ProcessName);
                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        job.EvaluationProcessIdentity.Name = localizedString.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Public entry for skin nodes when only the process and skin identities are known. Either
        /// string set may be missing; an empty collection is then used and the matching nodes keep
        /// their texts.
        /// </summary>
        public static void LocalizeSkinNodeCollection(SkinNodeEntityCollection skinNodeCollection, ProcessIdentity processIdentity, SkinIdentity skinIdentity)
        {
            if (GlobalSettings.EnableMultilingualProcesses && skinNodeCollection != null)
            {
                ServerReader serverReader = new ServerReader();

                LocalisedStringCollection localisedStringCollectionForProcess = new LocalisedStringCollection();
                LocalisationIdentity localisationIdentity = new LocalisationIdentity();
                if (processIdentity != null && !string.IsNullOrEmpty(processIdentity.Id))
                {
                    localisationIdentity = new LocalisationIdentity
                    {
                        Id = processIdentity.Id,
                        Version = processIdentity.Version,
                        Language = LocalisationHelper.GetCurrentCulture().Name,
                        OwnerType = OwnerType.Process
                    };
                    localisedStringCollectionForProcess = serverReader.GetLocalizedStrings(localisationIdentity);
                }

                LocalisedStringCollection localisedStringCollectionForSkin = new LocalisedStringCollection();
                if(skinIdentity != null && !string.IsNullOrEmpty(skinIdentity.Id))
                {
                    // The identity object is reused. If no process was requested it is the empty
                    // one built above, and all four fields are set here before the skin request.
                    localisationIdentity.Id = skinIdentity.Id;
                    localisationIdentity.Version = skinIdentity.Version;
                    localisationIdentity.Language = LocalisationHelper.GetCurrentCulture().Name;
                    localisationIdentity.OwnerType = OwnerType.Skin;
                    localisedStringCollectionForSkin = serverReader.GetLocalizedStrings(localisationIdentity);
                }

                LocalizeSkinNodeCollection(skinNodeCollection, localisedStringCollectionForProcess, localisedStringCollectionForSkin);
            }
        }

        /// <summary>
        /// For each skin node, the name and the description each come from the skin strings when
        /// the node flags that text as modified in the skin, and from the base process strings
        /// otherwise. Keys are the NodeName or NodeDescription constant plus "_" plus the node Id.
        /// </summary>
        private static void LocalizeSkinNodeCollection(SkinNodeEntityCollection skinNodes, LocalisedStringCollection localisedStringCollectionForProcess, LocalisedStringCollection localisedStringCollectionForSkin)
        {
            LocalisedString localizedString = null;
            foreach (SkinNodeEntity node in skinNodes)
            {
                // The flag is converted with the invariant culture, so it is read the same way
                // whatever the current culture is.
                if (Convert.ToBoolean(node.NameModified, CultureInfo.InvariantCulture))
                {
                    localizedString = localisedStringCollectionForSkin.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Node.NodeName + "_" + node.NodeID.ToString());
                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        node.Name = localizedString.Value;
                    }
                }
                else
                {
                    localizedString = localisedStringCollectionForProcess.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Node.NodeName + "_" + node.NodeID.ToString());
                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        node.Name = localizedString.Value;
                    }
                }

                if (Convert.ToBoolean(node.DescriptionModified, CultureInfo.InvariantCulture))
                {
                    localizedString = localisedStringCollectionForSkin.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Node.NodeDescription + "_" + node.NodeID.ToString());
                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        node.Description = localizedString.Value;
                    }
                }
                else
                {
                    localizedString = localisedStringCollectionForProcess.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Node.NodeDescription + "_" + node.NodeID.ToString());
                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        node.Description = localizedString.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Builds identities for a job's main, sub and evaluation processes, adding each distinct
        /// Id and version once. Ids are compared with ==, so the match is case-sensitive.
        /// </summary>
        private static LocalisationIdentityCollection GetAllProcessIdsfromJob(Job job)
        {
            string currentCultureName = LocalisationHelper.GetCurrentCulture().Name;
            LocalisationIdentityCollection processIds = new LocalisationIdentityCollection();

            if (job.ProcessIdentity != null && !string.IsNullOrEmpty(job.ProcessIdentity.Id)
                                           && !processIds.Any(x => x.Id == job.ProcessIdentity.Id && x.Version == job.ProcessIdentity.Version))
            {
                processIds.Add(new LocalisationIdentity
                {
                    Id = job.ProcessIdentity.Id,
                    Version = job.ProcessIdentity.Version,
                    Language = currentCultureName,
                    OwnerType = OwnerType.Process
                });
            }

            if (job.SubProcessIdentity != null && !string.IsNullOrEmpty(job.SubProcessIdentity.Id)
                                              && !processIds.Any(x => x.Id == job.SubProcessIdentity.Id && x.Version == job.SubProcessIdentity.Version))
            {
                processIds.Add(new LocalisationIdentity
                {
                    Id = job.SubProcessIdentity.Id,
                    Version = job.SubProcessIdentity.Version,
                    Language = currentCultureName,
                    OwnerType = OwnerType.Process
                });
            }

            if (job.EvaluationProcessIdentity != null && !string.IsNullOrEmpty(job.EvaluationProcessIdentity.Id)
                                              && !processIds.Any(x => x.Id == job.EvaluationProcessIdentity.Id && x.Version == job.EvaluationProcessIdentity.Version))
            {
                processIds.Add(new LocalisationIdentity
                {
                    Id = job.EvaluationProcessIdentity.Id,
                    Version = job.EvaluationProcessIdentity.Version,
                    Language = currentCultureName,
                    OwnerType = OwnerType.Process
                });
            }

            return processIds;
        }

        /// <summary>
        /// One identity per distinct Id and version, in input order, compared case-sensitively.
        /// </summary>
        private static LocalisationIdentityCollection GetAllProcessIdsfromProcessIdentityCollection(ProcessIdentityCollection processIdentityCollection)
        {
            string currentCultureName = LocalisationHelper.GetCurrentCulture().Name;
            LocalisationIdentityCollection processIds = new LocalisationIdentityCollection();

            foreach (ProcessIdentity processIdentity in processIdentityCollection)
            {
                if (!processIds.Any(x => x.Id == processIdentity.Id && x.Version == processIdentity.Version))
                {
                    processIds.Add(new LocalisationIdentity
                    {
                        Id = processIdentity.Id,
                        Version = processIdentity.Version,
                        Language = currentCultureName,
                        OwnerType = OwnerType.Process
                    });
                }
            }

            return processIds;
        }

        /// <summary>
        /// Sets the associated-by and associated process names from the process-name entry of the
        /// collection passed in; either side is skipped when null.
        /// </summary>
        private static void PopulateProcessAssociations(LocalisedStringCollection localisedStringCollection, ProcessAssociation processAssociation)
        {
            if (processAssociation.AssociatedBy != null)
            {
                LocalisedString localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Process.ProcessName);
                if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                {
                    processAssociation.AssociatedBy.Name = localizedString.Value;
                }
            }

            if (processAssociation.AssociatedProcess != null)
            {
                LocalisedString localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Process.ProcessName);
                if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                {
                    processAssociation.AssociatedProcess.Name = localizedString.Value;
                }
            }
        }

        /// <summary>
        /// Distinct processes, matched by Id ignoring case and by exact version, followed by the
        /// capture constants identity that LocalizeProcessSummaryCollection relies on for category
        /// names.
        /// </summary>
        private static LocalisationIdentityCollection GetAllProcessIdsFromProcessSummaryCollection(ProcessSummaryCollection processSummaryCollection)
        {
            string currentCultureName = LocalisationHelper.GetCurrentCulture().Name;
            LocalisationIdentityCollection processIds = new LocalisationIdentityCollection();

            foreach (ProcessSummary processSummary in processSummaryCollection)
            {
                if (processIds.FirstOrDefault(x => string.Equals(x.Id, processSummary.Identity.Id, StringComparison.OrdinalIgnoreCase) &&
                                                  x.Version == processSummary.Identity.Version) == null)
                {
                    processIds.Add(new LocalisationIdentity
                    {
                        Id = processSummary.Identity.Id,
                        Version = processSummary.Identity.Version,
                        Language = currentCultureName,
                        OwnerType = OwnerType.Process
                    });
                }
            }

            // The capture constants identity is added once, after the loop, and carries no
            // Version.
            processIds.Add(new LocalisationIdentity {Id = CaptureConstants.OwnerId, OwnerType = OwnerType.CaptureConstants, Language = currentCultureName});
            return processIds;
        }

        /// <summary>
        /// Sets both DisplayName and Name, keyed by role Id.
        /// </summary>
        private static void LocalizeRoleCollection(RoleCollection roles,LocalisedStringCollection localisedStringCollection)
        {
            foreach (Role role in roles)
            {
                LocalisedString localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(role.Identity.Id);
                if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                {
                    role.Identity.DisplayName = localizedString.Value;
                    role.Identity.Name = localizedString.Value;
                }
            }
        }

        /// <summary>
        /// State names are trimmed before the key is built; for example, " Open " looks up the
        /// StateName constant plus "_Open".
        /// </summary>
        private static void LocalizeStateCollection(StateCollection states, LocalisedStringCollection localisedStringCollection)
        {
            foreach (State state in states)
            {
                LocalisedString localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(
                    LocalisationIdentityIds.State.StateName + "_" + state.Identity.Name.Trim());
                if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                {
                    state.Identity.Name = localizedString.Value;
                }
            }
        }
        /// <summary>
        /// Sets each milestone's DisplayName, trimming both the name used in the key and the
        /// translation.
        /// </summary>
        private static void LocalizeMilestonesCollection(JobMilestoneCollection milestones, LocalisedStringCollection localisedStringCollection)
        {
            foreach (JobMilestone milestone in milestones)
            {
                LocalisedString localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(
                    LocalisationIdentityIds.Process.Milestone + "_" + milestone.Name.Trim());
                if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                {
                    milestone.DisplayName = localizedString.Value.Trim();
                }
            }
        }

        /// <summary>
        /// Single-milestone variant; here the translation is not trimmed.
        /// </summary>
        private static void LocalizeMilestone(JobMilestone milestone, LocalisedStringCollection localisedStringCollection)
        {
            LocalisedString localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(
                LocalisationIdentityIds.Process.Milestone + "_" + milestone.Name.Trim());
            if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
            {
                milestone.DisplayName = localizedString.Value;
            }
        }

        /// <summary>
        /// Renames the category and, when it has a parent with an Id, the parent, both by the
        /// CategoryName constant plus "_" plus the Id. category.Identity must be non-null.
        /// </summary>
        private static void InternalLocalizeCategory(Category category, LocalisedStringCollection localizedStrings)
        {
            LocalisedString localizedString = localizedStrings.FindLocalisedStringBasedOnId(LocalisationIdentityIds.CaptureConstants.CategoryName + "_" + category.Identity.Id);
            if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
            {
                category.Identity.Name = localizedString.Value;
            }

            if (category.ParentCategory != null && !string.IsNullOrEmpty(category.ParentCategory.Id))
            {
                localizedString = localizedStrings.FindLocalisedStringBasedOnId(LocalisationIdentityIds.CaptureConstants.CategoryName + "_" + category.ParentCategory.Id);

                if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                {
                    category.ParentCategory.Name = localizedString.Value;
                }
            }
        }

        /// <summary>
        /// One process identity per distinct history ProcessId, compared ignoring case, and
        /// version.
        /// </summary>
        private static LocalisationIdentityCollection GetAllProcessIdsFromJobHistoryCollection(JobHistoryCollection jobHistoryCollection)
        {
            string currentCultureName = LocalisationHelper.GetCurrentCulture().Name;
            LocalisationIdentityCollection processIds = new LocalisationIdentityCollection();

            foreach (JobHistory jobHistory in jobHistoryCollection)
            {
                if (processIds.FirstOrDefault(x => string.Equals(x.Id, jobHistory.ProcessId, StringComparison.OrdinalIgnoreCase) && x.Version == jobHistory.Version) == null)
                {
                    processIds.Add(new LocalisationIdentity
                    {
                        Id = jobHistory.ProcessId,
                        Version = jobHistory.Version,
                        Language = currentCultureName,
                        OwnerType = OwnerType.Process
                    });
                }
            }

            return processIds;
        }

        /// <summary>
        /// One skin identity per distinct skin Id, compared ignoring case. Version takes no part in
        /// the match and is not set on the identity; LocalizeJobHistories picks these at version 0.
        /// </summary>
        private static LocalisationIdentityCollection GetAllSkinIdsFromJobHistoryCollection(JobHistoryCollection jobHistoryCollection)
        {
            string currentCultureName = LocalisationHelper.GetCurrentCulture().Name;
            LocalisationIdentityCollection identityCollection = new LocalisationIdentityCollection();

            foreach (JobHistory jobHistory in jobHistoryCollection)
            {
                if (jobHistory.SkinIdentity != null && !string.IsNullOrEmpty(jobHistory.SkinIdentity.Id) && identityCollection.FirstOrDefault(x => string.Equals(x.Id, jobHistory.SkinIdentity.Id, StringComparison.OrdinalIgnoreCase)) == null)
                {
                    identityCollection.Add(new LocalisationIdentity
                    {
                        Id = jobHistory.SkinIdentity.Id,
                        Language = currentCultureName,
                        OwnerType = OwnerType.Skin
                    });
                }
            }

            return identityCollection;
        }

        /// <summary>
        /// Localizes one live activity. The process name, description and node name are set on both
        /// the activity and its Identity. Each milestone's name comes from this activity's strings,
        /// and each milestone's process name from that milestone's own process strings in the
        /// batch.
        /// </summary>
        private static void LocalizeLiveActivity(LiveActivity liveActivity, LocalisedStringCollection localisedStringCollection, LocalisationStringsCollection localisationStringsCollection)
        {
            LocalisedString localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Process.ProcessName);
            if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
            {
                liveActivity.ProcessName = localizedString.Value;
                liveActivity.Identity.ProcessName = localizedString.Value;
            }

            localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Node.NodeDescription + "_" + liveActivity.Identity.NodeId.ToString());
            if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
            {
                liveActivity.Description = localizedString.Value;
            }

            localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Node.NodeName + "_" + liveActivity.Identity.NodeId.ToString());
            if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
            {
                liveActivity.NodeName = localizedString.Value;
                liveActivity.Identity.NodeName = localizedString.Value;
            }

            if (liveActivity.MilestoneAvailable != null && !string.IsNullOrEmpty(liveActivity.MilestoneAvailable.Name))
            {
                localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Process.Milestone + "_" + liveActivity.MilestoneAvailable.Name);
                if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                {
                    liveActivity.MilestoneAvailable.Name = localizedString.Value;
                }

                // The milestone may belong to another process, which is why the whole batch is
                // passed in. GetAllProcessIdsFromLiveActivity added that process under the same
                // Name guard used here.
                localizedString = localisationStringsCollection.GetLocalisedStrings(liveActivity.MilestoneAvailable.ProcessIdentity.Id, liveActivity.MilestoneAvailable.ProcessIdentity.Version).FindLocalisedStringBasedOnId(LocalisationIdentityIds.Process.ProcessName);
                if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                {
                    liveActivity.MilestoneAvailable.ProcessIdentity.Name = localizedString.Value;
                }
            }

            if (liveActivity.DueDateMilestone != null && !string.IsNullOrEmpty(liveActivity.DueDateMilestone.Name))
            {
                localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Process.Milestone + "_" + liveActivity.DueDateMilestone.Name);
                if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                {
                    liveActivity.DueDateMilestone.Name = localizedString.Value;
                }

                localizedString = localisationStringsCollection.GetLocalisedStrings(liveActivity.DueDateMilestone.ProcessIdentity.Id, liveActivity.DueDateMilestone.ProcessIdentity.Version).FindLocalisedStringBasedOnId(LocalisationIdentityIds.Process.ProcessName);
                if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                {
                    liveActivity.DueDateMilestone.ProcessIdentity.Name = localizedString.Value;
                }
            }
        }

        /// <summary>
        /// Gathers the identities for all activities into one shared collection, so repeats across
        /// activities are dropped too.
        /// </summary>
        private static LocalisationIdentityCollection GetAllProcessIdsFromLiveActivityCollection(LiveActivityCollection activities)
        {
            LocalisationIdentityCollection processIds = new LocalisationIdentityCollection();

            foreach (LiveActivity liveActivity in activities)
            {
                GetAllProcessIdsFromLiveActivity(liveActivity, ref processIds);
            }

            return processIds;
        }

        /// <summary>
        /// Adds, once each, the activity's process and the processes of its available and due-date
        /// milestones, comparing Ids ignoring case and versions exactly. Milestones without a name
        /// add nothing, matching the guard in LocalizeLiveActivity.
        /// </summary>
        private static void GetAllProcessIdsFromLiveActivity(LiveActivity liveActivity, ref LocalisationIdentityCollection processIds)
        {
            string currentCultureName = LocalisationHelper.GetCurrentCulture().Name;

            //Get the process id from the live activity
            if (processIds.FirstOrDefault(x => string.Equals(x.Id, liveActivity.ProcessId, StringComparison.OrdinalIgnoreCase) && x.Version == liveActivity.Version) == null)
            {
                processIds.Add(new LocalisationIdentity { Id = liveActivity.ProcessId, Version = liveActivity.Version, Language = currentCultureName,OwnerType = OwnerType.Process });
            }

            //Get the process id from the milestone available
            if (liveActivity.MilestoneAvailable != null && !string.IsNullOrEmpty(liveActivity.MilestoneAvailable.Name) && processIds.FirstOrDefault(x =>string.Equals( x.Id, liveActivity.MilestoneAvailable.ProcessIdentity.Id, StringComparison.OrdinalIgnoreCase) && x.Version == liveActivity.MilestoneAvailable.ProcessIdentity.Version )== null)
            {
                processIds.Add(new LocalisationIdentity { Id = liveActivity.MilestoneAvailable.ProcessIdentity.Id, Version = liveActivity.MilestoneAvailable.ProcessIdentity.Version, Language = currentCultureName, OwnerType = OwnerType.Process});
            }

            if (liveActivity.DueDateMilestone != null && !string.IsNullOrEmpty(liveActivity.DueDateMilestone.Name) && processIds.FirstOrDefault(x => string.Equals(x.Id, liveActivity.DueDateMilestone.ProcessIdentity.Id, StringComparison.OrdinalIgnoreCase) && x.Version == liveActivity.DueDateMilestone.ProcessIdentity.Version) == null)
            {
                processIds.Add(new LocalisationIdentity { Id = liveActivity.DueDateMilestone.ProcessIdentity.Id, Version = liveActivity.DueDateMilestone.ProcessIdentity.Version, Language = currentCultureName, OwnerType = OwnerType.Process});
            }
        }

        /// <summary>
        /// Localizes job activity summaries. When a summary's data process differs from its
        /// process, it is localized from the data process strings, with the process strings as a
        /// node-name fallback. Other summaries are localized from their process strings and then
        /// again from the SLA status strings, so texts found in the second set overwrite the first.
        /// </summary>
        private static void LocalizeJobActivitySummaryCollection(JobActivitySummaryCollection jobActivitySummaryCollection, LocalisedStringCollection workqueueLocalisedStringsCollection, WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
        {
            if (jobActivitySummaryCollection != null)
            {
                // The helper also adds data processes at version 0 as Skin owners, which is why
                // they are picked at version 0 below.
                LocalisationIdentityCollection processIds = GetAllProcessIdsfromworkqueue(jobActivitySummaryCollection);
                ServerReader serverReader = new ServerReader();
                LocalisationStringsCollection localisationStringsCollection = serverReader.GetLocalizedStringsCollection(processIds);
                LocalisedStringCollection localisedStringCollection = null;
                
                LocalisedStringCollection dataProcessLocalisedStringCollection = null;

                foreach (JobActivitySummary jobActivitySummary in jobActivitySummaryCollection)
                {
                    // ProcessId and DataProcessId are compared with !=, which is case-sensitive,
                    // while the helper's de-duplication ignores case.
                    if (jobActivitySummary.ProcessId != jobActivitySummary.DataProcessId && !string.IsNullOrEmpty(jobActivitySummary.DataProcessId))
                    {
                        // Data process strings become the primary collection, and the process
                        // strings are passed last as the template.
                        dataProcessLocalisedStringCollection = localisationStringsCollection.GetLocalisedStrings(jobActivitySummary.DataProcessId, 0);
                        localisedStringCollection = localisationStringsCollection.GetLocalisedStrings(jobActivitySummary.ProcessId, jobActivitySummary.Version);
                        InternalLocalizeJobActivitySummary(dataProcessLocalisedStringCollection, jobActivitySummary, workqueueLocalisedStringsCollection, workQueueDefinitionIdentity, localisedStringCollection);
                    }
                    else
                    {
                        localisedStringCollection = localisationStringsCollection.GetLocalisedStrings(jobActivitySummary.ProcessId, jobActivitySummary.Version);
                        InternalLocalizeJobActivitySummary(localisedStringCollection, jobActivitySummary, workqueueLocalisedStringsCollection, workQueueDefinitionIdentity, null);
                        // This identity set is rebuilt and fetched for each summary that takes
                        // this branch.
                        LocalisationIdentityCollection captureConstantIdentityCollecttion = new LocalisationIdentityCollection();
                        LocalisationIdentity captureConstantsIdentity = new LocalisationIdentity();
                        captureConstantsIdentity.Id = SlaStatusOwnerId;
                        captureConstantsIdentity.Language = LocalisationHelper.GetCurrentCulture().Name;
                        captureConstantIdentityCollecttion.Add(captureConstantsIdentity);
                        dataProcessLocalisedStringCollection = serverReader.GetLocalizedStringsCollection(captureConstantIdentityCollecttion).GetLocalisedStrings(SlaStatusOwnerId, 0);
                        InternalLocalizeJobActivitySummary(dataProcessLocalisedStringCollection, jobActivitySummary, workqueueLocalisedStringsCollection, workQueueDefinitionIdentity, null);
                    }
                }
            }

        }

        /// <summary>
        /// Localizes grouped activity summaries. For Status or SlaStatus grouping only the SLA
        /// status strings are fetched; otherwise the batch of processes and data processes is
        /// fetched. Each summary takes strings from its data process when that differs, else from
        /// its process, or from SlaStatusOwnerId when it has no process Id, always picked at
        /// version 0.
        /// </summary>
        private static void LocalizeJobActivitySummaryCollection(JobActivitiesSummaryCollection jobActivities, ActivityField groupByField)
        {
            if (jobActivities != null)
            {
                LocalisationStringsCollection localisationStringsCollection = new LocalisationStringsCollection();
                ServerReader serverReader = new ServerReader();

                // Status and SLA grouping use only the SLA status strings, because the grouped
                // value is an SLA level rather than a process.
                if (groupByField.FieldType == ActivityStandardField.Status || groupByField.FieldType == ActivityStandardField.SlaStatus)
                {
                    var captureConstantIdentityCollecttion = new LocalisationIdentityCollection
                                                                 {
                                                                     new LocalisationIdentity
                                                                         {
                                                                             Id = SlaStatusOwnerId,
                                                                             Language =
                                                                                 LocalisationHelper
                                                                                 .GetCurrentCulture()
                                                                                 .Name
                                                                         }
                                                                 };
                    localisationStringsCollection = serverReader.GetLocalizedStringsCollection(captureConstantIdentityCollecttion);
                }
                else
                {
                    LocalisationIdentityCollection processIds = GetAllProcessIdsfromActivitiesSummary(jobActivities);
                    localisationStringsCollection = serverReader.GetLocalizedStringsCollection(processIds);
                }
                // When the batch is empty, the per-summary loop is skipped and nothing changes.
                if (localisationStringsCollection.Count > 0)
                {
                    foreach (JobActivitiesSummary jobActivitiesSummary in jobActivities)
                    {
                        if (jobActivitiesSummary.ProcessId != jobActivitiesSummary.DataProcessId && jobActivitiesSummary.DataProcessId != null)
                        {
                            InternalLocalizeJobActivitySummary(localisationStringsCollection.GetLocalisedStrings(jobActivitiesSummary.DataProcessId, 0), jobActivitiesSummary, groupByField);
                        }
                        else
                        {
                            // For example, an SLA group row with an empty ProcessId is picked
                            // under SlaStatusOwnerId, the owner fetched above for SLA grouping.
                            var processId = string.IsNullOrEmpty(jobActivitiesSummary.ProcessId) ? SlaStatusOwnerId : jobActivitiesSummary.ProcessId;
                            InternalLocalizeJobActivitySummary(localisationStringsCollection.GetLocalisedStrings(processId, 0), jobActivitiesSummary, groupByField);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Localizes one job activity summary: process name, node description and name, job state,
        /// SLA status name, action name and description for action items, work queue definition
        /// name and field display names. The node name falls back to the template collection. A
        /// null string collection or summary leaves everything unchanged.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        private static void InternalLocalizeJobActivitySummary(LocalisedStringCollection localisedStringCollection, JobActivitySummary jobActivitySummary, LocalisedStringCollection workqueueLocalisedStringsCollection, WorkQueueDefinitionIdentity workQueueDefinitionIdentity, LocalisedStringCollection localisedTemplateStringCollection = null)
        {
            if (localisedStringCollection != null && jobActivitySummary != null)
            {
                LocalisedString localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Process.ProcessName);
                if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                {
                    jobActivitySummary.ProcessName = localizedString.Value;
                }

                localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Node.NodeDescription + "_" + jobActivitySummary.NodeId.ToString());
                if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                {
                    jobActivitySummary.Description = localizedString.Value;
                }

                localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Node.NodeName + "_" + jobActivitySummary.NodeId.ToString());
                if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                {
                    jobActivitySummary.NodeName = localizedString.Value;
                }
                else if (localisedTemplateStringCollection != null)
                {
                    localizedString = localisedTemplateStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Node.NodeName + "_" + jobActivitySummary.NodeId.ToString());
                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        jobActivitySummary.NodeName = localizedString.Value;
                    }
                }

                if (!string.IsNullOrEmpty(jobActivitySummary.JobState))
                {
                    localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.State.StateName + "_" + jobActivitySummary.JobState);

                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        jobActivitySummary.JobState = localizedString.Value;
                    }
                }

                if (jobActivitySummary.ActivitySlaStatus != null)
                {
                    // For example, SLA Level 2 looks up the SLAStatus constant plus "_2".
                    localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.CaptureConstants.SLAStatus + "_" + jobActivitySummary.ActivitySlaStatus.Level.ToString());
                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        jobActivitySummary.ActivitySlaStatus.Name = localizedString.Value;
                    }
                }

                if ((int)jobActivitySummary.LiveActivityType == (int)NodeType.ActionItem)
                {
                    // The action key is built from NodeName as it stands after the node-name step
                    // above, and the description key from Description after the node-description
                    // step. Moving those steps changes which keys are searched.
                    localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(
                        LocalisationIdentityIds.Node.ActionName + "_" + jobActivitySummary.NodeName);
                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        jobActivitySummary.NodeName = localizedString.Value;
                    }

                    localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(
                        LocalisationIdentityIds.Node.ActionDescription + "_" + jobActivitySummary.Description);                    
                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        jobActivitySummary.Description = localizedString.Value;
                    }
                }

                // The definition name is keyed by the definition Id itself within the definition
                // strings.
                if (workQueueDefinitionIdentity != null && !string.IsNullOrEmpty(workQueueDefinitionIdentity.Id) && workqueueLocalisedStringsCollection != null)
                {
                    localizedString = workqueueLocalisedStringsCollection.FindLocalisedStringBasedOnId(workQueueDefinitionIdentity.Id);
                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        jobActivitySummary.WorkQueueDefinitionName = localizedString.Value;
                    }
                }

                if (jobActivitySummary.Fields != null && jobActivitySummary.Fields.Count > 0)
                {
                    // The definition strings may be null;
                    // InternalLocalizeWorkQueueDefinitionFields returns at once in that case.
                    InternalLocalizeWorkQueueDefinitionFields(jobActivitySummary.Fields, workqueueLocalisedStringsCollection);
                }
            }
        }

        /// <summary>
        /// Only JobCreatorField grouping is translated, by setting GroupByValue to the process-name
        /// entry. Every other field type leaves the summary unchanged.
        /// </summary>
        private static void InternalLocalizeJobsSummary(LocalisedStringCollection localisedStringCollection, JobsSummary jobsSummary, JobField groupByField)
        {
            if (localisedStringCollection != null && jobsSummary != null)
            {
                switch (groupByField.FieldType)
                {
                    case JobStandardField.JobCreatorField:
                        LocalisedString localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Process.ProcessName);
                        if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                        {
                            jobsSummary.GroupByValue = localizedString.Value;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Sets GroupByValue from the process-name entry for Name grouping, and from the SLAStatus
        /// entry for GroupByHiddenValue for Status or SlaStatus grouping. Other field types leave
        /// it unchanged.
        /// </summary>
        private static void InternalLocalizeJobActivitySummary(LocalisedStringCollection localisedStringCollection, JobActivitiesSummary jobActivitiesSummary, ActivityField groupByField)
        {
            if (localisedStringCollection != null && jobActivitiesSummary != null)
            {
                switch (groupByField.FieldType)
                {
                    case ActivityStandardField.Name:
                        LocalisedString localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Process.ProcessName);
                        if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                        {
                            jobActivitiesSummary.GroupByValue = localizedString.Value;
                        }
                        break;

                    case ActivityStandardField.Status:
                    case ActivityStandardField.SlaStatus:
                        // For example, a GroupByHiddenValue of 1 looks up the SLAStatus constant
                        // plus "_1". The localizedString variable declared in the first case is in
                        // scope for the whole switch.
                        localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.CaptureConstants.SLAStatus + "_" + jobActivitiesSummary.GroupByHiddenValue);
                        if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                        {
                            jobActivitiesSummary.GroupByValue = localizedString.Value;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// For each summary, adds its process at its version, matching Id ignoring case and version
        /// exactly. When the data process is non-empty and different, it is also added at version 0
        /// as a Skin owner, matched by Id only.
        /// </summary>
        private static LocalisationIdentityCollection GetAllProcessIdsfromworkqueue(JobActivitySummaryCollection jobActivitySummaryCollection)
        {
            string currentCultureName = LocalisationHelper.GetCurrentCulture().Name;
            LocalisationIdentityCollection processIds = new LocalisationIdentityCollection();

            foreach (JobActivitySummary jobActivitySummary in jobActivitySummaryCollection)
            {
                if (processIds.FirstOrDefault(x => string.Equals(x.Id, jobActivitySummary.ProcessId, StringComparison.OrdinalIgnoreCase) && x.Version == jobActivitySummary.Version) == null)
                {
                    processIds.Add(new LocalisationIdentity
                                       {
                                           Id = jobActivitySummary.ProcessId, 
                                           Version = jobActivitySummary.Version,
                                           Language = currentCultureName,
                                           OwnerType = OwnerType.Process
                                       });
                }

                if (jobActivitySummary.ProcessId != jobActivitySummary.DataProcessId && !string.IsNullOrEmpty(jobActivitySummary.DataProcessId) && processIds.FirstOrDefault(x => string.Equals(x.Id, jobActivitySummary.DataProcessId, StringComparison.OrdinalIgnoreCase)) == null)
                {
                    processIds.Add(new LocalisationIdentity
                    {
                        Id = jobActivitySummary.DataProcessId,
                        Version = 0,
                        Language = currentCultureName,
                        OwnerType = OwnerType.Skin
                    });
                }
            }

            return processIds;
        }

        /// <summary>
        /// Same gathering for grouped summaries. Summaries with a null ProcessId are skipped, and a
        /// data process is added only when the ProcessId is non-null too.
        /// </summary>
        private static LocalisationIdentityCollection GetAllProcessIdsfromActivitiesSummary(JobActivitiesSummaryCollection jobActivities)
        {
            string currentCultureName = LocalisationHelper.GetCurrentCulture().Name;
            LocalisationIdentityCollection processIds = new LocalisationIdentityCollection();

            foreach (JobActivitiesSummary jobActivitiesSummary in jobActivities)
            {
                if (jobActivitiesSummary.ProcessId != null && processIds.FirstOrDefault(x => string.Equals(x.Id, jobActivitiesSummary.ProcessId, StringComparison.OrdinalIgnoreCase) && x.Version == jobActivitiesSummary.Version) == null)
                {
                    processIds.Add(new LocalisationIdentity
                    {
                        Id = jobActivitiesSummary.ProcessId, 
                        Version = jobActivitiesSummary.Version,
                        Language = currentCultureName,
                        OwnerType = OwnerType.Process
                    });
                }

                if (jobActivitiesSummary.ProcessId != null && jobActivitiesSummary.DataProcessId != null && jobActivitiesSummary.ProcessId != jobActivitiesSummary.DataProcessId && processIds.FirstOrDefault(x => string.Equals(x.Id, jobActivitiesSummary.DataProcessId, StringComparison.OrdinalIgnoreCase)) == null)
                {
                    processIds.Add(new LocalisationIdentity
                    {
                        Id = jobActivitiesSummary.DataProcessId,
                        Version = 0,
                        Language = currentCultureName,
                        OwnerType = OwnerType.Skin
                    });
                }
            }

            return processIds;
        }

        /// <summary>
        /// One identity per distinct non-null ProcessId and version.
        /// </summary>
        private static LocalisationIdentityCollection GetAllProcessIdsfromJobsSummary(JobsSummaryCollection jobsSummaryCollection)
        {
            string currentCultureName = LocalisationHelper.GetCurrentCulture().Name;
            LocalisationIdentityCollection processIds = new LocalisationIdentityCollection();

            foreach (JobsSummary jobsSummary in jobsSummaryCollection)
            {
                if (jobsSummary.ProcessId != null && processIds.FirstOrDefault(x => string.Equals(x.Id, jobsSummary.ProcessId, StringComparison.OrdinalIgnoreCase) && x.Version == jobsSummary.Version) == null)
                {
                    processIds.Add(new LocalisationIdentity
                    {
                        Id = jobsSummary.ProcessId, 
                        Version = jobsSummary.Version,
                        Language = currentCultureName,
                        OwnerType = OwnerType.Process
                    });
                }
            }

            return processIds;
        }

        /// <summary>
        /// Picks each summary's strings from its skin at version 0 when it has a skin, and
        /// otherwise from its parent process at its version. It then translates the process name,
        /// job state and field display names.
        /// </summary>
        private static void LocalizeJobSummaries(JobSummaryCollection jobCollection, LocalisationStringsCollection localizationStringsCollection, LocalisedStringCollection workqueueLocalisedStringCollection)
        {
            // Throws for a null collection rather than returning quietly like the public entry
            // points.
            ArgumentValidator.ValidateForNotNull("jobCollection", jobCollection);

            foreach (JobSummary jobSummary in jobCollection)
            {
                LocalisedStringCollection localisedStringCollection;
                // Must match GetAllProcessIdsFromJobSummaryCollection, which gathers skins at
                // version 0, the version picked here.
                if (!string.IsNullOrEmpty(jobSummary.SkinId))
                {
                    localisedStringCollection = localizationStringsCollection.GetLocalisedStrings(jobSummary.SkinId, 0);
                } 
                else
                {
                    localisedStringCollection = localizationStringsCollection.GetLocalisedStrings(jobSummary.ParentProcessId, jobSummary.ParentProcessVersion);
                }
                LocalisedString localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Process.ProcessName);
                if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                {
                    jobSummary.ProcessName = localizedString.Value;
                }
                if (!string.IsNullOrEmpty(jobSummary.JobState))
                {

                    localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.State.StateName + "_" + jobSummary.JobState);

                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        jobSummary.JobState = localizedString.Value;
                    }
                }
                InternalLocalizeWorkQueueDefinitionFields(jobSummary.WorkQueueDefinitionField, workqueueLocalisedStringCollection);
            }
        }

        /// <summary>
        /// Chooses per summary the skin (OwnerType.Skin, version 0) when SkinId is set, and
        /// otherwise the parent process and its version, adding each distinct Id and version once.
        /// For example, two jobs of one skin and one job of process P version 3 give two
        /// identities.
        /// </summary>
        private static LocalisationIdentityCollection GetAllProcessIdsFromJobSummaryCollection(JobSummaryCollection jobCollection)
        {
            string currentCultureName = LocalisationHelper.GetCurrentCulture().Name;
            LocalisationIdentityCollection processIds = new LocalisationIdentityCollection();

            foreach (JobSummary jobSummary in jobCollection)
            {
                string processId = jobSummary.ParentProcessId;
                OwnerType ownerType = OwnerType.Process;
                double version = jobSummary.ParentProcessVersion;
                if(!string.IsNullOrEmpty(jobSummary.SkinId))
                {
                    processId = jobSummary.SkinId;
                    ownerType = OwnerType.Skin;
                    version = 0;
                }
                if (processIds.FirstOrDefault(x => string.Equals(x.Id, processId, StringComparison.OrdinalIgnoreCase) && x.Version == version) == null)
                {
                    processIds.Add(new LocalisationIdentity
                    {
                        Id = processId, 
                        Version = version,
                        Language = currentCultureName,
                        OwnerType = ownerType
                    });
                }
            }

            return processIds;
        }

        /// <summary>
        /// Picks each history's strings from the skin batch at version 0 when it has a skin, and
        /// otherwise from the process batch by ProcessId and version, then localizes the entry.
        /// </summary>
        private static void LocalizeJobHistories(JobHistoryCollection jobHistoryCollection, LocalisationStringsCollection localizationStringsCollection, LocalisationStringsCollection skinLocalisedStringCollection)
        {
            ArgumentValidator.ValidateForNotNull("jobHistoryCollection", jobHistoryCollection);

            foreach (JobHistory jobHistory in jobHistoryCollection)
            {
                LocalisedStringCollection localisedStringCollection = null;
                    if (jobHistory.SkinIdentity != null && !string.IsNullOrEmpty(jobHistory.SkinIdentity.Id))
                    {
                        localisedStringCollection = skinLocalisedStringCollection.GetLocalisedStrings(jobHistory.SkinIdentity.Id, 0);
                    }
                    else
                    {
                        localisedStringCollection = localizationStringsCollection.GetLocalisedStrings(jobHistory.ProcessId, jobHistory.Version);
                    }


                InternalLocalizeJobHistory(localisedStringCollection, jobHistory);
            }
        }

        /// <summary>
        /// Distinct process Id and version pairs, compared case-sensitively.
        /// </summary>
        private static LocalisationIdentityCollection GetAllProcessIdsfromActivitySummary(ProcessActivitySummaryCollection processActivitySummaryCollection)
        {
            string currentCultureName = LocalisationHelper.GetCurrentCulture().Name;
            LocalisationIdentityCollection processIds = new LocalisationIdentityCollection();

            foreach (ProcessActivitySummary processActivitySummary in processActivitySummaryCollection)
            {
                if (!processIds.Any(x => x.Id == processActivitySummary.ProcessActivityIdentity.ProcessId && x.Version == processActivitySummary.ProcessActivityIdentity.Version))
                {
                    processIds.Add(new LocalisationIdentity
                    {
                        Id = processActivitySummary.ProcessActivityIdentity.ProcessId, 
                        Version = processActivitySummary.ProcessActivityIdentity.Version,
                        Language = currentCultureName,
                        OwnerType = OwnerType.Process
                    });
                }
            }

            return processIds;
        }

        /// <summary>
        /// One Skin identity per distinct skin Id and version, compared case-sensitively, followed
        /// by the capture constants identity, appended once.
        /// </summary>
        private static LocalisationIdentityCollection GetAllOwnerIdsFromSkinSummaryCollection(SkinSummary2Collection skinCollection)
        {
            string currentCultureName = LocalisationHelper.GetCurrentCulture().Name;
            LocalisationIdentityCollection identityCollection = new LocalisationIdentityCollection();

            foreach (SkinSummary2 skinSummary in skinCollection)
            {
                if (!identityCollection.Any(x => x.Id == skinSummary.SkinIdentity.Id && x.Version == skinSummary.SkinIdentity.Version))
                {
                    identityCollection.Add(new LocalisationIdentity
                    {
                        Id = skinSummary.SkinIdentity.Id,
                        Version = skinSummary.SkinIdentity.Version,
                        Language = currentCultureName,
                        OwnerType = OwnerType.Skin
                    });
                }
            }
            identityCollection.Add(new LocalisationIdentity { Id = CaptureConstants.OwnerId, OwnerType = OwnerType.CaptureConstants, Language = currentCultureName});

            return identityCollection;
        }

        /// <summary>
        /// Localizes a summary through a temporary Category that is given the summary's Identity,
        /// Description and ParentCategory, then repeats depth-first for each child with the same
        /// strings. The summary's Identity must be non-null.
        /// </summary>
        private static void InternalLocalizeCategorySummary(CategorySummary categorySummary, LocalisedStringCollection localizedStrings)
        {
            InternalLocalizeCategory(new Category
            {
                Identity = categorySummary.Identity,
                Description = categorySummary.Description,
                ParentCategory = categorySummary.ParentCategory
            }, localizedStrings);
            if (categorySummary.ChildCategories != null && categorySummary.ChildCategories.Count > 0)
            {
                foreach (CategorySummary childCategory in categorySummary.ChildCategories)
                {
                    InternalLocalizeCategorySummary(childCategory, localizedStrings);
                }
            }
        }

        /// <summary>
        /// The definition name is keyed by the definition Id itself; a blank Id leaves it
        /// unchanged.
        /// </summary>
        private static void InternalLocalizeWorkQueueDefinitionIdentity(WorkQueueDefinitionIdentity workQueueDefinitionIdentity, LocalisedStringCollection localisedStringCollection)
        {
            if (!string.IsNullOrWhiteSpace(workQueueDefinitionIdentity.Id))
            {
                LocalisedString localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(workQueueDefinitionIdentity.Id);
                if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                {
                    workQueueDefinitionIdentity.Name = localizedString.Value;
                }

            }
        }

        /// <summary>
        /// Sets each field's DisplayName from the FieldName entry for its Name; for example, a
        /// field named Amount uses the FieldName constant plus "_Amount". Nothing happens for a
        /// null or empty collection or null strings.
        /// </summary>
        private static void InternalLocalizeWorkQueueDefinitionFields(WorkQueueDefinitionFieldCollection fieldCollection, LocalisedStringCollection localisedStringCollection)
        {
            if (fieldCollection != null && fieldCollection.Count > 0 && localisedStringCollection != null)
            {
                foreach (WorkQueueDefinitionField field in fieldCollection)
                {
                    LocalisedString localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.WorkQueueDefinition.FieldName + "_" + field.Name);
                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        field.DisplayName = localizedString.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Same rule for the field identities shown in a job list.
        /// </summary>
        private static void InternalLocalizeWorkQueueDefinitionFieldIdentityCollection(WorkQueueDefinitionFieldIdentityCollection fieldCollection, LocalisedStringCollection localisedStringCollection)
        {
            if (fieldCollection != null && fieldCollection.Count > 0 && localisedStringCollection != null)
            {
                foreach (WorkQueueDefinitionFieldIdentity field in fieldCollection)
                {
                    LocalisedString localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.WorkQueueDefinition.FieldName + "_" + field.Name);
                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        field.DisplayName = localizedString.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Same rule for field summaries, with the key read from and the display name written to
        /// each field's Identity.
        /// </summary>
        private static void InternalLocalizeWorkQueueDefinitionFieldSummaryCollection(WorkQueueDefinitionFieldSummaryCollection fieldCollection, LocalisedStringCollection localisedStringCollection)
        {
            if (fieldCollection != null && fieldCollection.Count > 0 && localisedStringCollection != null)
            {
                foreach (WorkQueueDefinitionFieldSummary field in fieldCollection)
                {
                    LocalisedString localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.WorkQueueDefinition.FieldName + "_" + field.Identity.Name);
                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        field.Identity.DisplayName = localizedString.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Shared by the summary entry points and LocalizeProcess. It translates the name, the
        /// description, the category name from the category strings, and the work queue definition
        /// name from a request of its own. The description key is the Description constant plus "_"
        /// plus the current description.
        /// </summary>
        private static void LocalizeProcessSummary(ProcessSummary processSummary, LocalisedStringCollection localizedStringCollection, LocalisedStringCollection categoryLocalizedStringCollection)
        {
            if (GlobalSettings.EnableMultilingualProcesses && processSummary != null)
            {
                // A null process string collection throws, while the category collection is used
                // only when the summary has a category.
                ArgumentValidator.ValidateForNotNull("localizedStringCollection", localizedStringCollection);
                
                LocalisedString localizedString = localizedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Process.ProcessName);
                if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                {
                    processSummary.Identity.Name = localizedString.Value;
                }

                localizedString = localizedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Process.Description + "_" + processSummary.Description);
                if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                {
                    processSummary.Description = localizedString.Value;
                }

                if (processSummary.Category != null)
                {
                    localizedString = categoryLocalizedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.CaptureConstants.CategoryName + "_" + processSummary.Category.Id);
                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        processSummary.Category.Name = localizedString.Value;
                    }
                }

                if (processSummary.WorkQueueDefinition != null)
                {
                    ServerReader serverReader = new ServerReader();
                    if (!string.IsNullOrEmpty(processSummary.WorkQueueDefinition.Id))
                    {
                        LocalisationIdentity wqIdentity = new LocalisationIdentity
                                                              {
                                                                  Id = processSummary.WorkQueueDefinition.Id,
                                                                  Version = 0,
                                                                  Language = LocalisationHelper.GetCurrentCulture().Name,
                                                                  OwnerType = OwnerType.WorkQueueDefinition
                                                              };
                        localizedString = serverReader.GetLocalizedStrings(wqIdentity).FindLocalisedStringBasedOnId(processSummary.WorkQueueDefinition.Id);
                        if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                        {
                            processSummary.WorkQueueDefinition.Name = localizedString.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Localizes one history entry: the process name, then the node name. Nodes 0 and -1 get
        /// fixed resource texts from Strings for the listed statuses, and other statuses leave them
        /// unchanged. Other nodes use the NodeName entry, falling back to the ActionName entry for
        /// the trimmed current node name.
        /// </summary>
        private static void InternalLocalizeJobHistory(LocalisedStringCollection localisedStringCollection, JobHistory jobHistory)
        {
            LocalisedString localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Process.ProcessName);
            if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
            {
                jobHistory.ProcessName = localizedString.Value;
            }

            // For example, NodeId 0 with status Created shows the job-started text, NodeId -1 with
            // SystemCompleted shows the job-ended text, and NodeId 0 with Completed keeps its
            // NodeName.
            if (jobHistory.NodeId == 0)
            {
                if (jobHistory.Status == JobHistoryStatus.Deleted)
                {
                    jobHistory.NodeName = Strings.GetString(StringName.WORKQUEUE_JOB_USER_DELETED);
                }
                else if (jobHistory.Status == JobHistoryStatus.Created)
                {
                    jobHistory.NodeName = Strings.GetString(StringName.WORKQUEUE_JOB_STARTED);
                }
            }
            else if (jobHistory.NodeId == -1)
            {
                if (jobHistory.Status == JobHistoryStatus.Completed || jobHistory.Status == JobHistoryStatus.SystemCompleted)
                {
                    jobHistory.NodeName = Strings.GetString(StringName.WORKQUEUE_JOB_ENDED);
                }
            }
            else
            {
                localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Node.NodeName + "_" + jobHistory.NodeId.ToString());
                if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                {
                    jobHistory.NodeName = localizedString.Value;
                }
                else
                {
                    // The fallback needs a non-null NodeName to trim.
                    localizedString = localisedStringCollection.FindLocalisedStringBasedOnId(LocalisationIdentityIds.Node.ActionName + "_" + jobHistory.NodeName.Trim());
                    if (localizedString != null && !string.IsNullOrEmpty(localizedString.Value))
                    {
                        jobHistory.NodeName = localizedString.Value;
                    }
                }
            }
        }
    }
}
