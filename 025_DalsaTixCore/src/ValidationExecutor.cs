/*
 * Validates request parameters for work queues, reporting fields, skins, categories and processes,
 * and reports a problem by throwing a user exception that ExceptionHandler.CreateUserException
 * builds from a server error code. Several methods cast a short to an enum and accept only a fixed
 * set of members. The work queue method loads field definitions from the repository and rewrites
 * filter values in place. The skin, process and category methods query ProcessReader or
 * CategoryReader and may write resolved values back into the identity objects they are given.
 * Defining CODE_ANALYSIS keeps the SuppressMessage attribute on ValidateActivityDesignType,
 * because that attribute is conditional on this symbol.
 */
#define CODE_ANALYSIS

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using ServerErrorCode = DalsaTix.Common.ErrorHandling.ErrorCode;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Categories;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Integration;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Model.Resources;
using System.Data.SqlTypes;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Common.Constants;
using DalsaTix.Core.Model.Variables;
using System.Text.RegularExpressions;
using Galtarix.CEBPM.DataLayer;
using RepositoryFactory = DalsaTix.Core.Model.Factories.RepositoryFactory;
using DalsaTix.Core.Model.VirtualFolders;
using Encoding = System.Text.Encoding;
using System.Runtime.Caching;
using System.Net.NetworkInformation;
using System.Diagnostics;

namespace DalsaTix.Core
{
    /// <summary>
    /// The class has no fields, so its methods share no state and can be called in any order.
    /// ValidateExtendWorkQueueParameters is static; every other method needs an instance.
    /// </summary>
    public class ValidationExecutor
    {
        /// <summary>
        /// If the value for a filter field is invalid, throws the error code ServerErrorCode.IncorectFieldValueForWorkQueue.
        /// If the field name of a filter does not exist in the given work type, throws the error code ServerErrorCode.StandardFieldForFilterMustNotBeNullOrEmpty.
        /// If a filter has no field name, throws the error code ServerErrorCode.ValueIsNotSpecified.
        /// If the work queue definition has neither name nor id and filters are present, throws the error code ServerErrorCode.InvalidWorkflowDefinition.
        /// </summary>
        /// <param name="workQueueDefinition">WorkQueue Definition</param>
        /// <param name="filter"></param>
        public static void ValidateExtendWorkQueueParameters(WorkQueueDefinition workQueueDefinition, FieldFilter filter)
        {
            // Identity is checked here as well as the definition, because the repository call
            // below passes it on.
            ArgumentValidator.ValidateForNotNull("workQueueDefnition", workQueueDefinition);
            ArgumentValidator.ValidateForNotNull("workQueueDefnitionIdentity", workQueueDefinition.Identity);
            ArgumentValidator.ValidateForNotNull("filter", filter);

            // The repository sets this flag through ref. If it stays false, the work type was not
            // found and ErrorWorkTypeNotFound is thrown.
            bool isRecordAffected = false;

            // Filters are resolved against stored fields only when the definition has a name or an
            // id. With neither, the else branch rejects a non-empty filter list and silently
            // accepts an empty one.
            if (!string.IsNullOrEmpty(workQueueDefinition.Name) || !string.IsNullOrEmpty(workQueueDefinition.Id))
            {
                IWorkQueueDefinitionRepository workQueueRepository = RepositoryFactory.CreateWorkQueueDefinitionRepository();

                // The fields loaded from storage replace Fields on the caller's object, so the
                // caller sees them after this method returns, even if a filter later throws.
                workQueueDefinition.Fields = workQueueRepository.GetFieldDetailsForWorkQueueDefinition(workQueueDefinition.Identity, ref isRecordAffected);

                if (!isRecordAffected)
                    throw ExceptionHandler.CreateUserException(ServerErrorCode.ErrorWorkTypeNotFound, null);

                // With an empty filter list, nothing is checked beyond the existence of the work
                // type.
                if (filter.Filter.Count > 0)
                {
                    // Filters are checked in order and the first invalid one throws. Values of
                    // earlier filters may already have been rewritten when a later filter fails.
                    foreach (FieldFilterInfo fieldInfo in filter.Filter)
                    {
                        if (!string.IsNullOrEmpty(fieldInfo.Id))
                        {
                            // The filter Id is matched against field names ignoring case. Where is
                            // lazy, so Count and the foreach below each run the query.
                            IEnumerable<WorkQueueDefinitionField> fields = workQueueDefinition.Fields.Where(field => field.Name.Equals(fieldInfo.Id, StringComparison.OrdinalIgnoreCase));

                            if (fields.Count() > 0)
                            {
                                // For a DateTime or StandardDateTime field whose value starts with
                                // "@Today" (any case), the block below accepts either exactly
                                // "@Today" or, after removing spaces and tabs, "@Today" followed
                                // by one of '-', ',' or '+' and then digits. For example, "@Today
                                // - 3" becomes "@Today-3" and passes; continue leaves the value
                                // unconverted. "@Today*2" and "@today" throw, because the equality
                                // and the regex are case-sensitive.
                                foreach (WorkQueueDefinitionField workQueueDefinitionField in fields)
                                {
                                    // Special Handling for Date Time Variables
                                    if ((workQueueDefinitionField.FieldType == VariableType.DateTime || workQueueDefinitionField.FieldType == VariableType.StandardDateTime)
                                        && !string.IsNullOrEmpty((fieldInfo.Value as string)) && (fieldInfo.Value as string).Trim().StartsWith("@Today", StringComparison.OrdinalIgnoreCase))
                                    {
                                        //now check for contraints also to make sure only "@Today" or "@Today-Number",
                                        //"@Today+Number" variations are valid
                                        if ((fieldInfo.Value as string).Trim() == "@Today" || Regex.IsMatch((fieldInfo.Value as string).Replace(" ", string.Empty).Replace("\t", string.Empty), @"^@Today[\-,\+][0-9]+$"))
                                            continue;

                                        // if not valid then neccesary throw an exception
                                        throw ExceptionHandler.CreateUserException(ServerErrorCode.IncorectFieldValueForWorkQueue, null);
                                    }

                                    // Large and FormField fields skip value checks completely. A
                                    // StandardDateTime field skips them only when its value is
                                    // null or empty, so an empty standard date filter is allowed.
                                    // All other types, including DateTime, go on to conversion.
                                    if (workQueueDefinitionField.FieldType != VariableType.Large && workQueueDefinitionField.FieldType != VariableType.FormField
                                        && (workQueueDefinitionField.FieldType != VariableType.StandardDateTime || workQueueDefinitionField.FieldType == VariableType.StandardDateTime && (fieldInfo.Value as string) != null && (fieldInfo.Value as string).Length > 0))
                                    {
                                        // A value that is not a string becomes null through the
                                        // "as" cast and is rejected here, just like a missing or
                                        // empty string.
                                        if (string.IsNullOrEmpty((fieldInfo.Value as string)))
                                            throw ExceptionHandler.CreateUserException(ServerErrorCode.IncorectFieldValueForWorkQueue, null);

                                        // Any exception from parsing or conversion becomes
                                        // IncorectFieldValueForWorkQueue, so callers get one error
                                        // code for every malformed value.
                                        try
                                        {
                                            // If the datetime value is in ISO format then keep it, else parse and convert it to ISO format
                                            if (workQueueDefinitionField.FieldType == VariableType.DateTime
                                                || workQueueDefinitionField.FieldType == VariableType.StandardDateTime)
                                            {
                                                // A value already in ISO format is kept as it is.
                                                // Any other value is parsed for the field's type,
                                                // converted to universal time, formatted as ISO date
                                                // and time, and stored back in the filter as a
                                                // string.
                                                if (!VariableConverter.IsISODateTimeFormat((fieldInfo.Value as string)))
                                                {
                                                    fieldInfo.Value = VariableConverter.ConvertToUniversalTime(VariableConverter.ConvertVariableValue(fieldInfo.Value, workQueueDefinitionField.FieldType), VariableDateFormat.IsoDateAndTime).ToString();
                                                }
                                            }
                                            else
                                            {
                                                // Non-date values are parsed for the field type and
                                                // written back through ToString, so the filter holds
                                                // the converted text rather than the caller's input.
                                                fieldInfo.Value = VariableConverter.ConvertVariableValue(fieldInfo.Value, workQueueDefinitionField.FieldType).ToString();
                                            }
                                        }
                                        catch 
                                        {
                                            throw ExceptionHandler.CreateUserException(ServerErrorCode.IncorectFieldValueForWorkQueue, null);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Reached when no field of the work type has the filter's Id as
                                // its name.
                                throw ExceptionHandler.CreateUserException(ServerErrorCode.StandardFieldForFilterMustNotBeNullOrEmpty, null);
                            }
                        }
                        else
                        {
                            // Reached when a filter has a null or empty Id.
                            throw ExceptionHandler.CreateUserException(ServerErrorCode.ValueIsNotSpecified, null);
                        }
                    }
                }
            }
            else if (string.IsNullOrEmpty(workQueueDefinition.Name) && filter.Filter.Count > 0)
            {
                // This branch runs only when Name and Id are both empty, so the Name test is
                // always true here. Whether it throws depends only on the filter count.
                throw ExceptionHandler.CreateUserException(ServerErrorCode.InvalidWorkflowDefinition, null);
            }
        }

        /// <summary>
        /// To validate the grouping enum type.
        /// </summary>
        /// <param name="grouping"></param>
        public void ValidateResourceGrouping(short grouping)
        {
            // Casting a short to an enum never fails in C#, so an undefined number still arrives
            // as an enum value and is rejected by the comparison below.
            ResourceGrouping enumGrouping = (ResourceGrouping)grouping;

            // Only GroupByDept and GroupByRole are accepted; every other value throws.
            if (enumGrouping != ResourceGrouping.GroupByDept && enumGrouping != ResourceGrouping.GroupByRole)
            {
                throw ExceptionHandler.CreateUserException(ServerErrorCode.ErrorInvalidResourceGrouping, null);
            }
        }

        /// <summary>
        /// To validate the activity fields
        /// </summary>
        /// <param name="groupByStandardField"></param>
        public void ValidateActivityStandardField(short groupByStandardField)
        {
            // As above, the cast accepts any number, so only the explicit list below decides
            // validity. A new ActivityStandardField member is rejected until it is added to that
            // list.
            var enumGroupByStandardField = (ActivityStandardField)groupByStandardField;

            if (enumGroupByStandardField != ActivityStandardField.ActivityCreated && enumGroupByStandardField != ActivityStandardField.Assigned && enumGroupByStandardField != ActivityStandardField.Paused
                && enumGroupByStandardField != ActivityStandardField.Processing && enumGroupByStandardField != ActivityStandardField.Ready
                && enumGroupByStandardField != ActivityStandardField.Rejected && enumGroupByStandardField != ActivityStandardField.Resumed && enumGroupByStandardField != ActivityStandardField.RoutedForExport
                && enumGroupByStandardField != ActivityStandardField.RoutedForViewing && enumGroupByStandardField != ActivityStandardField.Selected && enumGroupByStandardField != ActivityStandardField.Suspended
                && enumGroupByStandardField != ActivityStandardField.Unassigned && enumGroupByStandardField != ActivityStandardField.Waiting && enumGroupByStandardField != ActivityStandardField.ProcessStage
                && enumGroupByStandardField != ActivityStandardField.NominalProcessingTime && enumGroupByStandardField != ActivityStandardField.WarningThresholdTime && enumGroupByStandardField != ActivityStandardField.Priority
                && enumGroupByStandardField != ActivityStandardField.AverageProcessingTime && enumGroupByStandardField != ActivityStandardField.AverageWaitTime && enumGroupByStandardField != ActivityStandardField.LastProcessingTime && enumGroupByStandardField != ActivityStandardField.WorkflowExecutionTime && enumGroupByStandardField != ActivityStandardField.TimeToComplete)
            {
                // Thrown for any value outside the accepted activity fields, including numbers
                // that match no enum member.
                throw ExceptionHandler.CreateUserException(ServerErrorCode.ErrorInvalidActivityStandardField, null);
            }
        }

        /// <summary>
        /// To validate the activity design type
        /// This method also has a SuppressMessageAttribute for this check not to fail the build
        /// </summary>
        /// <param name="useActivityDesignType">Specifies the value whether the check has to be performed.</param>
        /// <param name="activityDesignType">The activity design type.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is required.")]
        public void ValidateActivityDesignType(bool useActivityDesignType, NodeType activityDesignType)
        {
            // When useActivityDesignType is false the whole check is skipped and any NodeType
            // passes. When it is true, the type must be one of the listed members. A NodeType
            // missing from this list is rejected even if it is defined in the enum.
            if (useActivityDesignType && activityDesignType != NodeType.ReviewValidation && activityDesignType != NodeType.User
                && activityDesignType != NodeType.SubProcess && activityDesignType != NodeType.AssignSchedule
                && activityDesignType != NodeType.While && activityDesignType != NodeType.Delay && activityDesignType != NodeType.Wait
                && activityDesignType != NodeType.Switch && activityDesignType != NodeType.Script 
                && activityDesignType != NodeType.Spider && activityDesignType != NodeType.Splitter
                && activityDesignType != NodeType.Validator && activityDesignType != NodeType.Export
                && activityDesignType != NodeType.ProcessInternal && activityDesignType != NodeType.TOC
                && activityDesignType != NodeType.KEL && activityDesignType != NodeType.Auto
                && activityDesignType != NodeType.Capture && activityDesignType != NodeType.JoinSchedule
                && activityDesignType != NodeType.RwfInvokeProcess && activityDesignType != NodeType.AzureFunction
                && activityDesignType != NodeType.WebService && activityDesignType != NodeType.Prediction
                && activityDesignType != NodeType.TextAnalysis && activityDesignType != NodeType.ExportService
                && activityDesignType != NodeType.ImageProcessing && activityDesignType != NodeType.AutoIndexing
                && activityDesignType != NodeType.ImportData && activityDesignType != NodeType.Repository 
                && activityDesignType != NodeType.Excel && activityDesignType != NodeType.XSLT
                && activityDesignType != NodeType.FormGeneration && activityDesignType != NodeType.PDFMerge
                && activityDesignType != NodeType.Microservice && activityDesignType != NodeType.AutoRecognize
                && activityDesignType != NodeType.Capture2 && activityDesignType != NodeType.Capture3
                && activityDesignType != NodeType.PDFGeneration
                && activityDesignType != NodeType.OrientationAndScaling && activityDesignType != NodeType.BarcodeRecognition
                && activityDesignType != NodeType.ContrastAndNoiseRemoval && activityDesignType != NodeType.Binarization
                && activityDesignType != NodeType.Edit && activityDesignType != NodeType.Office && activityDesignType != NodeType.KTM
                 && activityDesignType != NodeType.RobotAdapter && activityDesignType != NodeType.RoboticProcessAutomation && activityDesignType != NodeType.AutoTrain
                && activityDesignType != NodeType.Telegram && activityDesignType != NodeType.ContentModel
                && activityDesignType != NodeType.VerbalIdentity && activityDesignType != NodeType.ActiveDirectory
                && activityDesignType != NodeType.DigitalSignatureValidator && activityDesignType != NodeType.PasswordChecker
                && activityDesignType != NodeType.PdfMetadataExtractor && activityDesignType != NodeType.ContentVerifier
                && activityDesignType != NodeType.PdfUpdater && activityDesignType != NodeType.PdfWatermarking
                && activityDesignType != NodeType.Classification && activityDesignType != NodeType.BDI
                && activityDesignType != NodeType.Docverifier && activityDesignType != NodeType.ANC
                && activityDesignType != NodeType.DocumentLanguageDetector
                && activityDesignType != NodeType.WebForm && activityDesignType != NodeType.AgilityRobot && activityDesignType != NodeType.DocumentConverter
                && activityDesignType != NodeType.Office365Auth
                && activityDesignType != NodeType.MIEvaluation && activityDesignType != NodeType.LivsVision && activityDesignType != NodeType.LivsReader
                && activityDesignType != NodeType.HITRouting && activityDesignType != NodeType.HITSelection
                 && activityDesignType != NodeType.SQLLookup && activityDesignType != NodeType.HITNotification
                && activityDesignType != NodeType.GenerativeAI && activityDesignType != NodeType.Synchronize)
            {
                // Raised only when the check is enabled and the type matches none of the listed
                // members.
                throw ExceptionHandler.CreateUserException(ServerErrorCode.InvalidActivityDesignType, null);
            }
        }

        /// <summary>
        /// To validate the aggregate type.
        /// </summary>
        /// <param name="aggregateType"></param>
        public void ValidateAggregateType(short aggregateType)
        {
            // The cast accepts any short; only these five aggregation scopes pass.
            AggregateType enumAggregateType = (AggregateType)aggregateType;

            if (enumAggregateType != AggregateType.AggregateBySystem && enumAggregateType != AggregateType.AggregateByResource
                && enumAggregateType != AggregateType.AggregateByDepartment && enumAggregateType != AggregateType.AggregateByRole && enumAggregateType != AggregateType.AggregateByCapability)
            {
                // Rejection reports ErrorInvalidResourceGrouping, the same code that
                // ValidateResourceGrouping uses.
                throw ExceptionHandler.CreateUserException(ServerErrorCode.ErrorInvalidResourceGrouping, null);
            }
        }

        /// <summary>
        /// To validate the aggregate function.
        /// </summary>
        /// <param name="aggregateType"></param>
        public void ValidateAggregateFunction(short aggregateType)
        {
            // Any short is accepted by the cast. The comparison below then lets through only the
            // five AggregateFunction members named there.
            AggregateFunction enumaggregateType = (AggregateFunction)aggregateType;

            // Enumeration AggregateFunction has the format [Count, Sum, Average, Min, Max].
            // The checks below uses these enumeration values for comparison. If the enumeration changes, the check will also change. 
            if (enumaggregateType != AggregateFunction.Average && enumaggregateType != AggregateFunction.Min
                && enumaggregateType != AggregateFunction.Max && enumaggregateType != AggregateFunction.Sum && enumaggregateType != AggregateFunction.Count)
            {
                // Thrown for numbers that match none of Count, Sum, Average, Min or Max.
                throw ExceptionHandler.CreateUserException(ServerErrorCode.ErrorInvalidAggregateFunction, null);
            }
        }

        /// <summary>
        /// To validate the aggregate standard fields.
        /// </summary>
        /// <param name="aggregateStandardField"></param>
        public void ValidateAggregateStandardField(ActivityStandardField aggregateStandardField)
        {
            // The enum is taken directly, with no cast. Only these five time-based fields may be
            // aggregated, so a field such as Assigned passes ValidateActivityStandardField but
            // fails here.
            if (aggregateStandardField != ActivityStandardField.NominalProcessingTime && aggregateStandardField != ActivityStandardField.WarningThresholdTime
                && aggregateStandardField != ActivityStandardField.AverageProcessingTime && aggregateStandardField != ActivityStandardField.AverageWaitTime && aggregateStandardField != ActivityStandardField.LastProcessingTime)
            {
                // Thrown for any activity field outside the five accepted ones.
                throw ExceptionHandler.CreateUserException(ServerErrorCode.ErrorInvalidAggregateField, null);
            }
        }

        /// <summary>
        /// To validate whether the worktype field value is numeric.
        /// </summary>
        /// <param name="aggregateMetadataField"></param>
        /// <param name="fields"></param>
        public void ValidateWorktypeFieldIsNumeric(string aggregateMetadataField, WorkQueueDefinitionFieldCollection fields)
        {
            // Names are compared with ==, which is case-sensitive, unlike the case-insensitive
            // matching in ValidateExtendWorkQueueParameters. Only the first field with that name
            // is checked.
            WorkQueueDefinitionField field = fields.FirstOrDefault(f => f.Name == aggregateMetadataField);

            if (field != null)
            {
                // The accepted set is exactly ASString, ASDateTime, Short, Double, StandardDouble
                // and TranslatedText; any other type, for example DateTime, throws.
                VariableType fieldType = field.FieldType;

                // Validating for the numeric field types
                if (fieldType != VariableType.ASString && fieldType != VariableType.ASDateTime && fieldType != VariableType.Short && fieldType != VariableType.Double && fieldType != VariableType.StandardDouble
                    && fieldType != VariableType.TranslatedText)
                {
                    throw ExceptionHandler.CreateUserException(ServerErrorCode.ErrorInvalidAggregateFieldType, null);
                }
            }
            else
            {
                // An unknown field name gets the same code that ValidateExtendWorkQueueParameters
                // uses for a filter naming a missing field.
                throw ExceptionHandler.CreateUserException(ServerErrorCode.StandardFieldForFilterMustNotBeNullOrEmpty, null);
            }
        }

        /// <summary>
        /// To validate the job standard field
        /// </summary>
        /// <param name="groupByStandardField"></param>
        public void ValidateJobStandardField(short groupByStandardField)
        {
            // The cast accepts any short; the list below decides which job fields are valid.
            var enumGroupByStandardField = (JobStandardField)groupByStandardField;

            if (enumGroupByStandardField != JobStandardField.HasFailed && enumGroupByStandardField != JobStandardField.IsLocked
                && enumGroupByStandardField != JobStandardField.JobName && enumGroupByStandardField != JobStandardField.JobType
                && enumGroupByStandardField != JobStandardField.LastModifiedDate && enumGroupByStandardField != JobStandardField.ReceivedDate
                && enumGroupByStandardField != JobStandardField.ReceivedDayOfWeek && enumGroupByStandardField != JobStandardField.ReceivedHour
                && enumGroupByStandardField != JobStandardField.ReceivedMonth && enumGroupByStandardField != JobStandardField.ReceivedWeek
                && enumGroupByStandardField != JobStandardField.ReceivedYear && enumGroupByStandardField != JobStandardField.ScheduledDate
                && enumGroupByStandardField != JobStandardField.ScheduledDayOfWeek && enumGroupByStandardField != JobStandardField.ScheduledHour
                && enumGroupByStandardField != JobStandardField.ScheduledMonth && enumGroupByStandardField != JobStandardField.ScheduledWeek
                && enumGroupByStandardField != JobStandardField.ScheduledYear && enumGroupByStandardField != JobStandardField.JobStatusField)
            {
                // Thrown for any value that is not one of the listed JobStandardField members.
                throw ExceptionHandler.CreateUserException(ServerErrorCode.ErrorInvalidJobStandardField, null);
            }
        }

        /// <summary>
        /// To validate the unused skin identity.
        /// </summary>
        /// <param name="skinIdentity">The skin identity.</param>
        public void ValidateSkinIfNameSpecified(SkinIdentity skinIdentity)
        {
            // Fails on a null identity before the reader is created or any property is read.
            ArgumentValidator.ValidateForNotNull("skinIdentity", skinIdentity);

            var reader = new ProcessReader();

            // A lookup happens only when the skin is named by Name alone. If an Id is given, or
            // the Name is empty, the method returns without checking anything.
            if (!string.IsNullOrEmpty(skinIdentity.Name) && string.IsNullOrEmpty(skinIdentity.Id))
            {
                // The lookup receives a copy with Version 0 and AutomaticallyPopulate false. The
                // caller's identity is therefore not changed by it, and the caller's version is
                // checked separately below. Id is copied too, but it is empty under the condition
                // above.
                var skinidentity = new SkinIdentity { AutomaticallyPopulate = false, Id = skinIdentity.Id, Name = skinIdentity.Name, Version = 0 };
                // Nothing from the lookup is read back here, so any rejection has to come from the
                // reader call itself.
                reader.GetSkinIdentity(skinidentity);
                // The original identity is passed, so the version check uses the caller's Version
                // with the still-empty Id.
                ValidateSkinVersion(skinIdentity);
            }
        }

        /// <summary>
        /// To validate the unused skin version.
        /// </summary>
        /// <param name="skinIdentity">The skin identity.</param>
        public void ValidateSkinVersion(SkinIdentity skinIdentity)
        {
            ArgumentValidator.ValidateForNotNull("skinIdentity", skinIdentity);
            var reader = new ProcessReader();
            
            // The version check runs only for a positive Version; 0 or a negative value skips it.
            if (skinIdentity.Version > 0)
            {
                // A copy is checked so that the reader works on its own object rather than the
                // caller's.
                var skinidentity = new SkinIdentity { AutomaticallyPopulate = false, Id = skinIdentity.Id, Name = skinIdentity.Name, Version = skinIdentity.Version };
                reader.DoesSkinVersionExists(skinidentity);
            }
        }
        /// <summary>
        /// To Validate the unused Category identity
        /// </summary>
        /// <param name="categoryIdentity">The Catgory identity</param>
        public void ValidateCategoryIfNameSpecified(CategoryIdentity categoryIdentity)
        {
            ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);
            // Runs only when the category is named by Name without an Id; otherwise nothing is
            // checked.
            if (!string.IsNullOrEmpty(categoryIdentity.Name) && string.IsNullOrEmpty(categoryIdentity.Id))
            {
                var reader = new CategoryReader();
                // The Id is saved before the lookup because the lookup gets the caller's own
                // object and may change its Id.
                var categoryid = categoryIdentity.Id;
                reader.GetCategoryIdentity(categoryIdentity);

                // The Id was empty going in, so any non-empty Id written by the lookup makes this
                // comparison differ and raises CategoryRenamed. The check passes only when the
                // lookup leaves Id as it was.
                if (categoryid != categoryIdentity.Id)
                {
                    throw ExceptionHandler.CreateUserException(ServerErrorCode.CategoryRenamed, null);
                }
            }
        }
        /// <summary>
        /// To Validate the unused Process identity
        /// </summary>
        /// <param name="processIdentity">The Process identity</param>
        public void ValidateProcessIfNameSpecified(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            // Runs only when the process is named by Name without an Id.
            if (!string.IsNullOrEmpty(processIdentity.Name) && string.IsNullOrEmpty(processIdentity.Id))
            {
                var reader = new ProcessReader();
                double version = processIdentity.Version;
                // The lookup receives a copy with Version 0 and AutomaticallyPopulate false, so
                // the caller's Version stays as requested for the comparison below.
                var processidentity = new ProcessIdentity { AutomaticallyPopulate = false, Id = processIdentity.Id, Name = processIdentity.Name, Version = 0 };
                reader.GetProcessIdentity(processidentity);
                // Throws when the copy's Id after the lookup differs from the caller's Id, or when
                // the requested version is higher than the copy's Version. For example, requesting
                // version 3 when the lookup leaves 2 on the copy throws ErrorProcessDoesNotExist.
                if (processIdentity.Id != processidentity.Id || version > processidentity.Version)
                {
                    throw ExceptionHandler.CreateUserException(ServerErrorCode.ErrorProcessDoesNotExist, null);
                }
            }
        }
        /// <summary>
        /// To validate the skin and process identity values.
        /// </summary>
        /// <param name="processIdentity">The process identity values.</param>
        /// <param name="skinIdentity">The skin identity values.</param>
        public void ValidateGetSkinNodesDetails(ProcessIdentity processIdentity, SkinIdentity skinIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("skinIdentity", skinIdentity);

            var reader = new ProcessReader();

            // The latest live process version is fetched before anything else, but it is used only
            // to fill in a missing process version.
            double processVersion = reader.GetLatestProcessVersion(processIdentity, ProcessStatusType.Live, false).LatestVersion;
            // Stays 0 when the skin has no Id, so with no Id only a skin version of 0 or below
            // passes the check further down.
            double skinVersion = 0;

            if (!string.IsNullOrEmpty(skinIdentity.Id))
            {
                skinVersion = reader.GetLatestVersionForSkin(skinIdentity);
            }

            // A process Version of 0 or below is replaced on the caller's object with the latest
            // live version. The process version is not checked here otherwise.
            if (processIdentity.Version <= 0)
            {
                processIdentity.Version = processVersion;
            }

            // A skin Version of 0 or below is replaced on the caller's object with the latest skin
            // version.
            if (skinIdentity.Version <= 0)
            {
                skinIdentity.Version = skinVersion;
            }

            // Example: the latest skin version is 4. A request for 5 throws SkinVersionInvalid, a
            // request for 0 becomes 4 and passes, and a request for 2 goes on to the existence
            // check.
            if (skinIdentity.Version > skinVersion)
                throw ExceptionHandler.CreateUserException(ServerErrorCode.SkinVersionInvalid, null);

            // The latest version is known to exist, so the reader is asked only about older
            // versions.
            if (skinIdentity.Version != skinVersion)
            {
                
                // The reader is given a copy, so the caller's skin identity keeps the version set
                // above.
                var skinidentity = new SkinIdentity { AutomaticallyPopulate = false, Id = skinIdentity.Id, Name = skinIdentity.Name, Version = skinIdentity.Version };
                reader.DoesSkinVersionExists(skinidentity);
            }
        }
        /// <summary>
        /// validates skin params
        /// </summary>
        /// <param name="skin">skin</param>
        public void ValidateAddSkinParameters(Skin skin)
        {
            ArgumentValidator.ValidateForNotNull("skin", skin);

            // Whether SkinId is empty is captured before a GUID may be generated. The two checks
            // below both depend on this value, not on SkinId after generation.
            bool isSkinIdEmpty = string.IsNullOrEmpty(skin.SkinId);

            // A new skin without an id gets a generated GUID written onto the caller's object.
            if (skin.IsNewSkin && isSkinIdEmpty)
                skin.SkinId = BinaryConverter.GenerateGuid();

            // For an existing skin, the string validator is reached only when SkinId is empty.
            if (!skin.IsNewSkin && isSkinIdEmpty)
                ArgumentValidator.ValidateStringForNotNullOrEmpty("SkinId", skin.SkinId);

            // The validator is called only when SkinName is null or empty.
            if (string.IsNullOrEmpty(skin.SkinName))
                ArgumentValidator.ValidateStringForNotNullOrEmpty("SkinName", skin.SkinName);

            // DateTime.MinValue, the default for an unset date, is earlier than
            // SqlDateTime.MinValue. Without this default, an unset date would fail the range check
            // below. The default uses local time.
            if (skin.LastModifiedDate == DateTime.MinValue)
                skin.LastModifiedDate = DateTime.Now;

            // Both bounds are exclusive, so a date exactly equal to SqlDateTime.MinValue or
            // SqlDateTime.MaxValue is also rejected with InvalidDate.
            if (skin.LastModifiedDate <= SqlDateTime.MinValue.Value || skin.LastModifiedDate >= SqlDateTime.MaxValue.Value)
                throw ExceptionHandler.CreateUserException(ServerErrorCode.InvalidDate, null);
        }
    }
}
