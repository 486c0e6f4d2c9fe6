/*
 * Rewrites a WSDL ServiceDescription in place from RPC style to document/literal wrapped form.
 * Rpc2DocumentLiteralTranslator.Translate first wraps every binding, port type, operation and
 * referenced message in an R2D object. It stores these objects in ElementStore hashtables keyed by
 * WSDL name. SetupRelations then links the objects: binding to port type, port type to its
 * operations, operation to its input and output messages, and message back to its operations.
 * Translate then walks from each binding down to its messages, and each message adds a wrapper
 * element to one lazily found schema. The order fill, then link, then translate is required
 * because translation follows only the links.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.Services.Description;
using System.Xml;
using System.Xml.Schema;

namespace DalsaTix.Core.Wcf {
    public class ElementStore {
        private Hashtable bindings = new Hashtable();
        private Hashtable portTypes = new Hashtable();
        /// <summary>
        /// Keys have the form "portType/operation", so an operation name shared by two port types
        /// gets two separate entries.
        /// </summary>
        private Hashtable operations = new Hashtable();
        /// <summary>
        /// A later message with the same name replaces the earlier entry in the table.
        /// </summary>
        private Hashtable inputMessages = new Hashtable();
        private Hashtable outputMessages = new Hashtable();
        private Hashtable types = new Hashtable();

        public Hashtable PortTypes {
            get {
                return this.portTypes;
            }
        }
        public Hashtable Operations {
            get {
                return this.operations;
            }
        }
        public Hashtable InputMessages {
            get {
                return this.inputMessages;
            }
        }
        public Hashtable OutputMessages {
            get {
                return this.outputMessages;
            }
        }
        public Hashtable Types {
            get {
                return this.types;
            }
        }
        public Hashtable Bindings {
            get {
                return this.bindings;
            }
        }
        /// <summary>
        /// Operations have to be linked before messages, because R2DMessage.SetupRelations compares
        /// against the Input and Output values that R2DOperation.SetupRelations assigns.
        /// </summary>
        public void SetupRelations(Rpc2DocumentLiteralTranslator trans) {
            foreach(R2DBinding rb in this.bindings.Values)
                rb.SetupRelations(this, trans);

            foreach (R2DPortType rpt in this.portTypes.Values)
                rpt.SetupRelations(this, trans);

            foreach (R2DOperation ro in this.operations.Values)
                ro.SetupRelations(this, trans);

            foreach (R2DMessage rm in this.inputMessages.Values)
                rm.SetupRelations(this);

            foreach (R2DMessage rm in this.outputMessages.Values)
                rm.SetupRelations(this);

        }
        /// <summary>
        /// Only bindings start the walk, so a port type that no binding references is left
        /// untranslated.
        /// </summary>
        public void Translate() {
            foreach (R2DBinding rb in this.bindings.Values)
                rb.Translate();
        }
    }

    /// <summary>
    /// Turns an RPC/encoded WSDL into document/literal (wrapped): every operation message gets one
    /// part, an element named after the operation (its response: operation + "Response") whose
    /// sequence holds the former parts, and the SOAP bindings are switched to document style and
    /// literal use. The elements go into the schema of the description's target namespace.
    /// </summary>
    public class Rpc2DocumentLiteralTranslator {
        private readonly ServiceDescription description;
        private readonly ElementStore store = new ElementStore();
        /// <summary>
        /// Resolved on first use through the Schema property and then reused, so all wrapper
        /// elements land in the same schema.
        /// </summary>
        private XmlSchema schema;

        public Rpc2DocumentLiteralTranslator(ServiceDescription description) {
            this.description = description;
        }

        public ServiceDescription Description {
            get {
                return this.description;
            }
        }

        public ElementStore Store {
            get {
                return this.store;
            }
        }

        /// <summary>
        /// Translates the description in place and returns it.
        /// </summary>
        public ServiceDescription Translate() {
            foreach (Binding binding in this.description.Bindings)
                this.store.Bindings[binding.Name] = new R2DBinding(binding);

            foreach (PortType portType in this.description.PortTypes) {
                this.store.PortTypes[portType.Name] = new R2DPortType(portType);
                foreach (Operation operation in portType.Operations) {
                    this.store.Operations[R2DPortType.OperationKey(portType, operation)] = new R2DOperation(operation);
                    foreach (OperationMessage message in operation.Messages) {
                        // The lookup uses the local name only, and operation messages without a
                        // matching WSDL message are skipped.
                        Message wsdlMessage = this.description.Messages[message.Message.Name];
                        if (wsdlMessage == null)
                            continue;
                        if (message is OperationInput)
                            this.store.InputMessages[wsdlMessage.Name] = new R2DMessage(wsdlMessage);
                        else if (message is OperationOutput)
                            this.store.OutputMessages[wsdlMessage.Name] = new R2DMessage(wsdlMessage);
                    }
                }
            }

            this.store.SetupRelations(this);
            this.store.Translate();
            return this.description;
        }

        /// <summary>
        /// The schema of the target namespace, added to the description's types when it has none.
        /// </summary>
        internal XmlSchema Schema {
            get {
                if (this.schema == null) {
                    // Takes the first schema whose target namespace equals the description's
                    // namespace exactly.
                    this.schema = this.description.Types.Schemas.Cast<XmlSchema>().FirstOrDefault(item => item.TargetNamespace == this.description.TargetNamespace);
                    if (this.schema == null) {
                        // Qualified element form puts the local part elements into the target
                        // namespace as well.
                        this.schema = new XmlSchema { TargetNamespace = this.description.TargetNamespace, ElementFormDefault = XmlSchemaForm.Qualified };
                        this.description.Types.Schemas.Add(this.schema);
                    }
                }
                return this.schema;
            }
        }
    }

    /// <summary>
    /// A binding and the port type it binds.
    /// </summary>
    public class R2DBinding {
        private readonly Binding binding;
        private R2DPortType portType;

        public R2DBinding(Binding binding) {
            this.binding = binding;
        }

        public void SetupRelations(ElementStore store, Rpc2DocumentLiteralTranslator trans) {
            // The lookup uses only the local name of the binding's type; if no port type has that
            // name this is null, and Translate then skips the port type.
            this.portType = (R2DPortType)store.PortTypes[this.binding.Type.Name];
        }

        /// <summary>
        /// Switches the binding and its operations to document style with literal bodies, then
        /// translates the messages of the port type.
        /// </summary>
        public void Translate() {
            foreach (object extension in this.binding.Extensions) {
                SoapBinding soapBinding = extension as SoapBinding;
                if (soapBinding != null)
                    soapBinding.Style = SoapBindingStyle.Document;
            }

            foreach (OperationBinding operationBinding in this.binding.Operations) {
                foreach (object extension in operationBinding.Extensions) {
                    SoapOperationBinding soapOperation = extension as SoapOperationBinding;
                    if (soapOperation != null)
                        soapOperation.Style = SoapBindingStyle.Document;
                }
                SetLiteral(operationBinding.Input);
                SetLiteral(operationBinding.Output);
            }

            if (this.portType != null)
                this.portType.Translate();
        }

        /// <summary>
        /// The binding may be null, for example a one-way operation that has no output.
        /// </summary>
        private static void SetLiteral(MessageBinding messageBinding) {
            if (messageBinding == null)
                return;
            foreach (object extension in messageBinding.Extensions) {
                SoapBodyBinding body = extension as SoapBodyBinding;
                if (body != null) {
                    body.Use = SoapBindingUse.Literal;
                    // The encoding style, namespace and parts list are cleared because a literal
                    // body is described by the part's element alone, namely the single
                    // "parameters" part created in R2DMessage.Translate.
                    body.Encoding = null;
                    body.Namespace = null;
                    body.PartsString = null;
                }
            }
        }
    }

    /// <summary>
    /// A port type and its operations.
    /// </summary>
    public class R2DPortType {
        private readonly PortType portType;
        private readonly List<R2DOperation> operations = new List<R2DOperation>();

        public R2DPortType(PortType portType) {
            this.portType = portType;
        }

        /// <summary>
        /// For example, port type "StockPort" with operation "GetQuote" yields the key
        /// "StockPort/GetQuote".
        /// </summary>
        internal static string OperationKey(PortType portType, Operation operation) {
            return portType.Name + "/" + operation.Name;
        }

        public void SetupRelations(ElementStore store, Rpc2DocumentLiteralTranslator trans) {
            // Clearing the list first means that calling this again rebuilds the list without
            // adding duplicates.
            this.operations.Clear();
            foreach (Operation operation in this.portType.Operations) {
                // The as cast yields null for a missing key, and such operations are left out of
                // the list.
                R2DOperation r2dOperation = store.Operations[OperationKey(this.portType, operation)] as R2DOperation;
                if (r2dOperation != null)
                    this.operations.Add(r2dOperation);
            }
        }

        public void Translate() {
            foreach (R2DOperation operation in this.operations)
                operation.Translate();
        }
    }

    /// <summary>
    /// An operation and its input and output messages.
    /// </summary>
    public class R2DOperation {
        private readonly Operation operation;
        private Rpc2DocumentLiteralTranslator translator;

        public R2DOperation(Operation operation) {
            this.operation = operation;
        }

        public R2DMessage Input { get; private set; }

        public R2DMessage Output { get; private set; }

        public void SetupRelations(ElementStore store, Rpc2DocumentLiteralTranslator trans) {
            this.translator = trans;
            OperationInput input = this.operation.Messages.Input;
            OperationOutput output = this.operation.Messages.Output;
            // Each direction is looked up in its own table by message name, so null results for
            // missing messages are tolerated.
            this.Input = input == null ? null : store.InputMessages[input.Message.Name] as R2DMessage;
            this.Output = output == null ? null : store.OutputMessages[output.Message.Name] as R2DMessage;
        }

        public void Translate() {
            if (this.Input != null)
                this.Input.Translate(this.operation.Name, this.translator);
            if (this.Output != null)
                this.Output.Translate(this.operation.Name + "Response", this.translator);
        }
    }

    /// <summary>
    /// A message; translated once, into a single part holding the wrapper element.
    /// </summary>
    public class R2DMessage {
        private readonly Message message;
        /// <summary>
        /// Guards against a message shared by several operations being wrapped twice; the first
        /// caller's element name wins and later calls return immediately.
        /// </summary>
        private bool translated;

        public R2DMessage(Message message) {
            this.message = message;
        }

        /// <summary>
        /// The operations that send or receive this message.
        /// </summary>
        public IList<R2DOperation> Operations { get; private set; }

        public void SetupRelations(ElementStore store) {
            // Matches by reference, so it depends on the operations having already set Input and
            // Output.
            this.Operations = store.Operations.Values.Cast<R2DOperation>().Where(item => item.Input == this || item.Output == this).ToList();
        }

        public void Translate(string elementName, Rpc2DocumentLiteralTranslator translator) {
            if (this.translated)
                return;
            this.translated = true;

            XmlSchemaSequence sequence = new XmlSchemaSequence();
            foreach (MessagePart part in this.message.Parts) {
                XmlSchemaElement partElement = new XmlSchemaElement { Name = part.Name };
                // A part that names an element becomes a reference to that element and loses the
                // part name. Otherwise it becomes a named element of the part's type, for example
                // part "symbol" of type xsd:string becomes an element "symbol" of type xsd:string.
                if (!part.Element.IsEmpty)
                    partElement = new XmlSchemaElement { RefName = part.Element };
                else
                    partElement.SchemaTypeName = part.Type;
                sequence.Items.Add(partElement);
            }

            XmlSchema schema = translator.Schema;
            // The wrapper is a global element with an anonymous complex type whose sequence keeps
            // the original part order.
            schema.Items.Add(new XmlSchemaElement { Name = elementName, SchemaType = new XmlSchemaComplexType { Particle = sequence } });

            this.message.Parts.Clear();
            // The former parts are replaced by one part that points to the wrapper element,
            // qualified with the schema's target namespace.
            this.message.Parts.Add(new MessagePart { Name = "parameters", Element = new XmlQualifiedName(elementName, schema.TargetNamespace) });
        }
    }
}
