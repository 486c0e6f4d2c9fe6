namespace Galtarix.Transformation.Licensing
{
    /// <summary>
    /// Enumeration for errors which can occur during licensing of various components.
    /// </summary>
    public enum LicenseError
    {
        /// <summary>
        /// Values are explicit, so reordering the members keeps their numbers. GetLicenseError maps
        /// each member to its own resource string.
        /// </summary>
        ImageLic = 0, /// license for image RePro
        XDocLic = 1, /// license for document classes and extraction rules
        FineReaderLic = 2, /// license virtual-module fine reader
        ProjectLic = 3, /// license flag doucment separation, volume flag doc class modes (project)
        ColorProcLic = 4, /// license color processing, when applicable
        RecSearchLic = 5, /// license recognition and search
        PageRecogLic = 6, /// key values are license flags page recognition
        ZoneRecogLic = 7  /// key values are license flags zone recognition
    }
}
