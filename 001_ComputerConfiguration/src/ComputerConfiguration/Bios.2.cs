using System;
using System.Linq;
using System.Management;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace ComputerConfiguration
{
    /// <summary>
    /// BIOS profile. The serial number is the field most tied to one physical machine.
    /// </summary>
    [Serializable]    
    public class Bios
    {
        [XmlElement("Manufacturer")]
        public string Manufacturer { get; set; }
        [XmlElement("SerialNumber")]
        public string SerialNumber { get; set; }
        [XmlElement("PNPDeviceID")]
        public string PNPDeviceID { get; set; }

        /// <summary>
        /// Any mismatch short of all three fields is PartialMatching. The test at 419 only leads to
        /// the same result as its fall-through, so the result is always one of three values and
        /// never ShouldBeDifferent.
        /// </summary>
        public static CompareResultEnum Compare(Bios bi1, Bios bi2)
        {
            if (bi1.Manufacturer == bi2.Manufacturer &&
                bi1.SerialNumber == bi2.SerialNumber &&
                bi1.PNPDeviceID == bi2.PNPDeviceID)
                return CompareResultEnum.Identical;
            if (bi1.Manufacturer != bi2.Manufacturer &&
                bi1.SerialNumber != bi2.SerialNumber &&
                bi1.PNPDeviceID != bi2.PNPDeviceID)
                return CompareResultEnum.CompleteDifferent;
            if (bi1.Manufacturer != bi2.Manufacturer ||
                bi1.SerialNumber != bi2.SerialNumber ||
                bi1.PNPDeviceID != bi2.PNPDeviceID)
                return CompareResultEnum.PartialMatching;
            return CompareResultEnum.PartialMatching;
        }

        /// <summary>
        /// Reads the first Win32_BIOS row. WMI null values become empty strings, so two machines
        /// without serial numbers compare equal on that field.
        /// </summary>
        public static Bios ReadBIOS()
        {
            try
            {
                Bios bio = new Bios();
                object obj;
                foreach (ManagementObject ob in new ManagementObjectSearcher("select * from  Win32_BIOS").Get())
                {
                    obj = ob.GetPropertyValue("Manufacturer");
                    bio.Manufacturer = (obj == null ? "" : obj.ToString());
                    obj = ob.GetPropertyValue("SerialNumber");
                    bio.SerialNumber = (obj == null ? "" : obj.ToString());
                    obj = ob.GetPropertyValue("PNPDeviceID");
                    bio.PNPDeviceID = (obj == null ? "" : obj.ToString());
                    break;
                }
                return bio;
            }
            catch
            {
                MessageBox.Show("An Error occured when trying to collect BIOS information");
                return null;
            }
        }

    }
}
