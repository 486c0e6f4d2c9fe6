namespace Galtarix.DORDALIX.DataModel.Common.Settings.Scan
{





    public enum ScanPageErrorCodes
    {
        ScanSuccess,
    }
}
