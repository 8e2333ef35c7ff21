/*
 * Defines the XML shapes of the license files and the hardware fingerprint they are bound to.
 * HardwareConfiguration gathers board, BIOS and drive values from the ComputerConfiguration
 * readers and compares a stored fingerprint with the current machine; the license classes are the
 * roots that CryptIO.ReadClass deserializes.
 */
using System;
using System.Xml.Serialization;

namespace XMLLicensing
{
    /// <summary>
    /// Property names become XML element names, so renaming one breaks reading existing license
    /// files; this holds for each class here.
    /// </summary>
    [Serializable()]
    public class HardwareConfiguration
    {
        public string BBM { get; set; }
        public string BBSN { get; set; }
        public string BV { get; set; }
        public string BM { get; set; }
        public string BSN { get; set; }
        public string BBV { get; set; }
        public string DC { get; set; }
        public string DID { get; set; }
        
        public static HardwareConfiguration GetHardwareConfiguration()
        {
            ComputerConfiguration.Board BBConfig = ComputerConfiguration.Board.ReadBASEBOARD();
            ComputerConfiguration.Bios BIOSConfig = ComputerConfiguration.Bios.ReadBIOS();
            ComputerConfiguration.Drive HDConfig = ComputerConfiguration.Drive.ReadHARDDRIVE();
            // If any reader fails, the whole fingerprint is null, which the checkers report as
            // HardwareNoMatch.
            if (BBConfig == null || BIOSConfig == null || HDConfig == null)
                return null;
            return new HardwareConfiguration()
            {
                BBM = BBConfig.Manufacturer,
                BBSN = BBConfig.SerialNumber,
                BV = BIOSConfig.BIOSVersion,
                BM = BIOSConfig.Manufacturer,
                BSN = BIOSConfig.SerialNumber,
                BBV = BIOSConfig.SMBIOSBIOSVersion,
                DC = HDConfig.Caption,
                DID = HDConfig.PNPDeviceID
            };
        }
        
        /// <summary>
        /// Only four of the eight fields are compared: board manufacturer and serial number, and
        /// BIOS manufacturer and serial number. The BIOS versions and drive values are stored but
        /// ignored, so a changed BIOS version or drive keeps the license valid. Null strings on
        /// both sides count as equal; a null HC1 throws.
        /// </summary>
        public static bool CheckWithHW(HardwareConfiguration HC1, HardwareConfiguration HC2)
        {
            int nbHardwareNotMatch = 0;
            
            if (HC1.BBM != HC2.BBM)
                nbHardwareNotMatch++;
            if (HC1.BBSN != HC2.BBSN)
                nbHardwareNotMatch++;
            if (HC1.BM != HC2.BM)
                nbHardwareNotMatch++;
            if (HC1.BSN != HC2.BSN)
                nbHardwareNotMatch++;
            
            return nbHardwareNotMatch == 0;
        }
    }
    
    [Serializable()]
    public class LicenseFormat
    {
        public string V { get; set; }
        public string LN { get; set; }
        public string EOL { get; set; }
        public string EOS { get; set; }
        public HardwareConfiguration HC { get; set; }
        public IdealViewCustomSettings CS { get; set; }
    }
    
    /// <summary>
    /// Unlike LicenseFormat it has no hardware fingerprint or support date, so only EOL is checked.
    /// </summary>
    [Serializable()]
    public class LicenseTemporalFormat
    {
        public string LN { get; set; }
        public string EOL { get; set; }
        public IdealViewCustomSettings CS { get; set; }
    }

    #region IntroViewLicenseFormat
    /// <summary>
    /// IntroViewLicenseChecker matches V against the product string and passes SOL and FOL out as
    /// start and finish.
    /// </summary>
    [Serializable()]
    public class IntroViewLicenseFormat
    {
        public string V { get; set; }
        public string LN { get; set; }
        public string SOL { get; set; }
        public string FOL { get; set; }
        public HardwareConfiguration HC { get; set; }
    }

    #endregion 
}
