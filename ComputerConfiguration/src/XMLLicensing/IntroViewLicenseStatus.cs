/*
 * Four license check states, without the time-limited states of IdealViewLicenseStatus.
 */
namespace XMLLicensing
{
    public enum IntroViewLicenseStatus { LicenseFileNotFound, DecryptionError, HardwareNoMatch, ValidLicense };
}
