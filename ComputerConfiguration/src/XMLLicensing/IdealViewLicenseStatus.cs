/*
 * License check states, including hardware mismatch and expired-time cases.
 */
namespace XMLLicensing
{
    public enum IdealViewLicenseStatus { LicenseFileNotFound, DecryptionError, HardwareNoMatch, ValidLicenseWithExpiredTime, ValidLicense, ValidTemporalLicense };
}
