/*
 * Holds the recipient, subject, body and format settings for email notifications along with three
 * option flags, and can fill itself with default content for a failure notice.
 * UpdateDefaultFailedEmailNotificationSettings replaces Subject and Body with new rules. The body
 * gets a text template plus one metadata-scoped rule input for each marker in that template, in
 * the same order. Initialize runs from the constructor and the deserialization callback, so the
 * lists and rules start non-null. DeepCopy makes an independent copy through a binary
 * serialization round trip, which depends on the Serializable attribute on the class.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Rules;

namespace DalsaTix.Core.Model.Email
{
    [Serializable, DataContract]
    public class EmailNotificationImportSettings
    {
        #region Constructors

        public EmailNotificationImportSettings()
        {
            Initialize();
        }

        #endregion Constructors

        #region EmailNotificationSettings Properties

        [DataMember]
        public RecipientCollection ToField { get; set; }

        [DataMember]
        public RecipientCollection FromField { get; set; }

        [DataMember]
        public RecipientCollection CCField { get; set; }

        [DataMember]
        public RecipientCollection BccField { get; set; }

        [DataMember]
        public Rule Subject { get; set; }

        [DataMember]
        public Rule Body { get; set; }

        [DataMember]
        public EmailFormat Format { get; set; }

        [DataMember]
        public bool OriginatorField { get; set; }

        [DataMember]
        public bool PossibilityToIncludeExcludeAttachments { get; set; }

        //Sonar reported Naming Convention Violation since Attribute name is EML.  
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "EML", Justification = "ok")]
        [DataMember]
        public bool PossibilityToAttachOriginalMessageAsEML { get; set; }

        #endregion EmailNotificationSettings Properties

        /// <summary>
        /// Builds new rules rather than editing the current ones, so any earlier subject or body
        /// script and inputs are discarded. Recipients, Format and the three flags are left
        /// untouched.
        /// </summary>
        public void UpdateDefaultFailedEmailNotificationSettings()
        {
            Subject = new Rule();
            Subject.Script = "Message Rejected";
            Subject.RuleType = RuleEditorType.EmailNotificationSettings;

            Body = new Rule();
            // Each of the fifteen ids registered here appears once in the script below, between ¬
            // characters and in the same order, so the two must be edited together.
            UpdateDefaultRuleInputs(Body);
            Body.RuleType = RuleEditorType.EmailNotificationSettings;
            Body.Script = "From : ¬A33DCF0285484C6988161F7F0E70A33A¬\nTo : ¬EDFB2BAFDC5547959069D6B36F79019C¬\nCC : ¬077F5DAC7FC34DD6A5BF79BB8E8BB121¬\nSubject : ¬A4DCB96DBF484DECB27C63074850847F¬\nFile Name : ¬452CC4834A5640498EA6654FB8A933B7¬\nFile Path : ¬8FEC1303D2C14BD69D059AB8ED91AAA0¬\nTime Posted : ¬643CD227CACE4637AA2C28FEF2440EBC¬\nTime Created : ¬02C2FD0251B544D4866DD17F44ECC260¬\nImport Source Type : ¬B5563E1F9F0849A593D696A709ACC95A¬\nImport Source Address : ¬5E1FE7DC41A6434495D8879BE236E186¬\nImport Source Recipients : ¬5AE5CD9ACB6F468B9E86FF6411D39350¬\nError Level : ¬65EC420BC485470486DB41932A38C7FA¬\nError Info : ¬2DD4B16C1D9647DB9DD1746397094178¬\nMessage ID : ¬5E1E41B29D5E4EE294F537DF2F0FB478¬\nArchive Path  : ¬0EAB1906AFB445169ED44CA6BD9B4977¬";
        }

        #region Private Methods

        /// <summary>
        /// Appends to the rule's existing RuleInputs rather than replacing them, so calling it
        /// twice on one rule would register every id twice. Here it only receives a newly created
        /// rule.
        /// </summary>
        private void UpdateDefaultRuleInputs(Rule bodyRule)
        {
            //Email From
            bodyRule.RuleInputs.Add(GetRuleInput("A33DCF0285484C6988161F7F0E70A33A"));
            //Email To
            bodyRule.RuleInputs.Add(GetRuleInput("EDFB2BAFDC5547959069D6B36F79019C"));
            //Email CC
            bodyRule.RuleInputs.Add(GetRuleInput("077F5DAC7FC34DD6A5BF79BB8E8BB121"));
            //Subject
            bodyRule.RuleInputs.Add(GetRuleInput("A4DCB96DBF484DECB27C63074850847F"));
            //Att Name
            bodyRule.RuleInputs.Add(GetRuleInput("452CC4834A5640498EA6654FB8A933B7"));
            //Att Path
            bodyRule.RuleInputs.Add(GetRuleInput("8FEC1303D2C14BD69D059AB8ED91AAA0"));
            //Time Posted
            bodyRule.RuleInputs.Add(GetRuleInput("643CD227CACE4637AA2C28FEF2440EBC"));
            //Time Created
            bodyRule.RuleInputs.Add(GetRuleInput("02C2FD0251B544D4866DD17F44ECC260"));
            //Import Source Type
            bodyRule.RuleInputs.Add(GetRuleInput("B5563E1F9F0849A593D696A709ACC95A"));
            //Import Source Address
            bodyRule.RuleInputs.Add(GetRuleInput("5E1FE7DC41A6434495D8879BE236E186"));
            //Import Source Recipient
            bodyRule.RuleInputs.Add(GetRuleInput("5AE5CD9ACB6F468B9E86FF6411D39350"));
            //Error Level
            bodyRule.RuleInputs.Add(GetRuleInput("65EC420BC485470486DB41932A38C7FA"));
            //Error Info
            bodyRule.RuleInputs.Add(GetRuleInput("2DD4B16C1D9647DB9DD1746397094178"));
            //Message ID
            bodyRule.RuleInputs.Add(GetRuleInput("5E1E41B29D5E4EE294F537DF2F0FB478"));
            //Archive Path 
            bodyRule.RuleInputs.Add(GetRuleInput("0EAB1906AFB445169ED44CA6BD9B4977"));
        }

        /// <summary>
        /// Every input is created with the Metadata scope; only the id varies.
        /// </summary>
        private RuleInput GetRuleInput(string id)
        {
            return new RuleInput() { Id = id, Scope = SourceControlType.Metadata };
        }

        #endregion Private Methods

        /// <summary> 
        /// Initializes all the member variables and properties to default values 
        /// </summary> 
        private void Initialize()
        {
            CCField = new RecipientCollection();
            BccField = new RecipientCollection();
            ToField = new RecipientCollection();
            FromField = new RecipientCollection();
            Subject = new Rule();
            Body = new Rule();
            // Format starts as Text and the three option flags as false. Deserialized objects show
            // these same values when the data lacks those members.
            Format = EmailFormat.Text;
            OriginatorField = false;
            PossibilityToIncludeExcludeAttachments = false;
            PossibilityToAttachOriginalMessageAsEML = false;
        }

        /// <summary>
        /// Runs before members are read during deserialization, which does not call the
        /// constructor. Lists and rules absent from the data therefore still end up non-null.
        /// </summary>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1715:IdentifiersShouldHaveCorrectPrefix", MessageId = "T", Justification = "ok")]
        public EmailNotificationImportSettings DeepCopy<EmailNotificationImportSettings>(EmailNotificationImportSettings obj)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(ms, obj);
                // Rewinds to the start; without this, Deserialize would begin at the end of the
                // written data and fail.
                ms.Position = 0;

                return (EmailNotificationImportSettings)formatter.Deserialize(ms);
            }
        }
    }
}
