/*
 * Reads the BIOS record from WMI's Win32_BIOS class into a Bios object and classifies how two such
 * objects differ. ReadBIOS fills the properties and turns missing values into empty strings.
 * Compare then judges two filled objects by their version, manufacturer and serial fields, and the
 * serial number decides the outcome when the objects neither fully match nor fully differ.
 */
using System;
using System.Linq;
using System.Management;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace ComputerConfiguration
{
    /// <summary>
    /// Read the low-level BIOS information
    /// </summary>
    [Serializable()]
    public partial class Bios
    {
        #region "Fields"

        [XmlElement("BIOSVersion")]
        public string BIOSVersion { get; set; }

        [XmlElement("Manufacturer")]
        public string Manufacturer { get; set; }

        [XmlElement("SerialNumber")]
        public string SerialNumber { get; set; }

        [XmlElement("SMBIOSBIOSVersion")]
        public string SMBIOSBIOSVersion { get; set; }

        #endregion

        #region "Methods"

        /// <summary>
        /// Compare two BIOS
        /// </summary>
        /// <param name="bios1">first BIOS</param>
        /// <param name="bios2">second BIOS</param>
        /// <returns>comparison result</returns>
        public static CompareResultEnum Compare(Bios bios1, Bios bios2)
        {
            // Both arguments must be non-null. String == compares ordinally, so a difference in
            // case or a trailing space counts as a difference.
            if (bios1.BIOSVersion == bios2.BIOSVersion &&
                bios1.Manufacturer == bios2.Manufacturer &&
                bios1.SerialNumber == bios2.SerialNumber &&
                bios1.SMBIOSBIOSVersion == bios2.SMBIOSBIOSVersion)
                return CompareResultEnum.Identical;

            // Every field must differ to reach CompleteDifferent; a single shared field drops
            // through. This check comes before the serial check, so all-different wins even though
            // the serials also differ.
            if (bios1.BIOSVersion != bios2.BIOSVersion &&
                bios1.Manufacturer != bios2.Manufacturer &&
                bios1.SerialNumber != bios2.SerialNumber &&
                bios1.SMBIOSBIOSVersion != bios2.SMBIOSBIOSVersion)
                return CompareResultEnum.CompleteDifferent;

            // For example, equal manufacturer and versions with serials "A1" and "B2" give
            // ShouldBeDifferent. Equal serials with a different BIOSVersion fall through to
            // PartialMatching.
            if (bios1.SerialNumber != bios2.SerialNumber)
                return CompareResultEnum.ShouldBeDifferent;

            return CompareResultEnum.PartialMatching;
        }
        #endregion

        #region "Reading"

        /// <summary>
        /// Read the BIOS information from the system
        /// </summary>
        /// <returns>BIOS structure filled with the BIOS information</returns>
        public static Bios ReadBIOS()
        {
            // Any exception from the query or the conversions is caught below, shown to the user
            // in a message box and turned into a null result.
            try
            {
                Bios info = new Bios();

                ManagementObjectSearcher mosearcher = new ManagementObjectSearcher(
                                                "select * from  Win32_BIOS");

                // Each returned instance overwrites the same object, so the last one wins. With no
                // instances, every property stays null rather than empty.
                foreach (ManagementObject moutil in mosearcher.Get())
                {
                    object tempObj = moutil.GetPropertyValue("Manufacturer");
                    info.Manufacturer = (tempObj == null) ? "" : tempObj.ToString();

                    tempObj = moutil.GetPropertyValue("SerialNumber");
                    info.SerialNumber = (tempObj == null) ? "" : tempObj.ToString();

                    tempObj = moutil.GetPropertyValue("SMBIOSBIOSVersion");
                    info.SMBIOSBIOSVersion = (tempObj == null) ? "" : tempObj.ToString();

                    tempObj = moutil.GetPropertyValue("PNPDeviceID");
                    info.PNPDeviceID = (tempObj == null) ? "" : tempObj.ToString();

                    tempObj = moutil.GetPropertyValue("BIOSVersion");
                    if (tempObj == null)
                        info.BIOSVersion = "";
                    else
                    {
                        // BIOSVersion arrives as an array and only its first entry is kept, so
                        // ["X","Y"] gives "X". An empty array or a null first entry gives an empty
                        // string.
                        object[] tempStr = (object[])tempObj;
                        info.BIOSVersion = (tempStr == null || (tempStr.Length==0)|| (tempStr[0] == null) ) ? "" : tempStr[0].ToString();
                    }
                }

                return info;

            }
            catch
            {
                MessageBox.Show("An Error occured when trying to collect BIOS information");
                return null;
            }

        }

        #endregion
    }
}
