namespace DalsaTix.Core.Worker.ConnectorService {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.obdera.com/2005/MicroWorkflows")]
    public partial class ReceiveMessageResponse : object, System.ComponentModel.INotifyPropertyChanged {
        
        private MessageEntryType[] headerField;
        
        private ReceiveMessageResponseImageView[] imageViewField;
        
        private RecMessageAttachmentType[] selectedContentField;
        
        private ExtensionType extensionsField;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("MessageEntry", IsNullable=false)]
        public MessageEntryType[] Header {
            get {
                return this.headerField;
            }
            set {
                this.headerField = value;
                this.RaisePropertyChanged("Header");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ImageView", Order=1)]
        public ReceiveMessageResponseImageView[] ImageView {
            get {
                return this.imageViewField;
            }
            set {
                this.imageViewField = value;
                this.RaisePropertyChanged("ImageView");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=2)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Attachment", IsNullable=false)]
        public RecMessageAttachmentType[] SelectedContent {
            get {
                return this.selectedContentField;
            }
            set {
                this.selectedContentField = value;
                this.RaisePropertyChanged("SelectedContent");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public ExtensionType Extensions {
            get {
                return this.extensionsField;
            }
            set {
                this.extensionsField = value;
                this.RaisePropertyChanged("Extensions");
            }
        }

        /// <remarks/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obdera.com/2005/MicroWorkflows")]
    public partial class MessageEntryType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private byte[] correlationField;
        
        private MessageEntryGeneralType generalField;
        
        private MessageEntryReceptionType receptionField;
        
        private MessageEntryRoutingType routingField;
        
        private MessageEntryDeliveryType deliveryField;
        
        private MessageEntryStateType stateField;
        
        private MessageEntryRootXmlType rootXmlField;
        
        private ExtensionFieldType[] extensionFieldField;
        
        private RecipientType originatorField;
        
        private RecipientType recipientField;
        
        private ExtensionType extensionsField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary", Order=0)]
        public byte[] Correlation {
            get {
                return this.correlationField;
            }
            set {
                this.correlationField = value;
                this.RaisePropertyChanged("Correlation");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public MessageEntryGeneralType General {
            get {
                return this.generalField;
            }
            set {
                this.generalField = value;
                this.RaisePropertyChanged("General");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public MessageEntryReceptionType Reception {
            get {
                return this.receptionField;
            }
            set {
                this.receptionField = value;
                this.RaisePropertyChanged("Reception");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public MessageEntryRoutingType Routing {
            get {
                return this.routingField;
            }
            set {
                this.routingField = value;
                this.RaisePropertyChanged("Routing");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public MessageEntryDeliveryType Delivery {
            get {
                return this.deliveryField;
            }
            set {
                this.deliveryField = value;
                this.RaisePropertyChanged("Delivery");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public MessageEntryStateType State {
            get {
                return this.stateField;
            }
            set {
                this.stateField = value;
                this.RaisePropertyChanged("State");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public MessageEntryRootXmlType RootXml {
            get {
                return this.rootXmlField;
            }
            set {
                this.rootXmlField = value;
                this.RaisePropertyChanged("RootXml");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ExtensionField", Order=7)]
        public ExtensionFieldType[] ExtensionField {
            get {
                return this.extensionFieldField;
            }
            set {
                this.extensionFieldField = value;
                this.RaisePropertyChanged("ExtensionField");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public RecipientType Originator {
            get {
                return this.originatorField;
            }
            set {
                this.originatorField = value;
                this.RaisePropertyChanged("Originator");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public RecipientType Recipient {
            get {
                return this.recipientField;
            }
            set {
                this.recipientField = value;
                this.RaisePropertyChanged("Recipient");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public ExtensionType Extensions {
            get {
                return this.extensionsField;
            }
            set {
                this.extensionsField = value;
                this.RaisePropertyChanged("Extensions");
            }
        }

        /// <remarks/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obdera.com/2005/MicroWorkflows")]
    public partial class MessageEntryGeneralType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string messageIDField;
        
        private string ownerReferenceField;
        
        private string customField1Field;
        
        private string customField2Field;
        
        private string customField3Field;
        
        private string customField4Field;
        
        private string namePostedField;
        
        private string fileNameField;
        
        private string subjectField;
        
        private int pagesField;
        
        private bool docClassTextField;
        
        private bool docClassImageField;
        
        private bool docClassBinaryField;
        
        private bool docClassVoiceField;
        
        private MessageEntryGeneralTypeTrigger triggerField;
        
        private bool fromActionField;
        
        private bool fromLeastCostRoutingField;
        
        private ExtensionType extensionsField;
        
        public MessageEntryGeneralType() {
            this.pagesField = 0;
            this.docClassTextField = false;
            this.docClassImageField = false;
            this.docClassBinaryField = false;
            this.docClassVoiceField = false;
            this.triggerField = MessageEntryGeneralTypeTrigger.MESSAGE;
            this.fromActionField = false;
            this.fromLeastCostRoutingField = false;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString", Order=0)]
        public string MessageID {
            get {
                return this.messageIDField;
            }
            set {
                this.messageIDField = value;
                this.RaisePropertyChanged("MessageID");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString", Order=1)]
        public string OwnerReference {
            get {
                return this.ownerReferenceField;
            }
            set {
                this.ownerReferenceField = value;
                this.RaisePropertyChanged("OwnerReference");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString", Order=2)]
        public string CustomField1 {
            get {
                return this.customField1Field;
            }
            set {
                this.customField1Field = value;
                this.RaisePropertyChanged("CustomField1");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString", Order=3)]
        public string CustomField2 {
            get {
                return this.customField2Field;
            }
            set {
                this.customField2Field = value;
                this.RaisePropertyChanged("CustomField2");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString", Order=4)]
        public string CustomField3 {
            get {
                return this.customField3Field;
            }
            set {
                this.customField3Field = value;
                this.RaisePropertyChanged("CustomField3");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString", Order=5)]
        public string CustomField4 {
            get {
                return this.customField4Field;
            }
            set {
                this.customField4Field = value;
                this.RaisePropertyChanged("CustomField4");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString", Order=6)]
        public string NamePosted {
            get {
                return this.namePostedField;
            }
            set {
                this.namePostedField = value;
                this.RaisePropertyChanged("NamePosted");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString", Order=7)]
        public string FileName {
            get {
                return this.fileNameField;
            }
            set {
                this.fileNameField = value;
                this.RaisePropertyChanged("FileName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString", Order=8)]
        public string Subject {
            get {
                return this.subjectField;
            }
            set {
                this.subjectField = value;
                this.RaisePropertyChanged("Subject");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public int Pages {
            get {
                return this.pagesField;
            }
            set {
                this.pagesField = value;
                this.RaisePropertyChanged("Pages");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool DocClassText {
            get {
                return this.docClassTextField;
            }
            set {
                this.docClassTextField = value;
                this.RaisePropertyChanged("DocClassText");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool DocClassImage {
            get {
                return this.docClassImageField;
            }
            set {
                this.docClassImageField = value;
                this.RaisePropertyChanged("DocClassImage");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool DocClassBinary {
            get {
                return this.docClassBinaryField;
            }
            set {
                this.docClassBinaryField = value;
                this.RaisePropertyChanged("DocClassBinary");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool DocClassVoice {
            get {
                return this.docClassVoiceField;
            }
            set {
                this.docClassVoiceField = value;
                this.RaisePropertyChanged("DocClassVoice");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        [System.ComponentModel.DefaultValueAttribute(MessageEntryGeneralTypeTrigger.MESSAGE)]
        public MessageEntryGeneralTypeTrigger Trigger {
            get {
                return this.triggerField;
            }
            set {
                this.triggerField = value;
                this.RaisePropertyChanged("Trigger");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool FromAction {
            get {
                return this.fromActionField;
            }
            set {
                this.fromActionField = value;
                this.RaisePropertyChanged("FromAction");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool FromLeastCostRouting {
            get {
                return this.fromLeastCostRoutingField;
            }
            set {
                this.fromLeastCostRoutingField = value;
                this.RaisePropertyChanged("FromLeastCostRouting");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public ExtensionType Extensions {
            get {
                return this.extensionsField;
            }
            set {
                this.extensionsField = value;
                this.RaisePropertyChanged("Extensions");
            }
        }

        /// <remarks/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obdera.com/2005/MicroWorkflows")]
    public partial class MessageEntryReceptionType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private bool completeField;
        
        private bool completeFieldSpecified;
        
        private int errorLevelField;
        
        private string errorCategoryField;
        
        private string errorCodeField;
        
        private string errorTextField;
        
        private string tSIField;
        
        private System.DateTime timeStartField;
        
        private System.DateTime timeEndField;
        
        private bool timeEndFieldSpecified;
        
        private string callerIdField;
        
        private string extensionField;
        
        private string channelField;
        
        private string serverField;
        
        private ExtensionType extensionsField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool Complete {
            get {
                return this.completeField;
            }
            set {
                this.completeField = value;
                this.RaisePropertyChanged("Complete");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CompleteSpecified {
            get {
                return this.completeFieldSpecified;
            }
            set {
                this.completeFieldSpecified = value;
                this.RaisePropertyChanged("CompleteSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int ErrorLevel {
            get {
                return this.errorLevelField;
            }
            set {
                this.errorLevelField = value;
                this.RaisePropertyChanged("ErrorLevel");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString", Order=2)]
        public string ErrorCategory {
            get {
                return this.errorCategoryField;
            }
            set {
                this.errorCategoryField = value;
                this.RaisePropertyChanged("ErrorCategory");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString", Order=3)]
        public string ErrorCode {
            get {
                return this.errorCodeField;
            }
            set {
                this.errorCodeField = value;
                this.RaisePropertyChanged("ErrorCode");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString", Order=4)]
        public string ErrorText {
            get {
                return this.errorTextField;
            }
            set {
                this.errorTextField = value;
                this.RaisePropertyChanged("ErrorText");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString", Order=5)]
        public string TSI {
            get {
                return this.tSIField;
            }
            set {
                this.tSIField = value;
                this.RaisePropertyChanged("TSI");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public System.DateTime TimeStart {
            get {
                return this.timeStartField;
            }
            set {
                this.timeStartField = value;
                this.RaisePropertyChanged("TimeStart");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public System.DateTime TimeEnd {
            get {
                return this.timeEndField;
            }
            set {
                this.timeEndField = value;
                this.RaisePropertyChanged("TimeEnd");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TimeEndSpecified {
            get {
                return this.timeEndFieldSpecified;
            }
            set {
                this.timeEndFieldSpecified = value;
                this.RaisePropertyChanged("TimeEndSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString", Order=8)]
        public string CallerId {
            get {
                return this.callerIdField;
            }
            set {
                this.callerIdField = value;
                this.RaisePropertyChanged("CallerId");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString", Order=9)]
        public string Extension {
            get {
                return this.extensionField;
            }
            set {
                this.extensionField = value;
                this.RaisePropertyChanged("Extension");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString", Order=10)]
        public string Channel {
            get {
                return this.channelField;
            }
            set {
                this.channelField = value;
                this.RaisePropertyChanged("Channel");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString", Order=11)]
        public string Server {
            get {
                return this.serverField;
            }
            set {
                this.serverField = value;
                this.RaisePropertyChanged("Server");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public ExtensionType Extensions {
            get {
                return this.extensionsField;
            }
            set {
                this.extensionsField = value;
                this.RaisePropertyChanged("Extensions");
            }
        }

        /// <remarks/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obdera.com/2005/MicroWorkflows")]
    public partial class MessageEntryRoutingType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string originatorStringField;
        
        private string originatorInfoField;
        
        private string originatorServiceField;
        
        private string originatorGroupField;
        
        private string recipientNameField;
        
        private string recipientStringField;
        
        private string recipientInfoField;
        
        private string recipientServiceField;
        
        private string recipientGroupField;
        
        private string originalRecipientListField;
        
        private string originalRecipientInfoField;
        
        private string originalRecipientServiceField;
        
        private string normalizedOriginatorField;
        
        private string normalizedAddressField;
        
        private string localizedAddressField;
        
        private string nodeListField;
        
        private int recipientIndexField;
        
        private ExtensionType extensionsField;

        public MessageEntryRoutingType() {
            this.recipientIndexField = 0;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString", Order=0)]
        public string OriginatorString {
            get {
                return this.originatorStringField;
            }
            set {
                this.originatorStringField = value;
                this.RaisePropertyChanged("OriginatorString");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString", Order=1)]
        public string OriginatorInfo {
            get {
                return this.originatorInfoField;
            }
            set {
                this.originatorInfoField = value;
                this.RaisePropertyChanged("OriginatorInfo");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString", Order=2)]
        public string OriginatorService {
            get {
                return this.originatorServiceField;
            }
            set {
                this.originatorServiceField = value;
                this.RaisePropertyChanged("OriginatorService");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString", Order=3)]
        public string OriginatorGroup {
            get {
                return this.originatorGroupField;
            }
            set {
                this.originatorGroupField = value;
                this.RaisePropertyChanged("OriginatorGroup");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString", Order=4)]
        public string RecipientName {
            get {
                return this.recipientNameField;
            }
            set {
                this.recipientNameField = value;
                this.RaisePropertyChanged("RecipientName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString", Order=5)]
        public string RecipientString {
            get {
                return this.recipientStringField;
            }
            set {
                this.recipientStringField = value;
                this.RaisePropertyChanged("RecipientString");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString", Order=6)]
        public string RecipientInfo {
            get {
                return this.recipientInfoField;
            }
            set {
                this.recipientInfoField = value;
                this.RaisePropertyChanged("RecipientInfo");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString", Order=7)]
        public string RecipientService {
            get {
                return this.recipientServiceField;
            }
            set {
                this.recipientServiceField = value;
                this.RaisePropertyChanged("RecipientService");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString", Order=8)]
        public string RecipientGroup {
            get {
                return this.recipientGroupField;
            }
            set {
                this.recipientGroupField = value;
                this.RaisePropertyChanged("RecipientGroup");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString", Order=9)]
        public string OriginalRecipientList {
            get {
                return this.originalRecipientListField;
            }
            set {
                this.originalRecipientListField = value;
                this.RaisePropertyChanged("OriginalRecipientList");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString", Order=10)]
        public string OriginalRecipientInfo {
            get {
                return this.originalRecipientInfoField;
            }
            set {
                this.originalRecipientInfoField = value;
                this.RaisePropertyChanged("OriginalRecipientInfo");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString", Order=11)]
        public string OriginalRecipientService {
            get {
                return this.originalRecipientServiceField;
            }
            set {
                this.originalRecipientServiceField = value;
                this.RaisePropertyChanged("OriginalRecipientService");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString", Order=12)]
        public string NormalizedOriginator {
            get {
                return this.normalizedOriginatorField;
            }
            set {
                this.normalizedOriginatorField = value;
                this.RaisePropertyChanged("NormalizedOriginator");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString", Order=13)]
        public string NormalizedAddress {
            get {
                return this.normalizedAddressField;
            }
            set {
                this.normalizedAddressField = value;
                this.RaisePropertyChanged("NormalizedAddress");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString", Order=14)]
        public string LocalizedAddress {
            get {
                return this.localizedAddressField;
            }
            set {
                this.localizedAddressField = value;
                this.RaisePropertyChanged("LocalizedAddress");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString", Order=15)]
        public string NodeList {
            get {
                return this.nodeListField;
            }
            set {
                this.nodeListField = value;
                this.RaisePropertyChanged("NodeList");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public int RecipientIndex {
            get {
                return this.recipientIndexField;
            }
            set {
                this.recipientIndexField = value;
                this.RaisePropertyChanged("RecipientIndex");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public ExtensionType Extensions {
            get {
                return this.extensionsField;
            }
            set {
                this.extensionsField = value;
                this.RaisePropertyChanged("Extensions");
            }
        }

        /// <remarks/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
