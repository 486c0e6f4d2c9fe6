/*
 * Defines the SOAP messages for a set of document pack calls, as request and response pairs:
 * compose-and-distribute, compose-and-sign, distribute, distribute-from-session and sign, with OM
 * variants of some. All but one pair are unwrapped message contracts whose single Body member
 * names the body element, with a data contract class holding the fields in a fixed Order. The
 * plain distribute-from-session pair instead lists its fields directly under a named wrapper
 * element. Payloads such as the data backbone, metadata, import documents and document packs
 * travel as byte arrays, which the data contract serializer writes as base64 text.
 */
namespace DalsaTix.Core.Integration.CCM.ServiceReferences.NewDistributeReference {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class KTAComposeAndDistributeDocumentPackV1Request {
        
        /// <summary>
        /// With IsWrapped=false the SOAP body holds exactly this one element, named and namespaced
        /// by this attribute, so changing Name or Namespace changes the element the service
        /// receives.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="KTAComposeAndDistributeDocumentPackV1Request", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public KTAComposeAndDistributeDocumentPackV1RequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class KTAComposeAndDistributeDocumentPackV1RequestBody {
        
        /// <summary>
        /// EmitDefaultValue=false leaves out a member whose value is null, so an unset string is
        /// absent from the body rather than sent with a nil marker. Order fixes the element
        /// position, with partner first.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string partner;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string customer;
        
        /// <summary>
        /// Every request in this file opens with partner, customer, contracttypename and
        /// contracttypeversion at Orders 0 to 3, followed by jobid at 4.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string contracttypename;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string contracttypeversion;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string jobid;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string project;
        
        /// <summary>
        /// project, templatetype and templatename are passed through as plain strings. Any of them
        /// left null is simply missing from the body.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public string templatetype;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
        public string templatename;
        
        /// <summary>
        /// A byte array is written as one base64 text element, so it grows by about a third on the
        /// wire. For example, a 3,000-byte backbone becomes 4,000 characters.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=8)]
        public byte[] databackbonexml;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=9)]
        public string channel;
        
        /// <summary>
        /// organizationalmetadata is carried as raw bytes, like the other payloads. Nothing in this
        /// message checks or parses its content.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=10)]
        public byte[] organizationalmetadata;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=11)]
        public byte[] importdocuments;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=12)]
        public string status;
        
        /// <summary>
        /// outputformatdefinition follows status at Order 13. It is also omitted when null.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=13)]
        public byte[] outputformatdefinition;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=14)]
        public string closedloopidentifier;
        
        /// <summary>
        /// For a bool, false is the default value, so EmitDefaultValue=false drops it. Only true
        /// produces a returndocumentpack element in the body.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=15)]
        public bool returndocumentpack;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class KTAComposeAndDistributeDocumentPackV1Response {
        
        /// <summary>
        /// The reply's body element must carry this name and namespace to be read into Body.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="KTAComposeAndDistributeDocumentPackV1Response", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public KTAComposeAndDistributeDocumentPackV1ResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class KTAComposeAndDistributeDocumentPackV1ResponseBody {
        
        /// <summary>
        /// No member is marked IsRequired, so a response that omits ccmsessionid or documentpack
        /// still deserializes and leaves them null.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ccmsessionid;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public byte[] documentpack;
        
        /// <summary>
        /// Every response in this file ends with a requestinfo member at its highest Order.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public NewDistributeReference.requestinfo requestinfo;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class KTAComposeAndDistributeOMDocumentPackV1Request {
        
        /// <summary>
        /// This OM request uses the same unwrapped body pattern, with its own element name.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="KTAComposeAndDistributeOMDocumentPackV1Request", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public KTAComposeAndDistributeOMDocumentPackV1RequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class KTAComposeAndDistributeOMDocumentPackV1RequestBody {
        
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
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public string templatetype;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
        public string templatename;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=8)]
        public byte[] databackbonexml;
        
        /// <summary>
        /// In this OM body, importrequest takes Order 9, where the plain compose body has channel.
        /// This body has no organizationalmetadata, outputformatdefinition or returndocumentpack.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=9)]
        public byte[] importrequest;
        
        /// <summary>
        /// Order values are local to each body, so the same member can sit at different positions.
        /// For example, importdocuments is 11 in the plain compose body and 10 here.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=10)]
        public byte[] importdocuments;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=11)]
        public string status;
        
        /// <summary>
        /// closedloopidentifier is the last member here, because this body has no trailing
        /// returndocumentpack flag.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=12)]
        public string closedloopidentifier;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class KTAComposeAndDistributeOMDocumentPackV1Response {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="KTAComposeAndDistributeOMDocumentPackV1Response", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public KTAComposeAndDistributeOMDocumentPackV1ResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class KTAComposeAndDistributeOMDocumentPackV1ResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ccmsessionid;
        
        /// <summary>
        /// Unlike the plain compose response, this one returns a distributionname next to the
        /// ccmsessionid and carries no documentpack.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string distributionname;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public NewDistributeReference.requestinfo requestinfo;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class KTAComposeAndSignDocumentPackV2Request {
        
        /// <summary>
        /// The compose-and-sign V2 request is again one unwrapped body element, carrying the most
        /// members of any body here, 17 in all.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="KTAComposeAndSignDocumentPackV2Request", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public KTAComposeAndSignDocumentPackV2RequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class KTAComposeAndSignDocumentPackV2RequestBody {
        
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
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public string templatetype;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
        public string templatename;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=8)]
        public byte[] databackbonexml;
        
        /// <summary>
        /// The data contract serializer writes a Uri as a single text element. A null signdocurl is
        /// left out like the other members.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=9)]
        public System.Uri signdocurl;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=10)]
        public string signdocapikey;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=11)]
        public string ktacorrelationid;
        
        /// <summary>
        /// In this body, signdocurl, signdocapikey and ktacorrelationid take Orders 9 to 11, where
        /// the compose-and-distribute body has channel and organizationalmetadata. That moves
        /// importdocuments to 12.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=12)]
        public byte[] importdocuments;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=13)]
        public string status;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=14)]
        public byte[] outputformatdefinition;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=15)]
        public string closedloopidentifier;
        
        /// <summary>
        /// The same false-is-omitted rule applies here: only true is sent, at Order 16.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=16)]
        public bool returndocumentpack;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class KTAComposeAndSignDocumentPackV2Response {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="KTAComposeAndSignDocumentPackV2Response", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public KTAComposeAndSignDocumentPackV2ResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class KTAComposeAndSignDocumentPackV2ResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ccmsessionid;
        
        /// <summary>
        /// The response returns a signdocpackageid between ccmsessionid and documentpack. All three
        /// may be absent and read as null.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string signdocpackageid;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public byte[] documentpack;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public NewDistributeReference.requestinfo requestinfo;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class KTADistributeDocumentPackV1Request {
        
        /// <summary>
        /// The distribute request sends a document pack the caller already holds, so its body has
        /// no project, template or backbone members.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="KTADistributeDocumentPackV1Request", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public KTADistributeDocumentPackV1RequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class KTADistributeDocumentPackV1RequestBody {
        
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
        /// documentpack sits at Order 5, directly after jobid, where the compose bodies start their
        /// template members.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public byte[] documentpack;
        
        /// <summary>
        /// channel and organizationalmetadata match the compose-and-distribute members, but sit at
        /// Orders 6 and 7 instead of 9 and 10.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public string channel;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
        public byte[] organizationalmetadata;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class KTADistributeDocumentPackV1Response {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="KTADistributeDocumentPackV1Response", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public KTADistributeDocumentPackV1ResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class KTADistributeDocumentPackV1ResponseBody {
        
        /// <summary>
        /// This response has only a ccmsessionid besides requestinfo, with no document pack or
        /// distribution name.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ccmsessionid;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public NewDistributeReference.requestinfo requestinfo;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="KTADistributeDocumentPackFromSessionV1", WrapperNamespace="http://www.zalsania.com/cloud/v1", IsWrapped=true)]
    public partial class KTADistributeDocumentPackFromSessionV1Request {
        
        /// <summary>
        /// With IsWrapped=true, the members below are written as separate children of a
        /// KTADistributeDocumentPackFromSessionV1 wrapper element rather than through a body class.
        /// Each member names its own namespace.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public string partner;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.zalsania.com/cloud/v1", Order=1)]
        public string customer;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.zalsania.com/cloud/v1", Order=2)]
        public string contracttypename;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.zalsania.com/cloud/v1", Order=3)]
        public string contracttypeversion;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.zalsania.com/cloud/v1", Order=4)]
        public string jobid;
        
        /// <summary>
        /// ccmsessionid at Order 5 takes the place of the documentpack bytes of the plain
        /// distribute request. It is the same member name that the compose, distribute and sign
        /// responses return.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.zalsania.com/cloud/v1", Order=5)]
        public string ccmsessionid;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.zalsania.com/cloud/v1", Order=6)]
        public string channel;
        
        /// <summary>
        /// organizationalmetadata closes the wrapper at Order 7, the same position it holds in the
        /// plain distribute body.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.zalsania.com/cloud/v1", Order=7)]
        public byte[] organizationalmetadata;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="KTADistributeDocumentPackFromSessionV1Response", WrapperNamespace="http://www.zalsania.com/cloud/v1", IsWrapped=true)]
    public partial class KTADistributeDocumentPackFromSessionV1Response {
        
        /// <summary>
        /// The reply wrapper holds only requestinfo, so this call returns no session id or
        /// distribution name.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public NewDistributeReference.requestinfo requestinfo;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class KTADistributeOMDocumentPackV1Request {
        
        /// <summary>
        /// The OM distribute request returns to the unwrapped body pattern.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="KTADistributeOMDocumentPackV1Request", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public KTADistributeOMDocumentPackV1RequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class KTADistributeOMDocumentPackV1RequestBody {
        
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
        public byte[] documentpack;
        
        /// <summary>
        /// importrequest at Order 6 follows documentpack, and this body has no channel or
        /// organizationalmetadata.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public byte[] importrequest;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class KTADistributeOMDocumentPackV1Response {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="KTADistributeOMDocumentPackV1Response", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public KTADistributeOMDocumentPackV1ResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class KTADistributeOMDocumentPackV1ResponseBody {
        
        /// <summary>
        /// The OM distribute response returns a distributionname and no ccmsessionid.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string distributionname;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public NewDistributeReference.requestinfo requestinfo;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class KTADistributeOMDocumentPackFromSessionV1Request {
        
        /// <summary>
        /// Unlike the plain distribute-from-session request, this OM variant uses an unwrapped body
        /// class. Its members therefore follow the EmitDefaultValue=false rule.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="KTADistributeOMDocumentPackFromSessionV1Request", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public KTADistributeOMDocumentPackFromSessionV1RequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class KTADistributeOMDocumentPackFromSessionV1RequestBody {
        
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
        /// ccmsessionid at Order 5 replaces the documentpack of the OM distribute body, and
        /// importrequest follows it at 6.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string ccmsessionid;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public byte[] importrequest;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class KTADistributeOMDocumentPackFromSessionV1Response {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="KTADistributeOMDocumentPackFromSessionV1Response", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public KTADistributeOMDocumentPackFromSessionV1ResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class KTADistributeOMDocumentPackFromSessionV1ResponseBody {
        
        /// <summary>
        /// Like the OM distribute response, this reply returns a distributionname rather than a
        /// session id.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string distributionname;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public NewDistributeReference.requestinfo requestinfo;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class KTASignDocumentPackV1Request {
        
        /// <summary>
        /// The sign request takes an existing document pack instead of template and backbone
        /// inputs.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Name="KTASignDocumentPackV1Request", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public KTASignDocumentPackV1RequestBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class KTASignDocumentPackV1RequestBody {
        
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
        public byte[] documentpack;
        
        /// <summary>
        /// signdocurl, signdocapikey and ktacorrelationid follow documentpack at Orders 6 to 8, the
        /// same three members the compose-and-sign body places at 9 to 11.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public System.Uri signdocurl;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
        public string signdocapikey;
        
        /// <summary>
        /// ktacorrelationid is the last member. Left null, it is omitted like the rest.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=8)]
        public string ktacorrelationid;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class KTASignDocumentPackV1Response {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="KTASignDocumentPackV1Response", Namespace="http://www.zalsania.com/cloud/v1", Order=0)]
        public KTASignDocumentPackV1ResponseBody Body;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.zalsania.com/cloud/v1")]
    public partial class KTASignDocumentPackV1ResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ccmsessionid;
        
        /// <summary>
        /// The response returns ccmsessionid and signdocpackageid but no documentpack, unlike the
        /// compose-and-sign V2 response.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string signdocpackageid;
        
        /// <summary>
        /// requestinfo closes this response at Order 2, as the final member of every response in
        /// this file.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public NewDistributeReference.requestinfo requestinfo;
    }
}
