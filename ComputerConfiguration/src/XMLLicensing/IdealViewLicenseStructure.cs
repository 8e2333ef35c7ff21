/*
 * Decides whether the program may run by searching the executable's folder for encrypted license
 * files, decrypting each through CryptIO and checking its hardware fingerprint and dates.
 * IdealViewLicenseChecker tries time-limited .tlic files, then .lic files beside the executable,
 * then a Licenses subfolder, and returns on the first usable one with its feature settings and
 * days of support left. IntroViewLicenseChecker scans .lic files for a given product string and,
 * if none is valid, picks the most telling failure to report. DateConverter supplies the
 * dd.MM.yyyy text layout that the license dates use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;

namespace XMLLicensing
{
    #region LicenseFormat
    /// <summary>
    /// Feature switches carried inside a license; DisplayName gives the labels shown in a property
    /// grid.
    /// </summary>
    [Serializable()]
    public class IdealViewCustomSettings
    {
        [DisplayName("Language")]
        public Language L { get; set; }

        /// <summary>
        /// Browsable(false) hides this string from a property grid while it is still serialized.
        /// </summary>
        [Browsable(false)]
        public string FT { get; set; }

        [DisplayName("MIRA color table")]
        public bool MCT { get; set; }
        [DisplayName("MIRA spec layout")]
        public bool MSL { get; set; }
        [DisplayName("MIRA center zero")]
        public bool MCZ { get; set; }

        [DisplayName("Slices loading")]
        public bool SL { get; set; }

        [DisplayName("Loader plugin")]
        public bool LP { get; set; }

        [DisplayName("Processing plugin")]
        public bool PP { get; set; }

        [DisplayName("New reporting")]
        public bool NR { get; set; }

        [DisplayName("CPU rendering")]
        public bool CPUR { get; set; }

        [DisplayName("Double gate analysis")]
        public bool ADG { get; set; }

        [DisplayName("Distance search analysis")]
        public bool ADS { get; set; }
        
        [DisplayName("Curve search")]
        public bool CS { get; set; }
    }

    /// <summary>
    /// Flags parsed from a text of type tokens; ToString writes them back in a form the string
    /// constructor reads to the same flags, since no token contains another.
    /// </summary>
    public class FileTypesClass
    {
        public bool SPT { get; set; }
        public bool DB { get; set; }
        public bool NET { get; set; }
        public bool LBV { get; set; }
        public bool DAT { get; set; }
        public bool SGR { get; set; }
        public bool TXT { get; set; }
        public bool CFG { get; set; }
        public bool VLM { get; set; }
        
        public FileTypesClass()
        {
        }

        /// <summary>
        /// Each flag is true when its token occurs anywhere in FT, in any order and with any
        /// separator; e.g. "TXT,SPT" sets only SPT and TXT. A null FT throws
        /// NullReferenceException.
        /// </summary>
        public FileTypesClass(string FT)
        {
            SPT = CheckType(FT, "SPT");
            DB = CheckType(FT, "DB");
            NET = CheckType(FT, "NET");
            LBV = CheckType(FT, "LBV");
            DAT = CheckType(FT, "DAT");
            SGR = CheckType(FT, "SGR");
            TXT = CheckType(FT, "TXT");
            CFG = CheckType(FT, "CFG");
            VLM = CheckType(FT, "VLM");
        }

        protected bool CheckType(string ft, string type)
        {
            // Contains is ordinal and case-sensitive, so "txt" does not set TXT.
            if (!ft.Contains(type))
                return false;
            ft.Replace(type, "");
            return true;
        }

        /// <summary>
        /// Tokens come in a fixed order, each followed by a space; SPT and TXT give "SPT TXT ", and
        /// no flags give "".
        /// </summary>
        public override string ToString()
        {
            string s = "";
            if (SPT)
                s += "SPT ";
            if (DB)
                s += "DB ";
            if (NET)
                s += "NET ";
            if (LBV)
                s += "LBV ";
            if (DAT)
                s += "DAT ";
            if (SGR)
                s += "SGR ";
            if (TXT)
                s += "TXT ";
            if (CFG)
                s += "CFG ";
            if (VLM)
                s += "VLM ";
            return s;
        }
    }

    public static class IdealViewLicenseChecker
    {
        /// <summary>
        /// EOL value meaning the license never expires.
        /// </summary>
        const string NTL = "UNLIMITED";

        /// <summary>
        /// supportDays is -1000 whenever no support date applies: for temporal licenses,
        /// expired-time licenses and failures. On failure the status is that of the last file
        /// checked, or LicenseFileNotFound when no file was found.
        /// </summary>
        public static IdealViewLicenseStatus Login(out int supportDays, out IdealViewCustomSettings settings)
        {
            IdealViewLicenseStatus status = IdealViewLicenseStatus.LicenseFileNotFound;

            string dirPath = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            // Temporal licenses take precedence: a valid one returns before any .lic file is read.
            string[] files = Directory.GetFiles(dirPath, "*.tlic");
            if (files.Length > 0)
            {
                for (int i = 0; i < files.Length; i++)
                {
                    // An expired temporal file reports LicenseFileNotFound, so the search goes on
                    // as if it were absent.
                    status = CheckOneLicTemporal(files[i], out settings);
                    if (status == IdealViewLicenseStatus.ValidTemporalLicense)
                    {
                        supportDays = -1000;
                        return status;
                    }
                }
            }

            files = Directory.GetFiles(dirPath, "*.lic");
            if (files.Length > 0)
            {
                for (int i = 0; i < files.Length; i++)
                {
                    status = CheckOneLic(files[i], out supportDays, out settings);
                        
                    // An expired-time license also stops the search, so a fully valid .lic later
                    // in the list is not tried.
                    if (status == IdealViewLicenseStatus.ValidLicenseWithExpiredTime || 
                        status == IdealViewLicenseStatus.ValidLicense)
                        return status;
                }
            }

            // The Licenses folder may not exist; GetFiles then throws and the empty catch skips
            // this step.
            try
            {
                files = Directory.GetFiles(Path.Combine(dirPath, "Licenses"), "*.lic");
                if (files.Length > 0)
                {
                    for (int i = 0; i < files.Length; i++)
                    {
                        status = CheckOneLic(files[i], out supportDays, out settings);
                            
                        if (status == IdealViewLicenseStatus.ValidLicenseWithExpiredTime ||
                            status == IdealViewLicenseStatus.ValidLicense)
                            return status;
                    }
                }
            }
            catch { }

            // Reached with the status of the last checked file, e.g. DecryptionError if that file
            // was unreadable.
            supportDays = -1000;
            settings = null;
            return status;
        }

        public static IdealViewLicenseStatus CheckOneLic(string licenseFilePath, out int supportDays, out IdealViewCustomSettings settings)
        {
            // Outputs are set first so every early return leaves them defined.
            supportDays = -1000;
            settings = null;
            LicenseFormat licFormat = CryptIO.ReadClass<LicenseFormat>(licenseFilePath);
            if (licFormat == null)
                return IdealViewLicenseStatus.DecryptionError;

            HardwareConfiguration thisComputer = HardwareConfiguration.GetHardwareConfiguration();
            // If the hardware could not be read, the license cannot be matched, so it counts as a
            // mismatch.
            if (thisComputer == null)
                return IdealViewLicenseStatus.HardwareNoMatch;

            if (!HardwareConfiguration.CheckWithHW(licFormat.HC, thisComputer))
                return IdealViewLicenseStatus.HardwareNoMatch;

            // Settings are handed out before the date check, so an expired license still returns
            // its feature set.
            settings = licFormat.CS;

            if (!CheckTimeLimitation(licFormat.EOL))
                return IdealViewLicenseStatus.ValidLicenseWithExpiredTime;

            // Days left until the support end date, negative once it has passed: 10 days ahead
            // gives 10, three days ago gives -3.
            supportDays = CheckSupportLimitation(licFormat.EOS);

            return IdealViewLicenseStatus.ValidLicense;
        }

        private static bool CheckTimeLimitation(string decryptedString)
        {
            // An exact match of the marker means no end date.
            if (decryptedString.Length == NTL.Length && decryptedString.CompareTo(NTL) == 0)
                return true;
            // Any other text must be a 10-character dd.MM.yyyy date; StringToDate throws
            // FormatException on non-digits, which is not caught here.
            if (decryptedString.Length != 10)
                return false;
            // The last day is included: an end date of today gives 0 days and passes, yesterday
            // gives -1 and fails.
            return (DateConverter.StringToDate(decryptedString) - DateTime.Today).Days >= 0;
        }

        private static int CheckSupportLimitation(string decryptedString)
        {
            // -1000 is returned for any text that is not a 10-character date, including the
            // unlimited marker.
            if (decryptedString.Length != 10)
                return -1000;
            return (DateConverter.StringToDate(decryptedString) - DateTime.Today).Days;
        }

        #region Temporal
        /// <summary>
        /// Temporal licenses carry no hardware section, so only their date is checked and they work
        /// on any machine.
        /// </summary>
        private static IdealViewLicenseStatus CheckOneLicTemporal(string licenseFilePath, out IdealViewCustomSettings settings)
        {
            settings = null;
            LicenseTemporalFormat licFormat = CryptIO.ReadClass<LicenseTemporalFormat>(licenseFilePath);
            if (licFormat == null)
                return IdealViewLicenseStatus.DecryptionError;

            settings = licFormat.CS;

            if (!CheckTimeLimitation(licFormat.EOL))
                return IdealViewLicenseStatus.LicenseFileNotFound;

            return IdealViewLicenseStatus.ValidTemporalLicense;
        }
        #endregion 
    }
    #endregion

    #region IntroViewLicenseFormat
    public static class SoftwareKindConverter
    {
        /// <summary>
        /// The returned string must equal the license's V value exactly; an enum value without a
        /// case throws.
        /// </summary>
        public static string SoftwareString(SoftwareTypeEnum type)
        {
            switch (type)
            {
                case SoftwareTypeEnum.Concrete:
                    return "INTROVIEW7CONCRETE";
                case SoftwareTypeEnum.Metal:
                    return "INTROVIEW7METAL";
                default:
                    throw new Exception("Registry Software Enum Extend");
            }
        }
    }

    public class IntroViewLicenseChecker
    {
        /// <summary>
        /// Only the executable's folder is searched. The first valid file returns with its own
        /// number and dates; otherwise statuses and license numbers are collected in parallel lists
        /// at the same index, and the most specific failure is reported.
        /// </summary>
        public static IntroViewLicenseStatus Login(SoftwareTypeEnum type, out string licenseNumber, out string start, out string finish)
        {
            List<IntroViewLicenseStatus> statuses = new List<IntroViewLicenseStatus>();
            List<string> licenseNumbers = new List<string>();

            string dirPath = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);

            string[] files = Directory.GetFiles(dirPath, "*.lic");

            for (int i = 0; i < files.Length; i++)
            {
                IntroViewLicenseStatus status = CheckOneLic(type, files[i], out licenseNumber, out start, out finish);
                if (status == IntroViewLicenseStatus.ValidLicense)
                    return status;
                statuses.Add(status);
                licenseNumbers.Add(licenseNumber);
            }

            // Outputs are reset so a failing result carries no dates from a checked file.
            licenseNumber = "";
            start = "";
            finish = "";

            if (statuses.Count == 0)
                return IntroViewLicenseStatus.LicenseFileNotFound;

            // With one file, its own status is reported, including LicenseFileNotFound for a
            // different product.
            if (statuses.Count == 1)
            {
                licenseNumber = licenseNumbers[0];
                return statuses[0];
            }

            // HardwareNoMatch outranks DecryptionError: statuses [LicenseFileNotFound,
            // DecryptionError, HardwareNoMatch] give HardwareNoMatch with the third file's number;
            // only the first match's number is returned.
            if (statuses.Contains(IntroViewLicenseStatus.HardwareNoMatch))
            {
                int index = statuses.FindIndex(x => x == IntroViewLicenseStatus.HardwareNoMatch);
                licenseNumber = licenseNumbers[index];
                return IntroViewLicenseStatus.HardwareNoMatch;
            }

            if (statuses.Contains(IntroViewLicenseStatus.DecryptionError))
            {
                int index = statuses.FindIndex(x => x == IntroViewLicenseStatus.DecryptionError);
                licenseNumber = licenseNumbers[index];
                return IntroViewLicenseStatus.DecryptionError;
            }

            // Reached when every file was for another product.
            return IntroViewLicenseStatus.LicenseFileNotFound;
        }

        private static IntroViewLicenseStatus CheckOneLic(SoftwareTypeEnum type,
                                                        string licenseFilePath,
                                                        out string licenseNumber,
                                                        out string start,
                                                        out string finish)
        {
            licenseNumber = "";
            start = "";
            finish = "";
            IntroViewLicenseFormat licFormat = CryptIO.ReadClass<IntroViewLicenseFormat>(licenseFilePath);
            if (licFormat == null)
                return IntroViewLicenseStatus.DecryptionError;

            // A license for another product is treated as not found, before any hardware check.
            if (licFormat.V != SoftwareKindConverter.SoftwareString(type))
                return IntroViewLicenseStatus.LicenseFileNotFound;

            // Set before the hardware check so a HardwareNoMatch result can still report which
            // license failed; DecryptionError results carry an empty number.
            licenseNumber = licFormat.LN;

            HardwareConfiguration thisComputer = HardwareConfiguration.GetHardwareConfiguration();
            if (thisComputer == null)
                return IntroViewLicenseStatus.HardwareNoMatch;

            if (!HardwareConfiguration.CheckWithHW(licFormat.HC, thisComputer))
                return IntroViewLicenseStatus.HardwareNoMatch;

            // Start and finish texts are passed through unchecked; no date comparison happens
            // here.
            start = licFormat.SOL;
            finish = licFormat.FOL;

            return IntroViewLicenseStatus.ValidLicense;
        }
    }
    #endregion 

    public static class DateConverter
    {
        public static string DateToString(DateTime dt)
        {
            // The dots are literal characters, giving a two-digit day and month and a four-digit
            // year, the layout StringToDate reads back.
            return String.Format("{0:dd.MM.yyyy}", dt);
        }

        public static DateTime StringToDate(string dt)
        {
            // Reads fixed positions: year from characters 6 to 9, month from 3 to 4, day from 0 to
            // 1; the separators at 2 and 5 are not checked. Shorter text throws
            // ArgumentOutOfRangeException, as does an impossible day or month.
            return new DateTime(Int32.Parse(dt.Substring(6, 4)),
                                Int32.Parse(dt.Substring(3, 2)),
                                Int32.Parse(dt.Substring(0, 2)));
        }

        /// <summary>
        /// Computed from the current local date on each read, in the same layout as DateToString.
        /// </summary>
        public static string Today
        {
            get
            {
                return DateToString(DateTime.Today);
            }
        }
        public static string Yesterday
        {
            get
            {
                return DateToString(DateTime.Today - (new TimeSpan(1, 0, 0, 0)));
            }
        }
        public static string Tomorrow
        {
            get
            {
                return DateToString(DateTime.Today + (new TimeSpan(1, 0, 0, 0)));
            }
        }
    }
}
