namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    using System.IO;

    using DataLayer.Imaging;

    public static class ImagingUtil
    {
        // Summary:
        //     Reads a string from the specified tag ID in the specified Tiff input stream.
        //
        //Returns:
        //     String from Tiff Tag
        //
        //Parameters:
        //  imageStream:
        //    The tiff input stream from where the value at the tag is to be read.
        //
        //  tagId:
        //    The tag ID to be used.
        public static string ReadTiffImageTag(Stream imageStream, int tagId)
        {
            imageStream.Seek(0, SeekOrigin.Begin);
            // The last argument is passed as 0 on every call.
            string tag = MultipageFile.ReadTiffTag(imageStream, tagId, 0);
            imageStream.Seek(0, SeekOrigin.Begin);
            return tag;
        }
    }
}
