using System.Collections;

namespace DalsaTix.Core.Wcf {
    /// <summary>
    /// Elements are held in Hashtables, so each pass below visits its items in no fixed order.
    /// </summary>
    public class ElementStore {
        private Hashtable bindings = new Hashtable();
        private Hashtable portTypes = new Hashtable();
        private Hashtable operations = new Hashtable();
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
        /// Runs kind by kind in this order: bindings, port types, operations, then input and output
        /// messages. Only the first three get the translator.
        /// </summary>
        public void SetupRelations(Rpc2DocumentLiteralTranslator trans) {
            // Every value must be an R2DBinding; any other type makes the foreach throw
            // InvalidCastException.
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
        /// Only bindings are enumerated; other stored kinds are not walked directly here.
        /// </summary>
        public void Translate() {
            foreach (R2DBinding rb in this.bindings.Values)
                rb.Translate();
        }
    }
}
