/*
 * Execute casts the incoming XDoc document to the project-level CscXDocument, which throws if it
 * is another type, then runs the injected class's InitializeXDocFieldsPreserve followed by
 * ValidateAll on it.
 */
using Galtarix.Cascade.Project;
using Galtarix.Cascade.XDoc;

namespace Galtarix.Mailroom.ClientLogic.Validation
{
    public class AfterReclassify
    {
        private readonly ICscClass _cscClass;

        public AfterReclassify(ICscClass cscClass)
        {
            _cscClass = cscClass;
        }

        public void Execute(Cascade.XDoc.CscXDocument xDocument)
        {
            var cscXDocument = (Cascade.Project.CscXDocument)xDocument;

            _cscClass.InitializeXDocFieldsPreserve(cscXDocument);
            _cscClass.ValidateAll(cscXDocument);
        }
    }
}
