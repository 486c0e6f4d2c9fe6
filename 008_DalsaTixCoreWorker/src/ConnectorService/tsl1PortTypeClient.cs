namespace DalsaTix.Core.Worker.ConnectorService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class tsl1PortTypeClient : System.ServiceModel.ClientBase<tsl1PortType>, tsl1PortType {
        
        public tsl1PortTypeClient() {
        }
        
        public tsl1PortTypeClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public tsl1PortTypeClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public tsl1PortTypeClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public tsl1PortTypeClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetInterfacePropertiesOutput tsl1PortType.GetInterfaceProperties(GetInterfacePropertiesInput request) {
            return base.Channel.GetInterfaceProperties(request);
        }
        
        public InterfaceProperties GetInterfaceProperties(byte[] credentials, GetInterfaceProperties GetInterfaceProperties1) {
            GetInterfacePropertiesInput inValue = new GetInterfacePropertiesInput();
            inValue.credentials = credentials;
            inValue.GetInterfaceProperties = GetInterfaceProperties1;
            GetInterfacePropertiesOutput retVal = ((tsl1PortType)(this)).GetInterfaceProperties(inValue);
            return retVal.InterfaceProperties;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        openArchivePdfOutput tsl1PortType.openArchivePdf(openArchivePdfInput request) {
            return base.Channel.openArchivePdf(request);
        }
        
        public byte[] openArchivePdf(byte[] credentials, OpenRequest OpenArchiveMsgPdf) {
            openArchivePdfInput inValue = new openArchivePdfInput();
            inValue.credentials = credentials;
            inValue.OpenArchiveMsgPdf = OpenArchiveMsgPdf;
            openArchivePdfOutput retVal = ((tsl1PortType)(this)).openArchivePdf(inValue);
            return retVal.PdfData;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SendSimpleMessageOutput tsl1PortType.SendSimpleMessage(SendSimpleMessageInput request) {
            return base.Channel.SendSimpleMessage(request);
        }
        
        public ok SendSimpleMessage(byte[] credentials, SendSimpleMessage SendSimpleMessage1) {
            SendSimpleMessageInput inValue = new SendSimpleMessageInput();
            inValue.credentials = credentials;
            inValue.SendSimpleMessage = SendSimpleMessage1;
            SendSimpleMessageOutput retVal = ((tsl1PortType)(this)).SendSimpleMessage(inValue);
            return retVal.ok;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SendMessageOutput tsl1PortType.SendMessage(SendMessageInput request) {
            return base.Channel.SendMessage(request);
        }
        
        public SendMessageResponse SendMessage(byte[] credentials, SendMessage SendMessage1) {
            SendMessageInput inValue = new SendMessageInput();
            inValue.credentials = credentials;
            inValue.SendMessage = SendMessage1;
            SendMessageOutput retVal = ((tsl1PortType)(this)).SendMessage(inValue);
            return retVal.SendMessageResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ReceiveMessageOutput tsl1PortType.ReceiveMessage(ReceiveMessageInput request) {
            return base.Channel.ReceiveMessage(request);
        }
        
        public ReceiveMessageResponse ReceiveMessage(byte[] credentials, ReceiveMessage ReceiveMessage1) {
            ReceiveMessageInput inValue = new ReceiveMessageInput();
            inValue.credentials = credentials;
            inValue.ReceiveMessage = ReceiveMessage1;
            ReceiveMessageOutput retVal = ((tsl1PortType)(this)).ReceiveMessage(inValue);
            return retVal.ReceiveMessageResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        receiveTextOutput tsl1PortType.receiveText(receiveTextInput request) {
            return base.Channel.receiveText(request);
        }
        
        public TextMessage receiveText(byte[] credentials, ReceiveRequest ReceiveTextMessage) {
            receiveTextInput inValue = new receiveTextInput();
            inValue.credentials = credentials;
            inValue.ReceiveTextMessage = ReceiveTextMessage;
            receiveTextOutput retVal = ((tsl1PortType)(this)).receiveText(inValue);
            return retVal.TextMessage;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        receivePdfOutput tsl1PortType.receivePdf(receivePdfInput request) {
            return base.Channel.receivePdf(request);
        }
        
        public PdfMessage receivePdf(byte[] credentials, ReceiveRequest ReceivePdfMessage) {
            receivePdfInput inValue = new receivePdfInput();
            inValue.credentials = credentials;
            inValue.ReceivePdfMessage = ReceivePdfMessage;
            receivePdfOutput retVal = ((tsl1PortType)(this)).receivePdf(inValue);
            return retVal.PdfMessage;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ReceiveNotificationOutput tsl1PortType.ReceiveNotification(ReceiveNotificationInput request) {
            return base.Channel.ReceiveNotification(request);
        }
        
        public Notification ReceiveNotification(byte[] credentials, ReceiveRequest ReceiveNotification1) {
            ReceiveNotificationInput inValue = new ReceiveNotificationInput();
            inValue.credentials = credentials;
            inValue.ReceiveNotification = ReceiveNotification1;
            ReceiveNotificationOutput retVal = ((tsl1PortType)(this)).ReceiveNotification(inValue);
            return retVal.Notification;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ConfirmMessageOutput tsl1PortType.ConfirmMessage(ConfirmMessageInput request) {
            return base.Channel.ConfirmMessage(request);
        }
        
        public ok ConfirmMessage(byte[] credentials, ConfirmMessage ConfirmMessage1) {
            ConfirmMessageInput inValue = new ConfirmMessageInput();
            inValue.credentials = credentials;
            inValue.ConfirmMessage = ConfirmMessage1;
            ConfirmMessageOutput retVal = ((tsl1PortType)(this)).ConfirmMessage(inValue);
            return retVal.ok;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ViewMessageOutput tsl1PortType.ViewMessage(ViewMessageInput request) {
            return base.Channel.ViewMessage(request);
        }
        
        public ViewMessageResponse ViewMessage(byte[] credentials, ViewMessage ViewMessage1) {
            ViewMessageInput inValue = new ViewMessageInput();
            inValue.credentials = credentials;
            inValue.ViewMessage = ViewMessage1;
            ViewMessageOutput retVal = ((tsl1PortType)(this)).ViewMessage(inValue);
            return retVal.ViewMessageResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        TrackMessageOutput tsl1PortType.TrackMessage(TrackMessageInput request) {
            return base.Channel.TrackMessage(request);
        }
        
        public TrackMessageResponse TrackMessage(byte[] credentials, TrackMessage TrackMessage1) {
            TrackMessageInput inValue = new TrackMessageInput();
            inValue.credentials = credentials;
            inValue.TrackMessage = TrackMessage1;
            TrackMessageOutput retVal = ((tsl1PortType)(this)).TrackMessage(inValue);
            return retVal.TrackMessageResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMessageEntryOutput tsl1PortType.GetMessageEntry(GetMessageEntryInput request) {
            return base.Channel.GetMessageEntry(request);
        }
        
        public MessageEntryType GetMessageEntry(byte[] credentials, GetMessageEntry GetMessageEntry1) {
            GetMessageEntryInput inValue = new GetMessageEntryInput();
            inValue.credentials = credentials;
            inValue.GetMessageEntry = GetMessageEntry1;
            GetMessageEntryOutput retVal = ((tsl1PortType)(this)).GetMessageEntry(inValue);
            return retVal.MessageEntry;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CancelMessageOutput tsl1PortType.CancelMessage(CancelMessageInput request) {
            return base.Channel.CancelMessage(request);
        }
        
        public ok CancelMessage(byte[] credentials, CancelMessage CancelMessage1) {
            CancelMessageInput inValue = new CancelMessageInput();
            inValue.credentials = credentials;
            inValue.CancelMessage = CancelMessage1;
            CancelMessageOutput retVal = ((tsl1PortType)(this)).CancelMessage(inValue);
            return retVal.ok;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ReactivateMessageOutput tsl1PortType.ReactivateMessage(ReactivateMessageInput request) {
            return base.Channel.ReactivateMessage(request);
        }
        
        public ok ReactivateMessage(byte[] credentials, ReactivateMessage ReactivateMessage1) {
            ReactivateMessageInput inValue = new ReactivateMessageInput();
            inValue.credentials = credentials;
            inValue.ReactivateMessage = ReactivateMessage1;
            ReactivateMessageOutput retVal = ((tsl1PortType)(this)).ReactivateMessage(inValue);
            return retVal.ok;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        TestFolderExportOutput tsl1PortType.TestFolderExport(TestFolderExportInput request) {
            return base.Channel.TestFolderExport(request);
        }
        
        public ok TestFolderExport(byte[] credentials, TestFolderExport TestFolderExport1) {
            TestFolderExportInput inValue = new TestFolderExportInput();
            inValue.credentials = credentials;
            inValue.TestFolderExport = TestFolderExport1;
            TestFolderExportOutput retVal = ((tsl1PortType)(this)).TestFolderExport(inValue);
            return retVal.ok;
        }
    }
}
