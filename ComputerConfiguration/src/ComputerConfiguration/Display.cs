/*
 * Reads the display adapter's name, driver date and PnP device ID through WMI and grades two such
 * readings against each other.
 */
using System;
using System.Linq;
using System.Management;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace ComputerConfiguration
{
    [Serializable]    
    public class Display
    {
        [XmlElement("DeviceName")]
        public string DeviceName { get; set; }
        [XmlElement("DriverDate")]
        public string DriverDate { get; set; }
        [XmlElement("PNPDeviceID")]
        public string PNPDeviceID { get; set; }

        /// <summary>
        /// The checks run in order. All three fields equal gives Identical, and all three different
        /// gives CompleteDifferent. A different DeviceName gives ShouldBeDifferent. With the name
        /// equal, DriverDate and PNPDeviceID both differing also gives ShouldBeDifferent. Only a
        /// single differing field other than the name, such as a newer driver date, yields
        /// PartialMatching.
        /// </summary>
        public static CompareResultEnum Compare(Display disp1, Display disp2)
        {
            if (disp1.DeviceName == disp2.DeviceName &&
                disp1.DriverDate == disp2.DriverDate &&
                disp1.PNPDeviceID == disp2.PNPDeviceID)
                return CompareResultEnum.Identical;
            if (disp1.DeviceName != disp2.DeviceName &&
                disp1.DriverDate != disp2.DriverDate &&
                disp1.PNPDeviceID != disp2.PNPDeviceID)
                return CompareResultEnum.CompleteDifferent;
            if (disp1.DeviceName != disp2.DeviceName)
                return CompareResultEnum.ShouldBeDifferent;
            if (disp1.DriverDate != disp2.DriverDate &&
                disp1.PNPDeviceID != disp2.PNPDeviceID)
                return CompareResultEnum.ShouldBeDifferent;
            return CompareResultEnum.PartialMatching;
        }

        public static Display ReadDISPLAY()
        {
            try
            {
                Display disp = new Display();
                object obj;
                // Each instance overwrites the fields, so with several display configurations or
                // video controllers the last one returned wins. With none, the fields stay null; a
                // null property becomes an empty string.
                foreach (ManagementObject ob in new ManagementObjectSearcher("select * from  Win32_DisplayConfiguration").Get())
                {
                    obj = ob.GetPropertyValue("Description");
                    disp.DeviceName = (obj == null ? "" : obj.ToString());
                }
                foreach (ManagementObject ob in new ManagementObjectSearcher("select * from  Win32_VideoController").Get())
                {
                    obj = ob.GetPropertyValue("DriverDate");
                    disp.DriverDate = (obj == null ? "" : obj.ToString());
                    obj = ob.GetPropertyValue("PNPDeviceID");
                    disp.PNPDeviceID = (obj == null ? "" : obj.ToString());
                }
                return disp;
            }
            catch
            {
                // Any exception ends the read with a message box and null, which makes
                // Computer.ReadComputer return null.
                MessageBox.Show("An Error occured when trying to collect DISPLAY information");
                return null;
            }
        }
    }
}
