namespace DalsaTix.Core.WcfDataService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://tempuri.org/", ConfigurationName="DalsaTix.Core.WcfDataService.IDataServiceExt")]
    public interface IDataServiceExt {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDataServiceExt/Login", ReplyAction="http://tempuri.org/IDataServiceExt/LoginResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string Login(ParametersDictionary parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDataServiceExt/GetProjectsTreeXML", ReplyAction="http://tempuri.org/IDataServiceExt/GetProjectsTreeXMLResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetProjectsTreeXML(ComponentToken token, string viewUrl, bool onlyCharts);
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class DataServiceExtClient : System.ServiceModel.ClientBase<DalsaTix.Core.WcfDataService.IDataServiceExt>, DalsaTix.Core.WcfDataService.IDataServiceExt {
        
        public DataServiceExtClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public string Login(ParametersDictionary parameters) {
            return base.Channel.Login(parameters);
        }
        
        public string GetProjectsTreeXML(ComponentToken token, string viewUrl, bool onlyCharts) {
            return base.Channel.GetProjectsTreeXML(token, viewUrl, onlyCharts);
        }
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public enum EApplicationType {
        
        Studio,
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class ParametersDictionary {
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public EApplicationType ApplicationType;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ApplicationTypeSpecified;
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute("KeyValueOfstringArrayOfstringty7Ep6D1", Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays", IsNullable=false)]
        public ArrayOfKeyValueOfstringArrayOfstringty7Ep6D1KeyValueOfstringArrayOfstringty7Ep6D1[] Dictionary;
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays")]
    public partial class ArrayOfKeyValueOfstringArrayOfstringty7Ep6D1KeyValueOfstringArrayOfstringty7Ep6D1 {
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Key;
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute("string", IsNullable=false)]
        public string[] Value;
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs")]
    public partial class ComponentToken {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string SessionId;
    }
}
