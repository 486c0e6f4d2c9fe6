/*
 * Runs a Business Process synchronously to validate a document's captured fields. Validate first
 * asks the core process service for the process's input variables and takes the first string
 * variable and the first complex variable as slots. It fills them with the document id and one row
 * per field, then asks the core job service to create the job synchronously. Both calls use the
 * system session id and XML format, and each channel factory is disposed right after its one call.
 */
namespace DalsaTix.Core.Model.Capture.Validation
{
    using System.Collections.Generic;
    using System.Linq;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Synchronous;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the post-validation Business Process that
    /// should be executed from Intelligent Capture.
    /// </summary>
    [DataContract]
    public class PostValidationHandler
    {
        /// <summary>
        /// ProcessIdentity starts out null because Initialize sets nothing, so it must be assigned
        /// before Validate runs, or reading its Id throws.
        /// </summary>
        public PostValidationHandler()
        {
            this.Initialize();
        }

        [DataMember]
        public bool IsPostValidationHandlingEnabled { get; set; }

        [DataMember]
        public ProcessIdentity ProcessIdentity { get; set; }

        /// <summary>
        /// Validates all of the fields provided by synchronously running the latest
        /// version of the Business Process from the ProcessIdentity, passing the
        /// document id in its first string variable and the fields in its first
        /// complex variable.
        /// </summary>
        public void Validate(string documentId, IEnumerable<RuntimeField> fieldsToValidate)
        {
            // A new identity is built so the stored ProcessIdentity keeps its own Version, and
            // both service calls below use this copy with Version -1.
            var processIdentity = new ProcessIdentity { Id = this.ProcessIdentity.Id, Version = -1 };

            JobVariableCollection initializationVariables;
            using (var coreProcessChannelFactory =
                CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
            {
                var coreProcessService = coreProcessChannelFactory.CreateChannel();
                initializationVariables = coreProcessService.GetProcessInitialization(GlobalSettings.SystemSessionId, processIdentity, DataFormat.Xml).InputVariables;
            }

            // If the process has no string input, the method returns without creating a job, so
            // validation is skipped silently; a missing complex input below does the same.
            var parameters = initializationVariables.FirstOrDefault(a => a.VariableType == VariableType.String);
            if (parameters == null)
            {
                return;
            }

            var idParameter = new JobVariable
            {
                Id = parameters.Id,
                VariableType = parameters.VariableType,
                VariableCategory = parameters.VariableCategory,
                Value = documentId
            };

            var outputParameters = initializationVariables.FirstOrDefault(a => a.VariableType == VariableType.Complex);
            if (outputParameters == null)
            {
                return;
            }

            var runtimeFieldsParameter = new JobVariable
            {
                Id = outputParameters.Id,
                VariableType = outputParameters.VariableType,
                VariableCategory = outputParameters.VariableCategory
            };

            // Each field becomes a four-element array of Id, Name, TableRow and TableColumn, in
            // that order, and a null field sequence yields an empty array rather than null.
            var fieldsToValidateValue = new List<object[]>();

            if (fieldsToValidate != null)
            {
                fieldsToValidateValue.AddRange(from field in fieldsToValidate
                    select new object[] {field.Id, field.Name, field.TableRow, field.TableColumn});
            }

            runtimeFieldsParameter.Value = fieldsToValidateValue.ToArray();

            var variables = new JobVariableCollection
            {
                idParameter, runtimeFieldsParameter
            };

            using (var coreJobChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
            {
                var coreJobService = coreJobChannelFactory.CreateChannel();

                // The job input is disposed once the synchronous call returns; its initialization
                // sets Evaluate to true and carries just the two variables built above.
                using (CreateJobSyncInput createJob = new CreateJobSyncInput(
                    processIdentity, string.Empty,
                    new ProcessInitialization
                        {
                            Evaluate = true, InputVariables = variables
                        },
                    null, false, null, false, null))
                {
                    coreJobService.CreateJobSync(
                        GlobalSettings.SystemSessionId,
                        createJob,
                        DataFormat.Xml);
                }
            }
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Deserialization does not run the constructor, so this hook applies the same
        /// initialization before members are read.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
