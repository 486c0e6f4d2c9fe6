/*
 * Configures a document-signing activity whose template comes from one of two sources, chosen by
 * TemplateType: GarrotixTemplate for GarroTix templates or GeneratedDocumentTemplate for generated
 * documents. The non-serialized getters read from the selected template, and a few fall back to
 * the generated-document template. UpdateSettingsWithActualValues resolves the package name, email
 * rules, document fields and recipients against input variables. It overwrites stored values in
 * place and throws user exceptions for unknown variables or over-long names. CompareWith runs only
 * when the two version numbers differ and appends entries for differing settings to a shared
 * ArtefactCompareResult, while PopulateDocumentProperties rebuilds DocumentProperties from the
 * selected template.
 */
using Agility.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Common;
using DalsaTix.Core.Model.Compare;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.Garrotix.Package;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Variables;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model.Integration.Garrotix
{
    [DataContract]
    public class SignDocumentsActivitySettings : ActivitySettings
    {
		/// <summary>
		/// Both template objects exist from construction, so getters that dereference them without
		/// a null test, such as EmailSubject and TemplateName, work on a new instance. A serializer
		/// that skips constructors, as DataContractSerializer does, leaves them null unless the
		/// data supplies them.
		/// </summary>
		public SignDocumentsActivitySettings()
		{
            this.GeneratedDocumentTemplate = new GeneratedDocumentTemplateSettings();
            this.GarrotixTemplate = new SignDocTemplateSettings();
        }

        /// <summary>
        /// CompareIntegrationSite reads Name on this site and on the other side's site, so both
        /// must be set before CompareWith runs with differing versions.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Needed", MessageId = "Garrotix")]
        [DataMember]
        public IntegrationSiteIdentity GarrotixSite { get; set; }

        /// <summary>
        /// Decides which template the getters, UpdateSettingsWithActualValues,
        /// PopulateDocumentProperties and the detailed comparisons use. The unselected template
        /// object is kept, and only TemplateName, EmailSubject and EmailMessage may still read it.
        /// </summary>
        [DataMember]
        public GarrotixDocumentSigningTemplateType TemplateType { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Needed", MessageId = "Garrotix")]
        [DataMember]
        public SignDocTemplateSettings GarrotixTemplate { get; set; }

        [DataMember]
        public GeneratedDocumentTemplateSettings GeneratedDocumentTemplate { get; set; }

        /// <summary>
        /// SignedPdf, PackageId and PackageState are compared by Id in CompareReturnProperties, so
        /// all three must be non-null, with a non-null Id on this side, whenever versions differ.
        /// </summary>
        [DataMember]
        public VariableIdentity SignedPdf { get; set; }

        [DataMember]
        public VariableIdentity PackageId { get; set; }

        [DataMember]
        public VariableIdentity PackageState { get; set; }

        /// <summary>
        /// PropertyValue is either a literal or, when Source is Dynamic, a variable id.
        /// UpdatePackageName overwrites it with the resolved text, while ComparePackageName looks
        /// only at DisplayName.
        /// </summary>
        [DataMember]
        public PropertyValueSource PackageName { get; set; }

        /// <summary>
        /// Returns the state variable id with a leading hyphen, e.g. Id "42" gives "-42". It
        /// returns an empty string when PackageState is null or has an empty Id, so appending the
        /// result to other text never adds a lone hyphen or a null.
        /// </summary>
        [XmlIgnore]
        public string PackageStateVarId
        {
            get
            {
                if (PackageState != null && !string.IsNullOrEmpty(PackageState.Id))
                {
                    return "-" + PackageState.Id;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the PackageId identity itself rather than its Id string, and only when that
        /// identity has a non-empty Id. An identity with a null or empty Id is treated like no
        /// identity and yields null.
        /// </summary>
        [XmlIgnore]
        public VariableIdentity PackageIdVarId
        {
            get
            {
                if (PackageId != null && !string.IsNullOrEmpty(PackageId.Id))
                {
                    return PackageId;
                }

                return null;
            }
        }

        /// <summary>
        /// Only generated-document templates carry a processing type: "SEQ" for series signing,
        /// "PAR" for any other order; GarroTix templates give null.
        /// </summary>
        [XmlIgnore]
        public string ProcessingType
        {
            get
            {
                // A GeneratedDocument type with a null GeneratedDocumentTemplate also yields null,
                // and any signing order other than Series, including Parallel, yields PAR.
                if (TemplateType == GarrotixDocumentSigningTemplateType.GeneratedDocument && GeneratedDocumentTemplate != null)
                {
                    if (GeneratedDocumentTemplate.SigningOrder == GarrotixDocumentSigningOrder.Series)
                    {
                        return "SEQ";
                    }

                    return "PAR";
                }

                return null;
            }
        }

        /// <summary>
        /// Returns the recipient collection of the selected template. It returns null when
        /// TemplateType matches neither kind or the selected template object is null, even if the
        /// other template has recipients.
        /// </summary>
        [XmlIgnore]
        public DocumentRecipientCollection Recipients
        {
            get
            {
                if (TemplateType == GarrotixDocumentSigningTemplateType.GarroTix && GarrotixTemplate != null)
                {
                    return GarrotixTemplate.Recipients;
                }

                if (TemplateType == GarrotixDocumentSigningTemplateType.GeneratedDocument && GeneratedDocumentTemplate != null)
                {
                    return GeneratedDocumentTemplate.Recipients;
                }

                return null;
            }
        }

        /// <summary>
        /// Signature modes come only from a generated-document template; GarroTix templates return
        /// null here.
        /// </summary>
        [XmlIgnore]
        public List<string> SignatureModeOptions
        {
            get
            {
                if (TemplateType == GarrotixDocumentSigningTemplateType.GeneratedDocument && GeneratedDocumentTemplate != null && GeneratedDocumentTemplate.SigningMethods != null)
                {
                    // Each read of SignatureModes builds a new collection from the signing
                    // methods, so every call here returns a fresh list, and editing it leaves
                    // SigningMethods unchanged.
                    return GeneratedDocumentTemplate.SigningMethods.SignatureModes;
                }

                return null;
            }
        }

        /// <summary>
        /// Falls back to the generated-document rule whenever the GarroTix template is not selected
        /// or has no EmailSubject, so GeneratedDocumentTemplate and its rule must be non-null in
        /// that case.
        /// </summary>
        [XmlIgnore]
        public string EmailSubject
        {
            get
            {
                // The test is on EmailSubject but the value comes from EmailSubjectRule, so a
                // GarroTix template with EmailSubject set must also have a non-null
                // EmailSubjectRule.
                if (TemplateType == GarrotixDocumentSigningTemplateType.GarroTix && GarrotixTemplate != null && GarrotixTemplate.EmailSubject != null)
                {
                    return GarrotixTemplate.EmailSubjectRule.Script;
                }

                return GeneratedDocumentTemplate.EmailSubjectRule.Script;
            }
        }

        /// <summary>
        /// Mirrors EmailSubject for the body. It returns the GarroTix EmailBodyRule script when
        /// GarroTix is selected and EmailBody is non-null; otherwise it returns the
        /// generated-document EmailBodyRule script, which must then exist along with its template.
        /// </summary>
        [XmlIgnore]
        public string EmailMessage
        {
            get
            {
                if (TemplateType == GarrotixDocumentSigningTemplateType.GarroTix && GarrotixTemplate != null && GarrotixTemplate.EmailBody != null)
                {
                    return GarrotixTemplate.EmailBodyRule.Script;
                }

                return GeneratedDocumentTemplate.EmailBodyRule.Script;
            }
        }

        /// <summary>
        /// Excluded from XML serialization and not set by the constructor, so it stays null until
        /// PopulateDocumentProperties assigns a new list; callers must populate it before reading.
        /// </summary>
        [XmlIgnore]
        public List<PackageDocumentDetail> DocumentProperties
        { get; set; }

        /// <summary>
        /// A non-empty GarroTix template name wins even when TemplateType is GeneratedDocument;
        /// GarrotixTemplate.Template must be non-null.
        /// </summary>
        public string TemplateName
        {
            get
            {
                if (!string.IsNullOrEmpty(this.GarrotixTemplate.Template.Name))
                {
                    return this.GarrotixTemplate.Template.Name;
                }
                // The result is null when the GarroTix name is empty and the generated template
                // has no name; CompareTemplate calls Equals on this side's value, which then
                // throws a NullReferenceException.
                return this.GeneratedDocumentTemplate.DocumentTemplateName;
            }
        }

        /// <summary>
        /// Appends differences to properties.ChildArtefacts in a fixed order: site, package name,
        /// template type, template name, template settings, then return variables. The other
        /// settings must be non-null and hold the members each step reads; when the two versions
        /// are equal, nothing is read or added.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "We are adding up all the compare artefacts so properties has to be a ref param")]
        public void CompareWith(ref ArtefactCompareResult properties, SignDocumentsActivitySettings signDocumentsActivitySettingsToCompare, double version, double versionToCompareWith)
        {
            // This is an exact double comparison: versions 2.0 and 2.0 skip everything, while 2.0
            // and 2.1 run all six steps.
            if (version != versionToCompareWith)
            {
                this.CompareIntegrationSite(ref properties, signDocumentsActivitySettingsToCompare);
                this.ComparePackageName(ref properties, signDocumentsActivitySettingsToCompare);
                this.CompareTemplateType(ref properties, signDocumentsActivitySettingsToCompare);
                this.CompareTemplate(ref properties, signDocumentsActivitySettingsToCompare);
                this.CompareTemplateSettings(ref properties, signDocumentsActivitySettingsToCompare, version, versionToCompareWith);
                this.CompareReturnProperties(ref properties, signDocumentsActivitySettingsToCompare);
            }
        }

        /// <summary>
        /// Rebuilds the list each call, so it is empty when no usable documents exist. GarroTix
        /// yields one entry per document; a generated document yields a single entry holding only
        /// the input variable.
        /// </summary>
        public void PopulateDocumentProperties()
        {
            DocumentProperties = new List<PackageDocumentDetail>();
            // A null or empty Documents collection on a GarroTix template leaves the list empty,
            // as does a generated template whose InputDocument is missing or has no Id.
            if ((this.TemplateType == GarrotixDocumentSigningTemplateType.GarroTix) &&
                (this.GarrotixTemplate != null) && (this.GarrotixTemplate.Documents != null))
            {
                foreach (SigningDocument signingDocument in this.GarrotixTemplate.Documents)
                {
                    PackageDocumentDetail documentProperty = new PackageDocumentDetail();
                    documentProperty.DocumentVariable = signingDocument.InputDocument;
                    documentProperty.DocumentName = signingDocument.Name;
                    documentProperty.DocumentId = signingDocument.Id;
                    documentProperty.SigningPackageDocument = signingDocument;
                    DocumentProperties.Add(documentProperty);
                }
            }
            else if ((this.TemplateType == GarrotixDocumentSigningTemplateType.GeneratedDocument) &&
                (this.GeneratedDocumentTemplate != null) && (this.GeneratedDocumentTemplate.InputDocument != null) &&
                (!string.IsNullOrEmpty(this.GeneratedDocumentTemplate.InputDocument.Id)))
            {
                PackageDocumentDetail documentProperty = new PackageDocumentDetail();
                documentProperty.DocumentVariable = this.GeneratedDocumentTemplate.InputDocument;
                DocumentProperties.Add(documentProperty);
            }
        }

        /// <summary>
        /// Changes this object in place: resolved values overwrite the stored ones while each
        /// Source stays as it was, so a second call would look up already-resolved text as a
        /// variable id and can throw. The steps run package name, email body, email subject, then
        /// document fields for GarroTix only, then recipients. An exception stops the run with the
        /// earlier steps already applied.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "checkForVariables already checks for it")]
        public void UpdateSettingsWithActualValues(InputOutputVariables variables)
        {
            // False for null variables, null InputVariables or an empty collection. In that case
            // no Dynamic value is resolved anywhere, and the email rules are updated against the
            // empty VariableCollection created below.
            bool checkForVariables = variables != null && variables.InputVariables != null && variables.InputVariables.Count > 0;
            VariableCollection existingVariables = new VariableCollection();
            if (checkForVariables)
            {
                existingVariables = variables.InputVariables;
            }

            // Runs for both template types and before any template step, so an unknown or
            // over-long package name throws before any email or recipient value changes.
            this.UpdatePackageName(variables, checkForVariables);
            if (this.TemplateType == GarrotixDocumentSigningTemplateType.GarroTix && this.GarrotixTemplate != null)
            {
                // Update email body.
                this.GarrotixTemplate.EmailBodyRule.Script = this.UpdateDynamicInline(this.GarrotixTemplate.EmailBodyRule, existingVariables, true);
                // allowMultiline is true for the body and false for the subject; that flag is the
                // only difference between the two calls.
                this.GarrotixTemplate.EmailSubjectRule.Script = this.UpdateDynamicInline(this.GarrotixTemplate.EmailSubjectRule, existingVariables, false);
                // Only GarroTix templates have per-document text and checkbox fields to resolve;
                // the generated-document branch below skips this step.
                this.UpdateGarrotixTemplateDocuments(this.GarrotixTemplate.Documents, variables, checkForVariables);
                this.UpdateRecipientValues(this.GarrotixTemplate.Recipients, variables, checkForVariables);
            }
            else if (this.TemplateType == GarrotixDocumentSigningTemplateType.GeneratedDocument && this.GeneratedDocumentTemplate != null)
            {
                // Update email body.
                this.GeneratedDocumentTemplate.EmailBodyRule.Script = this.UpdateDynamicInline(this.GeneratedDocumentTemplate.EmailBodyRule, existingVariables, true);
                this.GeneratedDocumentTemplate.EmailSubjectRule.Script = this.UpdateDynamicInline(this.GeneratedDocumentTemplate.EmailSubjectRule, existingVariables, false);
                this.UpdateRecipientValues(this.GeneratedDocumentTemplate.Recipients, variables, checkForVariables);
            }
        }

        /// <summary>
        /// Resolves every checkbox field and then every text field of each document through
        /// UpdateProperty. Null or empty field collections and fields with a null Value are
        /// skipped, and an unknown variable id throws after earlier fields have already been
        /// rewritten.
        /// </summary>
        private void UpdateGarrotixTemplateDocuments(SigningDocumentCollection documents, InputOutputVariables variables, bool checkForVariables)
        {
            if (documents != null && documents.Count > 0)
            {
                foreach (SigningDocument document in documents)
                {
                    if (document.CheckboxFields != null && document.CheckboxFields.Count > 0)
                    {
                        foreach (SigningDocumentField checkbox in document.CheckboxFields)
                        {
                            if (checkbox.Value != null)
                            {
                                // The resolved text replaces PropertyValue while Source still says
                                // Dynamic, so the field now holds a value rather than a variable
                                // id.
                                checkbox.Value.PropertyValue = this.UpdateProperty(
                                    variables, checkbox.Value.PropertyValue, checkbox.Value.Source, checkForVariables);
                            }
                        }
                    }
                    if (document.TextFields != null && document.TextFields.Count > 0)
                    {
                        foreach (SigningDocumentField field in document.TextFields)
                        {
                            if (field.Value != null)
                            {
                                field.Value.PropertyValue = this.UpdateProperty(
                                    variables, field.Value.PropertyValue, field.Value.Source, checkForVariables);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves each recipient's email address and display name. A non-empty resolved display
        /// name is also copied into recipient.Name, while an empty one leaves Name as it was.
        /// </summary>
        private void UpdateRecipientValues(DocumentRecipientCollection recipients, InputOutputVariables variables, bool checkForVariables)
        {
            if (recipients != null && recipients.Count > 0)
            {
                foreach (var recipient in recipients)
                {
                    // Only a non-null PropertyValue is resolved, and email addresses get no length
                    // check.
                    if (recipient.EmailAddress != null && recipient.EmailAddress.PropertyValue != null)
                    {
                        recipient.EmailAddress.PropertyValue = UpdateProperty(variables, recipient.EmailAddress.PropertyValue, recipient.EmailAddress.Source, checkForVariables);
                    }

                    if (recipient.DisplayName != null && recipient.DisplayName.PropertyValue != null)
                    {
                        string displayNameOrig = recipient.DisplayName.PropertyValue;
                        recipient.DisplayName.PropertyValue = UpdateProperty(variables, recipient.DisplayName.PropertyValue, recipient.DisplayName.Source, checkForVariables);
                        if (!string.IsNullOrEmpty(recipient.DisplayName.PropertyValue))
                        {
                            //as per the validation on the admin side this is limited
                            if (recipient.DisplayName.PropertyValue.Length > 100)
                            {
                                // The limit allows 100 characters and rejects 101. The error
                                // carries displayNameOrig, the value before resolution such as the
                                // variable id, because PropertyValue has already been overwritten
                                // by this point.
                                throw ExceptionHandler.CreateUserException(ErrorCode.SettingsNameLength, null,
                                    new object[] { displayNameOrig });
                            }
                            recipient.Name = recipient.DisplayName.PropertyValue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves PackageName like any other property and rejects a result over 128 characters,
        /// so 128 passes and 129 throws. The error carries the original value, and a null
        /// PackageName or PropertyValue is left untouched.
        /// </summary>
        private void UpdatePackageName(InputOutputVariables variables, bool checkForVariables)
        {
            if (this.PackageName != null && this.PackageName.PropertyValue != null)
            {
                string pkgNameOrig = this.PackageName.PropertyValue;
                this.PackageName.PropertyValue = this.UpdateProperty(variables, pkgNameOrig, this.PackageName.Source, checkForVariables);
                if (!string.IsNullOrEmpty(this.PackageName.PropertyValue) && this.PackageName.PropertyValue.Length > 128)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SettingsPackageNameLength, null,
                        new object[] { pkgNameOrig });
                }
            }
        }

        /// <summary>
        /// Returns propertyValue unchanged unless three things hold: Source equals Dynamic in any
        /// letter case, variables were supplied, and the value is non-empty. In that case the
        /// trimmed value is taken as a variable id, and that variable's value is returned as text.
        /// Example: Source "dynamic" with value " amount " looks up "amount", and a value of 12.5
        /// becomes "12.5" or "12,5" depending on the current culture.
        /// </summary>
        private string UpdateProperty(InputOutputVariables variables, string propertyValue, string source, bool checkForVariables)
        {
            string checkboxValue = propertyValue;
            // Operator precedence makes this (source test & checkForVariables) && non-empty value.
            // variables.InputVariables is dereferenced only when checkForVariables is true, which
            // already proves it non-null.
            if (string.Compare(source, "Dynamic", StringComparison.OrdinalIgnoreCase) == 0 &
                checkForVariables && !string.IsNullOrEmpty(propertyValue))
            {
                Variable variable = variables.InputVariables.FindVariable(propertyValue.Trim());
                if (variable == null)
                {
                    // An unknown id throws a user error quoting the untrimmed value.
                    throw ExceptionHandler.CreateUserException(ErrorCode.VariableIdDoesNotExist, null,
                           new object[] { propertyValue });
                }
                // Convert.ToString returns an empty string for a null variable value, so a
                // variable with no value resolves to empty text instead of failing.
                checkboxValue = Convert.ToString(variable.Value, CultureInfo.CurrentCulture);
            }
            return checkboxValue;
        }

        /// <summary>
        /// Updates the rule's RuleInputs from existingVariables, then returns the result of
        /// DotNetRuleFormatter.ReplaceIdWithValueInDotNetRuleText for the rule; a null rule or an
        /// empty Script returns string.Empty. Callers assign the result back to rule.Script, so a
        /// null Script becomes empty and a null rule still throws at the assignment.
        /// </summary>
        private string UpdateDynamicInline(Rule rule, VariableCollection existingVariables, bool allowMultiline)
        {
            if (rule != null && !string.IsNullOrEmpty(rule.Script))
            {
                rule.RuleInputs.UpdateFromVariables(existingVariables);
                return DotNetRuleFormatter.ReplaceIdWithValueInDotNetRuleText(rule, allowMultiline);
            }

            return string.Empty;
        }

        /// <summary>
        /// Adds one Changed entry holding both site names when they differ; names that differ only
        /// by letter case count as equal.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        private void CompareIntegrationSite(ref ArtefactCompareResult properties, SignDocumentsActivitySettings signDocumentsActivitySettingsToCompare)
        {
            // Throws if either side has no GarrotixSite.
            if (!this.GarrotixSite.Name.Equals(signDocumentsActivitySettingsToCompare.GarrotixSite.Name,
                StringComparison.OrdinalIgnoreCase))
            {
                properties.ChildArtefacts.AddComparisonProperty(
                   Strings.GetString(StringName.GarrotixSite),
                   this.GarrotixSite.Name, signDocumentsActivitySettingsToCompare.GarrotixSite.Name,
                   ArtefactCompareResultStatus.Changed);
            }
        }

        /// <summary>
        /// Compares PackageName.DisplayName, not the resolved PropertyValue, ignoring case. Both
        /// PackageName objects and this side's DisplayName must be non-null, while a null
        /// DisplayName on the other side simply counts as a change.
        /// </summary>
        private void ComparePackageName(ref ArtefactCompareResult properties, SignDocumentsActivitySettings signDocumentsActivitySettingsToCompare)

        {
            if (!this.PackageName.DisplayName.Equals(signDocumentsActivitySettingsToCompare.PackageName.DisplayName, StringComparison.OrdinalIgnoreCase))
            {
                properties.ChildArtefacts.AddComparisonProperty(
                   Strings.GetString(StringName.PackageName),
                   this.PackageName.DisplayName,
                   signDocumentsActivitySettingsToCompare.PackageName.DisplayName,
                   ArtefactCompareResultStatus.Changed);
            }
        }

        private void CompareTemplateType(ref ArtefactCompareResult properties, SignDocumentsActivitySettings signDocumentsActivitySettingsToCompare)
        {
            // Only two template types are named: anything not GarroTix is labelled as a generated
            // document.
            if (!this.TemplateType.Equals(signDocumentsActivitySettingsToCompare.TemplateType))
            {
                string templateType = this.TemplateType == GarrotixDocumentSigningTemplateType.GarroTix ?
                    Strings.GetString(StringName.GarroTix) : Strings.GetString(StringName.GeneratedDocument);

                string templateTypeToCompare = signDocumentsActivitySettingsToCompare.TemplateType == GarrotixDocumentSigningTemplateType.GarroTix ?
                    Strings.GetString(StringName.GarroTix) : Strings.GetString(StringName.GeneratedDocument);

                properties.ChildArtefacts.AddComparisonProperty(
                   Strings.GetString(StringName.GarrotixDocumentSigningTemplateType),
                   templateType, templateTypeToCompare,
                   ArtefactCompareResultStatus.Changed);
            }
        }

        /// <summary>
        /// Goes through TemplateName on both sides, so a non-empty GarroTix template name is
        /// compared even for GeneratedDocument settings, and this side's name must be non-null.
        /// </summary>
        private void CompareTemplate(ref ArtefactCompareResult properties, SignDocumentsActivitySettings signDocumentsActivitySettingsToCompare)
        {
            if (!TemplateName.Equals(signDocumentsActivitySettingsToCompare.TemplateName, StringComparison.OrdinalIgnoreCase))
            {
                properties.ChildArtefacts.AddComparisonProperty(
                   Strings.GetString(StringName.Template),
                   TemplateName,
                   signDocumentsActivitySettingsToCompare.TemplateName,
                   ArtefactCompareResultStatus.Changed);
            }
        }

        /// <summary>
        /// When the types differ, only one summary TemplateSettings entry is added, on top of the
        /// entry CompareTemplateType already added. Otherwise one detailed comparison runs for the
        /// shared type, and a type matching neither kind runs none.
        /// </summary>
        private void CompareTemplateSettings(ref ArtefactCompareResult properties, SignDocumentsActivitySettings signDocumentsActivitySettingsToCompare, double version, double versionToCompareWith)
        {
            if (!this.TemplateType.Equals(signDocumentsActivitySettingsToCompare.TemplateType))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(
                   Strings.GetString(StringName.TemplateSettings),
                   ArtefactCompareResultStatus.Changed,
                   version,
                   versionToCompareWith);

                // Without this return, a mixed pair would run a detailed comparison that reads the
                // other side's unselected template.
                return;
            }

            if (this.TemplateType == GarrotixDocumentSigningTemplateType.GarroTix)
            {
                this.CompareGarroTixTemplateSettings(ref properties, signDocumentsActivitySettingsToCompare, version, versionToCompareWith);
            }
            if (this.TemplateType == GarrotixDocumentSigningTemplateType.GeneratedDocument)
            {
                this.CompareGeneratedDocumentTemplateSettings(ref properties, signDocumentsActivitySettingsToCompare, version, versionToCompareWith);
            }
        }

        /// <summary>
        /// Checks six members through JsonConverter.CompareComplexValues and adds a complex Changed
        /// entry for each reported difference. EmailSubject and EmailSubjectRule share the
        /// EmailSubject label, and EmailBody and EmailBodyRule share EmailBody, so one change can
        /// add two entries with the same name. Both GarrotixTemplate objects must be non-null.
        /// </summary>
        private void CompareGarroTixTemplateSettings(ref ArtefactCompareResult properties, SignDocumentsActivitySettings signDocumentsActivitySettingsToCompare, double version, double versionToCompareWith)
        {
            if (!JsonConverter.CompareComplexValues(this.GarrotixTemplate.Documents, signDocumentsActivitySettingsToCompare.GarrotixTemplate.Documents))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(
                   Strings.GetString(StringName.Documents),
                   ArtefactCompareResultStatus.Changed,
                   version,
                   versionToCompareWith);
            }

            if (!JsonConverter.CompareComplexValues(this.GarrotixTemplate.Recipients, signDocumentsActivitySettingsToCompare.GarrotixTemplate.Recipients))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(
                   Strings.GetString(StringName.Recipients),
                   ArtefactCompareResultStatus.Changed,
                   version,
                   versionToCompareWith);
            }

            if (!JsonConverter.CompareComplexValues(this.GarrotixTemplate.EmailSubject, signDocumentsActivitySettingsToCompare.GarrotixTemplate.EmailSubject))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(
                   Strings.GetString(StringName.EmailSubject),
                   ArtefactCompareResultStatus.Changed,
                   version,
                   versionToCompareWith);
            }

            if (!JsonConverter.CompareComplexValues(this.GarrotixTemplate.EmailSubjectRule, signDocumentsActivitySettingsToCompare.GarrotixTemplate.EmailSubjectRule))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(
                   Strings.GetString(StringName.EmailSubject),
                   ArtefactCompareResultStatus.Changed,
                   version,
                   versionToCompareWith);
            }

            if (!JsonConverter.CompareComplexValues(this.GarrotixTemplate.EmailBody, signDocumentsActivitySettingsToCompare.GarrotixTemplate.EmailBody))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(
                   Strings.GetString(StringName.EmailBody),
                   ArtefactCompareResultStatus.Changed,
                   version,
                   versionToCompareWith);
            }

            if (!JsonConverter.CompareComplexValues(this.GarrotixTemplate.EmailBodyRule, signDocumentsActivitySettingsToCompare.GarrotixTemplate.EmailBodyRule))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(
                   Strings.GetString(StringName.EmailBody),
                   ArtefactCompareResultStatus.Changed,
                   version,
                   versionToCompareWith);
            }
        }

        /// <summary>
        /// Signing order and input document get old/new value entries. The other six members go
        /// through CompareComplexValues and add complex entries, with the subject and body pairs
        /// again sharing one label each. Both GeneratedDocumentTemplate objects must be non-null.
        /// </summary>
        private void CompareGeneratedDocumentTemplateSettings(ref ArtefactCompareResult properties, SignDocumentsActivitySettings signDocumentsActivitySettingsToCompare, double version, double versionToCompareWith)
        {
            if (!this.GeneratedDocumentTemplate.SigningOrder.Equals(signDocumentsActivitySettingsToCompare.GeneratedDocumentTemplate.SigningOrder))
            {
                // Any order other than Parallel is labelled Series.
                string docSigningOrder = this.GeneratedDocumentTemplate.SigningOrder == GarrotixDocumentSigningOrder.Parallel ?
                    Strings.GetString(StringName.Parallel) : Strings.GetString(StringName.Series);

                string docSigningOrderToCompare = signDocumentsActivitySettingsToCompare.GeneratedDocumentTemplate.SigningOrder == GarrotixDocumentSigningOrder.Parallel ?
                    Strings.GetString(StringName.Parallel) : Strings.GetString(StringName.Series);

                properties.ChildArtefacts.AddComparisonProperty(
                   Strings.GetString(StringName.SigningOrder),
                   docSigningOrder, docSigningOrderToCompare,
                   ArtefactCompareResultStatus.Changed);
            }

            // Matched by Id ignoring case but reported by DisplayName; both InputDocument objects
            // and this side's Id must be non-null.
            if (!this.GeneratedDocumentTemplate.InputDocument.Id.Equals(signDocumentsActivitySettingsToCompare.GeneratedDocumentTemplate.InputDocument.Id,
                StringComparison.OrdinalIgnoreCase))
            {
                properties.ChildArtefacts.AddComparisonProperty(
                   Strings.GetString(StringName.InputDocument),
                   this.GeneratedDocumentTemplate.InputDocument.DisplayName,
                   signDocumentsActivitySettingsToCompare.GeneratedDocumentTemplate.InputDocument.DisplayName,
                   ArtefactCompareResultStatus.Changed);
            }

            if (!JsonConverter.CompareComplexValues(this.GeneratedDocumentTemplate.Recipients, signDocumentsActivitySettingsToCompare.GeneratedDocumentTemplate.Recipients))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(
                   Strings.GetString(StringName.Recipients),
                   ArtefactCompareResultStatus.Changed,
                   version,
                   versionToCompareWith);
            }

            if (!JsonConverter.CompareComplexValues(this.GeneratedDocumentTemplate.SigningMethods, signDocumentsActivitySettingsToCompare.GeneratedDocumentTemplate.SigningMethods))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(
                   Strings.GetString(StringName.SigningMode),
                   ArtefactCompareResultStatus.Changed,
                   version,
                   versionToCompareWith);
            }

            if (!JsonConverter.CompareComplexValues(this.GeneratedDocumentTemplate.EmailSubject, signDocumentsActivitySettingsToCompare.GeneratedDocumentTemplate.EmailSubject))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(
                   Strings.GetString(StringName.EmailSubject),
                   ArtefactCompareResultStatus.Changed,
                   version,
                   versionToCompareWith);
            }

            if (!JsonConverter.CompareComplexValues(this.GeneratedDocumentTemplate.EmailSubjectRule, signDocumentsActivitySettingsToCompare.GeneratedDocumentTemplate.EmailSubjectRule))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(
                   Strings.GetString(StringName.EmailSubject),
                   ArtefactCompareResultStatus.Changed,
                   version,
                   versionToCompareWith);
            }

            if (!JsonConverter.CompareComplexValues(this.GeneratedDocumentTemplate.EmailBody, signDocumentsActivitySettingsToCompare.GeneratedDocumentTemplate.EmailBody))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(
                   Strings.GetString(StringName.EmailBody),
                   ArtefactCompareResultStatus.Changed,
                   version,
                   versionToCompareWith);
            }

            if (!JsonConverter.CompareComplexValues(this.GeneratedDocumentTemplate.EmailBodyRule, signDocumentsActivitySettingsToCompare.GeneratedDocumentTemplate.EmailBodyRule))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(
                   Strings.GetString(StringName.EmailBody),
                   ArtefactCompareResultStatus.Changed,
                   version,
                   versionToCompareWith);
            }
        }

        /// <summary>
        /// Compares the PackageId, SignedPdf and PackageState variables by Id ignoring case and
        /// reports their DisplayName values. All three identities must be set on both sides, with a
        /// non-null Id on this side.
        /// </summary>
        private void CompareReturnProperties(ref ArtefactCompareResult properties, SignDocumentsActivitySettings signDocumentsActivitySettingsToCompare)
        {
            if (!this.PackageId.Id.Equals(signDocumentsActivitySettingsToCompare.PackageId.Id, StringComparison.OrdinalIgnoreCase))
            {
                properties.ChildArtefacts.AddComparisonProperty(
                   Strings.GetString(StringName.PackageId),
                   this.PackageId.DisplayName,
                   signDocumentsActivitySettingsToCompare.PackageId.DisplayName,
                   ArtefactCompareResultStatus.Changed);
            }
            //signed pdf
            if (!this.SignedPdf.Id.Equals(signDocumentsActivitySettingsToCompare.SignedPdf.Id, StringComparison.OrdinalIgnoreCase))
            {
                properties.ChildArtefacts.AddComparisonProperty(
                   Strings.GetString(StringName.SignedPDF),
                   this.SignedPdf.DisplayName,
                   signDocumentsActivitySettingsToCompare.SignedPdf.DisplayName,
                   ArtefactCompareResultStatus.Changed);
            }

            if (!this.PackageState.Id.Equals(signDocumentsActivitySettingsToCompare.PackageState.Id, StringComparison.OrdinalIgnoreCase))
            {
                properties.ChildArtefacts.AddComparisonProperty(
                   Strings.GetString(StringName.PackageState),
                   this.PackageState.DisplayName,
                   signDocumentsActivitySettingsToCompare.PackageState.DisplayName,
                   ArtefactCompareResultStatus.Changed);
            }
        }
    }
}
