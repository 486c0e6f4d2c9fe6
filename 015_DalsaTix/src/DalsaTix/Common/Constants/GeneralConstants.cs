using System;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Common.Constants
{
    /// <summary>
    /// This class contains the general constants used throughout  the application
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port old code as it is, Hence no changes are required")]
    [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "we need to port old code as it is, Hence no changes are required")]
    public static class GeneralConstants
    {
        /// <summary>
        /// The name of the production deployment, and the internal name of its environment.
        /// </summary>
        public const string ProductionDeploymentName = "Production";

        public const string LiveEnvironmentName = "live";

        /// <summary>
        /// NVarChar datatype max size for SQL Server,
        /// limiting it to 2000 so that it works for Oracle(second value)
        /// </summary>
        public const string NVarCharMaxSize = "4000";

        /// <summary>
        /// NVarChar datatype max size for Oracle
        /// </summary>
        public const string NVarCharMaxSizeOdbc = "2000";

        /// <summary>
        /// The service for importing documents from message queuing
        /// </summary>
        public const string ReceiveMessageService = "/soap/tsl";
        
        /// <summary>
        /// The service for configuring the application
        /// </summary>
        public const string ConfigurationService = "/soap/master";

        /// <summary>
        /// The service used for testing
        /// </summary>
        public const string TestingService = "/soap/jdoe";

        /// <summary>
        /// Sql search pattern
        /// </summary>
        public const string FromExpression = "189725046CB744D0AED94A9512851C9E";

        /// <summary> 
        /// environment.
        /// </summary>
        public const string All = "All";

        /// <summary>
        /// Artifacts Live
        /// </summary>
        public const string Live = "Live";

        /// <summary>
        /// Artifacts Finished
        /// </summary>
        public const string Finished = "Finished";

        /// <summary>
        /// Legacy Between
        /// </summary>
        public const string Between = "between ";

        /// <summary>
        /// Since String
        /// </summary>
        public const string Since = "since ";

        /// <summary>
        /// And String
        /// </summary>
        public const string And = " and ";

        /// <summary>
        /// And Uppercase String
        /// </summary>
        public const string AndUppercase = "AND";

        /// <summary>
        /// And Uppercase String With Space
        /// </summary>
        public const string AndUppercaseWithSpace = " AND ";

        /// <summary>
        /// Where With Space
        /// </summary>
        public const string WhereWithSpace = " WHERE ";

        /// <summary>
        /// Comma
        /// </summary>
        public const string Comma = ",";

        /// <summary>
        /// The default failed email notification body script.
        /// </summary>
        public const string DefaultFailedEmailNotificationBodyScript =
            "From : ¬" + From + "¬\n" +
            "To : ¬" + To + "¬\n" +
            "CC : ¬" + CC + "¬\n" +
            "Subject : ¬" + Subject + "¬\n" +
            "File Name : ¬" + FileName + "¬\n" +
            "File Path : ¬" + FilePath + "¬\n" +
            "Time Posted : ¬" + TimePosted + "¬\n" +
            "Time Created : ¬" + TimeCreated + "¬\n" +
            "Import Source Type : ¬" + ImportSourceType + "¬\n" +
            "Import Source Address : ¬" + ImportSourceAddress + "¬\n" +
            "Import Source Recipients : ¬" + ImportSourceRecipients + "¬\n" +
            "Error Level : ¬" + ErrorLevel + "¬\n" +
            "Error Info : ¬" + ErrorInfo + "¬\n" +
            "Message ID : ¬" + MessageId + "¬\n" +
            "Archive Path  : ¬" + ArchivePath + "¬";

        /// <summary>
        /// The default failed email notification subject.
        /// </summary>
        public const string DefaultFailedEmailNotificationSubject = "Message Rejected";

        /// <summary>
        /// The from.
        /// </summary>
        public const string From = "A33DCF0285484C6988161F7F0E70A33A";

        /// <summary>
        /// The to.
        /// </summary>
        public const string To = "EDFB2BAFDC5547959069D6B36F79019C";

        /// <summary>
        /// The cc.
        /// </summary>
        public const string CC = "077F5DAC7FC34DD6A5BF79BB8E8BB121";

        /// <summary>
        /// The body.
        /// </summary>
        public const string Body = "FCE384FD06594F8C8ECEEACB317A8901";

        /// <summary>
        /// The subject.
        /// </summary>
        public const string Subject = "A4DCB96DBF484DECB27C63074850847F";

        /// <summary>
        /// The import source type.
        /// </summary>
        public const string ImportSourceType = "B5563E1F9F0849A593D696A709ACC95A";

        /// <summary>
        /// The import source address.
        /// </summary>
        public const string ImportSourceAddress = "5E1FE7DC41A6434495D8879BE236E186";

        /// <summary>
        /// The import source recipients.
        /// </summary>
        public const string ImportSourceRecipients = "5AE5CD9ACB6F468B9E86FF6411D39350";

        /// <summary>
        /// The time posted.
        /// </summary>
        public const string TimePosted = "643CD227CACE4637AA2C28FEF2440EBC";

        /// <summary>
        /// The time created.
        /// </summary>
        public const string TimeCreated = "02C2FD0251B544D4866DD17F44ECC260";

        /// <summary>
        /// The error level.
        /// </summary>
        public const string ErrorLevel = "65EC420BC485470486DB41932A38C7FA";

        /// <summary>
        /// The error info.
        /// </summary>
        public const string ErrorInfo = "2DD4B16C1D9647DB9DD1746397094178";

        /// <summary>
        /// The pages.
        /// </summary>
        public const string Pages = "143DFFB29BF34DAB83733D398FC1EB82";

        /// <summary>
        /// The message id.
        /// </summary>
        public const string MessageId = "5E1E41B29D5E4EE294F537DF2F0FB478";

        /// <summary>
        /// The external message id.
        /// </summary>
        public const string ExternalMessageId = "6A89CE3852F7453080796B8DCBE88CDC";

        /// <summary>
        /// The archive path.
        /// </summary>
        public const string ArchivePath = "0EAB1906AFB445169ED44CA6BD9B4977";

        // Message queue consts

        /// <summary>
        /// The message connector notification url.
        /// </summary>
        public const string MessageConnectorNotificationUrl = "340136C51A6641A0AF503E7DA491F321";

        /// <summary>
        /// The message connector notification Correlation.
        /// </summary>
        public const string MessageConnectorNotificationCorrelation = "7A34B36E12854A858C0F86BCBBD30000";

        /// <summary>
        /// The message correlation.
        /// </summary>
        public const string MessageCorrelation = "1BF30DEF2DB046FBB01E7F58BD195CC3";

        /// <summary>
        /// The message delivery type.
        /// </summary>
        public const string MessageDeliveryType = "65A76C0E484542ADA894C6AC6D96AE0C";

        /// <summary>
        /// The message delivery priority.
        /// </summary>
        public const string MessageDeliveryPriority = "49DA786261EC4FE9A748F3671A0E9EB0";

        /// <summary>
        /// The message suspected duplication.
        /// </summary>
        public const string MessageSuspectedDuplication = "8C01D23F003E4B5C94BD1C4F0DFAD903";

        /// <summary>
        /// The message input source type.
        /// </summary>
        public const string MessageInputSourceType = "BF68DA6ADC8C4ADD8A847BE7867FA5EB";

        /// <summary>
        /// The message routing import folder.
        /// </summary>
        public const string MessageRoutingImportFolder = "64A8629EF6B1486880B942C7B1543947";

        /// <summary>
        /// The message reception time received.
        /// </summary>
        public const string MessageReceptionTimeReceived = "C40CAEB3052F44FCB8F5BFCEB9D7D588";

        /// <summary>
        /// The message reception time created.
        /// </summary>
        public const string MessageReceptionTimeCreated = "A8751EC591204469A05FC9FEB6BDBA93";

        /// <summary>
        /// The message reception caller id.
        /// </summary>
        public const string MessageReceptionCallerId = "D37221543CB7452ABBB57F5C8DEDE8CF";

        /// <summary>
        /// The message originator service.
        /// </summary>
        public const string MessageOriginatorService = "C3094834F57642B9945948539A917DB0";

        /// <summary>
        /// The message originator number.
        /// </summary>
        public const string MessageOriginatorNumber = "CD3EDD50203645FAB676B82798F7B942";

        /// <summary>
        /// The message originator name.
        /// </summary>
        public const string MessageOriginatorName = "23CA6FE2D8B8437182A8D4FE9A6F45D3";

        /// <summary>
        /// The message recipient name.
        /// </summary>
        public const string MessageRecipientName = "A87FA5CC2D984D06B3A66B306FAF3D00";

        /// <summary>
        /// The message bcc field.
        /// </summary>
        public const string MessageBccField = "3FF59C8385174698B02F8D86719C9A61";

        /// <summary>
        /// The message original recipients.
        /// </summary>
        public const string MessageOriginalRecipients = "D981F954E03041A3A0446C9A34326BAD";

        /// <summary>
        /// The message import folder.
        /// </summary>
        public const string MessageImportFolder = "2BE5B736589C419D97D82B76D93FC9E9";

        /// <summary>
        /// The message attachment list.
        /// </summary>
        public const string MessageAttachmentList = "BA6EF4B5ABED4352B2B5D7A5ED492D4F";

        /// <summary>
        /// The message removed attachment list.
        /// </summary>
        public const string MessageRemovedAttachmentList = "E1F5DB5989CD439C9026944D524E1845";

        /// <summary>
        /// The message owner reference.
        /// </summary>
        public const string MessageOwnerReference = "17F6C734463B462A9091A2AFEEC29710";

        /// <summary>
        /// The message routing number.
        /// </summary>
        public const string MessageRoutingNumber = "521E6429D2A34B56B687C6301BC4DA78";

        /// <summary>
        /// The message general file name.
        /// </summary>
        public const string MessageGeneralFileName = "2C56DFF6D990408A898EBAFEED3A7857";

        /// <summary>
        /// The message recipient service.
        /// </summary>
        public const string MessageRecipientService = "B0E9FB31C3A34A5C9AFE41843CFDD7AB";

        /// <summary>
        /// The message import error.
        /// </summary>
        public const string MessageImportError = "FDF77B2E0A4B406FA66764F4863EB9F0";

        /// <summary>
        /// The message metadata xml.
        /// </summary>
        public const string MessageMetadataXml = "06F8F6F75B22495DB7EDDDF84DB52BBF";

        /// <summary>
        /// The message response xml.
        /// </summary>
        public const string MessageResponseXml = "F6ACEDE859484D22A0ABB5CB4B0032B4";

        /// <summary>
        /// The xml field name.
        /// </summary>
        public const string XmlData = FromExpression;

        /// <summary>
        /// The fax extension.
        /// </summary>
        public const string FaxExtension = "4DA2511BECE84F1581548430B9585437";

        /// <summary>
        /// The fax user.
        /// </summary>
        public const string FaxUser = "279D69AE6933471EBB19B1E7F7E61000";

        /// <summary>
        /// The fax from number.
        /// </summary>
        public const string FromFaxNumber = "4B7972E8B9B54A8AB9D22799F0AD4CE0";

        /// <summary>
        /// The file name.
        /// </summary>
        public const string FileName = "452CC4834A5640498EA6654FB8A933B7";

        /// <summary>
        /// The file path.
        /// </summary>
        public const string FilePath = "8FEC1303D2C14BD69D059AB8ED91AAA0";
        
        /// <summary>
        /// The Email subject
        /// </summary>
        public const string EmailSubject = "SUBJECT";
        
        /// <summary>
        /// The Email content
        /// </summary>
        public const string EmailContent = "CONTENT";
        
        /// <summary>
        /// The Email URL
        /// </summary>
        public const string EmailUrl = "URL";

        /// <summary>
        /// The Zero string
        /// </summary>
        public const string ZeroString = "0";

        /// <summary>
        /// The jobId
        /// </summary>
        public const string EmailJobId = "JOBID";

        /// <summary>
        /// The nodeId
        /// </summary>
        public const string EmailNodeId = "NODEID";

        /// <summary>
        /// The epc.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        public const string EmailEpc = "EPC";

        /// <summary>
        /// The Email EmailTo
        /// </summary>
        public const string EmailTo = "EMAIL_TO";

        /// <summary>
        /// The subjobId
        /// </summary>
        public const string EmailSubJobId = "SUBJOBID";

        /// <summary>
        /// The import documents.
        /// </summary>
        public const string ImportDocuments = "importDocuments";

        /// <summary>
        /// The import document.
        /// </summary>
        public const string ImportDocument = "importDocument";

        /// <summary>
        /// The mime type.
        /// </summary>
        public const string MimeType = "mimetype";

        /// <summary>
        /// The type.
        /// </summary>
        public const string Type = "Type";

        /// <summary>
        /// The version.
        /// </summary>
        public const string Version = "version";

        /// <summary>
        /// The import documents version.
        /// </summary>
        public const string ImportDocumentsVersion = "1";

        /// <summary>
        /// The doc file type none.
        /// </summary>
        public const string DocFileTypeNone = "-1";

        /// <summary>
        /// The maximum number of worker threads that the Transaction Store
        /// will use for the First, Last, Next, and TopNCount queries.
        /// </summary>
        public const int MaximumNumberOfWorkerTasks = 50;

        /// <summary>
        /// The maximum size bytes received for chunk parsing.
        /// </summary>
        public const int InvalidWaitHandle = 128;

        /// <summary>
        /// The number of milliseconds to wait after Thread.Abort() is called
        /// before we check if the thread is dead or alive.
        /// </summary>
        public const int KillThreadTimeout = 500;

        /// <summary>
        /// The ID of the system DefaultThreadPool
        /// </summary>
        public const int DefaultThreadPoolId = 0;

        /// <summary>
        /// The Name of the Knowledge Base global thread pool
        /// No pool ID is set as it has to be exclusive to the next pool, which is a system pool.
        /// </summary>
        public const string KnowledgeBaseThreadPoolName = "Knowledge Base Thread Pool";

        /// <summary>
        /// The ID of the system IntegrationServerThreadpool, which is always present in the database with this ID
        /// </summary>
        public const int IntegrationServerThreadPoolId = -1;

        /// <summary>
        /// The ID of the system TransformationServerThreadpool, which is always present in the database with this ID
        /// </summary>
        public const int TransformationServerThreadPoolId = 1;

        /// <summary>
        /// The default minimum size of the Integration Server thread pool
        /// </summary>
        public const int ISThreadpoolMin = 0;

        /// <summary>
        /// The default maximum size of the Integration Server thread pool
        /// </summary>
        public const int ISThreadpoolMax = 0;

        /// <summary>
        /// The default urgency level of the Integration Server thread pool
        /// </summary>
        public const int ISThreadpoolUrgency = 1;

        /// <summary>
        /// The Default Thread Pool name
        /// </summary>
        public const string DefaultThreadPoolName = "Default Thread Pool";

        /// <summary>
        /// The Default Old ThreadPool name, used for upgrade validations
        /// </summary>
        public const string DefaultOldThreadPoolName = "Default Threadpool";

        /// <summary>
        /// The critical section indices constant values start batch
        /// </summary>
        public const int CriticalSectionThreadBatch = 0;

        /// <summary>
        /// The critical section indices constant values auto delete
        /// </summary>
        public const int CriticalSectionThreadAutoDelete = 2;

        /// <summary>
        /// The waiting time counter 
        /// </summary>
        public const int ThreadWaitingTime = 10;

        /// <summary>
        /// The maximum number of wait objects
        /// </summary>
        public const int MaxNumberOfWaitObjects = 64;



        /// <summary>
        /// This is the maximum number of bytes allowed to be received by WCF.
        /// It is set to maximum possible value in C#.
        /// </summary>
        public const long MaxReceivedMessageSize = 2147483647;

        /// <summary>
        /// This is used to indicate that a fake node is starting a Job.  This is treated exactly
        /// as if there was a real start node in the Job.
        /// </summary>
        public const short StartNodeId = -1;

        /// <summary>
        /// Static data list name length
        /// </summary>
        public const short StaticDataListNameLength = 40;

        /// <summary>
        /// CheckList template name length
        /// </summary>
        public const short ChecklistTemplateNameLength = 40;

        /// <summary>
        /// Query name length
        /// </summary>
        public const short QueryNameLength = 40;

        /// <summary>
        /// Package name length
        /// </summary>
        public const short PackageNameLength = 40;

        /// <summary>
        /// Work q definition name length
        /// </summary>
        public const short WorkQueueDefinitionNameLength = 40;
         /// <summary>
        /// Web service name length
        /// </summary>
        public const short WebServiceNameLength = 100;

        /// <summary>
        /// SharepointListXml tag
        /// </summary>
        public const string SharepointListXmlTag = "sharepointList";

        /// <summary>
        /// The SDK wcf services namespace.
        /// </summary>
        public const string SdkWcfServicesNamespace = "http://www.galtarix.com/agility/services/sdk";

        /// <summary>
        /// The Core wcf services namespace.
        /// </summary>
        public const string CoreWcfServicesNamespace = "http://www.galtarix.com/agility/services/core";

        /// <summary>
        /// The system resource id.
        /// </summary>
        public const string SystemResourceId = "7DF43CCDF24611D2804B00104B71BD10";

        /// <summary>
        /// The Everyone resource id.
        /// </summary>
        public const string EveryoneResourceId = "7DF43CCDF24611D2804B00104B71BD15";

        /// <summary>
        /// Name of the Everyone Group
        /// </summary>
        public const string EveryoneGroupResourceName = "Everyone";
        
        /// <summary>
        /// The system passcode notification id.
        /// </summary>
        public const string SystemPasscodeNotificationId = "1377275FC84A43309CA2D77814FE36C4";

        /// <summary>
        /// The system passcode notification name.
        /// </summary>
        public const string SystemPasscodeNotificationName = "SYSTEM Passcode Notification";
       
        /// <summary>
        /// The database version.
        /// </summary>
        public const string DatabaseVersion = "5.5.0.0";

        /// <summary>
        /// The product version 702.
        /// </summary>
        public const double ProductVersion702 = 7.02;

        /// <summary>
        /// The database version for 78.
        /// </summary>
        public const double DatabaseVersionFor78 = 7.8;

        /// <summary>
        /// The product number version 7.
        /// </summary>
        public const int ProductNumberVersion7 = 7;

        /// <summary>
        /// The product number version 8.
        /// </summary>
        public const int ProductNumberVersion8 = 8;

        /// <summary>
        /// The product number version 3.
        /// </summary>
        public const int ProductNumberVersion3 = 3;

        /// <summary>
        /// The product number version 5.
        /// </summary>
        public const int ProductNumberVersion5 = 5;

        /// <summary>
        /// The product number version 0.
        /// </summary>
        public const int ProductNumberVersion0 = 0;

        /// <summary>
        /// The product number version 1.
        /// </summary>
        public const int ProductNumberVersion1 = 1;

        /// <summary>
        /// The product number version 2.
        /// </summary>
        public const int ProductNumberVersion2 = 2;

        /// <summary>
        /// The default category id.
        /// </summary>
        public const string DefaultCategoryId = "201F370CA5164F76ADDD8EEEFF666AF7";

        /// <summary>
        /// The default category name.
        /// </summary>
        public const string DefaultCategoryName = "Default Category";

        /// <summary>
        /// The system id of the Report server system settings record.
        /// </summary>
        public const string ReportServerSystemId = "5135536A8F9B7C74A597A0B26E44AE2B";

        /// <summary>
        /// The name of the Report server system settings record.
        /// </summary>
        public const string ReportServerSystemName = "Report Server System Settings";

        /// <summary>
        /// The Apostrophe char
        /// </summary>
        public const string ApostropheChar = "'";

        /// <summary>
        /// The Apostrophe double quote char
        /// </summary>
        public const string ApostropheDoubleQuoteChar = "''";

        /// <summary>
        /// The parameter.
        /// </summary>
        public const string Parameter = "param";

        /// <summary>
        /// The member.
        /// </summary>
        public const string Member = "member";

        /// <summary>
        /// The name.
        /// </summary>
        public const string Name = "name";

        /// <summary>
        /// The value.
        /// </summary>
        public const string Value = "value";

        /// <summary>
        /// The member value.
        /// </summary>
        public const string MemberValue = "Value";

        /// <summary>
        /// The Id tag.
        /// </summary>
        public const string RuleId = "Id";

        /// <summary>
        /// The state
        /// </summary>
        public const string State = "State";

        /// <summary>
        /// Case String
        /// </summary>
        public const string Case = "Case ";

        /// <summary>
        /// The default entity id.
        /// </summary>
        public const string DefaultEntityId = "4FEE4E069417475DAC5D2C2E5C95CA49";

        /// <summary>
        /// The default grouping name.
        /// </summary>
        public const string DefaultGroupingName = "Default Data Grouping";

        /// <summary>
        /// The fully qualified platform manager name.
        /// </summary>
        public const string PlatformManagerFullName = "SppPlatformManager, Version=2.95.0.0, Culture=neutral, PublicKeyToken=d86c87abe4a71948";

        /// <summary>
        /// The platform manager class name.
        /// </summary>
        public const string PlatformManagerClassName = "Singularity.Spp.PlatformManager";

        /// <summary>
        /// The ready for review node class name.
        /// Used to throw an exception during a legacy import when this Embedded assembly script was shared with
        /// AP ready for review assembly. Because of this we actually start calling into the ready for review assembly
        /// when the legacy assembly does a shutdown.
        /// </summary>
        public const string ReadyForReviewClassName = "ReadyForReview.ReadyforReviewNode";

        /// <summary>
        /// The old fully qualified ready for review name.
        /// Used to throw an exception during a legacy import when this Embedded assembly script was shared with
        /// AP ready for review assembly. Because of this we actually start calling into the ready for review assembly
        /// when the legacy assembly does a shutdown.
        /// </summary>
        public const string ReadyForReviewFullName1 = "ReadyForReviewNode, Version=1.0.0.0, Culture=neutral, PublicKeyToken=d86c87abe4a71948";

        /// <summary>
        /// The new fully qualified ready for review name.
        /// Used to throw an exception during a legacy import when this Embedded assembly script was shared with
        /// AP ready for review assembly. Because of this we actually start calling into the ready for review assembly
        /// when the legacy assembly does a shutdown.
        /// </summary>
        public const string ReadyForReviewFullName2 = "ReadyForReviewNode,Version=1.0.0.0, Culture=neutral, PublicKeyToken=d86c87abe4a71948";

        /// <summary>
        /// The ready for review checklist method name.
        /// Used to throw an exception during a legacy import when this Embedded assembly script was shared with
        /// AP ready for review assembly, which also had a Checklist method (this is by far the most likely use because
        /// AP ReadyForReview and the Imaging EmbeddedAssemblyScripting module were very closely coupled).
        /// Because of this we actually start calling into the ready for review assembly
        /// when the legacy assembly does a shutdown.
        /// </summary>
        public const string ChecklistMethodName = "ReviewChecklistVariables";

        /// <summary>
        /// The inline.
        /// </summary>
        public const string Inline = "inline";

        /// <summary>
        /// The maximum allowed value of a security level.
        /// </summary>
        public const short SecurityLevelMax = 10;

        /// <summary>
        /// The minimum allowed value of a security level.
        /// </summary>
        public const short SecurityLevelMin = 1;

        /// <summary>
        /// The max value of a skill level.
        /// </summary>
        public const short SkillLevelMax = 10;

        /// <summary>
        /// The min value of a skill level.
        /// </summary>
        public const short SkillLevelMin = 1;

        /// <summary>
        /// The Assembly sign key kile access error.
        /// </summary>
        public static readonly string[] FileAccessError = new string[]{ "CS0016", "BC31019", "BC2012"};

        /// <summary>
        /// The assembly sign key file access error.
        /// </summary>
        public const string AssemblySignKeyFileAccessError = "CS1606";

        /// <summary>
        /// Field name for saving the opened process data.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct the spelling of Saas", Justification = "Saas is valid for us")]
        public const string SaasProcessDataFieldsVariable = "SPP_PROCESS_DATA_";

        /// <summary>
        /// Unknown.
        /// </summary>
        public const string Unknown = "Unknown";

        /// <summary>
        /// The unread note image.
        /// </summary>
        public const string UnreadNoteImage = "Mail-unread.gif";

        /// <summary>
        /// The read note image.
        /// </summary>
        public const string ReadNoteImage = "Mail-read.gif";

        /// <summary>
        /// The true value.
        /// </summary>
        public const string TrueValue = "True";

        /// <summary>
        /// The false value.
        /// </summary>
        public const string FalseValue = "False";

        /// <summary>
        /// The default sender address of messages.
        /// </summary>
        public static readonly string DefaultMessageFrom = "no-reply@import.example";

         /// <summary>
        /// The true value lowercase.
        /// </summary>
        public const string TrueValueLowercase = "true";

        /// <summary>
        /// The false value lowercase.
        /// </summary>
        public const string FalseValueLowercase = "false";

        /// <summary>
        /// Event name to retrieve the value of a variable..
        /// </summary>
        public const string RetrieveEvent = "Retrieve Event";

        /// <summary>
        /// The update event.
        /// </summary>
        public const string UpdateEvent = "Update Event";

        /// <summary>
        /// The create event.
        /// </summary>
        public const string CreateEvent = "Create Event";

        /// <summary>
        /// The delete event.
        /// </summary>
        public const string DeleteEvent = "Delete Event";

        /// <summary>
        /// Count
        /// </summary>
        public const string Count = ".Count =";

        /// <summary>
        /// The get folder fields method.
        /// </summary>
        public const string GetFolderFieldsMethod = "GetFolderFields";

        /// <summary>
        /// Method name to revalidate document field.
        /// </summary>
        public const string ValidateDocumentFieldMethodName = "ValidateDocumentField";

        /// <summary>
        /// Method name to revalidate folder field.
        /// </summary>
        public const string ValidateFolderFieldMethodName = "ValidateFolderField";

        /// <summary>
        /// Method name to set field as confirmed.
        /// </summary>
        public const string SetFieldAsConfirmedMethod = "ConfirmField2";

        /// <summary>
        /// Method name to force field valid.
        /// </summary>
        public const string FieldForcedValidMethod = "ForceValidField2";

        /// <summary>
        /// Method name to validate field.
        /// </summary>
        public const string VerifyFieldMethod = "VerifyField2";

        /// <summary>
        /// Method name to save fields
        /// </summary>
        public const string SaveChangesMethod = "SaveChanges2";

        /// <summary>
        /// Method name to post validation updates.
        /// </summary>
        public const string GetPostValidationUpdatesMethod = "GetPostValidationUpdates";

        /// <summary>
        /// Method name to delete pages.
        /// </summary>
        public const string DeletePagesMethod = "DeletePages2";

        /// <summary>
        /// Method name to delete document.
        /// </summary>
        public const string DeleteDocumentMethod = "DeleteDocument2";

        /// <summary>
        /// Method name to delete documents.
        /// </summary>
        public const string DeleteDocumentsMethod = "DeleteDocuments";

        /// <summary>
        /// Method name to reject documents.
        /// </summary>
        public const string RejectDocumentsMethod = "RejectDocuments";

        /// <summary>
        /// Method name to unreject documents.
        /// </summary>
        public const string UnrejectDocumentsMethod = "UnrejectDocuments";

        /// <summary>
        /// Method name to rotate pages.
        /// </summary>
        public const string RotatePagesMethodName = "RotatePages4";

        /// <summary>
        /// Method name to delete folder.
        /// </summary>
        public const string DeleteFolderMethodName = "DeleteFolder2";

        /// <summary>
        /// Method name to create folder.
        /// </summary>
        public const string CreateFolderMethodName = "CreateFolder2";

        /// <summary>
        /// Method name to move document.
        /// </summary>
        public const string MoveDocumentMethodName = "MoveDocument2";

        /// <summary>
        /// Method name to move folder.
        /// </summary>
        public const string MoveFolderMethodName = "MoveFolder2";

        /// <summary>
        /// Method name to swap pages.
        /// </summary>
        public const string SwapFrontBackMethodName = "SwapFrontAndBackSides2";

        /// <summary>
        /// Method name to change document type.
        /// </summary>
        public const string ChangeDocumentTypeMethodName = "ChangeDocumentType2";

        /// <summary>
        /// Method name to confirm document type.
        /// </summary>
        public const string ConfirmDocumentTypeMethodName = "ConfirmDocumentType2";

        /// <summary>
        /// Method name to override document problem.
        /// </summary>
        public const string OverrideDocumentProblemMethodName = "OverrideDocumentProblem2";

        /// <summary>
        /// Method name to restore document problem.
        /// </summary>
        public const string RestoreDocumentProblemMethodName = "RestoreDocumentProblem2";

        /// <summary>
        /// Method name to override folder problem.
        /// </summary>
        public const string OverrideFolderProblemMethodName = "OverrideFolderProblem2";

        /// <summary>
        /// Method name to restore folder problem.
        /// </summary>
        public const string RestoreFolderProblemMethodName = "RestoreFolderProblem2";

        /// <summary>
        /// Method name to move pages.
        /// </summary>
        public const string MovePagesMethodName = "MovePages2";

        /// <summary>
        /// Method name to split document.
        /// </summary>
        public const string SplitDocumentMethodName = "SplitDocument2";

        /// <summary>
        /// Method name to split document with field causing split.
        /// </summary>
        public const string SplitDocument3MethodName = "SplitDocument3";

        /// <summary>
        /// Method name to get document updates.
        /// </summary>
        public const string GetUpdatedDocumentMethodName = "GetUpdatedDocument";

        /// <summary>
        /// Method name to post batch edit.
        /// </summary>
        public const string GetPostBatchEditUpdatesMethodName = "GetPostBatchEditUpdates";

        /// <summary>
        /// Capture service method to insert empty table row
        /// </summary>
        public const string CaptureTableInsertRowMethodName = "CaptureTableInsertRow3";

        /// <summary>
        /// Capture service method to insert populated table row
        /// </summary>
        public const string CaptureTableInsertPopulatedRowMethodName = "CaptureTableInsertPopulatedRow2";

        /// <summary>
        /// Capture service method to insert populated table rows
        /// </summary>
        public const string CaptureTableAddPopulatedRowsMethodName = "CaptureTableAddPopulatedRows";

        /// <summary>
        /// Capture service method to delete table row
        /// </summary>
        public const string CaptureTableDeleteRowMethodName = "CaptureTableDeleteRow2";

        /// <summary>
        /// Capture service method to interpolate table
        /// </summary>
        public const string CaptureTableInterpolateMethodName = "CaptureTableInterpolate3";

        /// <summary>
        /// Device form scan action name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Dordalix", Justification = "Ok")]
        public const string DeviceScanCreateNewJobActionName = "DeviceScanCreateNewJobAction";

        /// <summary>
        /// Device form scan push action validation field action name prefix.
        /// </summary>
        public const string DeviceValidateFieldActionPrefix = "Validate_";

        /// <summary>
        /// Device form scan push action validation field action name format.
        /// </summary>
        public const string DeviceValidateFieldActionFormat = DeviceValidateFieldActionPrefix + "{0}";

        /// <summary>
        /// Method name to retrieve device scan action information, if processing is wished
        /// to have been done on the device.
        /// </summary>
        public const string GetScanVrsProfileMethodName = "GetScanVrsProfile";

        /// <summary>
        /// Capture configuration service class name.
        /// </summary>
        public const string CaptureConfigurationServiceClass = "TaldeRo.Sdk.CaptureConfigurationService";

        /// <summary>
        /// Sdk Model Scan VrsProfile Identity.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Vrs", Justification = "Needed")]
        public const string SdkModelScanVrsProfileIdentity = "Agility.Sdk.Model.Capture.Scanning.ScanVrsProfileIdentity";

        /// <summary>
        /// Sdk Model Scan VrsProfile.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Vrs", Justification = "Needed")]
        public const string SdkModelScanVrsProfile = "Agility.Sdk.Model.Capture.Scanning.ScanVrsProfile";

        /// <summary>
        /// The SDK model job identity.
        /// </summary>
        public const string SdkModelJobIdentity = "Agility.Sdk.Model.Jobs.JobIdentity";

        /// <summary>
        /// Unload batch method name.
        /// </summary>
        public const string UnloadBatchMethodName = "UnloadBatch";

        /// <summary>
        /// Unload batch method name.
        /// </summary>
        public const string UnloadBatch2MethodName = "UnloadBatch2";

        /// <summary>
        /// Method name to cancel batch.
        /// </summary>
        public const string CancelBatchMethodName = "CancelBatch";

        /// <summary>
        /// Load batch method name.
        /// </summary>
        public const string LoadBatchMethodName = "LoadBatch";

        /// <summary>
        /// Load batch method name.
        /// </summary>
        public const string LoadBatch2MethodName = "LoadBatch2";

        /// <summary>
        /// Load batch method name.
        /// </summary>
        public const string LoadBatch3MethodName = "LoadBatch3";

        /// <summary>
        /// Create job using process type method name.
        /// </summary>
        public const string CreateJobUsingProcessType = "CreateJobUsingProcessType";

        /// <summary>
        /// Device form scan action v2
        /// </summary>
        public const string ScanCreateNewJobMethodName = "ScanCreateNewJob";

        /// <summary>
        /// Assembly load type.
        /// </summary>
        public const string AssemblyLoadType = "Gac";
        /// <summary>
        /// Assembly load type file.
        /// </summary>
        public const string AssemblyLoadTypeFile = "File";

        /// <summary>
        /// Name of the Capture Document Service implementation file
        /// </summary>
        public const string CaptureDocumentServiceClass = "TaldeRo.Sdk.CaptureDocumentService";
        /// <summary>
        /// Name of the Capture Runtime Service implementation file
        /// </summary>
        public const string CaptureRuntimeServiceClass = "TaldeRo.Sdk.CaptureRuntimeService";
        /// <summary>
        /// Name of the Capture DORDALIX Service implementation file
        /// </summary>
        public const string CaptureDordalixServiceClass = "TaldeRo.Sdk.CaptureDordalixService";
      
        /// <summary>
        /// Location of dlls used as Assembly References in the Workflow
        /// </summary>
        public const string SdkApiAssemblyName = "TaldeRo.Sdk.dll";

        /// <summary>
        /// The SDK API assembly name all data.
        /// </summary>
        public const string SdkApiAssemblyNameAllData = "TaldeRo.Sdk, Version=1.0.0.0, Culture=neutral, PublicKeyToken=d86c87abe4a71948";

        /// <summary>
        /// Document
        /// </summary>
        public const string Document = "Document";

        /// <summary>
        /// Folder
        /// </summary>
        public const string Folder = "Folder";

        /// <summary>
        /// Process name
        /// </summary>
        public const string Process = "Process";

        /// <summary>
        /// Activity
        /// </summary>
        public const string Activity = "Activity";
        
        /// <summary>
        /// DataObject
        /// </summary>
        public const string DataObject = "DataObject";

        /// <summary>
        /// Device create a new job event
        /// </summary>
        public const string CreateNewJobEvent = "createnewjob";

        /// <summary>
        /// update data object event
        /// </summary>
        public const string UpdateDataObjectEvent = "updatefields_for_";

        /// <summary>
        /// on load actions
        /// </summary>
        public const string OnLoadActions = "onloadactions";

        /// <summary>
        /// on submit actions
        /// </summary>
        public const string OnSubmitActions = "onsubmitactions";

        /// <summary>
        /// on save actions
        /// </summary>
        public const string OnSaveActions = "onsaveactions";

        /// <summary>
        /// Update data object event
        /// </summary>
        public const string Submit = "updatedataobject";

        /// <summary>
        /// Get data object event
        /// </summary>
        public const string GetDataObjectEvent = "getfields_for_";

        /// <summary>
        /// new job create method
        /// </summary>
        public const string CreateNewJobMethod = "CreateJob";

        /// <summary>
        /// new case create method
        /// </summary>
        public const string CreateCaseMethod = "CreateCase";

        /// <summary>
        /// new case create method
        /// </summary>
        public const string CreateJobIncaseMethod = "CreateJobInCase";
        /// <summary>
        /// Get initialization variables event
        /// </summary>
        public const string GetInitializationVariablesEvent = "getinitvarlist";

        /// <summary>
        /// new job create method
        /// </summary>
        public const string GetInitializationVariablesMethod = "GetProcessInitialization";

        /// <summary>
        /// The type name of the Process Service
        /// </summary>
        public const string ProcessServiceClass = "TaldeRo.Sdk.ProcessService";

        /// <summary>
        /// The same window target: The target location as being in the same window.
        /// </summary>
        public const string RedirectTargetSameWindow = "SameWindow";

        /// <summary>
        /// default language
        /// </summary>
        public const string DefaultLanguage = "Default";

        /// <summary>
        /// HTML5 DEFAULT LOCALE
        /// </summary>
        public const string DefaultLocale = "en";

        /// <summary>
        /// Event that allows to change the form based on the scan status
        /// </summary>
        public const string ScannedEvent = "SCANNED";

        /// <summary>
        /// Redirect txpe Dynamic
        /// </summary>
        public const string RedirectTypeDynamic = "Dynamic";

        /// <summary>
        /// Redirect to origin text
        /// </summary>
        public const string RedirectTypeOrigin = "Origin";

        /// <summary>
        /// Redirect to origin text
        /// </summary>
        public const string RedirectToExternalText = "External";

        /// <summary>
        /// Redirect to general work queue text
        /// </summary>
        public const string RedirectToGeneralWorkQueueForm = "GeneralWorkqueue.form";

        /// <summary>
        /// Login form password text box name
        /// </summary>
        public const string LogOnFormPasswordName = "txtPassword";

        /// <summary>
        /// Login form username text box name
        /// </summary>
        public const string LogOnFormUserName = "txtUserName";

        /// <summary>
        /// Login form label name
        /// </summary>
        public const string LogOnFormHeaderLabelName = "lblLogOn";

        /// <summary>
        /// Logon form horizontal rule1 name
        /// </summary>
        public const string LogOnFormHorizontalRule1Name = "HorizontalRule1";

        /// <summary>
        /// Logon form horizontal rule2 name
        /// </summary>
        public const string LogOnFormHorizontalRule2Name = "HorizontalRule2";

        /// <summary>
        /// Forgot Password Hyper Link 
        /// </summary>
        public const string LogOnFormForgotPassword = "hyplnkForgotPassword";
        
        /// <summary>
        /// generate form cell1.
        /// </summary>
        public const string GenerateFormCell1Name = "Cell1";
        
        /// <summary>
        /// generate form cell2.
        /// </summary>
        public const string GenerateFormCell2Name = "Cell2";

        /// <summary>
        /// generate form cell3.
        /// </summary>
        public const string GenerateFormCell3Name = "Cell3";

        /// <summary>
        /// generate form cell4.
        /// </summary>
        public const string GenerateFormCell4Name = "Cell4";
        
        /// <summary>
        /// generate form nested cell 5.
        /// </summary>
        public const string GenerateFormCell5Name = "Cell5";
        
        /// <summary>
        /// generate form nested cell 6.
        /// </summary>
        public const string GenerateFormCell6Name = "Cell6";

        /// <summary>
        /// generate form nested cell 7.
        /// </summary>
        public const string GenerateFormCell7Name = "Cell7";

        /// <summary>
        /// Scan Status
        /// </summary>
        public const string ScanStatusVariableName = "ScanStatus";

        /// <summary>
        /// Login form login button name
        /// </summary>
        public const string LogOnFormLogOnButtonName = "btnLogOn";

        /// <summary>
        /// Form control name for new job button.
        /// </summary>
        public const string GenerateFormCreateNewJobButtonName = "createNewJobButton";

        /// <summary>
        /// Login form login button text
        /// </summary>
        public const string LogOnFormLogOnButtonText = "Logon";

        /// <summary>
        /// redirect event
        /// </summary>
        public const string RedirectEvent = "redir";

        /// <summary>
        /// RedirectToPersonaLandingPage event
        /// </summary>
        public const string RedirectToPersonaLandingPageEvent = "RedirectToPersonaLandingPage";

        /// <summary>
        /// RedirectToPersonaLandingPage event
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Contion", Justification = "This is okay")]
        public const string BeginContionIfLandingPageDoesNotExists = "BC_IfLandingPageDoesNotExists";

        /// <summary>
        /// RedirectToPersonaLandingPage event
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Contion", Justification = "This is okay")]
        public const string EndContionIfLandingPageDoesNotExists = "EC_IfLandingPageDoesNotExists";
        
        /// <summary>
        /// redirect to global work queue event
        /// </summary>
        public const string RedirectCancelEvent = "redirCancel";

        /// <summary>
        /// Sdk Job Service
        /// </summary>
        public const string JobServiceClass = "TaldeRo.Sdk.JobService";

        /// <summary>
        /// Sdk Case Service
        /// </summary>
        public const string CaseServiceClass = "TaldeRo.Sdk.CaseService";

        /// <summary>
        /// Default note type id to display notes in status bar
        /// Deskop client
        /// </summary>
        public const string ResourceNoteTypeId = "4DE75A7E7AB049B1BEDDF017D69FC1EB";

        /// <summary>
        /// notes in status bar everywhere else
        /// </summary>
        public const string DefaultNoteTypeId = "9E298F8BC47F49B3BAD91B852862B4D6";

        /// <summary>
        /// The system note id.
        /// </summary>
        public const string SystemNoteTypeId = "BFA2271830084C368E1DFB83418D464E";

        /// <summary>
        /// The note type id of the Collaboration note.
        /// </summary>
        public const string CollaborationNoteTypeId = "AB9842C19321454DB5D56EE94FDC1391";

        #region HtmlAgilityWwrapper Parse end tags

        /// <summary>
        /// IMG tag regular expression pattern
        /// </summary>
        public const string ImageRegex = "src[^>]*[^/].(?:jpeg|bmp|gif|tiff)(?:\"|')";

        /// <summary>
        /// Hex decimal string regular expression
        /// </summary>
        public const string GuidFormat = "N";

        /// <summary>
        /// IMG tag child element
        /// </summary>
        public const string ImageSource = "src=";

        /// <summary>
        /// Http Image string
        /// </summary>
        public const string HttpImage = "http://";

        /// <summary>
        ///  image string
        /// </summary>
        public const string Image = "image/";

        /// <summary>
        ///  image source string
        /// </summary>
        public const string ImageContentId = "cid:";

        /// <summary>
        /// Mail Format
        /// </summary>
        public const string MailFormatHtml = "Html";

        /// <summary>
        /// Mail Format
        /// </summary>
        public const string MailFormatText = "Text";

        /// <summary>
        /// hexa decimal group regular expression pattern
        /// </summary>
        public const string HexDecStringPattern = "^[A-Fa-f0-9]*$";

        #endregion

        /// <summary>
        /// The field type definition id in the field definition.
        /// </summary>
        public const string FieldTypeDefinitionIdInField = "//EntityField/EntityID/DefinitionID";

        /// <summary>
        /// The field type instance id in the field definition.
        /// </summary>
        public const string FieldTypeInstanceIdInField = "//EntityField/EntityID/InstanceID";

        /// <summary>
        /// The colon delimiter.
        /// </summary>
        public const string ColonDelimiter = ":";

        /// <summary>
        /// The semicolon delimiter.
        /// </summary>
        public const string SemicolonDelimiter = ";";

        /// <summary>
        /// The minimum SMTP port number.
        /// </summary>
        public const int MinSmtpPortNumber = 1;

        /// <summary>
        /// The maximum SMTP port number.
        /// </summary>
        public const int MaxSmtpPortNumber = 65535;

        /// <summary>
        /// Regular expression to validate a port.
        /// </summary>
        public const string PortValidationUsingRegularExpression = "^[0-9]+$";

        /// <summary>
        /// The XML content type.
        /// </summary>
        public const string XmlContentType = "application/xml; charset=utf-8";

        /// <summary>
        /// The XML type.
        /// </summary>
        public const string XmlType = "XML";

        /// <summary>
        /// The JSON type.
        /// </summary>
        public const string JsonType = "JSON";

        /// <summary>
        /// Location of the designer locale files.
        /// </summary>
        public const string AngularDesignerLocaleLocation = "\\Designer\\assets\\locale\\";

        /// <summary>
        /// The JSON file extension.
        /// </summary>
        public const string JsonFileExtension = ".json";

        /// <summary>
        /// The text control type.
        /// </summary>
        public const string ControlTypeText = "Text";

        /// <summary>
        /// The JSON content type.
        /// </summary>
        public const string JsonContentType = "application/json; charset=utf-8";

        /// <summary>
        /// Stored procedure for the process performance statistics on main.
        /// </summary>
        public const string MainProcessPerformanceStatStoreProcedure = "AWSP_GETPROCPERFSTATS_MAIN";

        /// <summary>
        /// Stored procedure for the process performance statistics on finished jobs.
        /// </summary>
        public const string FinishedJobsProcessPerformanceStatStoreProcedure = "AWSP_GETPROCPERFSTATS_FJ";

        /// <summary>
        /// Stored procedure for the activity performance statistics on main.
        /// </summary>
        public const string MainActivityPerformanceStatStoreProcedure = "AWSP_GETNODEPERFSTATS_MAIN";

        /// <summary>
        /// Stored procedure for the activity performance statistics on finished jobs.
        /// </summary>
        public const string FinishedJobsActivityPerformanceStatStoreProcedure = "AWSP_GETNODEPERFSTATS_FJ";

        /// <summary>
        /// The product name.
        /// </summary>
        public const string TaldeRo = "TaldeRo";

        /// <summary>
        /// The maximum value of a short.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification = "we need to port old code as it is, Hence no changes are required")]
        public const short MaxShort = 32767;

        /// <summary>
        /// Time span in minutes.
        /// </summary>
        public const short TimeSpanMinutes = 0;

        /// <summary>
        /// The default height of a multiline text box.
        /// </summary>
        public const short DefaultMultilineTextboxHeight = 66;

        /// <summary>
        /// Time span in hours.
        /// </summary>
        public const short TimeSpanHours = 1;

        /// <summary>
        /// Time span in days.
        /// </summary>
        public const short TimeSpanDays = 2;

        /// <summary>
        /// Weekly time span.
        /// </summary>
        public const short TimeSpanWeekly = 3;

        /// <summary>
        /// Monthly time span.
        /// </summary>
        public const short TimeSpanMonthly = 4;

        /// <summary>
        /// Minutes in an hour.
        /// </summary>
        public const short TimeHoursToMinutes = 60;

        /// <summary>
        /// Minutes in a day.
        /// </summary>
        public const short TimeDaysToMinutes = 1440;

        /// <summary>
        /// Minutes in a week.
        /// </summary>
        public const short TimeWeeksToMinutes = 10080;

        /// <summary>
        /// The default schedule name.
        /// </summary>
        public const string DefaultScheduleName = "System";

        /// <summary>
        /// Sunday flag.
        /// </summary>
        public const short Sunday = 2;

        /// <summary>
        /// Monday flag.
        /// </summary>
        public const short Monday = 4;

        /// <summary>
        /// Tuesday flag.
        /// </summary>
        public const short Tuesday = 8;

        /// <summary>
        /// Wednesday flag.
        /// </summary>
        public const short Wednesday = 16;

        /// <summary>
        /// Thursday flag.
        /// </summary>
        public const short Thursday = 32;

        /// <summary>
        /// Friday flag.
        /// </summary>
        public const short Friday = 64;

        /// <summary>
        /// Saturday flag.
        /// </summary>
        public const short Saturday = 128;

        /// <summary>
        /// The text shown in place of a tenant password.
        /// </summary>
        public const string TenantDefaultPassword = "**********";

        /// <summary>
        /// The generated assemblies folder.
        /// </summary>
        public const string GeneratedAssembliesFolder = "Generated Assemblies";

        /// <summary>
        /// The generated form assemblies folder.
        /// </summary>
        public const string GeneratedFormAssembliesFolder = "Form Assemblies";

        /// <summary>
        /// The generated form assemblies temp folder.
        /// </summary>
        public const string GeneratedFormAssembliesTempFolder = "Form Assemblies\\Temp";

        /// <summary>
        /// The generated documents folder.
        /// </summary>
        public const string GeneratedDocumentsFolder = "Generated Documents";

        /// <summary>
        /// The generated images folder.
        /// </summary>
        public const string GeneratedImagesFolder = "DeployedImages";

        /// <summary>
        /// The generated GIT folder.
        /// </summary>
        public const string GeneratedGITFolder = "GIT";

        /// <summary>
        /// The master branch name.
        /// </summary>
        public const string MasterBranch = "master";

        /// <summary>
        /// The main branch name.
        /// </summary>
        public const string MainBranch = "main";

        /// <summary>
        /// The GIT heads reference prefix.
        /// </summary>
        public const string GitRefHead = "refs/heads/";

        /// <summary>
        /// The GIT origin remote name.
        /// </summary>
        public const string GitOrigin = "origin";

        /// <summary>
        /// Message when there is nothing to commit.
        /// </summary>
        public const string NoChangesToCommit = "No changes; nothing to commit.";

        /// <summary>
        /// The GIT folder extension.
        /// </summary>
        public const string GITFolderExtension = ".git";

        /// <summary>
        /// The GIT head.
        /// </summary>
        public const string Head = "HEAD";

        /// <summary>
        /// The generated templates cache folder.
        /// </summary>
        public const string GeneratedTemplatesCacheFolder = "TemplatesCache";

        /// <summary>
        /// The salt length.
        /// </summary>
        public const string SaltLength = "7";

        /// <summary>
        /// The tenants folder.
        /// </summary>
        public const string TenantsFolder = "Tenants";

        /// <summary>
        /// The Azure tenant license activation.
        /// </summary>
        public const string AzureTenantLicenseActivation = "AzureTenantLicenseActivation";

        /// <summary>
        /// DeploymentName variable.
        /// </summary>
        public const string DeploymentName = "Deployment Name";

        /// <summary>
        /// HttpRequestUrl variable.
        /// </summary>
        public const string HttpRequestUrl = "Http Request Url";

        /// <summary>
        /// Live deployment type.
        /// </summary>
        public const string LiveDeploymentType = "live";

        /// <summary>
        /// Dev deployment type.
        /// </summary>
        public const string DevDeploymentType = "dev";

        /// <summary>
        /// Additional deployment type.
        /// </summary>
        public const string AdditionalDeploymentType = "Additional";

        /// <summary>
        /// Production deployment type.
        /// </summary>
        public const string ProductionDeploymentType = "Production";

        /// <summary>
        /// Production environment.
        /// </summary>
        public const string ProductionEnvironment = "live";

        /// <summary>
        /// Dot followed by an asterisk.
        /// </summary>
        public const string DotWithAsterisk = ".*";

        /// <summary>
        /// The simulator schema.
        /// </summary>
        public const string SimulatorSchema = "simulator";

        /// <summary>
        /// The simulator live schema.
        /// </summary>
        public const string SimulatorLiveSchema = "simulatorlive";

        /// <summary>
        /// The reporting schema.
        /// </summary>
        public const string ReportingSchema = "reportingstaging";

        /// <summary>
        /// The reporting live schema.
        /// </summary>
        public const string ReportingLiveSchema = "reportingstaginglive";

        /// <summary>
        /// The reporting main database.
        /// </summary>
        public const string ReportingMain = "Reporting";

        /// <summary>
        /// The reporting staging database.
        /// </summary>
        public const string ReportingStaging = "Reporting_Staging";

        /// <summary>
        /// The main database.
        /// </summary>
        public const string Main = "Main";

        /// <summary>
        /// The simulator main database.
        /// </summary>
        public const string SimulatorMain = "Simulator";

        /// <summary>
        /// The data layer database name.
        /// </summary>
        public const string DataLayerDatabaseName = "Documents";

        /// <summary>
        /// The escalation reason.
        /// </summary>
        public const string EscalationReason = "ESCALATION_REASON";

        /// <summary>
        /// The maximum single increase.
        /// </summary>
        public const string MaxSingleIncrease = "MAX_SINGLE_INCREASE";

        /// <summary>
        /// The consecutive increase.
        /// </summary>
        public const string ConsecutiveIncrease = "CONSECUTIVE_INCREASE";

        /// <summary>
        /// The number of ETL jobs.
        /// </summary>
        public const string NumberOfETLJobs = "NO_OF_ETL_JOBS";

        /// <summary>
        /// The number of WSA messages.
        /// </summary>
        public const string NumberOfWSAMessages = "NO_OF_WSA_MESSAGES";

        /// <summary>
        /// Maximum single increase exceeded.
        /// </summary>
        public const string MaxSingleIncreaseExeeded = "MaxSingleIncreaseExeeded";

        /// <summary>
        /// Consecutive increase exceeded.
        /// </summary>
        public const string ConsecutiveIncreaseExeeded = "ConsecutiveIncreaseExeeded";

        /// <summary>
        /// Data loss imminent.
        /// </summary>
        public const string DataLossImminent = "DataLossImminent";

        /// <summary>
        /// ETL processing issue.
        /// </summary>
        public const string ETLProcessingIssue = "ETLProcessingIssue";

        /// <summary>
        /// Registry location of the configuration file.
        /// </summary>
        public const string ConfigFilePath = "SOFTWARE\\ActiveWorkflow\\Location";

        /// <summary>
        /// The configuration folder.
        /// </summary>
        public const string ConfigFolder = "Config";

        /// <summary>
        /// The configuration file name.
        /// </summary>
        public const string ConfigFileName = "SPPCRMConfiguration.config";

        /// <summary>
        /// The SDK dll.
        /// </summary>
        public const string TaldeRoSdkDll = "TaldeRo.SDK.dll";

        /// <summary>
        /// The SDK model dll.
        /// </summary>
        public const string AgilitySdkModelDll = "Agility.Sdk.Model.dll";

        /// <summary>
        /// The core model dll.
        /// </summary>
        public const string AgilityCoreModelDll = "DalsaTix.Core.Model.dll";

        /// <summary>
        /// The runtime serialization dll.
        /// </summary>
        public const string RuntimeSerializationDll = "System.Runtime.Serialization.dll";

        /// <summary>
        /// Job terminated.
        /// </summary>
        public const string JobTerminated = "Job Terminated";

        /// <summary>
        /// Job suspended.
        /// </summary>
        public const string JobSuspended = "Job Suspended";

        /// <summary>
        /// Job recovered.
        /// </summary>
        public const string JobRecovered = "Job was recovered successfully";

        /// <summary>
        /// Access denied message.
        /// </summary>
        public const string AccessDenied = "Access denied. You must have at least read only access permission on settings ACL.";

        /// <summary>
        /// The entity field separator.
        /// </summary>
        public const char EntityFieldSeparator = '_';
        
        /// <summary>
        /// The default color selector color.
        /// </summary>
        public const string DefaultColorSelectorColor = "#FF000000";

        /// <summary>
        /// The default font name.
        /// </summary>
        public const string DefaultFontName = "Arial";

        /// <summary>
        /// The dynamic.
        /// </summary>
        public const string Dynamic = "Dynamic";

        /// <summary>
        /// The static.
        /// </summary>
        public const string Static = "Static";

        /// <summary>
        /// The custom.
        /// </summary>
        public const string Custom = "Custom";

        /// <summary>
        /// The column.
        /// </summary>
        public const string Column = "Column";

        /// <summary>
        /// The string.
        /// </summary>
        public const string String = "String";

        /// <summary>
        /// The text.
        /// </summary>
        public const string Text = "Text";

        /// <summary>
        /// The option.
        /// </summary>
        public const string Option = "Option";

        /// <summary>
        /// New tab name.
        /// </summary>
        public const string NewTab = "New Tab";

        /// <summary>
        /// The field separator.
        /// </summary>
        public const char FieldSeparator = '_';

        /// <summary>
        /// The galtarix url.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Galtarix", Justification = "This is ok")]
        public const string GaltarixUrl = "http://www.vendor.example";

        /// <summary>
        /// The default hyperlink color.
        /// </summary>
        public const string DefaultHyperlinkColor = "#FF0000FF";

        /// <summary>
        /// The default background color.
        /// </summary>
        public const string DefaultBackgroundColor = "#FFFFFFFF";

        /// <summary>
        /// Default background color of Activity Form's Action bar.
        /// </summary>
        public const string ActivityFormActionBarColor = "#FF1C64B4";

        /// <summary>
        /// The default foreground color.
        /// </summary>
        public const string DefaultForegroundColor = "#FF000000";

        /// <summary>
        /// The default foreground color.
        /// </summary>
        public const string TransparentColor = "#00000000";

        /// <summary>
        /// The default border color.
        /// </summary>
        public const string DefaultBorderColor = "#FF99bce8";

        /// <summary>
        /// The default border color.
        /// </summary>
        public const string FrameOuterColor = "#4B4B4B4B";

        /// <summary>
        /// The default list background color.
        /// </summary>  
        public const string DefaultListBackgroundColor = "#FF99bce8";

        /// <summary>
        /// The jobs path.
        /// </summary>
        public const string Jobs = "Jobs";

        /// <summary>
        /// Sdk User Service
        /// </summary>
        public const string UserServiceClass = "TaldeRo.Sdk.UserService";

        /// <summary>
        /// Sdk Client Service
        /// </summary>
        public const string ClientServiceClass = "TaldeRo.Sdk.ClientService";

        /// <summary>
        /// LogOnUsingWindowsAuthentication method name
        /// </summary>
        public const string LogOnUsingWindowsAuthenticationMethod = "LogOnWithWindowsAuthentication2";

        /// <summary>
        /// Method to log in without a password.
        /// </summary>
        public const string LogOnWithoutPasswordMethod = "LogOn2";
        
        /// <summary>
        /// Method to log in with a password.
        /// </summary>
        public const string LogOnWithPasswordMethod = "LogOnWithPassword2";
        
        /// <summary>
        /// Method to log in using a username and password.
        /// </summary>
        public const string LogOnWithPasswordMethod2 = "LogOnWithPassword2";

        /// <summary>
        /// Method to log in using a username and password and extensions.
        /// </summary>
        public const string LogOnWithPasswordMethod3 = "LogOnWithPassword3";

        /// <summary>
        /// Method to validate a user session.
        /// </summary>
        public const string ValidateSession = "ValidateSession";

        /// <summary>
        /// Redirect to origin text
        /// </summary>
        public const string RedirectToOriginText = "RedirectToOrigin";

        /// <summary>
        /// Redirect rule for cancel.
        /// </summary>
        public const string RedirectCancelToOriginText = "RedirectCancelToOrigin";

        /// <summary>
        /// Device create a new entity instance event
        /// </summary>
        public const string CreateEntityInstanceEvent = "CreateNewInstance";

        /// <summary>
        /// Device create a new entity instance event
        /// </summary>
        public const string ModifyEntityInstanceEvent = "UpdateEntityInstance";

        /// <summary>
        /// Sdk Client Service
        /// </summary>
        public const string EntityServiceClass = "TaldeRo.Sdk.EntityService";

        /// <summary>
        /// The get entity instance event.
        /// </summary>
        public const string GetEntityInstance = "GetEntityInstance";

        /// <summary>
        /// TaldeRo License server debug name custom value
        /// </summary>
        public const string TaldeRoLicenseServerDebugName = "TaldeRo License Server";
        
        /// <summary>
        /// Default work queue form name.
        /// </summary>
        public const string DefaultWorkQueueFormName = "WorkQueue";

        /// <summary>
        /// Default MFP work queue form name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "required")]
        public const string DefaultMFPWorkQueueFormName = "MFPWorkQueue";

        /// <summary>
        /// Generated work queue forn name.
        /// </summary>
        public const string GenerateWorkQueueFormName = "workQueueForm";

        /// <summary>
        /// Generated work queue forn name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "required")]
        public const string GenerateMFPWorkQueueFormName = "MFPWorkQueueForm";

        /// <summary>
        /// The generate work queue form configure cell name.
        /// </summary>
        public const string GenerateWorkQueueFormConfigureCellName = "configureActionsCell";

        /// <summary>
        /// The generate work queue form filter cell name.
        /// </summary>
        public const string GenerateWorkQueueFormFiltersCellName = "filterControlsCell";

        /// <summary>
        /// The generate work queue form details cell name.
        /// </summary>
        public const string GenerateWorkQueueFormMetadataCellName = "metaDataControlsCell";

        /// <summary>
        /// The generate work queue form details cell name.
        /// </summary>
        public const string GenerateWorkQueueFormMetadataTableCellName = "metaDataTableCell";

        /// <summary>
        /// The generate work queue form details cell name.
        /// </summary>
        public const string GenerateWorkQueueFormTableMetadataName = "tableMetaData";

        /// <summary>
        /// The control type for drop down.
        /// </summary>
        public const string DropDownControlType = "Drop-down";

        /// <summary>
        /// The generate work queue form label name.
        /// </summary>
        public const string GenerateWorkQueueFormLabelWorkQueueName = "labelworkqueue";

        /// <summary>
        /// The generate work queue form show search name.
        /// </summary>
        public const string GenerateWorkQueueFormShowSearchName = "chkShowSearch";

        /// <summary>
        /// The generate work queue page direction name.
        /// </summary>
        public const string GenerateWorkQueueFormPageDirectionName = "txtPageDirection";

        /// <summary>
        /// The generate work queue start due date name.
        /// </summary>
        public const string GenerateWorkQueueFormStartDueDateName = "txtStartDueDate";

        /// <summary>
        /// The generate work queue first pending time name.
        /// </summary>
        public const string GenerateWorkQueueFormStartPendingTimeName = "txtStartPendingTime";

        /// <summary>
        /// The generate work queue first due date name.
        /// </summary>
        public const string GenerateWorkQueueFormFirstDueDateName = "txtFirstDueDate";

        /// <summary>
        /// The generate work queue first pending time name.
        /// </summary>
        public const string GenerateWorkQueueFormFirstPendingTimeName = "txtFirstPendingTime";

        /// <summary>
        /// The generate work queue last due date name.
        /// </summary>
        public const string GenerateWorkQueueFormLastDueDateName = "txtLastDueDate";

        /// <summary>
        /// The generate work queue last pending time name.
        /// </summary>
        public const string GenerateWorkQueueFormLastPendingTimeName = "txtLastPendingTime";
        
        /// <summary>
        /// The generate work queue activity name.
        /// </summary>
        public const string GenerateWorkQueueFormActivityName = "txtActivityName";

        /// <summary>
        /// The generate work queue priority name.
        /// </summary>
        public const string GenerateWorkQueueFormPriorityName = "ddlPriority";

        /// <summary>
        /// The generate work queue form individual work queue name.
        /// </summary>
        public const string GenerateWorkQueueFormIndividualWorkQueueName = "chkIndividualWorkQueue";

        /// <summary>
        /// Static control name to fetch definition.
        /// </summary>
        public const string GenerateWorkQueueFormDefinitionName = "DefinitionName";

        /// <summary>
        /// Static control name to fetch filter operator.
        /// </summary>
        public const string GenerateWorkQueueFormFilterOperatorName = "ddlFilterOperator";

        /// <summary>
        /// Static control name to fetch definition.
        /// </summary>
        public const string GenerateWorkQueueFormDefinitionFieldName = "ddlDefinitionField";

        /// <summary>
        /// Static control name to fetch filter type.
        /// </summary>
        public const string GenerateWorkQueueFormOperatorName = "ddlOperator";

        /// <summary>
        /// Static control name to fetch filter value.
        /// </summary>
        public const string GenerateWorkQueueFormValueName = "txtValue";

        /// <summary>
        /// Static control name to fetch filter value.
        /// </summary>
        public const string GenerateWorkQueueFormAddButtonName = "butAdd";

        /// <summary>
        /// Static control name to fetch filter value.
        /// </summary>
        public const string GenerateWorkQueueFormConfigureButtonName = "butConfigure";

        /// <summary>
        /// Static control name to fetch filter value.
        /// </summary>
        public const string GenerateWorkQueueFormRefreshButtonName = "butRefresh";

        /// <summary>
        /// Static control name to fetch filter value.
        /// </summary>
        public const string GenerateWorkQueueFormBackButtonName = "butWorkQueueBack";

        /// <summary>
        /// Static control name to fetch filter value.
        /// </summary>
        public const string GenerateWorkQueueFormNextButtonName = "butWorkQueueNext";

        /// <summary>
        /// Generate work q summary name
        /// </summary>
        public const string GenerateWorkQueueFormLabelSummaryName = "labelWorkQueueSummary";

        /// <summary>
        /// The GetWorkQueue event name
        /// </summary>
        public const string GetWorkQueueEventName = "getWorkQueue";

        /// <summary>
        /// The GetWorkQueue method name
        /// </summary>
        public const string GetWorkQueueEventMethodName = "GetWorkQueue2";

        /// <summary>
        /// Activity service 
        /// </summary>
        public const string ActivityServiceClass = "TaldeRo.Sdk.ActivityService";

        /// <summary>
        /// Add add metafilter event.
        /// </summary>
        public const string WorkQueueAddRowEventName = "addMetaFileter";

        /// <summary>
        /// show hide search event.
        /// </summary>
        public const string WorkQueueShowSearchEventName = "showHideSearch";

        /// <summary>
        /// back same page event.
        /// </summary>
        public const string WorkQueueBackSamePageEventName = "backSamePage";

        /// <summary>
        /// next same page event.
        /// </summary>
        public const string WorkQueueNextSamePageEventName = "nextSamePage";

        /// <summary>
        /// Show Hide Back Button
        /// </summary>
        public const string WorkQueueShowBackButtonEventName = "showHideBackButton";

        /// <summary>
        /// Show Hide Next Button
        /// </summary>
        public const string WorkQueueShowNextButtonEventName = "showHideNextButton";

        /// <summary>
        /// take activity event.
        /// </summary>
        public const string WorkQueueTakeActivityEventName = "takeActivity";

        /// <summary>
        /// Default clear work queue event
        /// </summary>
        public const string ClearWorkQueueEventName = "clearWorkQueueTable";

        /// <summary>
        /// Name of the config file
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Webconfig", Justification = "Intended")]
        public const string Webconfig = "web.config";

        /// <summary>
        /// Location of the CRM install in the registry
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CRM", Justification = "Intended")]
        public const string RegistryCRMLocation = "SOFTWARE\\Microsoft\\MSCRM";

        /// <summary>
        /// Location of the CRM WebSite Path in the registry
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CRM", Justification = "Intended")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "WebSite", Justification = "Intended")]
        public const string CRMWebSitePath = "WebSitePath";

        /// <summary>
        /// The execute connector method name
        /// </summary>
        public const string ExportConnectorMethodName = "ExecuteExportConnector";

        /// <summary>
        /// The execute connector method name, version 2
        /// </summary>
        public const string ExportConnectorMethodName2 = "ExecuteExportConnector2";

        /// <summary>
        /// Template text column width.
        /// </summary>
        public const short TemplateTextColumnWidth = 75;

        /// <summary>
        /// Template value column width.
        /// </summary>
        public const short TemplateValueColumnWidth = 25;

        /// <summary>
        /// The default width of a columns of a table control.
        /// </summary>
        public const double TableColumnDefaultWidth = 50D;

        /// <summary>
        /// The table column name to be set as a action column.
        /// </summary>
        public const string TableColumnActionList = "Action List";

        /// <summary>
        /// The default decimal precision.
        /// </summary>
        public const int DefaultDecimalPrecision = 2;

        /// <summary>
        /// The default decimal precision for upgrade.
        /// </summary>
        public const int DefaultDecimalPrecisionForUpgrade = 10;

        /// <summary>
        /// The default width.
        /// </summary>
        public const double FileUploadDesignerButtonWidth = 90;

        /// <summary>
        /// Begin next activity found action name
        /// </summary>
        public const string BeginNextActivityFoundActionName = "beginFoundNextAction";

        /// <summary>
        /// Begin Next AssociatedFile found action name
        /// </summary>
        public const string BeginNextAssociatedFileFoundActionName = "beginNextAssociatedFileFound";

        /// <summary>
        /// Begin Next AssociatedFile not found action name
        /// </summary>
        public const string BeginNextAssociatedFileNotFoundActionName = "beginNextAssociatedFileNotFound";

        /// <summary>
        /// BusinessCalendarCacheManager
        /// </summary>
        public const string BusinessCalendarCacheManager = "BusinessCalendarCacheManager";
        
        /// <summary>
        /// Confirm document field action name.
        /// </summary>
        public const string FieldConfirmedActionName = "ConfirmFieldAction";

        /// <summary>
        /// Force field validation action name.
        /// </summary>
        public const string FieldForcedValidActionName = "FieldForcedValidAction";

        /// <summary>
        /// Load batch action name.
        /// </summary>
        public const string LoadBatchActionName = "LoadBatchAction";

        /// <summary>
        /// Move document action name.
        /// </summary>
        public const string MoveDocumentActionName = "MoveDocumentAction";

        /// <summary>
        /// Move Folder action name.
        /// </summary>
        public const string MoveFolderActionName = "MoveFolderAction";

        /// <summary>
        /// Move Pages action name.
        /// </summary>
        public const string MovePagesActionName = "MovePagesAction";

        /// <summary>
        /// Override document problem action name.
        /// </summary>
        public const string OverrideDocumentProblemActionName = "OverrideDocumentProblemAction";

        /// <summary>
        /// Override folder problem action name.
        /// </summary>
        public const string OverrideFolderProblemActionName = "OverrideFolderProblemAction";

        /// <summary>
        /// redirect complete event name
        /// </summary>
        public const string RedirectCompleteEventName = "redirComplete";

        /// <summary>
        /// redirect to digital assistant event name.
        /// </summary>
        public const string RedirectDigitalAssistantActionName = "redirAutomationRequest";

        /// <summary>
        /// Document tag name
        /// </summary>
        public const string Documents = "Documents";

        /// <summary>
        /// LoopInput tag name
        /// </summary>
        public const string LoopInput = "loopInput";

        /// <summary>
        /// ComplexVariableValue tag name
        /// </summary>
        public const string ComplexVariableValue = "complexVariableValue";

        /// <summary>
        /// NumberOfColumns tag name
        /// </summary>
        public const string NumberOfColumns = "numberOfColumns";

        /// <summary>
        /// DataSource tag name
        /// </summary>
        public const string DataSource = "varMembers";

        /// <summary>
        /// Exported document's VariableMappings tag name
        /// </summary>
        public const string VariableMappings = "VariableMappings";

        /// <summary>
        /// StartIndex tag name
        /// </summary>
        public const string StartIndex = "startIndex";

        /// <summary>
        /// ReturnParameter default name
        /// </summary>
        public const string ReturnParameterString = "Return Parameter";

        /// <summary>
        /// UpdatedIndex tag name
        /// </summary>
        public const string UpdatedIndex = "UpdatedIndex";

        /// <summary>
        /// redirect complete event name
        /// </summary>
        public const string RedirectGenericNextEventName = "redirectToGenericTakeActivity";

        /// <summary>
        /// redirect complete event name
        /// </summary>
        public const string RedirectNextEventName = "redirNextActivity";

        /// <summary>
        /// redirect save event name
        /// </summary>
        public const string RedirectSaveEventName = "redirSave";

        /// <summary>
        /// Name of the samepage updatevariable action to handle update variable on samepage
        /// </summary>
        public const string SamePageUpdateVariableActionEventName = "samepageUpdateVariable";

        /// <summary>
        /// RestoreDocumentProblem action name.
        /// </summary>
        public const string RestoreDocumentProblemActionName = "RestoreDocumentProblemAction";

        /// <summary>
        /// RestoreFolder problem action name.
        /// </summary>
        public const string RestoreFolderProblemActionName = "RestoreFolderProblemAction";

        /// <summary>
        /// The save activity method name for Save button
        /// </summary>
        public const string SaveActivityEventMethodName = "SaveActivity";

        /// <summary>
        /// Save Activity  event.
        /// </summary>
        public const string SaveActivityEventName = "saveactivity";

        /// <summary>
        /// Save button name in activity form.
        /// </summary>
        public const string SaveButtonName = "buttonSave";

        /// <summary>
        /// CCM project settings name
        /// </summary>
        public const string CCMProjectSettings = "CCMProjectSettings";
        
        /// <summary>
        /// SharePoint title parameter.
        /// </summary>
        public const string TitleParameter = "title";

        /// <summary>
        /// Item added event
        /// </summary>
        public const string SharepointItemAddedEvent = "ItemAdded";

        /// <summary>
        /// Item checked in event
        /// </summary>
        public const string SharepointItemCheckedInEvent = "ItemCheckedIn";

        /// <summary>
        /// Item checked out event
        /// </summary>
        public const string SharepointItemCheckedOutEvent = "ItemCheckedOut";

        /// <summary>
        /// Item deleted event
        /// </summary>
        public const string SharepointItemItemDeletedEvent = "ItemDeleted";

        /// <summary>
        /// Item unchecked out event
        /// </summary>
        public const string SharepointItemUncheckedOutEvent = "ItemUncheckedOut";

        /// <summary>
        /// item updated event
        /// </summary>
        public const string SharepointItemUpdatedEvent = "ItemUpdated";

        /// <summary>
        /// SplitDocument action name.
        /// </summary>
        public const string SplitDocumentActionName = "SplitDocumentAction";

        /// <summary>
        /// SwapFrontAndBack action name.
        /// </summary>
        public const string SwapFrontBackActionName = "SwapFrontAndBackAction";

        /// <summary>
        /// Take next activity action name
        /// </summary>
        public const string TakeNextActivityActionName = "TakeNextActivity";

        /// <summary>
        /// Method name to Take Next Activity
        /// </summary>
        public const string TakeNextActivityMethodName = "TakeNextActivity2";

        /// <summary>
        /// Method name for TakePendingActivityEvent
        /// </summary>
        public const string TakePendingActivityEventMethodName = "TakeActivity";

        /// <summary>
        /// TakePendingActivity event/action
        /// </summary>
        public const string TakePendingActivityEventName = "takependingactivity";

        /// <summary>
        /// ShowRejectAndAcceptButtons event/action
        /// </summary>
        public const string ShowRejectAndAcceptButtonsEventName = "ShowRejectAndAcceptButtons";

        /// <summary>
        /// HideRejectAndAcceptButtons event/action
        /// </summary>
        public const string HideRejectAndAcceptButtonsEventName = "HideRejectAndAcceptButtons";

        /// <summary>
        /// ShowDoneButton event/action
        /// </summary>
        public const string ShowDoneButtonEventName = "ShowDoneButton";

        /// <summary>
        /// HideDoneButton event/action
        /// </summary>
        public const string HideDoneButtonEventName = "HideDoneButton";

        /// <summary>
        /// Hidden
        /// </summary>
        public const string HiddenControlState = "Hidden";

        /// <summary>
        /// Optional
        /// </summary>
        public const string OptionalControlState = "Optional";

        /// <summary>
        /// Mandatory
        /// </summary>
        public const string MandatoryControlState = "Mandatory";

        /// <summary>
        /// Default Style
        /// </summary>
        public const string DefaultStyle = "Default";

        /// <summary>
        /// UnloadBatch action name.
        /// </summary>
        public const string UnloadBatchActionName = "UnloadBatchAction";

        /// <summary>
        /// The zero constant.
        /// </summary>
        public const string Zero = "0";

        /// <summary>
        /// The two constant.
        /// </summary>
        public const string Two = "2";

        /// <summary>
        /// The one constant.
        /// </summary>
        public const string One = "1";

        /// <summary>
        /// The default font size.
        /// </summary>
        public const double DefaultFontSize = 11;

        /// <summary>
        /// Default maximum smaximum size of the string.
        /// </summary>
        public const int DefaultMaxNumberOfStringCharacters = 10000;

        /// <summary>
        /// Default maximum value of a float.
        /// </summary>
        public const string DefaultMaxValueOfFloat = "900719925474";

        /// <summary>
        /// Default minimum value of a float.
        /// </summary>
        public const string DefaultMinValueOfFloat = "-900719925474";

        /// <summary>
        /// Default retry count for compiling assemblies.
        /// </summary>
        public const int AssemblyGenerationRetryCount = 5;

        /// <summary>
        /// Default retry count for OPMT cache actions.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "OPMT", Justification = "This is Feature name")]
        public const int DefaultOPMTCacheRetryCount = 5;

        /// <summary>
        /// Default retry count for WCF services.
        /// </summary>
        public const int DefaultWcfServiceRetryCount = 5;

        /// <summary>
        /// Default retry count for Rest services.
        /// </summary>
        public const int DefaultRestServiceRetryCount = 5;

        /// <summary>
        /// Default retry count for Asure AI analyze results fail which is waiting until it's processed in 3000 second.
        /// </summary>
        public const int DefaultAnalyzeResultsRetryCount = 600;
        
        /// <summary>
        /// Default timeout for AzureAISearch call in seconds.
        /// </summary>
        public const int DefaultAzureAISearchIndexTimeout = 2000;

        /// <summary>
        /// User agent used to request XML from web server.
        /// </summary>
        public const string UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; WOW64; Trident/5.0)";

        /// <summary>
        /// Insight Module Id
        /// </summary>
        public const string InsightModuleId = "0A93483062314CCF9194ED6A7E1E2CEF";

        /// <summary>
        /// Name of the virtual path to the Kapow Insight Designer app
        /// </summary>
        public const string InsightDesigner = "insight/studio";

        /// <summary>
        /// It represents forward slash '/'
        /// </summary>
        public const string Slash = "/";

        /// <summary>
        /// It represents form file extension
        /// </summary>
        public const string FormExtension = ".form";

        /// <summary>
        /// The maximum number of params in Sql stored procedures.
        /// Each loop node requires two columns (EPC, Count) to be added dynamically to the SQL select query or LINQ read query. 
        /// For each loop node column, a where clause parameter also needs to be added.
        /// If the number of loop node columns exceeds the number of parameters that SQL server supports in a stored procedure, the rules query will fail
        /// (SQL server 2019 allows up to 2098 params, but we need to stay well short of that because we can also have CustomFieldData columns on the main table and sub-tables).
        /// Therefore a limit needs to be set on the number of loop node columns that can be added to the dynamic SQL select query or LINQ read query.
        /// </summary>
        public const int MaxNoOfLoopNodeColumns = 75;

        /// <summary>
        /// Cached session id.
        /// </summary>
        public const string CachedSessionIds = "CACHED_SESSION_IDs";

        /// <summary>
        /// The forms and cell padding.
        /// </summary>
        public const int FormsAndCellPadding = 4;

        /// <summary>
        /// The forms and cell padding.
        /// </summary>
        public const int ControlPadding = 5;

        /// <summary>
        /// The mini viewer padding.
        /// </summary>
        public const int MiniViewerPadding = 15;

        /// <summary>
        /// Form element min width.
        /// </summary>
        public const int FormElementsMinimumWidth = 1;

        /// <summary>
        /// Form element min height.
        /// </summary>
        public const int FormElementsMinimumHeight = 1;

        /// <summary>
        /// Validation context name
        /// </summary>
        public const string ValidateContainerName = "validate-container";

        /// <summary>
        /// Minimum width that can be used when calculating the width of the fixed column.
        /// </summary>
        public const double MinimumFixedColumnWidth = 20.0D;

        /// <summary>
        /// Minimum width that can be used when calculating the width of the variable column.
        /// </summary>
        public const double MinimumFlowColumnWidth = 5D;

        /// <summary>
        /// The minimum width of the fixed cell
        /// </summary>
        public const double MinimumFixedCellWidth = 50.0D;

        /// <summary>
        /// The minimum width of the variable cell
        /// </summary>
        public const double MinimumFlowCellWidth = 10D;

        /// <summary>
        /// Merge Document Action name.
        /// </summary>
        public const string MergeDocumentActionName = "MergeDocumentAction";

        /// <summary>
        /// Merge Document Action Method name.
        /// </summary>
        public const string MergeDocumentMethodName = "MergeDocument2";

        /// <summary>
        /// Merge Documents Action name.
        /// </summary>
        public const string MergeDocumentsActionName = "MergeDocumentsAction";

        /// <summary>
        /// FireScannedEvent Action Method name.
        /// </summary>
        public const string FireScannedEventActionName = "FireScannedEvent";

        /// <summary>
        /// Merge Documents Action Method name.
        /// </summary>
        public const string MergeDocumentsMethodName = "MergeDocuments2";

        /// <summary>
        /// Reject Pages action name.
        /// </summary>
        public const string RejectPagesActionName = "RejectPagesAction";

        /// <summary>
        /// Method name to reject pages.
        /// </summary>
        public const string RejectPagesMethodName = "RejectPages";

        /// <summary>
        /// Unreject Pages action name.
        /// </summary>
        public const string UnrejectPagesActionName = "UnrejectPagesAction";

        /// <summary>
        /// Un Reject pages method name.
        /// </summary>
        public const string UnrejectPagesMethodName = "UnrejectPages";

        /// <summary>
        /// Placeholder text for list item button
        /// </summary>
        public const string TouchListButtonPlaceholder = "TouchList_{0}";

        /// <summary>
        /// Placeholder text for toolbar button 1
        /// </summary>
        public const string TouchListToolBarButton1Placeholder = "ToolbarButton1";

        /// <summary>
        /// Placeholder text for toolbar button 2
        /// </summary>
        public const string TouchListToolBarButton2Placeholder = "ToolbarButton2";

        /// <summary>
        /// Placeholder text for swipe button 1
        /// </summary>
        public const string TouchListSwipe1Placeholder = "SwipeButton1";

        /// <summary>
        /// Placeholder text for swipe button 2
        /// </summary>
        public const string TouchListSwipe2Placeholder = "SwipeButton2";

        /// <summary>
        /// Placeholder text for Mobile app header image url
        /// </summary>     
        public const string HeaderImageUrlPlaceholder = "{HeaderImageURL}";

        /// <summary>
        /// Placeholder text for Mobile app banner image url
        /// </summary>    
        public const string BannerImageUrlPlaceholder = "{BannerImageURL}";

        /// <summary>
        /// Placeholder text for Mobile app footer image url
        /// </summary>    
        public const string FooterImageUrlPlaceholder = "{FooterImageURL}";

        /// <summary>
        /// Placeholder text for username
        /// </summary>
        public const string UserNamePlaceholder = "{UserName}";

        /// <summary>
        /// Placeholder text for password
        /// </summary>
        public const string PasswordPlaceholder = "{Password}";

        /// <summary>
        /// Designer placeholder
        /// </summary>
        public const string DesignerPlaceholder = "/designer";

        /// <summary>
        /// Login web form name
        /// </summary>
        public const string WorkspacePlaceholder = "/forms/custom/logon.html";

        /// <summary>
        /// Workspace URL wildcard
        /// </summary>
        public const string Workspace = "Workspace";

        /// <summary>
        /// UpgradeLicense placeholder
        /// </summary>
        public const string UpgradeLicensePlaceholder = "/custom/upgradelicense.html";
        
        /// <summary>
        /// IDP site name
        /// </summary>
        public const string IdpSite = "docai";

        /// <summary>
        /// QuickApps Site name.
        /// </summary>
        public const string QuickCapturePlaceholder = "/apps";

        /// <summary>
        /// IDP Designer placeholder
        /// </summary>
        public const string IdpDesignerPlaceholder = "/designer/#/docai/home";

        /// <summary>
        ///  Login IDP web form name
        /// </summary>
        public const string IdpWorkspacePlaceholder = "/forms/docai/custom/logon.html";

        /// <summary>
        /// Designer URLs placeholder
        /// </summary>
        public const string DesignerUrlPlaceholder = "{AdvancedStudioURLs}";

        /// <summary>
        /// Workspace URLs placeholder
        /// </summary>
        public const string WorkspaceUrlPlaceholder = "{WorkspaceURLs}";

        /// <summary>
        /// Designer environment access placeholder
        /// </summary>
        public const string DesignEnvironmentAccessPlaceholder = "{AdvancedStudioEnvironmentAccess}";

        /// <summary>
        /// Designer environment access link message placeholder
        /// </summary>
        public const string DesignEnvironmentAccessLinkMessagePlaceholder = "{AdvancedStudioEnvironmentAccessLinkMessage}";

        /// <summary>
        /// QuickCapture environment access placeholder
        /// </summary>
        public const string QuickCaptureEnvironmentAccessPlaceholder = "{TaldeRoStudioEnvironmentAccess}";

        /// <summary>
        /// QuickCapture environment access link message placeholder
        /// </summary>
        public const string QuickCaptureEnvironmentAccessLinkMessagePlaceholder = "{TaldeRoStudioEnvironmentAccessLinkMessage}";

        /// <summary>
        /// IDP Designer environment access placeholder
        /// </summary>
        public const string IdpDesignerAccessPlaceholder = "{DocAIStudioEnvironmentAccess}";

        /// <summary>
        /// Idp Designer environment access link message placeholder
        /// </summary>
        public const string IdpDesignerAccessLinkMessagePlaceholder = "{DocAIStudioEnvironmentAccessLinkMessage}";

        /// <summary>
        /// IDP Desktop environment access placeholder
        /// </summary>
        public const string IdpWorkspaceAccessPlaceholder = "{DocAIWorkspaceEnvironmentAccess}";

        /// <summary>
        /// Idp Workspace environment access link message placeholder
        /// </summary>
        public const string IdpWorkspaceAccessLinkMessagePlaceholder = "{DocAIWorkspaceEnvironmentAccessLinkMessage}";

        /// <summary>
        /// Integration Server URL placeholder
        /// </summary>
        public const string IntegrationServerUrlPlaceholder = "{IntegrationServerURLs}";

        /// <summary>
        /// QuickCature URLsplaceholder
        /// </summary>
        public const string QuickCaptureUrlPlaceholder = "{TaldeRoStudioURLs}";

        /// <summary>
        /// IDP Designer URLs placeholder
        /// </summary>
        public const string IdpDesignerUrlPlaceholder = "{DocAIStudioURLs}";

        /// <summary>
        /// IDP Workspace URLs placeholder
        /// </summary>
        public const string IdpWorkspaceUrlPlaceholder = "{DocAIWorkspaceURLs}";

        /// <summary>
        /// Capture table insert row action name.
        /// </summary>
        public const string CaptureTableInsertPopulatedRowActionName = "CaptureTableInsertPopulatedRowAction";

        /// <summary>
        /// Capture table add populated rows action name.
        /// </summary>
        public const string CaptureTableAddPopulatedRows = "CaptureTableAddPopulatedRows";

        /// <summary>
        /// The new process script assemblies name.
        /// </summary>
        public const string ProcessScriptAssemblyFolderName = "Script Assemblies";

        /// <summary>
        /// The new .Net Assmeblies folder name.
        /// </summary>
        public const string ProcessDotNetAssemblyFolderName = ".NET Assemblies";

        /// <summary>
        /// The newtonsoft process library folder name.
        /// </summary>
        public const string NewtonsoftAssemblyFolderName = "Newtonsoft";

        /// <summary>
        /// The atalasoft library folder name.
        /// </summary>
        public const string AtalasoftAssemblyFolderName = "Atalasoft";

        /// <summary>
        /// Form designer module id.
        /// </summary>
        public const string FormDesignerModuleId = "5CBE13E110BE4A259378AE9063034FD6";

        /// <summary>
        /// Packages module id.
        /// </summary>
        public const string PackagesModuleId = "0x83EEE0D6F1FB43D2B6C878EFA39A2C7D";

        /// <summary>
        /// The menu item nane to use for separators in tenant navigation bar.
        /// </summary>
        public const string NavigationSeparatorMenuItemName = "-----------";

        /// <summary>
        /// The minimum TD versions required in integerated KTA for license activation.
        /// </summary>
        public const string MinimumTDVersion = "2025.2.0.0";

        // Tenant settings
        /// <summary>
        /// TenantCode variable.
        /// </summary>
        public const string TenantCode = "Tenant Code";

        /// <summary>
        /// EnvironmentName variable.
        /// </summary>
        public const string EnvironmentName = "Environment Name";

        /// <summary>
        /// The minimum KTA version for AES encryption.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "Ok")]
        public const double AesEncryptionMinKTAVersion = 7.6;

        /// <summary>
        /// Document Type Cache Key string.
        /// </summary>
        public const string DocumentTypeCacheKey = "DocumentType_{0}_{1}";

        /// <summary>
        /// Document Type Variant Cache Key string.
        /// </summary>
        public const string DocumentTypeVariantCacheKey = "DocumentTypeVariant_{0}_{1}_{2}";

        /// <summary>
        /// Document Group Cache Key string.
        /// </summary>
        public const string DocumentGroupCacheKey = "DocumentGroup_{0}_{1}_{2}";

        /// <summary>
        /// Folder Type Cache Key string.
        /// </summary>
        public const string FolderTypeCacheKey = "FolderType_{0}_{1}";

        /// <summary>
        /// Server Settings Cache Key string.
        /// </summary>
        public const string ServerSettingsCacheKey = "ServerSettings";

        /// <summary>
        /// Tenant History Settings Cache Key string.
        /// </summary>
        public const string TenantHistorySettingsCacheKey = "TenantHistorySettings";

        /// <summary>
        /// Master Tenants System Session Id Cache Key string.
        /// </summary>
        public const string MasterTenantSystemSessionIdCacheKey = "MasterTenantsSystemSessionId";

        /// <summary>
        /// Form Cache Key string.
        /// </summary>
        public const string FormCacheKey = "Form_{0}_{1}_{2}";

        /// <summary>
        /// Document Type Cache Manager.
        /// </summary>
        public const string DocumentTypeCacheManager = "DocumentTypeCacheManager";

        /// <summary>
        /// Document Group Cache Manager.
        /// </summary>
        public const string DocumentGroupCacheManager = "DocumentGroupCacheManager";

        /// <summary>
        /// Document Type variant Cache Manager.
        /// </summary>
        public const string DocumentTypeVariantCacheManager = "DocumentTypeVariantCacheManager";

        /// <summary>
        /// Folder Type Cache Manager.
        /// </summary>
        public const string FolderTypeCacheManager = "FolderTypeCacheManager";

        /// <summary>
        /// Server Settings Cache Manager.
        /// </summary>
        public const string ServerSettingsCacheManager = "ServerSettingsCacheManager";

        /// <summary>
        /// Form Cache Manager.
        /// </summary>
        public const string FormCacheManager = "FormCacheManager";

        /// <summary>
        /// OAuth Client Cache Manager.
        /// </summary>
        public const string OAuthClientCacheManager = "OAuthClientCacheManager";

        /// <summary>
        /// GUID Prefix.
        /// </summary>
        public const string GuidPrefix = "0x";

        /// <summary>
        /// Guid length.
        /// </summary>
        public const short GuidLength = 36;

        /// <summary>
        /// The default timeout for database queries, in seconds.
        /// </summary>
        public const int CustomDatabaseTimeoutInSeconds = 600;

        /// <summary>
        /// The database transaction timeout used for really long running operations. (tenant deletion for example).
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "long", Justification = "Useful word")]
        public const int LongDatabaseTransactionTimeoutInSeconds = 3600;

        /// <summary>
        /// The default port.
        /// </summary>
        public const int DefaultPort = 80;

        /// <summary>
        /// Server Name parameter
        /// </summary>
        public const string ServerName = "Server Name / IP";

        /// <summary>
        /// Domain parameter
        /// </summary>
        public const string Domain = "Domain";

        /// <summary>
        /// User name parameter
        /// </summary>
        public const string UserName = "Username";

        /// <summary>
        /// Password parameter
        /// </summary>
        public const string Password = "Password";

        /// <summary>
        /// Organization name parameter
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Organisation", Justification="The spelling is correct")]
        public const string OrganisationName = "Organization";

        /// <summary>
        /// Port parameter
        /// </summary>
        public const string Port = "Port";

        /// <summary>
        /// Scheme parameter
        /// </summary>
        public const string Scheme = "Scheme";

        /// <summary>
        /// IsSecure parameter
        /// </summary>
        public const string IsSecureText = "Is Secure";

        /// <summary>
        /// Client id associated to platform service.
        /// </summary>
        public const string ClientId = "ClientId";

        /// <summary>
        /// Deployment type text.
        /// </summary>
        public const string DeploymentType = "DeploymentType";

        /// <summary>
        /// Forms Folder path for transformation server node.
        /// </summary>
        public const string FormsPath = "Forms";

        /// <summary>
        /// Deployed Images Folder path for transformation server node.
        /// </summary>
        public const string DeployedImagesPath = "DeployedImages";

        /// <summary>
        /// The tenant worker interval in seconds.
        /// </summary>
        public const int TenantWorkerIntervalInSeconds = 1;

        /// <summary>
        /// The interval in seconds after which we reset the Tasks.
        /// </summary>
        public const int TenantWorkerResetTaskIntervalInSeconds = 86400;

        /// <summary>
        /// The maximum number of records that are extracted from database at once,
        /// But the actual queue can be bigger, because the queue is never shrunk and may increase in size
        /// if a tenant is activated.
        /// </summary>
        public const int TenantWorkerWorkQueueSize = 50;

        /// <summary>
        /// When an environment gets created
        /// </summary>
        public const string EnvironmentCreated = "Environment Created";

        /// <summary>
        /// When an environment gets deleted
        /// </summary>
        public const string EnvironmentDeleted = "Environment Deleted";

        /// <summary>
        /// Database already exist message.
        /// </summary>
        public const string TenantDatabaseAlreadyExists = "Database already exists.";

        /// <summary>
        /// Forgotton Password screen
        /// </summary>

        public const string RedirectToForgottenPasswordPageEvent = "RedirectToForgottenPasswordPage";

        /// <summary>
        /// Standard Forgot password form
        /// </summary>
        public const string RedirectToForgottenPasswordPage = "ForgotPassword.form";

        /// <summary>
        /// The passcode cookie header which stores the user's TA credentials.
        /// </summary>
        public const string PasscodeCookieHeader = "PasscodeCookie_";

        /// <summary>
        /// The cordova cookie name which stores Cordova user credentials.
        /// </summary>
        public const string CordovaCookieName = "CordovaCookie";

        /// <summary>
        /// The authorization string header.
        /// </summary>
        public const string DeviceConfigurationCookieName = "deviceConfigurationCookie";

        /// <summary>
        /// The batch id http request header name.
        /// </summary>
        public const string BatchIdHeader = "BatchId";

        /// <summary>
        /// The json endpoint http request header name.
        /// </summary>
        public const string JsonEndpointHeader = "JsonEndpoint";

        /// <summary>
        /// The designer mode http request header name.
        /// </summary>
        public const string QuickAppDesignerModeHeader = "DesignerMode";

        /// <summary>
        /// The designer mode http request header value.
        /// </summary>
        public const string QuickAppDesignerModeHeaderValue = "QuickApp";

        /// <summary>
        /// The target device http request header name.
        /// </summary>
        public const string TargetDeviceHeader = "TargetDevice";

        /// <summary>
        /// The validation context component sent as a header in an http request.
        /// </summary>
        public const string ValidationContextComponentHeader = "ValidationContext";

        /// <summary>
        /// The caputre data storage key.
        /// </summary>
        public const string CaptureDataContextStorageKeyHeader = "CaptureDataContextStorageKey";

        /// <summary>
        /// The batch in memory cache mode.
        /// </summary>
        public const string BatchInMemoryCacheMode = "BatchInMemoryCacheMode";

        /// <summary>
        /// The request url host.
        /// </summary>
        public const string HttpRequestUrlHeader = "RequestUrlHeader";

        /// <summary>
        /// The site name taken from the request url referrer.
        /// </summary>
        public const string SiteNameFromRequestUrlReferrerHeader = "SiteNameFromRequestUrlReferrerHeader";

        /// <summary>
        /// Cookie expiry.
        /// </summary>
        public const string CookieExpiry = ":Expiry=";

        /// <summary>
        /// The value in Minutes to set the job's Due Date
        /// </summary>
        public const double DueDateInMinutes = 10;

        /// <summary>
        /// The hightest priority of a job or activity.
        /// </summary>
        public const int HighestJobPriority = 1;

        /// <summary>
        /// The lowest priority of a job or activity.
        /// </summary>
        public const int LowestJobPriority = 100;

        /// <summary>
        /// Document upload process
        /// </summary>
        public const string DocumentUploadProcess = "documentUploadProcess";

        /// <summary>
        /// Document due process
        /// </summary>
        public const string DocumentDueProcess = "documentTypeDueProcess";

        /// <summary>
        /// Activity priority samepage method name
        /// </summary>
        public const string WorkQueueSetActivityPrioritySamePageAction = "SetActivityPrioritySamePageAction";

        /// <summary>
        /// Job priority samepage method 
        /// </summary>
        public const string WorkQueueSetJobPrioritySamePageAction = "SetJobPrioritySamePageAction";

        /// <summary>
        /// Generate work queue form job priority name. 
        /// </summary>
        public const string GenerateWorkQueueFormJobPriorityName = "ddlJobPriority";

        /// <summary>
        /// Show hide priority controls displayrule
        /// </summary>
        public const string WorkQueueShowHidePriorityControls = "ShowHidePriorityControlsDisplayRule";

        /// <summary>
        /// Generate work queue form job priority name. 
        /// </summary>
        public const string GenerateWorkQueueFormPriorityTypeName = "ddlPriorityType";

        /// <summary>
        /// The ddlPriorityType begin condition
        /// </summary>
        public const string WorkQueuePriorityTypeBeginCondition = "IfPriorityTypeBeginCondition";

        /// <summary>
        /// The ddlPriorityType end condition
        /// </summary>
        public const string WorkQueuePriorityTypeEndCondition = "IfPriorityTypeEndCondition";

        /// <summary>
        /// The ddlPriorityType is Activity begin condition
        /// </summary>
        public const string WorkQueuePriorityTypeIsActivityBeginCondition = "IfPriorityTypeIsActivityBeginCondition";

        /// <summary>
        /// The ddlPriorityType is Activity end condition
        /// </summary>
        public const string WorkQueuePriorityTypeIsActivityEndCondition = "IfPriorityTypeIsActivityEndCondition";

        /// <summary>
        /// The ddlPriorityType is Job begin condition
        /// </summary>
        public const string WorkQueuePriorityTypeIsJobBeginCondition = "IfPriorityTypeIsJobBeginCondition";

        /// <summary>
        /// The ddlPriorityType is Job end condition
        /// </summary>
        public const string WorkQueuePriorityTypeIsJobEndCondition = "IfPriorityTypeIsJobEndCondition";

        /// <summary>
        /// The activity priority is for all begin condition
        /// </summary>
        public const string WorkQueueActivityPriorityForAllBeginCondition = "IfActivityPriorityForAllBeginCondition";

        /// <summary>
        /// The activity priority is for all end condition
        /// </summary>
        public const string WorkQueueActivityPriorityForAllEndCondition = "IfActivityPriorityForAllEndCondition";

        /// <summary>
        /// The activity priority is for not all begin condition
        /// </summary>
        public const string WorkQueueActivityPriorityForNotAllBeginCondition = "IfActivityPriorityForNotAllBeginCondition";

        /// <summary>
        /// The activity priority is for not all end condition
        /// </summary>
        public const string WorkQueueActivityPriorityForNotAllEndCondition = "IfActivityPriorityForNotAllEndCondition";

        /// <summary>
        /// The job priority is for all begin condition
        /// </summary>
        public const string WorkQueueJobPriorityForAllBeginCondition = "IfJobPriorityIsForAllBeginCondition";


        /// <summary>
        /// The job priority is for all end condition
        /// </summary>
        public const string WorkQueueJobPriorityForAllEndCondition = "IfJobPriorityIsForAllEndCondition";

        /// <summary>
        /// The job priority is for not all begin condition
        /// </summary>
        public const string WorkQueueJobPriorityNotAllBeginCondition = "IfJobPriorityIsNotAllBeginCondition";

        /// <summary>
        /// The job priority is for not all end condition
        /// </summary>
        public const string WorkQueueJobPriorityNotAllEndCondition = "IfJobPriorityIsNotAllEndCondition";

        /// <summary>
        /// The Update Priority FormVariable is for samepage for Activity
        /// </summary>
        public const string WorkQueueUpdateActivityFormVariableSamePage = "UpdatePriorityForActivityFormVariableSamePage";

        /// <summary>
        /// The Update Priority FormVariable is for samepage for Job
        /// </summary>
        public const string WorkQueueUpdateJobFormVariableSamePage = "UpdatePriorityForJobFormVariableSamePage";

        /// <summary>
        /// Name of the due date type drop down control in work queue.
        /// </summary>
        public const string WorkQueueDueDateTypeDropDown = "ddlDueDateType";

        /// <summary>
        /// The Work Queue Show Search Begin condition
        /// </summary>
        public const string WorkQueueShowSearchBeginCondition = "IfShowSearchBeginCondition";

        /// <summary>
        /// The Work Queue Show Search End condition
        /// </summary>
        public const string WorkQueueShowSearchEndCondition = "IfShowSearchEndCondition";

        /// <summary>
        /// The Work Queue Hide Search Begin condition
        /// </summary>
        public const string WorkQueueHideSearchBeginCondition = "IfHideSearchBeginCondition";

        /// <summary>
        /// The Work Queue Hide Search End condition
        /// </summary>
        public const string WorkQueueHideSearchEndCondition = "IfhideSearchEndCondition";

        /// <summary>
        /// The Work Queue Priority Settings 
        /// </summary>
        public const string WorkQueuePrioritySetting = "lblUsePrioritySetting";

        /// <summary>
        /// Accepted return format as JSON
        /// </summary>
        public const string JsonAcceptString = "application/json";

        /// <summary>
        /// Accepted return format as XML
        /// </summary>
        public const string XmlAcceptString = "application/xml";

        /// <summary>
        /// Returned Content-Type of string
        /// </summary>
        public const string StringMimeType = "text/plain";

        /// <summary>
        /// XML tag
        /// </summary>
        public const string XmlTag = "<?xml";

        /// <summary>
        /// Default Page rendering image name 
        /// </summary>
        public const string DefaultDisplayingImage = "<PageSourceImage>";

        /// <summary>
        /// Display "null"
        /// </summary>
        public const string NullString = "null";
  
        /// <summary>
        /// The default integration service port for Transformation (sync requests): 9001
        /// </summary>
        public const int DefaultTSExternalServicePortForSyncProcessing = 9001;

        /// <summary>
        /// Roundup function used in the data model definition
        /// </summary>
        public const string RoundupFunction = "RoundUp";

        /// <summary>
        /// Roundup regular expression
        /// </summary>
        public const string RoundupRegex = @"\bRoundUp\b\(";

        /// <summary>
        /// Roundup script to updated
        /// </summary>
        public const string UpdatedRoundupScript = "RoundUp((double)";

        /// <summary>
        /// Dot string.
        /// </summary>
        public const string Dot = ".";

        /// <summary>
        /// A space character.
        /// </summary>
        public const string BlankSpace = " ";

        /// <summary>
        /// Backslash '\'
        /// </summary>
        public const string Backslash = "\\";

        /// <summary>
        /// Line break string
        /// </summary>
        public const string LineBreak = @"<BR>";

        /// <summary>
        /// Refresh work queue cell refresh icon
        /// </summary>
        public const string RefreshImage = "Refresh.png";

        /// <summary>
        /// Activity form canceling icon
        /// </summary>
        public const string ActivityCancelImage = "cancel_activity.png";

        /// <summary>
        /// Activity form canceling icon when closing and saving the form
        /// </summary>
        public const string ActivitySaveImage = "save_activity.png";

        /// <summary>
        /// Activity form completing icon
        /// </summary>
        public const string ActivityCompleteImage = "assignment_turned_in.png";

        /// <summary>
        /// Complete and Next icon image
        /// </summary>
        public const string ActivityCompleteAndNextImage = "next_activity.png";

        /// <summary>
        /// The more option dots icon image
        /// </summary>
        public const string ActivityCustomActionImage = "more_vert.png";

        /// <summary>
        /// Dummy refresh cell to balance the table.
        /// </summary>
        public const string RefreshDummyCell = "refreshCellDummy";

        /// <summary>
        /// Refresh button cell in the work queue form
        /// </summary>
        public const string RefreshIconCell = "refreshIconCell";

        /// <summary>
        /// TableControl ddl priority name in work queue.
        /// </summary>
        public const string GenerateWorkQueueFormProcessName = "txtProcessName";

        /// <summary>
        /// Generate work queue form process case reference name.
        /// </summary>
        public const string GenerateWorkQueueFormCaseReferenceName = "txtCaseReference";

        /// <summary>
        /// TableControl ddl priority name in work queue.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "FormWork", Justification = "Required")]
        public const string GenerateWorkQueueFormWorkPriorityName = "Priority";

        /// <summary>
        /// Version name in work queue table.
        /// </summary>
        public const string GenerateWorkQueueFormVersionName = "Version";

        /// <summary>
        /// Work queue table.
        /// </summary>
        public const string WorkQueueTableName = "tableWorkQueue";

        /// <summary>
        /// Dynamic data source 
        /// </summary>
        public const string DynamicDataSource = "Dynamic";

        /// <summary>
        /// The associated file.
        /// </summary>
        public const string AssociatedFile = "AssociatedFile";

        /// <summary>
        /// Epc parameter for AssociatedFile
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Epc", Justification = "Required")]
        public const string Epc = "Epc";

        /// <summary>
        /// NodeId parameter for AssociatedFile
        /// </summary>
        public const string NodeId = "NodeId";

        /// <summary>
        /// JobId parameter for AssociatedFile
        /// </summary>
        public const string JobId = "JobId";

        /// <summary>
        /// Epc parameter for AssociatedFile
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Epc", Justification = "Required")]
        public const string EpcColumnName = "EPC";

        /// <summary>
        /// NodeId parameter for AssociatedFile
        /// </summary>
        public const string NodeIdColumnName = "NODE_ID";

        /// <summary>
        /// JobId parameter for AssociatedFile
        /// </summary>
        public const string JobIdColumnName = "JOB_ID";

        /// <summary>
        /// Session id parameter value.
        /// </summary>
        public const string SessionIdParameterValue = "SESSION_ID";

        /// <summary>
        /// Job state event.
        /// </summary>
        public const string JobState = "JobState";

        /// <summary>
        /// Refresh script of page.
        /// </summary>
        public const string Refresh = "Refresh";

        /// <summary>
        /// The maximum number of activities that can be locked at a time (SQL Server limits it to 16).
        /// </summary>
        public const int MaximumNumberOfActivitiesToLock = 16;

        /// <summary>
        /// The (default) length in milliseconds for a Kapow restful web service.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Kapow", Justification = "Its a Product Name")]
        public const int KapowRestfulServiceDefaultTimeoutMilliseconds = 300000;

        /// <summary>
        /// Outgoing HttpService connection limit.
        /// </summary>
        public const int OutgoingHttpConnectionLimit = 2;

        /// <summary>
        /// From date label
        /// </summary>
        public const string FromDate = "and from date";

        /// <summary>
        /// To date label
        /// </summary>
        public const string ToDate = "to";

        /// <summary>
        /// All versions label
        /// </summary>
        public const string AllVersions = "All versions";

        /// <summary>
        /// The no MFP check
        /// </summary>
        public const string MFPNotIncluded = "MFP version cannot be included";

        /// <summary>
        /// This regex is non-greedy match any any and is compatible with both .Net and Oracle's non-compliant SQL regex implementation
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public const string NonGreedyMatchAnyRegex = ".*?";
       
        /// <summary>
        /// Default datatable name.
        /// </summary>
        public const string DefaultDataTableName = "Table";

        /// <summary>
        /// ISO 8601 DateTime format
        /// </summary>
        public const string ISO8601DateTimeFormat = "yyyy-MM-ddTHH:mm:ss";

        /// <summary>
        /// ISO 8601 DateTime with millisecond format
        /// </summary>
        public const string ISO8601DateTimeWithMilliSecondsFormat = "yyyy-MM-ddTHH:mm:ss.fff";

        /// <summary>
        /// ISO DateTime format
        /// </summary>
        public const string ISODateTimeFormat = "yyyy-MM-dd'T'HH:mm:ss.fff'Z'";

        /// <summary>
        /// The perceptive all custom properties name.
        /// </summary>
        public const string PerceptiveAllCustomPropertiesName = "(All Custom Properties)";

        /// <summary>
        /// The perceptive all custom properties identifier.
        /// </summary>
        public const string PerceptiveAllCustomPropertiesId = "C7A90F8D8BC84E71BDAA8B7C50EF7632";

        /// <summary>
        /// Prefix for Perceptive Content IDs (document IDs are transmitted to perceptive content as "perceptivecontent:0:x:nnnn" where x is [V].
        /// </summary>
        public const string PerceptiveContentIdPrefix = "perceptivecontent:";

        /// <summary>
        /// Default system view used for requests that do not require a user's personal view to be loaded
        /// </summary>
        public const string PerceptiveContentDefaultSystemView = "SysDocumentsAll";

        /// <summary>
        /// The perceptive content document id field name.
        /// </summary>
        public const string PerceptiveContentDocumentIdFieldName = "Document ID";

        /// <summary>
        /// Unicode character that spaces that is transmitted to perceptive content as part of the document ID.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public const string PerceptiveContentIdSpacePlaceholder = "Ð¶Œ";

        /// <summary>
        /// The is not equal to operator symbol for perceptive content.
        /// </summary>
        public const string PerceptiveNotEqualSymbol = "!=";

        /// <summary>
        /// The is not equal to operator symbol.
        /// </summary>
        public const string NotEqualSymbol = "<>";

        /// <summary>
        /// The equal character.
        /// </summary>
        public const char EqualCharacter = '=';

        /// <summary>
        /// The semicolon character.
        /// </summary>
        public const char SemicolonCharacter = ';';

        /// <summary>
        /// The hyphen symbol.
        /// </summary>
        public const string HyphenSymbol = "-";

        /// <summary>
        /// Symbols that are not allowed in device form name.
        /// </summary>
        public const string DeviceFormSymbols = @"\?/:*+'""<>|%#&$£€^{}[]()@~.,;!¬§";

        /// <summary>
        /// Symbols that are not allowed in designer form name.
        /// </summary>
        public const string FormNameSymbols = @"\?/:*+'""<>|%#&$£€^{}[]()@~.,;!¬§";

        /// <summary>
        /// The tilde symbol.
        /// </summary>
        public const string TildeSymbol = "~";

        /// <summary>
        /// The max no specified for sort.
        /// </summary>
        public const short MaxSortOptions = 3;

        /// <summary>
        /// From Field
        /// </summary>
        public const string FromField = "From";

        /// <summary>
        /// To field
        /// </summary>
        public const string ToField = "To";

        /// <summary>
        /// CC Field
        /// </summary>
        public const string CCField = "CC";

        /// <summary>
        /// Body Field
        /// </summary>
        public const string BodyField = "Body";

        /// <summary>
        /// Subject Field
        /// </summary>
        public const string SubjectField = "Subject";

        /// <summary>
        /// File Name
        /// </summary>
        public const string FileNameField = "File Name";

        /// <summary>
        /// File Path Field
        /// </summary>
        public const string FilePathField = "File Path";

        /// <summary>
        /// The time posted field.
        /// </summary>
        public const string TimePostedField = "Time Posted";

        /// <summary>
        /// The time created ield.
        /// </summary>
        public const string TimeCreatedField = "Time Created";

        /// <summary>
        /// Import Source Field
        /// </summary>
        public const string ImportSourceTypeField = "Import Source Type";

        /// <summary>
        /// Import Source Field
        /// </summary>
        public const string ImportSourceAddressField = "Import Source Address";

        /// <summary>
        /// Import Source Recipients Field
        /// </summary>
        public const string ImportSourceRecipientsField = "Import Source Recipients";

        /// <summary>
        /// Error Level Field
        /// </summary>
        public const string ErrorLevelField = "Error Level";

        /// <summary>
        /// Error Info Field
        /// </summary>
        public const string ErrorInfoField = "Error Info";

        /// <summary>
        /// The pages field.
        /// </summary>
        public const string PagesField = "Pages";

        /// <summary>
        /// Message Id Field
        /// </summary>
        public const string MessageIdField = "Message ID";

        /// <summary>
        /// The archive path field.
        /// </summary>
        public const string ArchivePathField = "Archive Path";

        /// <summary>
        /// Script assembly dependency type name.
        /// </summary>
        public const string DotNetAssemblyName = ".NET Assembly";

        /// <summary>
        /// The form target device querystring parameter name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Param", Justification = "short for parameter, easily recognizable")]
        public const string FormTargetDeviceQueryStringParamName = "FormTargetDevice";

        /// <summary>
        /// The form target is embedded control form querystring parameter name.
        /// </summary>
        public const string IsEmbeddedControlFormQueryStringParamName = "isEmbeddedControlForm";

        /// <summary>
        /// The transformation client type querystring parameter name.
        /// </summary>
        public const string TransformationClientTypeQueryStringParamName = "TransformationClientType";

        /// <summary>
        /// The workspace logon parameter name.
        /// </summary>
        public const string IsWorkspaceLogonQueryStringParamName = "IsWorkspaceLogon";

        /// <summary>
        /// Newtonsoft.Json DLL full name
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Newtonsoft", Justification="Newtonsoft correct word")]
        public const string NewtonsoftJsonFullName = "Newtonsoft.Custom.Json";

        /// <summary>
        /// Party id parameter used to filter work queues by users.
        /// </summary>
        public const string PartyIdKey = "partyid";

        /// <summary>
        /// CEM constant definition for operator EQUALS used in CaptureDataResource.cs.
        /// </summary>
        public const string EqualsOperator = "EQUALS";

        /// <summary>
        /// IsValid sub-property in the form control.
        /// </summary>
        public const string ControlSubPropertyIsValid = "IsValid";

        /// <summary>
        /// The cookie host prefix. Used to restrict cookies to the same host that set them (this prefix prevents modification of the Domain and Path attributes).
        /// </summary>
        public const string CookieHostPrefix = "__HOST-";

        /// <summary>
        /// Session Cookie identifier name.
        /// </summary>
        public const string SessionCookieIdentifier = "SESSION_ID";

        /// <summary>
        /// Workspace cookie idnetifier name.
        /// </summary>
        public const string WorkspaceSessionCookieIdentifier = "WORKSPACE_SESSION_ID";

        /// <summary>
        /// Characters used to separate a generated PDF towards merging identifying words. TheseFrame data are delimited by / : ( ) - #
        /// Area for word splitting are done here: XYZ # ZYX, _custom.Website-3672
        /// Area for no word splitting : XYZ#ZYX does not identify QC4L_v2 as different from QC4Lv2
        /// </summary>
        public const string PdfTextWordSeparationChars = "/:()-#";

        /// <summary>
        /// Button control percentage width for bootstrap form.
        /// </summary>
        public const short ButtonControlPercentageWidth = 20;

        /// <summary>
        /// Form control percentage width for controls in bootstrap form.
        /// </summary>
        public const short FormControlPercentageWidth = 30;

        /// <summary>
        /// Form controls percentage width for controls in bootstrap form which needs more width.
        /// </summary>
        public const short FormControlsPercentageWidth = 70;

        /// <summary>
        /// Form control percentage width for controls in bootstrap form which needs more width especially when document or folder has been selected.
        /// </summary>
        public const short FormControlPercentageWidthForDocumentOrFolder = 70;

        /// <summary>
        /// Advanced control percentage width for bootstrap form.
        /// </summary>
        public const short AdvancedControlPercentageWidth = 50;

        /// <summary>
        /// Horizontal rule percentage width for bootstrap form.
        /// </summary>
        public const short HorizontalRulePercentageWidth = 40;

        /// <summary>
        /// Control percentage width for bootstrap form.
        /// </summary>
        public const short PercentageWidth = 100;

        /// <summary>
        /// First Row in bootstrap form.
        /// </summary>
        public const string FirstRow = "Row1_E2712BF0EF624F7EB15B304602214CD0";

        /// <summary>
        /// Second Row in bootstrap form.
        /// </summary>
        public const string SecondRow = "Row2_B7411754B2924B1F9133B9AC7EAAC38C";

        /// <summary>
        /// Third Row in bootstrap form.
        /// </summary>
        public const string ThirdRow = "Row3_187FF96CD59347C8A8C3CAB364C7C9C0";

        /// <summary>
        /// Fourth Row in bootstrap form.
        /// </summary>
        public const string FourthRow = "Row4_7BC77E462315409783FA7BC503EF2AB8";

        /// <summary>
        /// Chunk size in MB defined for SharePoint 2013, below which the file will be uploaded to whole and above it will be uploaded in slices/chunks.
        /// </summary>
        public const short SPUploadChunkSizeInMB = 8;

        /// <summary>
        /// Minimum version of sharepoint which supports slicing of any size.
        /// </summary>
        public const short SharepointSlicingSupportedVersion = 16; //SP2016

        /// <summary>
        /// Unique id field
        /// </summary>
        public const string ItemUniqueId = "UniqueId";

        /// <summary>
        /// Unique Id field name
        /// </summary>
        public const string ItemUniqueIdName = "Unique Id";

        /// <summary>
        /// Content Type Id field
        /// </summary>
        public const string SharepointContentTypeId = "ContentTypeId";

        /// <summary>
        /// SP Lookup field type
        /// </summary>
        public const string SPLookupFieldType = "Lookup";

        /// <summary>
        /// SP MultiLookup field type
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multi", Justification = "ok")]
        public const string SPMultiLookupFieldType = "LookupMulti";

        /// <summary>
        /// SP Choice field type
        /// </summary>
        public const string SPChoiceFieldType = "Choice";

        /// <summary>
        /// SP MultiChoice field type
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multi", Justification = "ok")]
        public const string SPMultiChoiceFieldType = "MultiChoice";

        /// <summary>
        /// SP Taxonomy field type
        /// </summary>
        public const string SPTaxonomyFieldType = "TaxonomyFieldType";

        /// <summary>
        /// Tag for the XML data for Field Data array on export connector.
        /// </summary>
        public const string FieldDataArrayType = "ArrayOfFieldData";

        /// <summary>
        /// The create document info tag name.
        /// </summary>
        public const string CreateDocumentInfo = "createDocumentInfo";

        /// <summary>
        /// The return parameter tag name.
        /// </summary>
        public const string ReturnParameter = "Return Parameter";

        /// <summary>
        /// The documents not processed collections tag name.
        /// </summary>
        public const string DocumentsNotProcessedCollection = "DocumentsNotProcessedCollection";

        /// <summary>
        /// The documents processed collections tag name.
        /// </summary>
        public const string ExportNodeDocumentProcessedCollection = "DocumentProcessedCollection";

        /// <summary>
        /// The page rendition number
        /// </summary>
        public const string PageRenditionNumber = "pageRenditionNumber";

        /// <summary>
        /// The take page image from rendition
        /// </summary>
        public const string TakePageImageFromRendition = "takePageImageFromRendition";

        /// <summary>
        /// Rule input collection type name.
        /// </summary>
        public const string BusinessRuleInputCollection = "Agility.Sdk.Model.BusinessRules.BusinessRuleInput[]";

        /// <summary>
        /// Rule input collection type name.
        /// </summary>
        public const string BusinessRuleInput = "Agility.Sdk.Model.BusinessRules.BusinessRuleInput";

        /// <summary>
        /// Rule input collection type name.
        /// </summary>
        public const string BusinessRuleOutputCollection = "Agility.Sdk.Model.BusinessRules.BusinessRuleOutput[]";

        /// <summary>
        /// Rule input collection type name.
        /// </summary>
        public const string BusinessRuleOutput = "Agility.Sdk.Model.BusinessRules.BusinessRuleOutput";

        /// <summary>
        /// The template path.
        /// </summary>
        public const string TemplatePath = "TemplatePath";

        /// <summary>
        /// The document type.
        /// </summary>
        public const string DocumentType = "DocumentType";

        /// <summary>
        /// The IsDocumentProcessed
        /// </summary>
        public const string ExportSourceDocument = "IsDocumentProcessed";

        /// <summary>
        /// The CreateDocumentResult
        /// </summary>
        public const string CreateDocumentResult = "CreateDocumentResult";

        /// <summary>
        /// The out file path.
        /// </summary>
        public const string OutFilePath = "OutFilePath";

        /// <summary>
        /// The document id.
        /// </summary>
        public const string DocumentId = "DocumentId";

        /// <summary>
        /// The document mime type.
        /// </summary>
        public const string DocumentMimeType = "MimeType";

        /// <summary>
        /// The out file name.
        /// </summary>
        public const string OutFileName = "OutFileName";

        /// <summary>
        /// The html output file name.
        /// </summary>
        public const string HtmlOutput = "HtmlOutput";

        /// <summary>
        /// SP Taxonomy field type
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multi", Justification = "ok")]
        public const string SPTaxonomyFieldTypeMulti = "TaxonomyFieldTypeMulti";

        /// <summary>
        /// SP Enterprise Keyword field type
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multi", Justification = "ok")]
        public const string SPEnterpriseKeywordFieldType = "EnterpriseKeyword";

        /// <summary>
        /// Enum value for Sharepoint item deleted event
        /// </summary>
        public const string ItemDeletedEvent = "ItemDeleted";

        /// <summary>
        /// Server URL attribute
        /// </summary>
        public const string ServerUrl = "ServerUrl";

        /// <summary>
        /// Server URL name attribute
        /// </summary>
        public const string ServerUrlName = "Server Relative URL";

        /// <summary>
        /// Title attribute
        /// </summary>
        public const string Title = "Title";

        /// <summary>
        /// Relative folder url atribute
        /// </summary>
        public const string RelativeFolderUrl = "relativeFolderUrl";

        /// <summary>
        /// Container name attribute
        /// </summary>
        public const string ContainerName = "ContainerName";

        /// <summary>
        /// Suspend job attribute for DotNetCore case.
        /// </summary>
        public const string SuspendJob = "SuspendJob";

        /// <summary>
        /// Blob URL attribute
        /// </summary>
        public const string BlobUrl = "BlobUrl";

        /// <summary>
        /// Blob Name attribute
        /// </summary>
        public const string BlobName = "BlobName";

        /// <summary>
        /// ActionIfBlobExists attribute
        /// </summary>
        public const string ActionIfBlobExists = "ActionIfBlobExists";

        /// <summary>
        /// ExportType attribute
        /// </summary>
        public const string ExportType = "ExportType";

        /// <summary>
        /// FieldDataFormat
        /// </summary>
        public const string FieldDataFormat = "FieldDataFormat";

        /// <summary>
        /// FileFormat
        /// </summary>
        public const string FileFormat = "FileFormat";

        /// <summary>
        /// BlobNameType
        /// </summary>
        public const string BlobNameType = "BlobNameType";

        /// <summary>
        /// SuccessIndicator attribute
        /// </summary>
        public const string SuccessIndicator = "SuccessIndicator";

        /// <summary>
        /// FailedBlobs attribute
        /// </summary>
        public const string FailedBlobs = "FailedBlobs";

        /// <summary>
        /// BlobMetaDataList attribute
        /// </summary>
        public const string BlobMetaDataList = "BlobMetaDataList";

        /// <summary>
        /// BlobMetaData attribute
        /// </summary>
        public const string BlobMetaData = "BlobMetaData";

        /// <summary>
        /// BlobIndexTagList attribute
        /// </summary>
        public const string BlobIndexTagList = "BlobIndexTagList";

        /// <summary>
        /// BlobIndexTag attribute
        /// </summary>
        public const string BlobIndexTag = "BlobIndexTag";

        /// <summary>
        /// folderName attribute
        /// </summary>
        public const string FolderName = "folderName";

        /// <summary>
        /// BlobIndexTagFilters attribute
        /// </summary>
        public const string BlobIndexTagFilters = "BlobIndexTagFilters";

        /// <summary>
        /// BlobIndexTagFilter attribute
        /// </summary>
        public const string BlobIndexTagFilter = "BlobIndexTagFilter";

        /// <summary>
        /// Key attribute
        /// </summary>
        public const string Key = "Key";

        /// <summary>
        /// Operator attribute
        /// </summary>
        public const string Operator = "Operator";

        /// <summary>
        /// Sharepoint URL metadata type id.
        /// </summary>
        public const string EncodedAbsUrl = "EncodedAbsUrl";

        /// <summary>
        /// Id Metadata name.
        /// </summary>
        public const string IDMetadataFieldName = "ID";

        /// <summary>
        /// Sharepoint URL metadata name.
        /// </summary>
        public const string EncodedAbsUrlName = "Encoded Absolute URL";

        /// <summary>
        /// Sharepoint Created By.
        /// </summary>
        public const string CreatedBy = "Created By";

        /// <summary>
        /// Document author.
        /// </summary>
        public const string Author = "Author";

        /// <summary>
        /// Decimal precision
        /// </summary>
        public const byte DecimalPrecision = 8;

        /// <summary>
        /// Decimal scale
        /// </summary>
        public const byte DecimalScale = 3;

        /// <summary>
        /// Integration site attribute
        /// </summary>
        public const string IntegrationSite = "integrationSite";

        /// <summary>
        /// Site attribute
        /// </summary>
        public const string Site = "Site";

        /// <summary>
        /// Azure Storage Blob Import settings root name.
        /// </summary>
        public const string AzureStorageImportSettings = "azureStorageImportSettings";

        /// <summary>
        /// Azure Storage Blob Export settings root name.
        /// </summary>
        public const string AzureStorageExportSettings = "azureStorageExportSettings";

        /// <summary>
        /// Integration site identity attribute
        /// </summary>
        public const string IntegrationSiteIdentity = "integrationSiteIdentity";

        /// <summary>
        /// Integration site id attribute
        /// </summary>
        public const string IntegrationSiteId = "integrationSiteId";

        /// <summary>
        /// Target location attribute
        /// </summary>
        public const string TargetLocation = "targetLocation";

        /// <summary>
        /// Target folder type id attribute
        /// </summary>
        public const string TargetFolderTypeId = "TargetFolderTypeId";

        /// <summary>
        /// Email unique id attribute
        /// </summary>
        public const string EmailUniqueId = "emailUniqueId";

        
        /// <summary>
        /// Integration event category attribute
        /// </summary>
        public const string IntegrationEventCategory = "integrationEventCategory";

        /// <summary>
        /// Source document file path attribute
        /// </summary>
        public const string SourceDocumentFilePath = "sourceDocument";

        /// <summary>
        /// Source document path attribute
        /// </summary>
        public const string SourceDocumentPath = "sourceDocFilePath";

        /// <summary>
        /// Mapped Guid
        /// </summary>
        public const string MappedGuid = "mappedGuid";

        /// <summary>
        /// Fields attribute
        /// </summary>
        public const string Fields = "fields";

        /// <summary>
        /// The path attribute.
        /// </summary>
        public const string Path = "Path";

        /// <summary>
        /// Integration data collection attribute
        /// </summary>
        public const string IntegrationDataCollection = "integrationDataCollection";

        /// <summary>
        /// The target integraiton event category attribute
        /// </summary>
        public const string TargetIntegrationEventCategory = "targetIntegrationEventCategory";

        /// <summary>
        /// Web url attribute.
        /// </summary>
        public const string WebUrl = "webUrl";

        /// <summary>
        /// Server identity parameter
        /// </summary>
        public const string ServerIdentityParameter = "serverIdentity";

        /// <summary>
        /// CRM action parameter
        /// </summary>
        public const string CrmActionParameter = "crmAction";

        /// <summary>
        /// Logical entity name
        /// </summary>
        public const string LogicalEntityName = "LogicalEntityName";

        /// <summary>
        /// Site id
        /// </summary>
        public const string SiteId = "SiteId";

        /// <summary>
        /// Instance id
        /// </summary>
        public const string InstanceId = "InstanceId";

        /// <summary>
        /// Action
        /// </summary>
        public const string Action = "Action";

        /// <summary>
        /// The close on success querystring parameter name.
        /// </summary>
        public const string CloseOnSuccessQueryStringParameterName = "closeOnSuccess";

        /// <summary>
        /// The close on success script registration key.
        /// </summary>
        public const string CloseOnSuccessScriptRegistrationKey = "closeOnSuccessKey";

        /// <summary>
        /// The redirect script registration key.
        /// </summary>
        public const string RedirectScriptRegistrationKey = "redirectKey";

        /// <summary>
        /// CRM fields
        /// </summary>
        public const string CrmFields = "CrmFields";

        /// <summary>
        /// Signature site
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Garrotix", Justification = "this is correct")]
        public const string GarrotixSite = "GarrotixSite";

        /// <summary>
        /// Signed pdf
        /// </summary>
        public const string SignedPdf = "SignedPdf";

        /// <summary>
        /// Package state
        /// </summary>
        public const string PackageState = "PackageState";

        /// <summary>
        /// Identity
        /// </summary>
        public const string Identity = "Identity";

        /// <summary>
        /// Id
        /// </summary>
        public const string Id = "Id";

        /// <summary>
        /// The SDK dll name.
        /// </summary>
        public const string TaldeRoDll = "TaldeRo.Sdk.dll";

        /// <summary>
        /// Sdk Server Service
        /// </summary>
        public const string ServerService = "TaldeRo.Sdk.ServerService";

        /// <summary>
        /// Method name to execute a calculation node.
        /// </summary>
        public const string ExpressionNodeMethodName = "ExecuteCalculationNode";

        /// <summary>
        /// Restful service tag
        /// </summary>
        public const string RestfulService = "restfulService";

        /// <summary>
        /// Restful service member name
        /// </summary>
        public const string RestfulServiceMember = "RestfulService";

        /// <summary>
        /// Restful service input tag
        /// </summary>
        public const string RestfulServiceInput = "restfulServiceInput";

        /// <summary>
        /// Response mappings member name
        /// </summary>
        public const string ResponseMappingsMember = "ResponseMappings";

        /// <summary>
        /// Restful service inputs tag
        /// </summary>
        public const string RestfulServiceInputs = "inputs";

        /// <summary>
        /// Request parameters and headers member name
        /// </summary>
        public const string RequestParametersAndHeadersMember = "RequestParametersAndHeaders";

        /// <summary>
        /// Response mapping type member name
        /// </summary>
        public const string ResponseMappingTypeMember = "ResponseMappingType";

        /// <summary>
        /// Response variable member name
        /// </summary>
        public const string ResponseVariableMember = "ResponseVariable";

        /// <summary>
        /// Response expressions member name
        /// </summary>
        public const string ResponseExpressionsMember = "ResponseExpressions";

        /// <summary>
        /// Json web signature member name
        /// </summary>
        public const string JsonWebSignitureMember = "JsonWebSignature";

        /// <summary>
        /// Certificate password member name
        /// </summary>
        public const string CertificatePasswordMember = "CertificatePassword";

        /// <summary>
        /// Method name to execute a restful web service.
        /// </summary>
        public const string ExecuteRestfulWebService = "ExecuteRestfulWebService";

        /// <summary>
        /// Uri
        /// </summary>
        public const string Uri = "Uri";

        /// <summary>
        /// Request
        /// </summary>
        public const string Request = "Request";

        /// <summary>
        /// Http verb
        /// </summary>
        public const string HttpVerb = "HttpVerb";

        /// <summary>
        /// Restful expressions
        /// </summary>
        public const string RestfulExpressions = "Expressions";

        /// <summary>
        /// Expression value
        /// </summary>
        public const string ExpressionValue = "Value";

        /// <summary>
        /// Web service id
        /// </summary>
        public const string WebServiceId = "WebServiceId";

        /// <summary>
        /// Web service name
        /// </summary>
        public const string WebServiceName = "WebServiceName";

        /// <summary>
        /// Restful service output entity tag
        /// </summary>
        public const string RestfulServiceOutputEntity = "restfulServiceOutputEntity";

        /// <summary>
        /// Response
        /// </summary>
        public const string Response = "Response";

        /// <summary>
        /// Website parameter
        /// </summary>
        public const string SiteIdentityParameter = "siteIdentity";

        /// <summary>
        /// List parameter
        /// </summary>
        public const string ListParameter = "list";

        /// <summary>
        /// List parameter XmlTag
        /// </summary>
        public const string ListTag = "List";

        /// <summary>
        /// xml tag for fields
        /// </summary>
        public const string MetadataFields = "fields";

        /// <summary>
        /// Folder parameter.
        /// </summary>
        public const string FolderParameter = "folder";

        /// <summary>
        /// Repository id tag
        /// </summary>
        public const string RepositoryIdMember = "RepositoryId";

        /// <summary>
        /// Name tag
        /// </summary>
        public const string NameMember = "Name";

        /// <summary>
        /// Parent folder id tag
        /// </summary>
        public const string ParentFolderIdMember = "ParentFolderId";
 
        /// <summary>
        /// Document save path
        /// </summary>
        public const string DocumentSavePath = "documentSavePath";

        /// <summary>
        /// Document id parameter.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification = "Ok")]
        public const string CmisDocumentId = "documentId";

        /// <summary>
        /// Document name tag
        /// </summary>
        public const string DocumentName = "DocumentName";

        /// <summary>
        /// Item name attribute.
        /// </summary>
        public const string ItemName = "itemName";

        /// <summary>
        /// Document Save Path XMl tag
        /// </summary>
        public const string JobIdentity = "jobIdentity";

        /// <summary>
        /// Working copy id parameter.
        /// </summary>
        public const string CmisWorkingCopyId = "pwcCopyId";

        /// <summary>
        /// Unique identifier tag
        /// </summary>
        public const string UniqueIdentifier = "mappedGuid";

        /// <summary>
        /// Return value attribute.
        /// </summary>
        public const string ReturnValue = "Return Value";

        /// <summary>
        /// Search criteria attribute.
        /// </summary>
        public const string SearchCriteria = "searchCriteria";

        /// <summary>
        /// Script tag in the Service definition xml
        /// </summary>
        public const string Script = "Script";

        /// <summary>
        /// RuleInputs tag name
        /// </summary>
        public const string RuleInputs = "RuleInputs";

        /// <summary>
        /// Rule scope attribute
        /// </summary>
        public const string RuleScope = "Scope";

        /// <summary>
        /// Id tag name.
        /// </summary>
        public const string IdXmlTag = "Id";

        /// <summary>
        ///  Export connector input XML Tag.
        /// </summary>
        public const string ExportConnectorInputXmlTag = "exportConnectorInput";

        /// <summary>
        /// Get document input XML Tag.
        /// </summary>
        public const string GetDocumentInputXmlTag = "getDocumentInput";

        /// <summary>
        /// Get document save path tag.
        /// </summary>
        public const string GetDocumentSavePath = "DocumentSavePath";

        /// <summary>
        /// Get document mapped guid tag.
        /// </summary>
        public const string GetDocumentMappedGuid = "MappedGuid";

        /// <summary>
        /// Get document StoreAsCaptureDocument
        /// </summary>
        public const string StoreAsCaptureDocument = "StoreAsCaptureDocument";

        /// <summary>
        /// Document id XML Tag.
        /// </summary>
        public const string DocumentIdXmlTag = "DocumentId";

        /// <summary>
        /// Document id XML Tag.
        /// </summary>
        public const string FolderIdXmlTag = "FolderId";

        /// <summary>
        /// Input source XML Tag.
        /// </summary>
        public const string InputSourceXmlTag = "InputSource";

        /// <summary>
        /// Input source type XML Tag.
        /// </summary>
        public const string InputSourceTypeXmlTag = "InputSourceType";

        /// <summary>
        /// TakePageImageFromRendition XML Tag.
        /// </summary>
        public const string TakePageImageFromRenditionXmlTag = "TakePageImageFromRendition";

        /// <summary>
        /// Page rendition number XML Tag.
        /// </summary>
        public const string PageRenditionNumberXmlTag = "PageRenditionNumber";

        /// <summary>
        /// RuleInputType attribute name
        /// </summary>
        public const string RuleInputType = "RuleInputType";

        /// <summary>
        /// The variables tag name.
        /// </summary>
        public const string Variables = "variables";

        /// <summary>
        /// The target doc url attribute tag name.
        /// </summary>
        public const string SharepointTargetDocUrl = "targetDocUrl";

        /// <summary>
        /// The category.
        /// </summary>
        public const string Category = "Category";

        /// <summary>
        /// The location.
        /// </summary>
        public const string Location = "Location";

        /// <summary>
        /// The base type id field name, used in the CMIS user metadata type refresh history tgw record
        /// </summary>
        public const string BaseTypeIdField = "Base Type Id";

        /// <summary>
        /// The capture cleanup worker task timeout interval in seconds (30 minutes)
        /// </summary>
        public const int CaptureCleanupTimeoutIntervalInSecs = 30 /* min */ * 60;

        /// <summary>
        /// The reporting system task timeout interval seconds (30 minutes)
        /// </summary>
        public const int ReportingSystemTaskTimeoutIntervalInSecs = 30 /* min */ * 60;

        /// <summary>
        /// The Account Name parameter in the Email contact Data export config setting
        /// </summary>
        public const string AccountName = "AccountName";

        /// <summary>
        /// The User filter data parameter in the Email contact Data export config setting
        /// </summary>
        public const string UserFilterData = "UserFilterData";

        /// <summary>
        /// The session variable.
        /// </summary>
        public const string Session = "session";

        /// <summary>
        /// String type.
        /// </summary>
        public const string StringType = "System.String";

        /// <summary>
        /// The activity variant description format string -- defines the order of the data portions instead of hardcoding.
        /// Format: Activity name - Variant name - Process Name - Process Version
        /// ACTIVITY VARIANT
        /// </summary>
        public const string ActivityVariantDescription = "{0} - {1} - {2} - {3}";

        /// <summary>
        /// Update complex variable action parameter.
        /// </summary>
        public const string UpdateComplexVariableActionParameter = "updateComplexVariableAction";

        /// <summary>
        /// Current process identity member name to pass the current execution process identity
        /// </summary>
        public const string CurrentProcessIdentityMember = "CurrentProcessIdentity";

        /// <summary>
        /// Complex variable GetRows action return type.
        /// </summary>
        public const string ComplexVariableGetRowsReturnType = "Agility.Sdk.Model.Variables.ComplexVariableActionOutput";

        /// <summary>
        /// Complex variable GetRows action return variable.
        /// </summary>
        public const string ComplexVariableGetRowsReturnVariable = "ComplexVariableValue";

        /// <summary>
        /// RowCount tag
        /// </summary>
        public const string RowCount = "RowCount";
        
        /// <summary>
        /// ComplexVariableValue member name
        /// </summary>
        public const string ComplexVariableValueMember = "ComplexVariableValue";
        
        /// <summary>
        /// Complex variable action member name.
        /// </summary>
        public const string ComplexVariableActionMember = "Action";

        /// <summary>
        /// The column data member name in a complex variable.
        /// </summary>
        public const string ComplexVariableColumnDataMember = "ColumnData";

        /// <summary>
        /// A NewLine constant
        /// </summary>
        public const string NewLine = "\r\n";

        /// <summary>
        /// Variable id member name.
        /// </summary>
        public const string ComplexVariableVariableIdMember = "VariableId";

        /// <summary>
        /// The data model field length.
        /// </summary>
        public const int DataModelFieldLength = 40;

        /// <summary>
        /// The default CSV columns delimiter
        /// </summary>
        public const string CommaDelimiter = ",";

        /// <summary>
        /// Double quote character
        /// </summary>
        public const string DoubleQuote = "\"";

        /// <summary>
        /// Two double quotes characters
        /// </summary>
        public const string TwoDoubleQuotes = "\"\"";

        /// <summary>
        /// String representation of a newline
        /// </summary>
        public const string NewLineFormat = @"\n";

        /// <summary>
        /// Core logging variables.
        /// </summary>
        public const string LoggerName = "KTALog";

        /// <summary>
        /// The core worker thread logging variables.
        /// </summary>
        public const string CoreWorkerLoggerName = "KTACoreWorkerLog";

        /// <summary>
        /// The database logging format.
        /// </summary>
        public const string LoggerDateTimeFormat = "yyyy-MM-dd HH:mm:ss.fff";

        /// <summary>
        /// App settings name. Using this setting, I will show the generic error message instead of the Stack trace in the UI.
        /// </summary>
        public const string UseGenericErrorMessagesAppSettingName = "UseGenericErrorMessages";

        /// <summary>
        /// Service method to fetch values using getSharepointMetadata command.
        /// </summary>
        public const string GetSharePointMetadataInputValues = "GetSharePointMetaDataInputValues";

        /// <summary>
        /// Endpoint address binding name of IAssemblyExecutor
        /// </summary>
        public const string AssemblyExecutorServiceBindingName = "AssemblyExecutorBinding_Service";
        
        #region Direct Ingest

        /// <summary>
        /// The concurrent thread pool size for direct ingest
        /// </summary>
        public const int MaximumDirectIngestThreads = 1;

        /// <summary>
        /// The duration in seconds for a direct ingest processing slot
        /// </summary>
        public const int DirectIngestBurstDurationInSeconds = 600;

        /// <summary>
        /// The task timeout interval for direct ingest processes
        /// </summary>
        public const int DirectIngestTimeoutInSeconds = 7200; // 120 mins

        /// <summary>
        /// The task timeout interval for direct ingest confirm processes
        /// </summary>
        public const int DirectIngestConfirmTimeoutInSeconds = 300; // 5 mins
        
        /// <summary>
        /// Direct ingest is utc time
        /// </summary>
        public const bool IsUtcTime = true;

        #endregion

        /// <summary>
        /// DisallowDesignerSession Header Name
        /// </summary>
        public const string DisallowDesignerSessionHeaderName = "DisallowDesignerSession";

        /// <summary>
        /// Base tenant id to resolve the deployment id from.
        /// </summary>
        public const string BaseDeploymentId = "3989954464B84D9A844E3274020D2CC4";
        
        /// <summary>
        /// The target form parameter.
        /// </summary>
        public const string TargetFormParameter = "?targetForm=";

        /// <summary>
        /// The image asset id used in the image test.
        /// </summary>
        public const string TestImageAssetId = "DA5B4C07963C434B88F6CA52D606C288";

        /// <summary>
        /// The top level mapping form control strings.
        /// </summary>
        public const string TopLevelMapping = "Top level";

        /// <summary>
        /// The child level mapping form control strings.
        /// </summary>
        public const string ChildLevelMapping = "Child level";

        /// <summary>
        /// The update data list variable action name.
        /// </summary>
        public const string UpdateDataListVariableActionParamName = "updateDataListVariableAction";

        /// <summary>
        /// The data list variable value member name.
        /// </summary>
        public const string UpdateDataListVariableValueMemberName = "DataListVariableValue";

        /// <summary>
        /// The data list variable value member name.
        /// </summary>
        public const string UpdateDataListVariableMemberDataModelId = "DataModelId";

        /// <summary>
        /// The data list variable value member name.
        /// </summary>
        public const string IsTopLevelMapping = "IsTopLevelMapping";

        /// <summary>
        /// The field data member name in the data list variable value.
        /// </summary>
        public const string UpdateDataListVariableFieldDataMemberName = "FieldData";

        /// <summary>
        /// The data list variable action output type.
        /// </summary>
        public const string DataListVariableActionOutputType = "Agility.Sdk.Model.Variables.DataListVariableActionOutput";
        
        /// <summary>
        /// The default package content size for the Imaging API, in MB
        /// </summary>
        public const int PackageContentMaxSizeInMb = 2000;

        /// <summary>
        /// The maximum size of data storeable in the Sql Server data type.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        public const long SqlServerBlobStorageMaxSize = 2000000000;

        /// <summary>
        /// TaldeRo part.
        /// </summary>
        public const string TaldeRoPart = @"/TaldeRo";

        /// <summary>
        /// The is search top level mapping attribute used in CaptureDataToStateRequest.
        /// </summary>
        public const string IsSearchTopLevelMapping = "IsSearchTopLevelMapping";

            /// <summary>
        /// Starting indicator of email code delete section.
        /// </summary>
        public const string TMSEMailBodyRemoveSectionStart = "<!--RemoveSectionStart-->";

        /// <summary>
        /// Ending indicator of email code delete section.
        /// </summary>
        public const string TMSEMailBodyRemoveSectionEnd = "<!--RemoveSectionEnd-->";

        /// <summary>
        /// Field name.
        /// </summary>
        public const string FieldName = "FieldName";
        
        /// <summary>
        /// Regular expression for a JWT Signature.
        /// </summary>
        public const string JWTSignatureFormatRegex = @"^[A-Za-z0-9-_]*\.[A-Za-z0-9-_]*\.[A-Za-z0-9-_]*$";

        /// <summary>
        /// Integration server thread pool name.
        /// </summary>
        public const string IntegrationServerThreadPool = "Integration Server Thread Pool";

        /// <summary>
        /// Azure settings maximum retry attempt
        /// </summary>
        public const string AzureBlobStoragesettingsMaxRetryAttempts = "5";

        /// <summary>
        /// Azure settings delta back off
        /// </summary>
        public const string AzureBlobStorageSettingsDeltaBackoffMs = "60000";

        /// <summary>
        /// Azure setting maximum  execution time.
        /// </summary>
        public const string AzureBlobStorageSettingsMaxExecutionTimeSec = "7200";

        /// <summary>
        /// Connection string Encrypt Key.
        /// </summary>
        public const string ConnectionStringEncryptKey = "Encrypt";

        /// <summary>
        /// User-Agent custom header name.
        /// </summary>
        public const string UserAgentCustomHeaderName = "User-Agent";

        /// <summary>
        /// Referer custom header name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct the spelling of 'Referer' in member name 'ServerConstants.RefererCustomHeaderName'", Justification = "Referer is valid")]
        public const string RefererCustomHeaderName = "Referer";

        /// <summary>
        /// The file name of the key used to sign generated assemblies.
        /// </summary>
        public static readonly string KeyValueSignFileName = "GenerateAssembly";

        /// <summary>
        /// The extension of the key file used to sign generated assemblies.
        /// </summary>
        public static readonly string KeyValueSignFileExtension = ".snk";

        /// <summary>
        /// The id shared by all tenants.
        /// </summary>
        public static readonly string CommonTenantId = "287A28FC392E4225B50B72A89E0134F5";

        /// <summary>
        /// The code shared by all tenants.
        /// </summary>
        public static readonly string CommonTenantCode = "{_ALL_TENANTS_}";

        /// <summary>
        /// Transformation page count annual license id.
        /// </summary>
        public static readonly int TransformationPageCountAnnualLicense = 108;

        /// <summary>
        /// Transformation page count reserve annual license id.
        /// </summary>
        public static readonly int TransformationPageCountReserveAnnualLicense = 109;

        /// <summary>
        /// Number of days before a license expires to warn about it.
        /// </summary>
        public static readonly int LicenseExpirationWarningDays = 30;

        /// <summary>
        /// Start row html tag.
        /// </summary>
        public static readonly string StartRowTag = "<tr>";

        /// <summary>
        /// End row html tag.
        /// </summary>
        public static readonly string EndRowTag = "</tr>";

        /// <summary>
        /// Start column html tag.
        /// </summary>
        public static readonly string StartColumnTag = "<td>";

        /// <summary>
        /// End column html tag.
        /// </summary>
        public static readonly string EndColumnTag = "</td>";

        /// <summary>
        /// The management console enable key.
        /// </summary>
        public static readonly string ManagementConsoleEnableKey = "9D7F93EDEBFC4343AC609D27DC6ADC35";

        /// <summary>
        /// LLM license id.
        /// </summary>
        public static readonly int LLMLicenseID = 116;

        /// <summary>
        /// Indexing page count license id.
        /// </summary>
        public static readonly int TaldeRoIndexingPageCountLicenseID = 118;

        /// <summary>
        /// Imaging page count license id.
        /// </summary>
        public static readonly int TaldeRoImagingPageCountLicenseID = 106;

        /// <summary>
        /// Imaging page count reserve license id.
        /// </summary>
        public static readonly int TaldeRoImagingPageCountReserveLicenseID = 107;

        /// <summary>
        /// Clarity license id.
        /// </summary>
        public static readonly int TungstenClarityLicenseID = 215;

        /// <summary>
        /// Check processing worldwide license id.
        /// </summary>
        public static readonly int TungstenTransformationCheckProcessingWorldwideLicenseID = 219;

        /// <summary>
        /// Check processing US high accuracy license id.
        /// </summary>
        public static readonly int TungstenTransformationCheckProcessingUSHighAccuracyLicenseID = 220;

        /// <summary>
        /// Check usability license id.
        /// </summary>
        public static readonly int TungstenTransformationCheckUsabilityLicenseID = 221;

        /// <summary>
        /// Cursive handprint license id.
        /// </summary>
        public static readonly int TungstenTransformationCursiveHandprintLicenseID = 222;

        /// <summary>
        /// Font placeholder.
        /// </summary>
        public static readonly string FontPlaceholder = "FontPlaceholder";

        /// <summary>
        /// Font base colour placeholder.
        /// </summary>
        public static readonly string FontBaseColourPlaceholder = "FontBaseColourPlaceholder";
        #region TransformationService Dot Net Core

        /// <summary>
        /// The tungsten agility pipe run dot net core.
        ///This should be similar as defined in C# WinCore project "namedPipeHanlder.cs".
        /// </summary>
        public static readonly string TungstenAgilityPipeRunDotNetCore = "TungstenAgilityPipeRunDotNetCore";

        ///     <summary>
        ///         The dot net core exe name.
        ///     </summary>
        public static readonly string DotNetCoreExeName = "DalsaTix.Core.DotNetCore.exe";

        /// <summary>
        /// The .net core application path
        /// </summary>
        public static readonly string ApplicationPath = @"\bin";

        /// <summary>
        ///     The application folder name.
        /// </summary>
        public static readonly string ApplicationFolderName = "DotNetCore";

        /// <summary>
        /// The dot net core stream buffer size.
        /// </summary>
        public static readonly int DotNetCoreStreamBufferSize = 1024;

        /// <summary>
        /// The dll extension.
        /// </summary>
        public static readonly string DllExtension = ".dll";

        /// <summary>
        /// The dot net core connection timeout in seconds (this is the default)
        /// </summary>
        public const int DotNetCoreConnectionTimeoutInSecs = 3000;
        #endregion
        #region TungstenAgilityPipeProcessingServer

        /// <summary>
        /// The start range for KTA custom error codes.
        /// </summary>
        internal const int ErrorCodesStart = -2147199999;
        #endregion

        /// <summary>
        /// The duplicate name format.
        /// </summary>
        internal const string DuplicateNameFormat = "Copy {0} of {1}";
    }
}
