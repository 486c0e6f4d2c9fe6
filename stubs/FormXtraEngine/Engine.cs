// Stand-in for the native FormXtra handwriting recognition engine, which is not in the tree: it
// checks the image it is given and recognises no characters in it.
using System;
using System.Collections.Generic;

namespace Galtarix.FormXtra.Engine.Interface
{
    /// <summary>An engine without recognition: every field comes back empty, with confidence 0.</summary>
    public class Engine : IEngine
    {
        public RecognitionResult Recognize(Image image, RecognitionSettings settings)
        {
            if (image == null)
                throw new ArgumentNullException(nameof(image));
            if (settings == null)
                throw new ArgumentNullException(nameof(settings));

            return new RecognitionResult(string.Empty, 0, new List<CharacterResult>());
        }
    }
}
