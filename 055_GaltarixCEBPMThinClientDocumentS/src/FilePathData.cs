/*
 * Holds a file path and a flag that defaults to true when the object is created.
 */
namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    public class FilePathData
    {


        public FilePathData()
        {
            this.DecrementImageVolumeForPages = true;
        }



        public bool DecrementImageVolumeForPages { get; set; }



        public string FilePath { get; set; }
    }
}
