/*
 * Records the first disk drive's caption and PnP device ID through WMI and grades two such
 * records.
 */
using System;
using System.Linq;
using System.Management;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace ComputerConfiguration
{
    [Serializable]    
    public class Drive
    {
        [XmlElement("Caption")]
        public string Caption { get; set; }
        [XmlElement("PNPDeviceID")]
        public string PNPDeviceID { get; set; }

        /// <summary>
        /// If only the device ID differs, the result is PartialMatching. A differing caption gives
        /// ShouldBeDifferent, or CompleteDifferent when the ID differs as well.
        /// </summary>
        public static CompareResultEnum Compare(Drive dr1, Drive dr2)
        {
            //I have put only PNPDeviceID and Caption criteria in order to let the licensing
            //follow the hard drive even if the user cciphers the content and the total hard drive
            //space change
            if (dr1.Caption == dr2.Caption &&
                dr1.PNPDeviceID == dr2.PNPDeviceID)
                return CompareResultEnum.Identical;
            if (dr1.Caption != dr2.Caption && dr1.PNPDeviceID != dr2.PNPDeviceID)
                return CompareResultEnum.CompleteDifferent;
            if (dr1.Caption != dr2.Caption)
                return CompareResultEnum.ShouldBeDifferent;
            return CompareResultEnum.PartialMatching;
        }
        public static Drive ReadHARDDRIVE()
        {
            try
            {
                Drive drive = new Drive();
                object obj;
                // The break after the first instance keeps only the first disk the query returns.
                // With no disks both fields stay null, and a null property becomes an empty
                // string.
                foreach (ManagementObject ob in new ManagementObjectSearcher("select * from  Win32_DiskDrive").Get())
                {
                    obj = ob.GetPropertyValue("Caption");
                    drive.Caption =  (obj == null ? "" : obj.ToString());
                    obj = ob.GetPropertyValue("PNPDeviceID");
                    drive.PNPDeviceID = (obj == null ? "" : obj.ToString());
                    break;
                }
                return drive;
            }
            catch
            {
                // Any exception shows a message box and returns null.
                MessageBox.Show("An Error occured when trying to collect HARDDRIVE information");
                return null;
            }
        }

    }
}
