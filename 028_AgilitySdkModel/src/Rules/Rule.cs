namespace Agility.Sdk.Model.Rules
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Newtonsoft.Json;
    using Core = DalsaTix.Core.Model.Rules;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Globalization;
    using CoreConstants = DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// The business rule contract that wraps the core model business rule.
    /// </summary>
    [DataContract(
        Namespace = "http://www.agility-services.example/agility/services/sdk",
        Name = "Rule")]
    [Serializable]
    public class Rule : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Rules.Rule>
    {
        /// <summary> 
        /// Initializes a new instance of the <see cref="Rule"/> class. 
        /// </summary>
        public Rule()
        {
            // Json.NET runs this constructor, but the data contract serializer does not. A rule
            // read from a service message can therefore have null RuleInputs, which is why
            // ConvertToCoreModel checks for null.
            RuleInputs = new RuleInputCollection();
        }
        /// <summary>
        /// Gets or sets the inputs of the rule.
        /// </summary>
        [DataMember(
            Name = "RuleInputs",
            IsRequired = false,
            Order = 0)]
        public RuleInputCollection RuleInputs { get; set; }

        /// <summary> 
        /// Gets or sets the script of the rule. 
        /// </summary>
        [DataMember(
            Name = "Script",
            IsRequired = false,
            Order = 1)]
        public string Script { get; set; }

        /// <summary>
        /// Gets or sets the type of the rule.
        /// </summary>
        [DataMember(
            Name = "RuleType",
            IsRequired = false,
            Order = 2)]
        public short RuleType { get; set; }

        /// <summary> 
        /// Gets or sets the extension data object, which is a surrogate for any properties that are not available.
        /// </summary> 
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Try to parse rule into old or new format
        /// </summary>
        /// <param name="oldFormat">old expression string</param>
        /// <param name="rule">rule</param>
        /// <returns>A boolean value indicating whether the operation was successful or not</returns> 
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "Ok")]
        public static bool TryParseRuleText(string oldFormat, ref Rule rule)
        {
            // The rule must exist even though a successful parse replaces it, because a failed
            // parse writes the text into this instance's Script.
            ArgumentValidator.ValidateForNotNull(nameof(rule), rule);

            try
            {
                // On success the caller's reference points to a new instance, and the instance
                // passed in is dropped unchanged.
                var parsed = JsonConvert.DeserializeObject<Rule>(oldFormat);

                if (parsed == null)
                {
                    rule.Script = oldFormat;

                    return false;
                }

                rule = parsed;

                return true;
            }
            catch (Exception ex)
            {
                // Only JSON or XML parse errors, or text that yields no rule, mark the text as the old expression format. The
                // text is kept word for word as the script, the inputs are left untouched, and
                // false is returned.
                if (ex is JsonException || ex is XmlException)
                {
                    rule.Script = oldFormat;

                    return false;
                }

                // Every other exception propagates with its original stack trace. This includes
                // the argument error Json.NET raises for null text.
                throw;
            }
        }

        /// <inheritdoc />
        public DalsaTix.Core.Model.Rules.Rule ConvertToCoreModel()
        {
            var rule =
                new DalsaTix.Core.Model.Rules.Rule();

            // Null inputs are skipped, leaving the core rule's own input list as it was created.
            if (RuleInputs != null)
            {
                foreach (var ruleInput in RuleInputs.ConvertToCoreModel())
                {
                    rule.RuleInputs.Add(ruleInput);
                }
            }
            // The cast is unchecked, so a number with no matching editor type passes through as an
            // undefined enum value rather than failing.
            rule.RuleType = (CoreConstants.RuleEditorType)RuleType;
            // The script is not copied as it is. It goes through the core rule's decode step, so
            // the core script can differ from this Script.
            rule.Script = rule.DecodeRuleScript(this.Script);

            return rule;
        }

        /// <inheritdoc />
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Rules.Rule coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            // Inputs are replaced only when the core rule has at least one. Otherwise the existing
            // RuleInputs, including null, are kept.
            if (coreModelObject.RuleInputs != null && coreModelObject.RuleInputs.Count > 0)
            {
                RuleInputs = new RuleInputCollection();
                RuleInputs.ConvertFromCoreModel(coreModelObject.RuleInputs);
            }

            // The enum is narrowed to short for the wire and comes back through the cast in
            // ConvertToCoreModel.
            this.RuleType = (short)coreModelObject.RuleType;
            this.Script = coreModelObject.Script;
        }

        /// <summary>
        /// Serializes the given rule into the new xml format and stores the result as its script.
        /// </summary>
        /// <param name="rule">rule</param>
        /// <returns>The serialized rule script</returns>
        public string SerializeRuleToNewFormat(Rule rule)
        {
            ArgumentValidator.ValidateForNotNull(nameof(rule), rule);

            // This works on the argument, not on this instance. The XML holds the converted core
            // rule, so its script is the decoded one.
            var coreRule = rule.ConvertToCoreModel();
            // The serializer is built from the runtime type, so a derived core rule is written
            // with its own members.
            var serializer = new XmlSerializer(coreRule.GetType());

            // An XmlWriter over a StringWriter declares UTF-16 in the XML header, whatever
            // encoding the text is later stored in.
            using (var stringWriter = new StringWriter(CultureInfo.InvariantCulture))
            {
                using (var xmlWriter = XmlWriter.Create(stringWriter))
                {
                    serializer.Serialize(xmlWriter, coreRule);
                    // The argument's Script is overwritten with the XML, so the rule no longer
                    // holds its previous script text.
                    rule.Script = stringWriter.ToString();
                }
            }

            return rule.Script;
        }
    }
}
