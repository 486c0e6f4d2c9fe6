/*
 * Collects TextLine models for serialization, and PopulateTextLines appends one new TextLine for
 * each thin-client text line, in list order.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Galtarix.CEBPM.ThinClient.DocumentServices;

namespace DalsaTix.Core.Model.Capture
{
    [CollectionDataContract]
    public class TextLineCollection : BaseCollection<TextLine>
    {
        public void PopulateTextLines(List<Galtarix.CEBPM.ThinClient.DocumentServices.TextLine> textLines)
        {
            // Null input adds nothing, and existing entries are kept rather than cleared.
            if (textLines != null)
            {
                foreach (var textLine in textLines)
                {
                    Add(new TextLine(textLine));
                }
            }
        }
    }
}
