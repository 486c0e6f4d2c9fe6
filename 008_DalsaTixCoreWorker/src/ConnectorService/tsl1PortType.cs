namespace DalsaTix.Core.Worker.ConnectorService
{
    using System.Xml.Serialization;
    using System;
    using System.ServiceModel;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace = "http://www.topcall.com/2005/solution.wsdl", ConfigurationName = "ConnectorService.tsl1PortType")]
    public interface tsl1PortType
    {

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action = "tsl", ReplyAction = "*")]
        [System.ServiceModel.FaultContractAttribute(typeof(result), Action = "tsl", Name = "result", Namespace = "http://www.topcall.com/XMLSchema/2004/tn")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        GetInterfacePropertiesOutput GetInterfaceProperties(GetInterfacePropertiesInput request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action = "tsl", ReplyAction = "*")]
        [System.ServiceModel.FaultContractAttribute(typeof(result), Action = "tsl", Name = "result", Namespace = "http://www.topcall.com/XMLSchema/2004/tn")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        openArchivePdfOutput openArchivePdf(openArchivePdfInput request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action = "tsl", ReplyAction = "*")]
        [System.ServiceModel.FaultContractAttribute(typeof(result), Action = "tsl", Name = "result", Namespace = "http://www.topcall.com/XMLSchema/2004/tn")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        SendSimpleMessageOutput SendSimpleMessage(SendSimpleMessageInput request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action = "tsl", ReplyAction = "*")]
        [System.ServiceModel.FaultContractAttribute(typeof(result), Action = "tsl", Name = "result", Namespace = "http://www.topcall.com/XMLSchema/2004/tn")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        SendMessageOutput SendMessage(SendMessageInput request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action = "tsl", ReplyAction = "*")]
        [System.ServiceModel.FaultContractAttribute(typeof(result), Action = "tsl", Name = "result", Namespace = "http://www.topcall.com/XMLSchema/2004/tn")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        ReceiveMessageOutput ReceiveMessage(ReceiveMessageInput request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action = "tsl", ReplyAction = "*")]
        [System.ServiceModel.FaultContractAttribute(typeof(result), Action = "tsl", Name = "result", Namespace = "http://www.topcall.com/XMLSchema/2004/tn")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        receiveTextOutput receiveText(receiveTextInput request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action = "tsl", ReplyAction = "*")]
        [System.ServiceModel.FaultContractAttribute(typeof(result), Action = "tsl", Name = "result", Namespace = "http://www.topcall.com/XMLSchema/2004/tn")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        receivePdfOutput receivePdf(receivePdfInput request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action = "tsl", ReplyAction = "*")]
        [System.ServiceModel.FaultContractAttribute(typeof(result), Action = "tsl", Name = "result", Namespace = "http://www.topcall.com/XMLSchema/2004/tn")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        ReceiveNotificationOutput ReceiveNotification(ReceiveNotificationInput request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action = "tsl", ReplyAction = "*")]
        [System.ServiceModel.FaultContractAttribute(typeof(result), Action = "tsl", Name = "result", Namespace = "http://www.topcall.com/XMLSchema/2004/tn")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        ConfirmMessageOutput ConfirmMessage(ConfirmMessageInput request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action = "tsl", ReplyAction = "*")]
        [System.ServiceModel.FaultContractAttribute(typeof(result), Action = "tsl", Name = "result", Namespace = "http://www.topcall.com/XMLSchema/2004/tn")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        ViewMessageOutput ViewMessage(ViewMessageInput request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action = "tsl", ReplyAction = "*")]
        [System.ServiceModel.FaultContractAttribute(typeof(result), Action = "tsl", Name = "result", Namespace = "http://www.topcall.com/XMLSchema/2004/tn")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        TrackMessageOutput TrackMessage(TrackMessageInput request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action = "tsl", ReplyAction = "*")]
        [System.ServiceModel.FaultContractAttribute(typeof(result), Action = "tsl", Name = "result", Namespace = "http://www.topcall.com/XMLSchema/2004/tn")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        GetMessageEntryOutput GetMessageEntry(GetMessageEntryInput request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action = "tsl", ReplyAction = "*")]
        [System.ServiceModel.FaultContractAttribute(typeof(result), Action = "tsl", Name = "result", Namespace = "http://www.topcall.com/XMLSchema/2004/tn")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        CancelMessageOutput CancelMessage(CancelMessageInput request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action = "tsl", ReplyAction = "*")]
        [System.ServiceModel.FaultContractAttribute(typeof(result), Action = "tsl", Name = "result", Namespace = "http://www.topcall.com/XMLSchema/2004/tn")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        ReactivateMessageOutput ReactivateMessage(ReactivateMessageInput request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action = "tsl", ReplyAction = "*")]
        [System.ServiceModel.FaultContractAttribute(typeof(result), Action = "tsl", Name = "result", Namespace = "http://www.topcall.com/XMLSchema/2004/tn")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        TestFolderExportOutput TestFolderExport(TestFolderExportInput request);
    }
}
