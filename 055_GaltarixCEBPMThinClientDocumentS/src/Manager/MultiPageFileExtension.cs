/*
 * Extension method that turns each page of a MultipageFile into its own PNG-encoded stream and
 * returns them in a new list, in the order Pages yields them.
 */
using Galtarix.CEBPM.DataLayer.Imaging;
using Microsoft.Practices.ObjectBuilder2;
using System.Collections.Generic;
using System.IO;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Manager
{    
    /// <summary>
    /// Provides Extensions methods of type <see cref="Galtarix.CEBPM.DataLayer.Imaging.MultipageFile"/>
    /// for additional functionality.
    /// </summary>
    internal static class MultiPageFileExtension
    {
        public static List<Stream> GetStreams(this MultipageFile mpFile)
        {
            List<Stream> retStreamList = new List<Stream>();
            // Every page is encoded as PNG whatever its source format; an empty Pages collection
            // gives an empty list.
            mpFile.Pages.ForEach(curImageFile => 
                retStreamList.Add(
                    curImageFile.ToStream(RepositoryImageFormat.Png)));
            return retStreamList;
        }
    }
}
