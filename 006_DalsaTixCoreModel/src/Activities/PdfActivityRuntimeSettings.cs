/*
 * Runtime form of the PDF activity settings, pairing PdfActivitySettings with a resolved
 * PdfGenerationProfile and run flags. UpdateSettingsWithActualValues rewrites six document
 * properties in place by passing each one through UpdateProperty. When a property's source is
 * Dynamic, its value is a variable name, and that name is replaced by the variable's value. The
 * parameterless constructor and the deserialization hook create empty objects, while the
 * two-argument constructor stores the objects it is given.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Activities
{
    [DataContract]
    public class PdfActivityRuntimeSettings : ActivitySettings
    {
        public PdfActivityRuntimeSettings()
        {
            Initialize();
        }

        /// <summary>
        /// This constructor does not call Initialize, so a null argument stays null. The boolean
        /// flags and RejectDocumentsOnExceptions start at their defaults.
        /// </summary>
        public PdfActivityRuntimeSettings(PdfActivitySettings activitySettings, PdfGenerationProfile profile)
        {
            PdfProfile = profile;
            PdfActivitySettings = activitySettings;
        }

        [DataMember] public PdfGenerationProfile PdfProfile { get; set; }

        [DataMember] public PdfActivitySettings PdfActivitySettings { get; set; }

        [DataMember] public bool PartialCompletion { get; set; }

        [DataMember] public bool DeletePagePdfDataOnSuccess { get; set; }

        [DataMember] public bool MergePagePdfData { get; set; }

        [DataMember] public bool RetainOriginalPdfMetadata { get; set; }

        [DataMember] public RejectDocumentsOnExceptionsType RejectDocumentsOnExceptions { get; set; }

        /// <summary>
        /// PdfActivitySettings and its six PropertyValueSource members must be non-null, because
        /// each one is dereferenced. If variables is null or has no input variables, substitution
        /// is off and every property keeps its value, including Dynamic ones.
        /// </summary>
        public void UpdateSettingsWithActualValues(InputOutputVariables variables)
        {
            // Perform variable substitution if there are any input variables
            var checkForVariables = variables != null
                                    && variables.InputVariables != null && variables.InputVariables.Count > 0;

            PdfActivitySettings.Title.PropertyValue = UpdateProperty(variables, PdfActivitySettings.Title.PropertyValue,
                PdfActivitySettings.Title.Source,
                checkForVariables);

            PdfActivitySettings.Subject.PropertyValue = UpdateProperty(variables,
                PdfActivitySettings.Subject.PropertyValue,
                PdfActivitySettings.Subject.Source,
                checkForVariables);

            PdfActivitySettings.Application.PropertyValue = UpdateProperty(variables,
                PdfActivitySettings.Application.PropertyValue,
                PdfActivitySettings.Application.Source,
                checkForVariables);

            PdfActivitySettings.Author.PropertyValue = UpdateProperty(variables,
                PdfActivitySettings.Author.PropertyValue,
                PdfActivitySettings.Author.Source,
                checkForVariables);

            PdfActivitySettings.Keywords.PropertyValue = UpdateProperty(variables,
                PdfActivitySettings.Keywords.PropertyValue,
                PdfActivitySettings.Keywords.Source,
                checkForVariables);

            PdfActivitySettings.Producer.PropertyValue = UpdateProperty(variables,
                PdfActivitySettings.Producer.PropertyValue,
                PdfActivitySettings.Producer.Source,
                checkForVariables);
        }

        /// <summary>
        /// Returns propertyValue unchanged unless the source equals Dynamic (ignoring case),
        /// substitution is on and the value is non-empty. For example, source "dynamic" with value
        /// " Total " looks up "Total", and a variable holding "42" gives "42".
        /// </summary>
        private string UpdateProperty(InputOutputVariables variables, string propertyValue, string source,
            bool checkForVariables)
        {
            var updatedValue = propertyValue;

            // If the source of a property is variables and there are variables, we must perform substitution
            if (string.Compare(source, "Dynamic", StringComparison.OrdinalIgnoreCase) ==
                0
                && checkForVariables && !string.IsNullOrEmpty(propertyValue))
            {
                var variable = variables.InputVariables.FindVariable(propertyValue.Trim());

                if (variable == null)
                {
                    // A Dynamic property that names a missing variable stops the whole update with
                    // a user exception carrying the untrimmed name. Properties handled before it
                    // have already been rewritten.
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.AutomaticActivityVariableUnavailable, null, propertyValue);
                }

                // If the variable's value is null, the property keeps the variable name. A
                // non-null value must be a string, or the cast throws.
                if (variable.Value != null)
                {
                    updatedValue = ((string) variable.Value);
                }
            }

            return updatedValue;
        }

        private void Initialize()
        {
            PdfProfile = new PdfGenerationProfile();
            PdfActivitySettings = new PdfActivitySettings();
        }

        /// <summary>
        /// Constructors are skipped during deserialization, so this hook creates the empty profile
        /// and settings objects.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
