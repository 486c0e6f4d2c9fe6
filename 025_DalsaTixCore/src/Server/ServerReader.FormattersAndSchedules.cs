using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Security.Cryptography;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Integration;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.JobSchedulers;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.References.DotNet;
using DalsaTix.Core.SpaPackage;
using System.Web;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.Interfaces.Repository;

namespace DalsaTix.Core.Server
{
    /// <summary>
    /// This class will handle all the Retrieve related operations
    /// </summary>
    public partial class ServerReader
    {
        /// <summary>
        /// Get CompressiedEntityInstance object from SQL result table and de-compress the binary field to get an Entity Instance
        /// </summary>
        /// <param name="entityIdentity">Entity Identity for which key fields (at most three) need to be retrieved</param>
        /// <param name="keyFields">Entity mapping for retrieving input fields</param>
        /// <returns>CompressedEntityInstanceCollection</returns>
        public SPPEntityKeyFieldsSummaryCollection GetEntityDefinitionMultipleInstances(SPPEntityDefinitionIdentity entityIdentity, EntityFieldMappingCollection keyFields)
        {
            #region Parameter Validations
            // Only the entity identity is checked. keyFields goes straight into
            // CreateInstancesIdentityFromFieldMappings.
            ArgumentValidator.ValidateForNotNull("EntityIdentity", entityIdentity);
            #endregion

            //set instances identity
            SPPEntityInstancesIdentity instancesIdentity = CreateInstancesIdentityFromFieldMappings(keyFields, entityIdentity.ID);

            //have to reset ID because CreateInstancesIdentityFromFieldMappings sets id to "" and type to Unknown
            instancesIdentity.SPPEntityInstanceIdentity.Id = null;


            //get instances as CompressedEntityInstanceCollection
            SPPEntityInstanceCollection instances = GetEntityInstances(instancesIdentity, DataFormat.Compressed);

            //create summary result from returned instances
            SPPEntityKeyFieldsSummaryCollection results = new SPPEntityKeyFieldsSummaryCollection();

            // Each instance is flattened to its first three key fields plus its id.
            foreach (SPPEntityInstance instance in instances)
            {
                SPPEntityKeyFieldsSummary result = new SPPEntityKeyFieldsSummary();

                // Null entries are skipped, so the result can hold fewer items than were returned
                // by the lookup.
                if (instance != null)
                {
                    result.KeyField1 = instance.KeyField1;
                    result.KeyField2 = instance.KeyField2;
                    result.KeyField3 = instance.KeyField3;
                    result.InstanceId = instance.Identity.Id;
                    results.Add(result);
                }
            }

            return results;
        }

        /// <summary>
        /// Get all regular expressions from server
        /// </summary>
        /// <returns>An instance of RegularExpressionCollection</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public RegularExpressionCollection GetRegularExpressions()
        {
			RegularExpressionCollection regularExpressionCollection = new RegularExpressionCollection();
			// Suppress runs the read outside any ambient transaction, so it neither joins nor
			// blocks the caller's transaction. Completing the scope has no effect on the caller.
			// The same pattern is used by every read in this class.
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				regularExpressionCollection = RepositoryFactory.CreateServerRepository().GetRegularExpressions();
				scope.Complete();
			}
			return regularExpressionCollection;
        }

        /// <summary>
        /// Get the regular expression based on RegularExpressionIdentity
        /// </summary>
        /// <param name="expressionIdentity">The RegularExpressionIdentity of the regular expression that need to be retrieved</param>
        /// <returns>An instance of RegularExpression</returns>
        public RegularExpression GetRegularExpression(RegularExpressionIdentity expressionIdentity)
        {
			#region Parameter Validations

			ArgumentValidator.ValidateForNotNull("expressionIdentity", expressionIdentity);

			#endregion Parameter Validations
			RegularExpression expression = new RegularExpression();
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				expression = RepositoryFactory.CreateServerRepository().GetRegularExpression(expressionIdentity);
				scope.Complete();
			}
			return expression;
        }

        /// <summary>
        /// Get the Field Formatter instance, reverse transform the Compressed GetFieldFormatter and returns in the original
        /// GetFieldFormatter format
        /// </summary>
        /// <param name="formatterIdentity">Indentity of the formatter that need to be retrieved</param>
        /// <returns>Field Formatter Instance</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
		public FieldFormatter GetFieldFormatter(FormatterIdentity formatterIdentity)
        {
			FieldFormatter fieldFormatter = new FieldFormatter();
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				fieldFormatter = RepositoryFactory.CreateServerRepository().GetFieldFormatter(formatterIdentity);
				scope.Complete();
			}
			return fieldFormatter;
        }

        /// <summary>
        /// Get the list of field formatters based on the list of FormattersIds provided
        /// This will be a FieldFormatterCollection since, there could be more than one
        /// field formatter with the same DependentsCount
        /// Hence its not possible to have a GlobalFieldFormatterIdCollection which contains
        /// only GlobalFieldFormatterId items (with no DependentsCount)
        /// </summary>
        /// <param name="formatterIds">list of formatters to be retrieved with Ids and Dependent count as an integer</param>
        /// <returns>list of field formatters</returns>
		public FieldFormatterCollection GetFieldFormatterUsingIdentities(StringCollection formatterIds)
        {
			FieldFormatterCollection fieldFormatters = new FieldFormatterCollection();

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				// Each entry carries an id together with a dependents count, so the same formatter
				// id can appear more than once.
				fieldFormatters = RepositoryFactory.CreateServerRepository().GetFieldFormatterUsingIdentities(formatterIds);
				scope.Complete();
			}
			return fieldFormatters;
		}

        /// <summary>
        /// Get the formatter summary collection's information from server
        /// </summary>
        /// <param name="categoryIdentity">The Identity of the category that need to be retrieved</param>
        /// <returns>FormatterSummaryCollection</returns>
		public FormatterSummaryCollection GetFieldFormatters(CategoryIdentity categoryIdentity)
        {
			// Starts as null rather than an empty collection, so the result is whatever the
			// repository returns.
			FormatterSummaryCollection formatterSummaries = null;

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				formatterSummaries = RepositoryFactory.CreateServerRepository().GetFieldFormatters(categoryIdentity);
				scope.Complete();
			}
			return formatterSummaries;
        }

        /// <summary>
        /// Get all the available Field Formatters for the given list of formatter identities
        /// </summary>
        /// <param name="formatters">Identities of the formatters to be retrieved</param>
        /// <returns>A definite collection of fromatters information</returns>
		public FieldFormatterCollection GetFieldFormatters(FormatterIdentityCollection formatters)
        {
			FieldFormatterCollection fieldFormatters = new FieldFormatterCollection();
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				fieldFormatters = RepositoryFactory.CreateServerRepository().GetFieldFormatters(formatters);
				scope.Complete();
			}
			return fieldFormatters;
        }

        /// <summary>
        /// Get the validator.
        /// </summary>
        /// <param name="validatorIdentity">The validator identity.</param>
		public  GlobalFieldValidator GetFieldValidator(ValidatorIdentity validatorIdentity)
        {
            GlobalFieldValidator globalFieldValidator = new GlobalFieldValidator();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                globalFieldValidator = RepositoryFactory.CreateServerRepository().GetFieldValidator(validatorIdentity);
                scope.Complete();
            }
			
			return globalFieldValidator;
        }

        /// <summary>
        /// Get the validators collection which depends on the given resource.
        /// </summary>
		public ValidatorSummaryCollection GetFieldValidators(ResourceIdentity resourceIdentity, CategoryIdentity categoryIdentity, ValidatorIdentityCollection specificValidators)
        {
			ValidatorSummaryCollection validators = new ValidatorSummaryCollection();
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				// All three filters go to the repository together. specificValidators narrows the
				// result to the listed validators.
				validators = RepositoryFactory.CreateServerRepository().GetFieldValidators(resourceIdentity, categoryIdentity, specificValidators);
				scope.Complete();
			}
			return validators;
        }

        /// <summary>
        /// Gets list of GlobalFieldValidator by identities.
        /// </summary>
        /// <param name="identityCollection">The identity collection.</param>
        public GlobalFieldValidatorCollection GetFieldValidatorsByIdentities(StringCollection identityCollection, bool isCompare)
        {
            GlobalFieldValidatorCollection validators = new GlobalFieldValidatorCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // isCompare is passed to the repository unchanged.
                validators = RepositoryFactory.CreateServerRepository().GetFieldValidatorsByIdentities(identityCollection, isCompare);
                scope.Complete();
            }
			return validators;
        }

        /// <summary>
        /// Get Instance ID from Instance ID XML casted to Eventrovant Value
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to ignore any file related IO errors.")]
        public string GetInstanceId(string instanceId)
        {
            string result = instanceId;
            try
            {
                // Decoding happens first so that XML sent URL-encoded (for example "%3C" for '<')
                // is detected by the check below.
                instanceId = HttpUtility.UrlDecode(instanceId);

                try
                {
                    // A '<' marks the value as XML; anything else is taken as a plain instance id
                    // and returned exactly as the caller passed it, before URL decoding.
                    if (instanceId.IndexOf("<", StringComparison.CurrentCulture) > -1) //instanceGuid does not contain <..> as in caster XML.
                    {
                        EntityVariableValue var = new EntityVariableValue();
                        var.SetValue(instanceId,DataFormat.Compressed);
                        result = var.InstanceID;
                    }
                }
                catch
                {
                    // Reached only when the compressed-format parse throws. The same text is then
                    // read as EntityField XML, and the id is taken from its EntityID.
                    EntityField caster = (EntityField)XmlConverter.ConvertFromXml(instanceId, typeof(EntityField));
                    result = caster.EntityID.InstanceID;
                    
                }
                return result;
            }
            catch (System.Exception e)
            {
                // Any failure, from either parse or from the decode, is rethrown as a single user
                // exception, so callers never see the raw parser error.
                throw ExceptionHandler.CreateUserException(ErrorCode.InstanceIdCouldNotParser, e);
            }
        }

        #region EnsureDataType

        /// <summary>
        /// This converts a raw value to the .NET type stored for the field's ProcessDataType. Null
        /// input gives null for every type except Unknown, which always throws.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public object EnsureDataTypeCompatibility(DataFieldEntity field, object value)
        {
            #region Parameter Validations
            ArgumentValidator.ValidateForNotNull("field", field);
            #endregion

            //Backup to newvalue , because we need to apply value on processdata or process history (eventrovant) depending on scoop.
            ProcessDataType dataType = field.Type;

            object newValue = null;

            // Unknown is rejected before the try block, so this DataTypeMismatch error is not
            // rewrapped as FieldValueInvalidForFieldType by the catch below.
            if (dataType == ProcessDataType.Unknown)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.DataTypeMismatch, null);
            }

            try
            {
                switch (dataType)
                {
                    // Null and empty input both give null, not DateTime.MinValue. Parsing uses the
                    // invariant culture, so "2020-01-31" converts, while a day-first local format
                    // such as "31/01/2020" throws and is reported as invalid.
                    case ProcessDataType.Date:
                    case ProcessDataType.DateTime:
                        if (value != null && !string.IsNullOrEmpty(value.ToString()))
                        {
                            newValue = Convert.ToDateTime(value, CultureInfo.InvariantCulture);
                        }
                        break;

                    // Null stays null instead of becoming an empty string.
                    case ProcessDataType.String:
                    case ProcessDataType.Text:
                    case ProcessDataType.MultipleLinesOfText:

                        if (value != null)
                        {
                            newValue = Convert.ToString(value, CultureInfo.InvariantCulture);
                        }
                        break;

                    // Image values are stored as their string form, and null stays null.
                    case ProcessDataType.Image:
                        if (value != null)
                        {
                            newValue = Convert.ToString(value, CultureInfo.InvariantCulture);
                        }
                        break;

                    // Empty text gives a boxed int 0, not a decimal, while non-empty text gives a
                    // decimal. For example "" gives 0 as an int and "12.5" gives 12.5m. "12,5"
                    // fails because the invariant culture is used. Null stays null.
                    case ProcessDataType.Number:
                        if (value != null)
                        {
                            if (string.IsNullOrEmpty(Convert.ToString(value, CultureInfo.InvariantCulture)))
                            {
                                newValue = 0;
                            }
                            else
                            {
                                newValue = Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                            }
                        }
                        break;

                    // A string must be "true" or "false" in any letter case, and "1" throws. A
                    // numeric value converts as nonzero gives true. Null stays null.
                    case ProcessDataType.Boolean:
                        if (value != null)
                        {
                            newValue = Convert.ToBoolean(value, CultureInfo.InvariantCulture);
                        }
                        break;

                    // Entity values resolve to EntityField XML built from the stored instance. If
                    // no instance id can be read, the original value is kept unchanged. If the id
                    // is read but no instance is found, the result is null.
                    case ProcessDataType.Entity:
                        // type is EntityVariableValue , we can get value in string format.
                        if (value != null && !string.IsNullOrEmpty(Convert.ToString(value, CultureInfo.InvariantCulture)))
                        {
                            var instanceIdentity = new SPPEntityInstanceIdentity();
                            // A separate reader is created so that the id parsing and instance
                            // lookup in GetInstanceId and GetEntityInstance run through their own
                            // suppressed scopes.
                            ServerReader reader = new ServerReader();
                            instanceIdentity.Id = reader.GetInstanceId((Convert.ToString(value, CultureInfo.InvariantCulture)));

                            if (string.IsNullOrEmpty(instanceIdentity.Id))
                            {
                                newValue = value;
                            }
                            else
                            {
                                // The null third argument and the Compressed format match the
                                // lookup in GetEntityInstanceNotExecuteDataAccessServiceActions.
                                SPPEntityInstance instance = reader.GetEntityInstance(instanceIdentity, DataFormat.Compressed, null);
                                if (instance != null)
                                {
                                    EntityVariableValue varInstance = new EntityVariableValue();
                                    EntityField caster = new EntityField();
                                    varInstance.DefinitionID = instance.EntityDefinitionIdentity.ID;
                                    varInstance.InstanceID = instance.Identity.Id;
                                    caster.EntityID = varInstance;
                                    // The three key fields are copied so that the XML carries
                                    // display values along with the definition and instance ids.
                                    caster.KeyField1Value = instance.KeyField1;
                                    caster.KeyField2Value = instance.KeyField2;
                                    caster.KeyField3Value = instance.KeyField3;
                                    newValue = XmlConverter.ConvertToXml(caster);
                                }
                            }
                        }
                        Convert.ToString(newValue, CultureInfo.InvariantCulture);
                        break;

                    // Follows the same rules as Number: null stays null, empty text gives an int
                    // 0, and anything else must parse as an invariant-culture decimal.
                    case ProcessDataType.MultiChoice:
                        if (value != null)
                        {
                            if (string.IsNullOrEmpty(Convert.ToString(value, CultureInfo.InvariantCulture)))
                            {
                                newValue = 0;
                            }
                            else
                            {
                                newValue = Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                            }
                        }
                        break;

                    // The input may be either the stored value or the display text, and the stored
                    // ValueMember is always what is returned. For example, with an item whose
                    // value is "1" and display is "Yes", both "1" and "Yes" give "1". The
                    // comparison is ordinal, so "yes" does not match. The first matching item
                    // wins.
                    case ProcessDataType.Choice:
                        if (value != null && !string.IsNullOrEmpty(Convert.ToString(value, CultureInfo.InvariantCulture)))
                        {
                            string stringValue = Convert.ToString(value, CultureInfo.InvariantCulture);
                            bool isFound = false;
                            string valueFound = string.Empty;
                            // ChoiceItemsSource is enumerated without a null check, so a Choice
                            // field needs it set whenever a non-empty value is given.
                            foreach (ChoiceDataSourceEntity item in field.ChoiceItemsSource)
                            {
                                if (string.Compare(stringValue, item.ValueMember.ToString(), StringComparison.Ordinal) == 0 ||
                                    string.Compare(stringValue, item.DisplayMember.ToString(), StringComparison.Ordinal) == 0)
                                {
                                    isFound = true;
                                    valueFound = item.ValueMember.ToString();
                                    break;
                                }
                            }
                            if (isFound)
                            {
                                newValue = valueFound;
                            }
                            else
                            {
                                // A non-empty value that matches no item is rejected. Null or
                                // empty input is not rejected and yields null.
                                throw ExceptionHandler.CreateUserException(ErrorCode.FieldValueInvalidForFieldType, null,
                                                                           field.Name, field.Type.ToString(),
                                                                           value.ToString());
                            }
                        }
                        break;
                }

                return newValue;
            }
            catch (System.Exception)
            {
                if (value != null)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.FieldValueInvalidForFieldType, null,
                                                               field.Name, field.Type.ToString(),
                                                               value.ToString());
                }
                // A null value has no text to report, so an empty string is passed in its place.
                throw ExceptionHandler.CreateUserException(ErrorCode.FieldValueInvalidForFieldType, null,
                                                               field.Name, field.Type.ToString(), string.Empty);
            }
        }


        #endregion EnsureDataType

        /// <summary>
        /// Get a particular session Id for a given resource.
        /// </summary>
        /// <param name="resourceName"> resourceName </param>
        /// <param name="logOnType"> logOnType </param>
        /// <returns> Session </returns>
        public Session GetSessionId(string resourceName, short logOnType)
        {
			// The repository's result is returned as it is, so a null session passes straight
			// through to the caller.
			Session session = null;
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				session = RepositoryFactory.CreateServerRepository().GetSessionId(resourceName, logOnType);
				scope.Complete();
			}
			return session;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "value", Justification = "value is a valid for us")]
        public SPPEntityInstance GetEntityInstanceNotExecuteDataAccessServiceActions(SPPEntityInstanceIdentity entityInstanceIdentity)
        {
			// This always reads in Compressed format with a null third argument, the same call
			// used for Entity fields in EnsureDataTypeCompatibility.
			return GetEntityInstance(entityInstanceIdentity, DataFormat.Compressed, null);
        }

        /// <summary>
        /// This function will Return all key fields from given instance ID list
        /// </summary>
        /// <param name="searchItem">Search Item</param>
        /// <returns>SearchItemResultCollection</returns>
        public SearchItemResultCollection SearchItems(SearchItem searchItem)
        {
            SearchItemResultCollection searchResults = new SearchItemResultCollection();

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				// The whole search item is handed to the repository, which builds the result
				// collection.
				searchResults =RepositoryFactory.CreateServerRepository().SearchItems(searchItem);
				scope.Complete();
			}
			return searchResults;
        }

        /// <summary>
        /// This Function Retrieves a page of the list of job schedules.
        /// </summary>
        /// <param name="jobSchedulerIdentity"></param>
        /// <param name="pageSize"></param>
        /// <returns>pageOfSchedules</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Methed should return two primitive types")]
        public JobSchedules RetrieveSchedulePage(JobScheduleIdentity jobSchedulerIdentity, int pageSize)
        {
            // Only the identity is validated. pageSize is passed through to the repository as
            // given.
            ArgumentValidator.ValidateForNotNull("JobSchedulerIdentity", jobSchedulerIdentity);
			JobSchedules pageOfSchedules = new JobSchedules();

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				pageOfSchedules = RepositoryFactory.CreateJobSchedulerRepository().RetrievePage(jobSchedulerIdentity, pageSize);
				scope.Complete();
			}
			return pageOfSchedules;
        }

        /// <summary>
        /// Gets scheduled job's details.
        /// </summary>
        /// <param name="jobScheduleIdentity">The job schedule identity.</param>
        /// <param name="isCalledFromUpdateSchedule"> verify if it is called from updated schedule</param>
        /// <returns>JobSchedule</returns>
        public JobSchedule GetScheduleDetails(JobScheduleIdentity jobScheduleIdentity , bool isCalledFromUpdateSchedule = false)
        {
            ArgumentValidator.ValidateForNotNull("JobSchedulerIdentity", jobScheduleIdentity);
            // Both the identity and its ScheduleId must be present before the repository is
            // queried.
            ArgumentValidator.ValidateListForNotNullOrEmpty("SchedulerId", jobScheduleIdentity.ScheduleId);
            JobSchedule jobSchedule = null;

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				// The lookup runs inside the suppressed scope, so the deployment-server resolution
				// below also reads outside any caller transaction.
				jobSchedule = RepositoryFactory.CreateJobSchedulerRepository().GetScheduleDetails(jobScheduleIdentity);
				if (jobSchedule != null)
				{
					// The stored deployment server entries are replaced with identities resolved
					// through SpaPackageReader, but only for DeploySpaPackage schedules and not
					// when called from an update, where the stored entries are kept as they are.
					if (!isCalledFromUpdateSchedule && jobSchedule != null && jobSchedule.Identity != null && jobSchedule.Identity.ScheduleType == ScheduleType.DeploymentSchedule)
					{
						jobSchedule.ScheduleSettings.DeploymentScheduleSettings.DeploymentSettings.DeploymentServers =
						GetDeploymentServersByIds(jobSchedule);
					}
				}
				else
				{
					// A missing schedule is reported as an error instead of returning null. The
					// scope is then not completed.
					throw ExceptionHandler.CreateUserException(ErrorCode.RepositoryConnectionFailed, null);
				}
				scope.Complete();
			}
			return jobSchedule;
        }

        /// <summary>
        /// Get the list of Deployment servers from servers explorer using identity list as an input.
        /// </summary>
        /// <param name="jobScheduler">Job Scheduler</param>
        /// <returns>DeploymentServerIdentityCollection</returns>
        public DeploymentServerIdentityCollection GetDeploymentServersByIds(JobSchedule jobScheduler)
        {
            ArgumentValidator.ValidateForNotNull("JobScheduler", jobScheduler);

            var spaPackageReader = new SpaPackageReader();
            var serverIdentities = new DeploymentServerIdentityCollection();

            // The whole settings chain is dereferenced without null checks, so it must be
            // populated for the schedule passed in.
            foreach (var serverIdentity in jobScheduler.ScheduleSettings.DeploymentScheduleSettings.DeploymentSettings.DeploymentServers)
            {
                // The resolved identities keep the order of the stored server list, one output
                // entry per input entry. GetDeploymentServer is expected to return a server for
                // each id.
                serverIdentities.Add(spaPackageReader.GetDeploymentServer(serverIdentity).ServerIdentity);
            }

            return serverIdentities;
        }

        /// <summary>
        /// This function returns the schedule name by bringing just ScheduleId as a parameter.
        /// </summary>
        /// <param name="scheduleId">ScheduleId</param>
        /// <returns>ScheduleName</returns>
        public string GetScheduleNameByScheduleId(string scheduleId)
        {
            // Null or empty ids are rejected before any storage access.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ScheduleId", scheduleId);
            string scheduleName = string.Empty;

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				scheduleName = RepositoryFactory.CreateJobSchedulerRepository().GetScheduleNameByScheduleId(scheduleId);
				scope.Complete();
			}
			return scheduleName;
        }

        /// <summary>
        /// This function returns a complete list of local job schedulers.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public JobScheduleCollection GetAllScheduleEntries()
        {
			JobScheduleCollection jobSchedulers = new JobScheduleCollection();

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				jobSchedulers = RepositoryFactory.CreateJobSchedulerRepository().GetAllScheduleEntries();
				scope.Complete();
			}
			return jobSchedulers;
        }

        /// <summary>
        /// Retrieves basic information about all saved schedules.
        /// The job scheduler summary list contains JobSchedulerIdentity,Last run date and time,
        /// Next run date and time, Last Run Status for each saved schedule.
        /// </summary>
        /// <returns>list of JobSchedulersummaries</returns>
        public JobScheduleSummaryCollection GetJobSchedules(JobScheduleFilter jobScheduleFilter)
        {
			JobScheduleSummaryCollection jobScheduleSummaries = new JobScheduleSummaryCollection();

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				jobScheduleSummaries = RepositoryFactory.CreateJobSchedulerRepository().GetJobSchedules(jobScheduleFilter);
				scope.Complete();
			}
			return jobScheduleSummaries;
        }

        /// <summary>
        /// This method returns JobScheduleId from PSCScheduleId and CustScheduleId
        /// </summary>
        /// <param name="jobScheduleIdentity">JobScheduleIdentity</param>
        /// <returns>JobScheduleIdentity</returns>
        public JobScheduleIdentity GetJobScheduleIdentity(JobScheduleIdentity jobScheduleIdentity)
        {
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				// The identity is passed to the repository and the same object is returned
				// afterwards, so any change the repository makes to it is what the caller
				// receives.
				RepositoryFactory.CreateJobSchedulerRepository().GetJobScheduleIdentity(jobScheduleIdentity);
				scope.Complete();
			}
			return jobScheduleIdentity;
        }

        /// <summary>
        /// This method returns the ScheduleType from the Scheduler Entry table.
        /// </summary>
        /// <param name="scheduleIdentity">ScheduleIdentity</param>
        /// <returns>ScheduleIdentity</returns>
        public ScheduleIdentity GetScheduleIdentity(ScheduleIdentity scheduleIdentity)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IJobSchedulerRepository repository = RepositoryFactory.CreateJobSchedulerRepository();
                JobScheduleIdentity jobScheduleIdentity = new JobScheduleIdentity();
                // The schedule identity is copied into a JobScheduleIdentity before the repository
                // lookup, because the repository works only with JobScheduleIdentity.
                jobScheduleIdentity.PopulateJobScheduleIdentityFromScheduleIdentity(scheduleIdentity);
                jobScheduleIdentity = repository.GetJobScheduleIdentity(jobScheduleIdentity);
                if (jobScheduleIdentity != null)
                {
                    scheduleIdentity.ScheduleType = jobScheduleIdentity.ScheduleType;
                }
                scope.Complete();
            }
            return scheduleIdentity;
        }
        /// <summary>
		/// This function will get the maximum schedule id from scheduler entries.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public int GetMaxScheduleId()
        {
			// Stays 0 only if the repository call throws before assignment. Otherwise it holds the
			// repository's value.
			int result = 0;

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				result = RepositoryFactory.CreateJobSchedulerRepository().GetMaxScheduleId();
				scope.Complete();
			}
			return result;
        }

		/// <summary>
		///  Gets the server reference paths based on the criteria.
		/// </summary>
		/// <param name="serverReference">DotNet Reference Filter</param>
		/// <returns>List of DotNetReferenceIdentityCollection</returns>
		public DotNetReferenceIdentityCollection GetReferencePaths(DotNetReferenceFilter serverReference)
		{
			// The filter is required. The repository applies it to select the reference paths.
			ArgumentValidator.ValidateForNotNull("serverReference", serverReference);

			DotNetReferenceIdentityCollection serverReferenceCollection = new DotNetReferenceIdentityCollection();

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				serverReferenceCollection = RepositoryFactory.CreateServerRepository().GetReferencePaths(serverReference);
				scope.Complete();
			}
			return serverReferenceCollection;
		}

	    public SPPEntity GetEntityInstanceData(string instanceId, bool previousInstance)
	    {
			#region Parameter Validations

			// An empty id is rejected. previousInstance is passed through to the repository, which
			// decides which stored copy of the instance to return.
			ArgumentValidator.ValidateStringForNotNullOrEmpty("instanceId", instanceId);

			#endregion Parameter Validations
			SPPEntity entityInstance = null;
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				entityInstance = RepositoryFactory.CreateServerRepository().GetEntityInstanceData(instanceId, previousInstance);
				scope.Complete();
			}
			return entityInstance;
	    }

		public SPPEntityInstanceCollection GetResourceExtensions(ResourceCollection resourceCollection, DataFormat dataFormat)
		{
			#region Parameter Validations

			// The collection must be non-null, and dataFormat is passed through unchanged.
			ArgumentValidator.ValidateForNotNull("resourceCollection", resourceCollection);

			#endregion Parameter Validations

			SPPEntityInstanceCollection entityInstances = new SPPEntityInstanceCollection();
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				entityInstances = RepositoryFactory.CreateServerRepository().GetResourceExtensions(resourceCollection, dataFormat);
				scope.Complete();
			}

			return entityInstances;
		}

	}
}
