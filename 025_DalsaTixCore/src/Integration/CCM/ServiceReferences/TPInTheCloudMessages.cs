/*
 * Defines the SOAP message shapes a WCF client uses to call one document-composition service: each
 * operation has a Request and a Response message class, and almost all of them hold a single Body
 * field whose type is a separate data-contract class listing that operation's fields. Data moves
 * out by filling a RequestBody, wrapping it in its Request, and letting WCF serialize it; the
 * reply is read back into the matching ResponseBody. Most request bodies open with the same five
 * identifiers (partner, customer, contracttypename, contracttypeversion, jobid), and most response
 * bodies end with a requestinfo member. Several responses return a ccmsessionid and url that later
 * requests can carry back in their own ccmsessionid field. No class here holds logic; wire
 * behaviour comes from the attributes, so the Order, Name and EmitDefaultValue settings are the
 * contract with the service.
 */
namespace DalsaTix.Core.Integration.CCM.ServiceReferences {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class AdminGetLogsV2Request {
        
        /// <summary>
        /// Because the message contract is unwrapped, this one member is written as the only child
        /// of the SOAP body, in an element named by Name in the shared service namespace. The
        /// element's children come from the AdminGetLogsV2RequestBody fields in ascending Order, so
        /// the Name here and the field layout there must match what the service expects.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="AdminGetLogsV2Request", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public AdminGetLogsV2RequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class AdminGetLogsV2RequestBody {
        
        /// <summary>
        /// Order 0 puts partner first. The DataContractSerializer writes and reads members by
        /// ascending Order, so renumbering a field changes the sequence the service receives, and
        /// on reading, an element that turns up out of its expected position is not bound to its
        /// field.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string partner;
        
        /// <summary>
        /// With EmitDefaultValue=false, a null customer is left out of the XML entirely instead of
        /// being sent as an empty or nil element. An empty string is not the default value, so ""
        /// is still written, as an empty element.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string customer;
        
        /// <summary>
        /// The contract type is split into a name and a separate version string, sent as two
        /// sibling elements at Orders 2 and 3, and nothing in this class checks that they belong
        /// together.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string contracttypename;
        
        /// <summary>
        /// The version is a string rather than a number, so a value such as "2.10" is sent exactly
        /// as written and never parsed or normalised on this side.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string contracttypeversion;
        
        /// <summary>
        /// Orders 0 to 4 hold the same five identifiers in nearly every request body in this
        /// namespace, so the start of each body looks the same from one operation to the next;
        /// fields specific to an operation begin at Order 5.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string jobid;
        
        /// <summary>
        /// The date range travels as plain strings, so whatever text the caller supplies is passed
        /// through unchanged; no DateTime conversion or format check is done here.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string fromdate;
        
        /// <summary>
        /// If both fromdate and todate are null, both elements are omitted under
        /// EmitDefaultValue=false, and the body then ends after jobid.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public string todate;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class AdminGetLogsV2Response {
        
        /// <summary>
        /// The serializer finds the unwrapped reply by this Name and namespace and reads it into
        /// Body. The string has to match the element the service actually returns, since it is the
        /// only link between the SOAP body and this field.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="AdminGetLogsV2Response", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public AdminGetLogsV2ResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class AdminGetLogsV2ResponseBody {
        
        /// <summary>
        /// The element text is read into a System.Uri. If the service leaves the element out, the
        /// field keeps its default of null, so callers have to check it before they dereference it.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public System.Uri url;
        
        /// <summary>
        /// requestinfo is the last member (Order 1). As with url, a missing element leaves it null,
        /// not an empty instance.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public requestinfo requestinfo;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class ComposeDocumentPackGetV1Request {
        
        /// <summary>
        /// Unwrapped body for a retrieval call; the element name given here is the only thing that
        /// marks which operation's body is being sent.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="ComposeDocumentPackGetV1Request", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public ComposeDocumentPackGetV1RequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class ComposeDocumentPackGetV1RequestBody {
        
        /// <summary>
        /// Same leading partner field as the other request bodies; a null value is dropped from the
        /// XML rather than sent empty.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string partner;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string customer;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string contracttypename;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string contracttypeversion;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string jobid;
        
        /// <summary>
        /// Order 5 carries a session id string, the same kind of value that other responses here
        /// return in their own ccmsessionid field. The class only holds it; it does not check the
        /// value or whether it is empty.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string ccmsessionid;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class ComposeDocumentPackGetV1Response {
        
        /// <summary>
        /// Reply body for the document-pack retrieval; WCF reads it into
        /// ComposeDocumentPackGetV1ResponseBody using this element name.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="ComposeDocumentPackGetV1Response", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public ComposeDocumentPackGetV1ResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class ComposeDocumentPackGetV1ResponseBody {
        
        /// <summary>
        /// byte[] members are written by the DataContractSerializer as base64 text; for example the
        /// three bytes 01 02 03 travel as "AQID" and decode back to the same three bytes. An absent
        /// element leaves the field null rather than a zero-length array.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public byte[] documentpack;
        
        /// <summary>
        /// Trails the document bytes at Order 1, so on the wire the (possibly large) base64 payload
        /// comes before this element.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public requestinfo requestinfo;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class ComposeInteractiveGetSuspendedSessionV1Request {
        
        /// <summary>
        /// Request message that asks for the stored file of a suspended interactive session; its
        /// body is unwrapped like the others.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="ComposeInteractiveGetSuspendedSessionV1Request", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public ComposeInteractiveGetSuspendedSessionV1RequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class ComposeInteractiveGetSuspendedSessionV1RequestBody {
        
        /// <summary>
        /// Leading partner field; like every string field in these bodies, null means omitted and
        /// "" means an empty element.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string partner;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string customer;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string contracttypename;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string contracttypeversion;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string jobid;
        
        /// <summary>
        /// Identifies the session whose file is requested; if left null the element is not sent at
        /// all, and the request then holds only the five shared identifiers.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string ccmsessionid;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class ComposeInteractiveGetSuspendedSessionV1Response {
        
        /// <summary>
        /// Reply element name for the suspended-session fetch; it must match the service's element
        /// for Body to be filled.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="ComposeInteractiveGetSuspendedSessionV1Response", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public ComposeInteractiveGetSuspendedSessionV1ResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class ComposeInteractiveGetSuspendedSessionV1ResponseBody {
        
        /// <summary>
        /// The suspended session comes back as raw bytes at Order 0; the class does not interpret
        /// them, and a missing element yields null.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public byte[] sessionfile;
        
        /// <summary>
        /// Placed after sessionfile, so it is read only after the base64 session data has been
        /// consumed.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public requestinfo requestinfo;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class ComposeInteractiveResumeSuspendedSessionV1Request {
        
        /// <summary>
        /// Request message that sends a session file back to the service to resume it; the
        /// unwrapped Body element carries all of its fields.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="ComposeInteractiveResumeSuspendedSessionV1Request", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public ComposeInteractiveResumeSuspendedSessionV1RequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class ComposeInteractiveResumeSuspendedSessionV1RequestBody {
        
        /// <summary>
        /// Leading partner field of the resume request, serialized in the same position as in every
        /// other request body.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string partner;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string customer;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string contracttypename;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string contracttypeversion;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string jobid;
        
        /// <summary>
        /// Unlike the fetch request, this body has no ccmsessionid field: the only session data
        /// sent is the byte content at Order 5, for example the bytes previously read from
        /// ComposeInteractiveGetSuspendedSessionV1ResponseBody.sessionfile.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public byte[] sessionfile;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class ComposeInteractiveResumeSuspendedSessionV1Response {
        
        /// <summary>
        /// Reply element for the resume call, read into the body class that returns a session id
        /// and address.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="ComposeInteractiveResumeSuspendedSessionV1Response", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public ComposeInteractiveResumeSuspendedSessionV1ResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class ComposeInteractiveResumeSuspendedSessionV1ResponseBody {
        
        /// <summary>
        /// A resumed session is returned under an id at Order 0, and that id can be passed back in
        /// the ccmsessionid field of later requests such as FinishSessionV1Request.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ccmsessionid;
        
        /// <summary>
        /// Address returned alongside the session id; as a Uri it is null when the service omits
        /// the element.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public System.Uri url;
        
        /// <summary>
        /// Order 2 places requestinfo after both session fields, the same tail layout as the other
        /// session-starting responses.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public requestinfo requestinfo;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DesignerGetDataBackBoneDefinitionV1Request {
        
        /// <summary>
        /// Unwrapped request for a data definition; the body adds project and status after the
        /// shared prefix.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DesignerGetDataBackBoneDefinitionV1Request", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public DesignerGetDataBackBoneDefinitionV1RequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class DesignerGetDataBackBoneDefinitionV1RequestBody {
        
        /// <summary>
        /// Same leading partner identifier; position 0 in the element sequence.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string partner;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string customer;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string contracttypename;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string contracttypeversion;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string jobid;
        
        /// <summary>
        /// project at Order 5 is the first field specific to this operation; it is a free string
        /// and is sent only when not null.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string project;
        
        /// <summary>
        /// status is a plain string with no enumeration behind it in this class, so any text is
        /// passed through; null omits it.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public string status;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DesignerGetDataBackBoneDefinitionV1Response {
        
        /// <summary>
        /// Reply element for the data-definition request.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DesignerGetDataBackBoneDefinitionV1Response", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public DesignerGetDataBackBoneDefinitionV1ResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class DesignerGetDataBackBoneDefinitionV1ResponseBody {
        
        /// <summary>
        /// The definition is returned as opaque bytes; any structure inside them is left to the
        /// caller to decode.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public byte[] databackbonedefinition;
        
        /// <summary>
        /// Trailing requestinfo, null when absent from the reply.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public requestinfo requestinfo;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DesignerGetDocumentPackTemplateV1Request {
        
        /// <summary>
        /// Unwrapped request for a document pack template, identified by project, template name and
        /// status.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DesignerGetDocumentPackTemplateV1Request", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public DesignerGetDocumentPackTemplateV1RequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class DesignerGetDocumentPackTemplateV1RequestBody {
        
        /// <summary>
        /// Leading partner identifier of the template request.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string partner;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string customer;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string contracttypename;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string contracttypeversion;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string jobid;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string project;
        
        /// <summary>
        /// In this request documentpacktemplate is a string, while the member of the same name in
        /// the response is byte[]: the request names a template and the reply carries its content,
        /// so the two cannot be copied into each other directly.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public string documentpacktemplate;
        
        /// <summary>
        /// status sits at Order 7, after the template name, which makes this body two fields longer
        /// than the shared prefix plus project.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
        public string status;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DesignerGetDocumentPackTemplateV1Response {
        
        /// <summary>
        /// Reply element carrying the template content.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DesignerGetDocumentPackTemplateV1Response", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public DesignerGetDocumentPackTemplateV1ResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class DesignerGetDocumentPackTemplateV1ResponseBody {
        
        /// <summary>
        /// Template content as bytes; base64 on the wire, null when the element is missing.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public byte[] documentpacktemplate;
        
        /// <summary>
        /// Trailing requestinfo of the template reply.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public requestinfo requestinfo;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DesignerGetDocumentTemplateV1Request {
        
        /// <summary>
        /// Unwrapped request for a single document template; same shape as the pack-template
        /// request with a different field name at Order 6.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DesignerGetDocumentTemplateV1Request", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public DesignerGetDocumentTemplateV1RequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class DesignerGetDocumentTemplateV1RequestBody {
        
        /// <summary>
        /// Leading partner identifier of the document-template request.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string partner;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string customer;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string contracttypename;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string contracttypeversion;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string jobid;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string project;
        
        /// <summary>
        /// documenttemplate is a string here and byte[] in the reply, so the request names the
        /// template and the reply returns its bytes.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public string documenttemplate;
        
        /// <summary>
        /// status follows at Order 7; when it is null the body ends after documenttemplate.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
        public string status;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DesignerGetDocumentTemplateV1Response {
        
        /// <summary>
        /// Reply element for the document-template request.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DesignerGetDocumentTemplateV1Response", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public DesignerGetDocumentTemplateV1ResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class DesignerGetDocumentTemplateV1ResponseBody {
        
        /// <summary>
        /// Template bytes at Order 0 of the reply.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public byte[] documenttemplate;
        
        /// <summary>
        /// Trailing requestinfo, after the template bytes.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public requestinfo requestinfo;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DesignerGetLetterbookV2Request {
        
        /// <summary>
        /// Unwrapped request for one letterbook, addressed by project, letterbook name and status.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DesignerGetLetterbookV2Request", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public DesignerGetLetterbookV2RequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class DesignerGetLetterbookV2RequestBody {
        
        /// <summary>
        /// Leading partner identifier of the letterbook request.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string partner;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string customer;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string contracttypename;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string contracttypeversion;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string jobid;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string project;
        
        /// <summary>
        /// letterbook is a string name here and raw bytes in the matching response body.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public string letterbook;
        
        /// <summary>
        /// Optional status at Order 7, dropped when null.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
        public string status;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DesignerGetLetterbookV2Response {
        
        /// <summary>
        /// Reply element for the letterbook fetch.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DesignerGetLetterbookV2Response", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public DesignerGetLetterbookV2ResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class DesignerGetLetterbookV2ResponseBody {
        
        /// <summary>
        /// Letterbook content as bytes; a missing element gives null, not an empty array.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public byte[] letterbook;
        
        /// <summary>
        /// Trailing requestinfo of the letterbook reply.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public requestinfo requestinfo;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DesignerListLetterbooksV2Request {
        
        /// <summary>
        /// Unwrapped request that lists letterbooks; it takes project and status but no letterbook
        /// name.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DesignerListLetterbooksV2Request", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public DesignerListLetterbooksV2RequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class DesignerListLetterbooksV2RequestBody {
        
        /// <summary>
        /// Leading partner identifier of the listing request.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string partner;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string customer;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string contracttypename;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string contracttypeversion;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string jobid;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string project;
        
        /// <summary>
        /// status is the last request field at Order 6; with project also null the body holds only
        /// the shared prefix.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public string status;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DesignerListLetterbooksV2Response {
        
        /// <summary>
        /// Reply element for the letterbook listing.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DesignerListLetterbooksV2Response", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public DesignerListLetterbooksV2ResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class DesignerListLetterbooksV2ResponseBody {
        
        /// <summary>
        /// The whole list comes back as one byte array rather than a typed collection, so the
        /// caller has to parse the bytes to get at individual entries.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public byte[] letterbooks;
        
        /// <summary>
        /// Trailing requestinfo, after the list bytes.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public requestinfo requestinfo;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DesignerListProjectsV2Request {
        
        /// <summary>
        /// Unwrapped request for the project list; its body stops at the shared prefix.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DesignerListProjectsV2Request", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public DesignerListProjectsV2RequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class DesignerListProjectsV2RequestBody {
        
        /// <summary>
        /// Leading partner identifier of the project-list request.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string partner;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string customer;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string contracttypename;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string contracttypeversion;
        
        /// <summary>
        /// jobid at Order 4 is the last field here: the project list takes no project or status
        /// filter.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string jobid;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DesignerListProjectsV2Response {
        
        /// <summary>
        /// Reply element for the project listing.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DesignerListProjectsV2Response", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public DesignerListProjectsV2ResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class DesignerListProjectsV2ResponseBody {
        
        /// <summary>
        /// Projects come back as a single opaque byte array, just as the letterbook listing does.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public byte[] projects;
        
        /// <summary>
        /// Trailing requestinfo of the project listing.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public requestinfo requestinfo;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DesignerListTemplatesV1Request {
        
        /// <summary>
        /// Unwrapped request for the template list, with a boolean filter at the end.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DesignerListTemplatesV1Request", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public DesignerListTemplatesV1RequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class DesignerListTemplatesV1RequestBody {
        
        /// <summary>
        /// Leading partner identifier of the template-list request.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string partner;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string customer;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string contracttypename;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string contracttypeversion;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string jobid;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string project;
        
        /// <summary>
        /// status at Order 6, optional like the other strings.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public string status;
        
        /// <summary>
        /// For a bool, EmitDefaultValue=false means false is never written: ondemandonly = false
        /// sends no element, while true sends an element with the value true. The service therefore
        /// cannot tell an explicit false from a missing field.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
        public bool ondemandonly;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DesignerListTemplatesV1Response {
        
        /// <summary>
        /// Reply element for the template listing.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DesignerListTemplatesV1Response", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public DesignerListTemplatesV1ResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class DesignerListTemplatesV1ResponseBody {
        
        /// <summary>
        /// The template list is returned as one byte array, left to the caller to interpret.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public byte[] templatelist;
        
        /// <summary>
        /// Trailing requestinfo of the template listing.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public requestinfo requestinfo;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DesignerStartSessionV2Request {
        
        /// <summary>
        /// Unwrapped request that starts a designer session; the body holds only the five shared
        /// identifiers.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DesignerStartSessionV2Request", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public DesignerStartSessionV2RequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class DesignerStartSessionV2RequestBody {
        
        /// <summary>
        /// Leading partner identifier of the session-start request.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string partner;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string customer;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string contracttypename;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string contracttypeversion;
        
        /// <summary>
        /// Nothing follows jobid, so this request sends only the five-field prefix.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string jobid;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DesignerStartSessionV2Response {
        
        /// <summary>
        /// Reply element that returns the new session's id and address.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DesignerStartSessionV2Response", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public DesignerStartSessionV2ResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class DesignerStartSessionV2ResponseBody {
        
        /// <summary>
        /// The id of the new session, the value later requests can carry in their own ccmsessionid
        /// field.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ccmsessionid;
        
        /// <summary>
        /// Address returned for the session; null if the reply omits it.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public System.Uri url;
        
        /// <summary>
        /// Trailing requestinfo at Order 2.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public requestinfo requestinfo;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DocumentPackInteractiveModifyV1Request {
        
        /// <summary>
        /// Unwrapped request that sends an existing document pack for interactive modification.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DocumentPackInteractiveModifyV1Request", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public DocumentPackInteractiveModifyV1RequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class DocumentPackInteractiveModifyV1RequestBody {
        
        /// <summary>
        /// Leading partner identifier of the modify request.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string partner;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string customer;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string contracttypename;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string contracttypeversion;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string jobid;
        
        /// <summary>
        /// The pack is uploaded as bytes at Order 5; a null array sends no element, so the request
        /// then carries no pack at all.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public byte[] documentpack;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DocumentPackInteractiveModifyV1Response {
        
        /// <summary>
        /// Reply element of the modify call.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DocumentPackInteractiveModifyV1Response", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public DocumentPackInteractiveModifyV1ResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class DocumentPackInteractiveModifyV1ResponseBody {
        
        /// <summary>
        /// Session id created for the modification, usable in follow-up requests with a
        /// ccmsessionid field.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ccmsessionid;
        
        /// <summary>
        /// Address returned for the modification session.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public System.Uri url;
        
        /// <summary>
        /// Trailing requestinfo of the modify reply.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public requestinfo requestinfo;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DocumentPackInteractiveModifyFromReviewV1Request {
        
        /// <summary>
        /// Unwrapped request that goes back to modification from a review session; it refers to the
        /// session by id, not by sending a pack.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DocumentPackInteractiveModifyFromReviewV1Request", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public DocumentPackInteractiveModifyFromReviewV1RequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class DocumentPackInteractiveModifyFromReviewV1RequestBody {
        
        /// <summary>
        /// Leading partner identifier of the modify-from-review request.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string partner;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string customer;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string contracttypename;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string contracttypeversion;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string jobid;
        
        /// <summary>
        /// Unlike the plain modify request, Order 5 here is a session id string instead of document
        /// bytes.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string ccmsessionid;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DocumentPackInteractiveModifyFromReviewV1Response {
        
        /// <summary>
        /// Reply element of the modify-from-review call.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DocumentPackInteractiveModifyFromReviewV1Response", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public DocumentPackInteractiveModifyFromReviewV1ResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class DocumentPackInteractiveModifyFromReviewV1ResponseBody {
        
        /// <summary>
        /// Session id returned for the modification step, which may differ from the id that was
        /// sent.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ccmsessionid;
        
        /// <summary>
        /// Address returned with it; null when absent.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public System.Uri url;
        
        /// <summary>
        /// Trailing requestinfo at Order 2.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public requestinfo requestinfo;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DocumentPackInteractiveReviewV1Request {
        
        /// <summary>
        /// Unwrapped request that sends a document pack for interactive review.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DocumentPackInteractiveReviewV1Request", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public DocumentPackInteractiveReviewV1RequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class DocumentPackInteractiveReviewV1RequestBody {
        
        /// <summary>
        /// Leading partner identifier of the review request.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string partner;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string customer;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string contracttypename;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string contracttypeversion;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string jobid;
        
        /// <summary>
        /// Pack bytes at Order 5, the same layout as the modify request; the two bodies differ only
        /// in their element names.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public byte[] documentpack;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DocumentPackInteractiveReviewV1Response {
        
        /// <summary>
        /// Reply element of the review call.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DocumentPackInteractiveReviewV1Response", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public DocumentPackInteractiveReviewV1ResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class DocumentPackInteractiveReviewV1ResponseBody {
        
        /// <summary>
        /// Review session id, which can later be sent as ccmsessionid to
        /// DocumentPackInteractiveModifyFromReviewV1RequestBody.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ccmsessionid;
        
        /// <summary>
        /// Address returned for the review session.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public System.Uri url;
        
        /// <summary>
        /// Trailing requestinfo of the review reply.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public requestinfo requestinfo;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="FinishSessionV1", WrapperNamespace="http://www.zalsania.com/cloud/v1", IsWrapped=true)]
    public partial class FinishSessionV1Request {
        
        /// <summary>
        /// This contract is wrapped: the fields sit directly in this class and appear as child
        /// elements of a FinishSessionV1 wrapper, each named after the field itself. These body
        /// members set no EmitDefaultValue, unlike the data-contract fields used elsewhere in this
        /// namespace.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public string partner;
        
        /// <summary>
        /// Second child of the wrapper, following partner at Order 1.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.zalsania.com/cloud/v1", Order=1)]
        public string customer;
        
        /// <summary>
        /// Contract type name at Order 2 inside the wrapper element.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.zalsania.com/cloud/v1", Order=2)]
        public string contracttypename;
        
        /// <summary>
        /// Contract type version at Order 3 inside the wrapper element.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.zalsania.com/cloud/v1", Order=3)]
        public string contracttypeversion;
        
        /// <summary>
        /// jobid at Order 4; same prefix as the unwrapped bodies, but held directly on the message
        /// class.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.zalsania.com/cloud/v1", Order=4)]
        public string jobid;
        
        /// <summary>
        /// Names the session to finish, usually an id received in an earlier response's
        /// ccmsessionid.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.zalsania.com/cloud/v1", Order=5)]
        public string ccmsessionid;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="FinishSessionV1Response", WrapperNamespace="http://www.zalsania.com/cloud/v1", IsWrapped=true)]
    public partial class FinishSessionV1Response {
        
        /// <summary>
        /// The reply is also wrapped, in FinishSessionV1Response, and holds nothing but
        /// requestinfo, so a caller learns the outcome only through that member.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public requestinfo requestinfo;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class KTAComposeDocumentPackV1Request {
        
        /// <summary>
        /// Unwrapped request that composes a document pack from a template and supplied data in one
        /// call.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="KTAComposeDocumentPackV1Request", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public KTAComposeDocumentPackV1RequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class KTAComposeDocumentPackV1RequestBody {
        
        /// <summary>
        /// Leading partner identifier of the compose request.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string partner;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string customer;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string contracttypename;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string contracttypeversion;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string jobid;
        
        /// <summary>
        /// project at Order 5 starts the template-selection fields that follow.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string project;
        
        /// <summary>
        /// Template type string at Order 6; sent unchanged and dropped when null.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public string templatetype;
        
        /// <summary>
        /// Template name at Order 7, paired with the type above.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
        public string templatename;
        
        /// <summary>
        /// Input data travels as bytes even though the name suggests XML; the caller has to encode
        /// the text, and the class does not check its content.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=8)]
        public byte[] databackbonexml;
        
        /// <summary>
        /// Optional extra documents as one byte array; null leaves the element out.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=9)]
        public byte[] importdocuments;
        
        /// <summary>
        /// A string status sits at Order 10 between two byte arrays, so inserting a field earlier
        /// in the class would shift every later Order.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=10)]
        public string status;
        
        /// <summary>
        /// Output format definition as bytes at Order 11.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=11)]
        public byte[] outputformatdefinition;
        
        /// <summary>
        /// Last field at Order 12; an optional string identifier, omitted when null.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=12)]
        public string closedloopidentifier;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class KTAComposeDocumentPackV1Response {
        
        /// <summary>
        /// Reply element of the compose call.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="KTAComposeDocumentPackV1Response", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public KTAComposeDocumentPackV1ResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class KTAComposeDocumentPackV1ResponseBody {
        
        /// <summary>
        /// Session id for the compose run, first in the reply.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ccmsessionid;
        
        /// <summary>
        /// The composed pack as bytes; null when the reply omits it.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public byte[] documentpack;
        
        /// <summary>
        /// Trailing requestinfo at Order 2.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public requestinfo requestinfo;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class KTAComposeDocumentPackInteractiveStartV1Request {
        
        /// <summary>
        /// Unwrapped request that starts an interactive compose session; same fields as the direct
        /// compose request plus a suspend flag.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="KTAComposeDocumentPackInteractiveStartV1Request", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public KTAComposeDocumentPackInteractiveStartV1RequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class KTAComposeDocumentPackInteractiveStartV1RequestBody {
        
        /// <summary>
        /// Leading partner identifier of the interactive compose request.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string partner;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string customer;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string contracttypename;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string contracttypeversion;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string jobid;
        
        /// <summary>
        /// project at Order 5, the start of the template selection.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string project;
        
        /// <summary>
        /// Template type at Order 6.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public string templatetype;
        
        /// <summary>
        /// Template name at Order 7.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
        public string templatename;
        
        /// <summary>
        /// Input data bytes at Order 8, as in the direct compose request.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=8)]
        public byte[] databackbonexml;
        
        /// <summary>
        /// allowsuspend takes Order 9, which pushes importdocuments, status, outputformatdefinition
        /// and closedloopidentifier one place later than in KTAComposeDocumentPackV1RequestBody (10
        /// to 13 instead of 9 to 12). As a bool with EmitDefaultValue=false, it is sent only when
        /// true.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=9)]
        public bool allowsuspend;
        
        /// <summary>
        /// Import documents at Order 10 here, one later than in the direct compose body.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=10)]
        public byte[] importdocuments;
        
        /// <summary>
        /// Status at Order 11.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=11)]
        public string status;
        
        /// <summary>
        /// Output format bytes at Order 12.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=12)]
        public byte[] outputformatdefinition;
        
        /// <summary>
        /// Closing identifier at Order 13, the last field.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=13)]
        public string closedloopidentifier;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class KTAComposeDocumentPackInteractiveStartV1Response {
        
        /// <summary>
        /// Reply element of the interactive compose start.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="KTAComposeDocumentPackInteractiveStartV1Response", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public KTAComposeDocumentPackInteractiveStartV1ResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class KTAComposeDocumentPackInteractiveStartV1ResponseBody {
        
        /// <summary>
        /// Id of the interactive session, usable later in ccmsessionid request fields.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ccmsessionid;
        
        /// <summary>
        /// Address returned for the interactive session.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public System.Uri url;
        
        /// <summary>
        /// Trailing requestinfo at Order 2.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public requestinfo requestinfo;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class KTAConvertDocumentPackV1Request {
        
        /// <summary>
        /// Unwrapped request that converts an existing document pack to another output format.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="KTAConvertDocumentPackV1Request", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public KTAConvertDocumentPackV1RequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class KTAConvertDocumentPackV1RequestBody {
        
        /// <summary>
        /// Leading partner identifier of the convert request.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string partner;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string customer;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string contracttypename;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string contracttypeversion;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string jobid;
        
        /// <summary>
        /// The source pack as bytes at Order 5.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public byte[] documentpack;
        
        /// <summary>
        /// Target format definition as bytes at Order 6; if null the element is omitted and the
        /// request carries no format at all.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public byte[] outputformatdefinition;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class KTAConvertDocumentPackV1Response {
        
        /// <summary>
        /// Reply element of the convert call.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="KTAConvertDocumentPackV1Response", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public KTAConvertDocumentPackV1ResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class KTAConvertDocumentPackV1ResponseBody {
        
        /// <summary>
        /// Session id of the conversion, first in the reply.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ccmsessionid;
        
        /// <summary>
        /// Converted pack bytes, null if absent from the reply.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public byte[] documentpack;
        
        /// <summary>
        /// Trailing requestinfo at Order 2.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public requestinfo requestinfo;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class KTADesignerStartSessionV1Request {
        
        /// <summary>
        /// Unwrapped request that starts a designer session tied to an external server and
        /// workflow.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="KTADesignerStartSessionV1Request", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public KTADesignerStartSessionV1RequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class KTADesignerStartSessionV1RequestBody {
        
        /// <summary>
        /// Leading partner identifier of the designer session request.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string partner;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string customer;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string contracttypename;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string contracttypeversion;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string jobid;
        
        /// <summary>
        /// The server address is a System.Uri, so the caller has to construct a valid Uri before
        /// assigning it; a null value omits the element.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public System.Uri ktaserver;
        
        /// <summary>
        /// Workflow identifier as a plain string at Order 6.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public string ktaworkflowidentifier;
        
        /// <summary>
        /// Session identifier for the external system at Order 7; it is separate from ccmsessionid,
        /// which only appears in the reply.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
        public string ktasessionidentifier;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class KTADesignerStartSessionV1Response {
        
        /// <summary>
        /// Reply element of the designer session start.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="KTADesignerStartSessionV1Response", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public KTADesignerStartSessionV1ResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class KTADesignerStartSessionV1ResponseBody {
        
        /// <summary>
        /// Session id issued by this service, distinct from the external session identifier that
        /// was sent.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ccmsessionid;
        
        /// <summary>
        /// Address returned for the designer session.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public System.Uri url;
        
        /// <summary>
        /// Trailing requestinfo at Order 2.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public requestinfo requestinfo;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class SystemCheckV1Request {
        
        /// <summary>
        /// Unwrapped request for a system check carrying a free text field.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SystemCheckV1Request", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public SystemCheckV1RequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class SystemCheckV1RequestBody {
        
        /// <summary>
        /// Leading partner identifier of the system check request.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string partner;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string customer;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string contracttypename;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string contracttypeversion;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string jobid;
        
        /// <summary>
        /// text at Order 5 is sent verbatim; null omits it and "" sends an empty element.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string text;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class SystemCheckV1Response {
        
        /// <summary>
        /// Reply element of the system check.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SystemCheckV1Response", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public SystemCheckV1ResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class SystemCheckV1ResponseBody {
        
        /// <summary>
        /// Text reply at Order 0, null when absent.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string response;
        
        /// <summary>
        /// A document returned as bytes alongside the text reply.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public byte[] document;
        
        /// <summary>
        /// Trailing requestinfo at Order 2.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public requestinfo requestinfo;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class SystemCheckInteractiveGetV2Request {
        
        /// <summary>
        /// Unwrapped request that fetches the result of an interactive system check by session.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SystemCheckInteractiveGetV2Request", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public SystemCheckInteractiveGetV2RequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class SystemCheckInteractiveGetV2RequestBody {
        
        /// <summary>
        /// Leading partner identifier of the interactive check fetch.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string partner;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string customer;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string contracttypename;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string contracttypeversion;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string jobid;
        
        /// <summary>
        /// Session id at Order 5, typically the one returned by
        /// SystemCheckInteractiveStartV2ResponseBody.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string ccmsessionid;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class SystemCheckInteractiveGetV2Response {
        
        /// <summary>
        /// Reply element of the interactive check fetch.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SystemCheckInteractiveGetV2Response", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public SystemCheckInteractiveGetV2ResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class SystemCheckInteractiveGetV2ResponseBody {
        
        /// <summary>
        /// Result document bytes, null if the reply omits them.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public byte[] document;
        
        /// <summary>
        /// Trailing requestinfo at Order 1.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public requestinfo requestinfo;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class SystemCheckInteractiveStartV2Request {
        
        /// <summary>
        /// Unwrapped request that starts an interactive system check.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SystemCheckInteractiveStartV2Request", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public SystemCheckInteractiveStartV2RequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class SystemCheckInteractiveStartV2RequestBody {
        
        /// <summary>
        /// Leading partner identifier of the interactive check start.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string partner;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string customer;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string contracttypename;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string contracttypeversion;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string jobid;
        
        /// <summary>
        /// Text sent to start the check, at the same position as in SystemCheckV1RequestBody.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string text;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class SystemCheckInteractiveStartV2Response {
        
        /// <summary>
        /// Reply element of the interactive check start.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SystemCheckInteractiveStartV2Response", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public SystemCheckInteractiveStartV2ResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class SystemCheckInteractiveStartV2ResponseBody {
        
        /// <summary>
        /// Id of the started check session, the value to send in
        /// SystemCheckInteractiveGetV2RequestBody.ccmsessionid.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ccmsessionid;
        
        /// <summary>
        /// Address returned for the check session.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public System.Uri url;
        
        /// <summary>
        /// Trailing requestinfo at Order 2.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public requestinfo requestinfo;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DistributeDocumentPackV1Request {
        
        /// <summary>
        /// Unwrapped request that sends a document pack for distribution through a named channel.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DistributeDocumentPackV1Request", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public DistributeDocumentPackV1RequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class DistributeDocumentPackV1RequestBody {
        
        /// <summary>
        /// Leading partner identifier of the distribute request.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string partner;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string customer;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string contracttypename;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string contracttypeversion;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string jobid;
        
        /// <summary>
        /// Pack bytes at Order 5.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public byte[] documentpack;
        
        /// <summary>
        /// Channel name as a free string; the class does not restrict the values.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public string channel;
        
        /// <summary>
        /// Organizational metadata as bytes at Order 7; null leaves it out.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
        public byte[] organizationalmetadata;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DistributeDocumentPackV1Response {
        
        /// <summary>
        /// Reply element of the distribute call.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DistributeDocumentPackV1Response", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public DistributeDocumentPackV1ResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class DistributeDocumentPackV1ResponseBody {
        
        /// <summary>
        /// Session id for the distribution run.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ccmsessionid;
        
        /// <summary>
        /// Trailing requestinfo at Order 1.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public requestinfo requestinfo;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DistributeDocumentPackFromSessionV1Request {
        
        /// <summary>
        /// Unwrapped request that distributes the pack held by an existing session instead of
        /// uploading one.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DistributeDocumentPackFromSessionV1Request", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public DistributeDocumentPackFromSessionV1RequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class DistributeDocumentPackFromSessionV1RequestBody {
        
        /// <summary>
        /// Leading partner identifier of the session-based distribute request.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string partner;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string customer;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string contracttypename;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string contracttypeversion;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string jobid;
        
        /// <summary>
        /// Order 5 is a session id where DistributeDocumentPackV1RequestBody has documentpack
        /// bytes; the rest of the layout matches.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string ccmsessionid;
        
        /// <summary>
        /// Channel name at Order 6.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public string channel;
        
        /// <summary>
        /// Metadata bytes at Order 7.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
        public byte[] organizationalmetadata;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DistributeDocumentPackFromSessionV1Response {
        
        /// <summary>
        /// Reply element of the session-based distribution.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DistributeDocumentPackFromSessionV1Response", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public DistributeDocumentPackFromSessionV1ResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class DistributeDocumentPackFromSessionV1ResponseBody {
        
        /// <summary>
        /// The reply holds only requestinfo, with no new session id, unlike the upload-based
        /// distribute reply.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public requestinfo requestinfo;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class KTAComposeAndDistributeDocumentPackV1Request {
        
        /// <summary>
        /// Unwrapped request that composes and distributes in one call, combining the compose
        /// template fields with the distribution channel fields.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="KTAComposeAndDistributeDocumentPackV1Request", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public KTAComposeAndDistributeDocumentPackV1RequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class KTAComposeAndDistributeDocumentPackV1RequestBody {
        
        /// <summary>
        /// Leading partner identifier of the compose-and-distribute request.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string partner;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string customer;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string contracttypename;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string contracttypeversion;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string jobid;
        
        /// <summary>
        /// project at Order 5.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string project;
        
        /// <summary>
        /// Template type at Order 6.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public string templatetype;
        
        /// <summary>
        /// Template name at Order 7.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
        public string templatename;
        
        /// <summary>
        /// Input data bytes at Order 8.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=8)]
        public byte[] databackbonexml;
        
        /// <summary>
        /// The distribution fields (channel, then metadata at 10) come before import documents
        /// here, so the Orders from 9 on do not line up with the compose-only bodies.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=9)]
        public string channel;
        
        /// <summary>
        /// Organizational metadata bytes at Order 10.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=10)]
        public byte[] organizationalmetadata;
        
        /// <summary>
        /// Import documents at Order 11.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=11)]
        public byte[] importdocuments;
        
        /// <summary>
        /// Status at Order 12.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=12)]
        public string status;
        
        /// <summary>
        /// Output format bytes at Order 13.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=13)]
        public byte[] outputformatdefinition;
        
        /// <summary>
        /// Optional closing identifier at Order 14.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=14)]
        public string closedloopidentifier;
        
        /// <summary>
        /// Sent only when true: returndocumentpack = false produces no element, so whether the
        /// service defaults to returning the pack cannot be driven from false here.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=15)]
        public bool returndocumentpack;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class KTAComposeAndDistributeDocumentPackV1Response {
        
        /// <summary>
        /// Reply element of the compose-and-distribute call.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="KTAComposeAndDistributeDocumentPackV1Response", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public KTAComposeAndDistributeDocumentPackV1ResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class KTAComposeAndDistributeDocumentPackV1ResponseBody {
        
        /// <summary>
        /// Session id of the combined run.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ccmsessionid;
        
        /// <summary>
        /// Composed pack bytes; expect null when the service does not include them, for example
        /// when no pack was asked for.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public byte[] documentpack;
        
        /// <summary>
        /// Trailing requestinfo at Order 2.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public requestinfo requestinfo;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class KTAComposeAndSignDocumentPackV1Request {
        
        /// <summary>
        /// Unwrapped request that composes a pack and submits it for signing, adding signing
        /// endpoint fields after the template data.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="KTAComposeAndSignDocumentPackV1Request", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public KTAComposeAndSignDocumentPackV1RequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class KTAComposeAndSignDocumentPackV1RequestBody {
        
        /// <summary>
        /// Leading partner identifier of the compose-and-sign request.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string partner;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string customer;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string contracttypename;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string contracttypeversion;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string jobid;
        
        /// <summary>
        /// project at Order 5.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string project;
        
        /// <summary>
        /// Template type at Order 6.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public string templatetype;
        
        /// <summary>
        /// Template name at Order 7.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
        public string templatename;
        
        /// <summary>
        /// Input data bytes at Order 8.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=8)]
        public byte[] databackbonexml;
        
        /// <summary>
        /// Signing endpoint as a System.Uri at Order 9; it has to be a constructed Uri, and null
        /// omits it.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=9)]
        public System.Uri signdocurl;
        
        /// <summary>
        /// A key string for the signing endpoint, sent as an ordinary string element like the other
        /// fields.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=10)]
        public string signdocapikey;
        
        /// <summary>
        /// Correlation string at Order 11, passed through unchanged.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=11)]
        public string ktacorrelationid;
        
        /// <summary>
        /// Import documents at Order 12.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=12)]
        public byte[] importdocuments;
        
        /// <summary>
        /// Status at Order 13.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=13)]
        public string status;
        
        /// <summary>
        /// Output format bytes at Order 14.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=14)]
        public byte[] outputformatdefinition;
        
        /// <summary>
        /// Closing identifier at Order 15, the last request field in version 1.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=15)]
        public string closedloopidentifier;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class KTAComposeAndSignDocumentPackV1Response {
        
        /// <summary>
        /// Reply element of the compose-and-sign call.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="KTAComposeAndSignDocumentPackV1Response", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public KTAComposeAndSignDocumentPackV1ResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class KTAComposeAndSignDocumentPackV1ResponseBody {
        
        /// <summary>
        /// Session id of the compose-and-sign run.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ccmsessionid;
        
        /// <summary>
        /// Package id returned by the signing step as a string; null if absent.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string signdocpackageid;
        
        /// <summary>
        /// Trailing requestinfo at Order 2; version 1 returns no pack bytes.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public requestinfo requestinfo;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class KTASignDocumentPackV1Request {
        
        /// <summary>
        /// Unwrapped request that submits an existing pack for signing, without composing.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="KTASignDocumentPackV1Request", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public KTASignDocumentPackV1RequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class KTASignDocumentPackV1RequestBody {
        
        /// <summary>
        /// Leading partner identifier of the sign request.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string partner;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string customer;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string contracttypename;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string contracttypeversion;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string jobid;
        
        /// <summary>
        /// Pack bytes at Order 5, placed before the signing fields, unlike the compose-and-sign
        /// body where the template data comes first.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public byte[] documentpack;
        
        /// <summary>
        /// Signing endpoint Uri at Order 6.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public System.Uri signdocurl;
        
        /// <summary>
        /// Signing key string at Order 7.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
        public string signdocapikey;
        
        /// <summary>
        /// Correlation string at Order 8, the last field.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=8)]
        public string ktacorrelationid;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class KTASignDocumentPackV1Response {
        
        /// <summary>
        /// Reply element of the sign call.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="KTASignDocumentPackV1Response", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public KTASignDocumentPackV1ResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class KTASignDocumentPackV1ResponseBody {
        
        /// <summary>
        /// Session id of the signing run.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ccmsessionid;
        
        /// <summary>
        /// Signing package id string at Order 1.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string signdocpackageid;
        
        /// <summary>
        /// Trailing requestinfo at Order 2.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public requestinfo requestinfo;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class KTAComposeAndSignDocumentPackV2Request {
        
        /// <summary>
        /// Unwrapped request for version 2 of compose-and-sign: the version 1 fields in the same
        /// Orders plus a final flag.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="KTAComposeAndSignDocumentPackV2Request", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public KTAComposeAndSignDocumentPackV2RequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class KTAComposeAndSignDocumentPackV2RequestBody {
        
        /// <summary>
        /// Leading partner identifier of the version 2 request.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string partner;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string customer;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string contracttypename;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string contracttypeversion;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string jobid;
        
        /// <summary>
        /// project at Order 5.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string project;
        
        /// <summary>
        /// Template type at Order 6.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public string templatetype;
        
        /// <summary>
        /// Template name at Order 7.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
        public string templatename;
        
        /// <summary>
        /// Input data bytes at Order 8.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=8)]
        public byte[] databackbonexml;
        
        /// <summary>
        /// Signing endpoint Uri at Order 9, matching version 1.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=9)]
        public System.Uri signdocurl;
        
        /// <summary>
        /// Signing key string at Order 10.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=10)]
        public string signdocapikey;
        
        /// <summary>
        /// Correlation string at Order 11.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=11)]
        public string ktacorrelationid;
        
        /// <summary>
        /// Import documents at Order 12.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=12)]
        public byte[] importdocuments;
        
        /// <summary>
        /// Status at Order 13.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=13)]
        public string status;
        
        /// <summary>
        /// Output format bytes at Order 14.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=14)]
        public byte[] outputformatdefinition;
        
        /// <summary>
        /// Closing identifier at Order 15, the last position in version 1.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=15)]
        public string closedloopidentifier;
        
        /// <summary>
        /// Appended at Order 16 so the first sixteen fields keep their version 1 positions; as a
        /// bool with EmitDefaultValue=false it appears on the wire only when true.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=16)]
        public bool returndocumentpack;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class KTAComposeAndSignDocumentPackV2Response {
        
        /// <summary>
        /// Reply element of the version 2 compose-and-sign call.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="KTAComposeAndSignDocumentPackV2Response", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public KTAComposeAndSignDocumentPackV2ResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class KTAComposeAndSignDocumentPackV2ResponseBody {
        
        /// <summary>
        /// Session id at Order 0.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ccmsessionid;
        
        /// <summary>
        /// Signing package id at Order 1.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string signdocpackageid;
        
        /// <summary>
        /// Pack bytes inserted at Order 2, which moves requestinfo to Order 3 compared with the
        /// version 1 reply; null when the service sends no pack.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public byte[] documentpack;
        
        /// <summary>
        /// Trailing requestinfo at Order 3.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public requestinfo requestinfo;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class CCMPartnerAdminGetContractV2Request {
        
        /// <summary>
        /// Unwrapped request whose body class declares no members, so the element named here is
        /// sent with no children.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="CCMPartnerAdminGetContractV2Request", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public CCMPartnerAdminGetContractV2RequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class CCMPartnerAdminGetContractV2RequestBody {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class CCMPartnerAdminGetContractV2Response {
        
        /// <summary>
        /// Reply element whose body class also declares no members, so no field of the reply is
        /// read into it.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="CCMPartnerAdminGetContractV2Response", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public CCMPartnerAdminGetContractV2ResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class CCMPartnerAdminGetContractV2ResponseBody {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class CCMCapabilitiesVerifyContractTypeAvailableV1Request {
        
        /// <summary>
        /// Unwrapped request that asks whether a contract type can be used, identified only by the
        /// shared prefix.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="CCMCapabilitiesVerifyContractTypeAvailableV1Request", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public CCMCapabilitiesVerifyContractTypeAvailableV1RequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class CCMCapabilitiesVerifyContractTypeAvailableV1RequestBody {
        
        /// <summary>
        /// Leading partner identifier of the availability check.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string partner;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string customer;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string contracttypename;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string contracttypeversion;
        
        /// <summary>
        /// jobid closes this body; the check takes no extra fields.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string jobid;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class CCMCapabilitiesVerifyContractTypeAvailableV1Response {
        
        /// <summary>
        /// Reply element of the availability check.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="CCMCapabilitiesVerifyContractTypeAvailableV1Response", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public CCMCapabilitiesVerifyContractTypeAvailableV1ResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class CCMCapabilitiesVerifyContractTypeAvailableV1ResponseBody {
        
        /// <summary>
        /// A missing element deserializes as false, and since EmitDefaultValue=false drops false
        /// values, a false from the service and an omitted field look the same to the caller.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public bool available;
        
        /// <summary>
        /// Same rule as available: absent or false both read as false.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public bool enabled;
        
        /// <summary>
        /// Text output from the check, null when the reply omits it.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string output;
        
        /// <summary>
        /// Trailing requestinfo at Order 3, after the two flags and the text.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public requestinfo requestinfo;
    }
}
