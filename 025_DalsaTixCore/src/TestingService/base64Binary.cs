namespace DalsaTix.Core.TestingService
{
	using System.Diagnostics;
	using System.Xml.Serialization;
	using System.ComponentModel;
	using System.Web.Services.Protocols;
	using System;
	using System.CodeDom.Compiler;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.w3.org/2001/XMLSchema")]
    [System.Xml.Serialization.XmlRootAttribute("credentials", Namespace="http://www.topcall.com/XMLSchema/2004/tn", IsNullable=false)]
    public class base64Binary : System.Web.Services.Protocols.SoapHeader
    {
        
        private string[] textField;
        
        [System.Xml.Serialization.XmlTextAttribute()]
        public string[] Text
        {
            get
            {
                return this.textField;
            }
            set
            {
                this.textField = value;
            }
        }
    }
}
