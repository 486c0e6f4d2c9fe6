namespace Galtarix.DORDALIX.Utils.Error
{
    public enum TASvrErrors
    {
        TA_SUCCESS,
        TA_RegisterError,
        TA_LogonError,
        TA_LicNotLicensed,
        TA_AccountLockedError,
    }
}
