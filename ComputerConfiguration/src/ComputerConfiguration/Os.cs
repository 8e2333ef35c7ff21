/*
 * Reads operating system details from Win32_OperatingSystem as strings and grades two such
 * readings. ReadOS fills twelve properties, and Compare uses ten of them, leaving out
 * LastBootUpTime and LocalDateTime. Compare returns only Identical, CompleteDifferent or
 * PartialMatching, never ShouldBeDifferent. Computer.Compare skips the OS grade in its
 * ShouldBeDifferent test, so this part only affects the Identical and CompleteDifferent verdicts.
 */
using System;
using System.Linq;
using System.Management;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace ComputerConfiguration
{
    [Serializable]    
    public class Os
    {
        [XmlElement("BuildNumber")]
        public string BuildNumber { get; set; }
        [XmlElement("Caption")]
        public string Caption { get; set; }
        [XmlElement("CodeSet")]
        public string CodeSet { get; set; }
        [XmlElement("CountryCode")]
        public string CountryCode { get; set; }
        [XmlElement("CSName")]
        public string CSName { get; set; }
        [XmlElement("InstallDate")]
        public string InstallDate { get; set; }
        /// <summary>
        /// Stored but not compared. It changes with each restart, so comparing it would stop two
        /// reads of one machine from being Identical.
        /// </summary>
        [XmlElement("LastBootUpTime")]
        public string LastBootUpTime { get; set; }
        /// <summary>
        /// Also not compared, because it holds the current local time and changes between any two
        /// reads.
        /// </summary>
        [XmlElement("LocalDateTime")]
        public string LocalDateTime { get; set; }
        [XmlElement("Locale")]
        public string Locale { get; set; }
        [XmlElement("NumberOfUsers")]
        public string NumberOfUsers { get; set; }
        [XmlElement("OSArchitecture")]
        public string OSArchitecture { get; set; }
        /// <summary>
        /// Compared as a string, so the same machine grades Identical only while the reported
        /// memory size text stays unchanged.
        /// </summary>
        [XmlElement("TotalVisibleMemorySize")]
        public string TotalVisibleMemorySize { get; set; }

        /// <summary>
        /// Identical needs all ten compared fields equal, and CompleteDifferent needs all ten
        /// unequal; anything else is PartialMatching. Example: a computer with a changed CSName and
        /// everything else equal grades PartialMatching.
        /// </summary>
        public static CompareResultEnum Compare(Os os1, Os os2)
        {
            if (os1.BuildNumber == os2.BuildNumber &&
                os1.Caption == os2.Caption &&
                os1.CodeSet == os2.CodeSet &&
                os1.CountryCode == os2.CountryCode &&
                os1.CSName == os2.CSName &&
                os1.InstallDate == os2.InstallDate &&
                os1.Locale == os2.Locale &&
                os1.NumberOfUsers == os2.NumberOfUsers &&
                os1.OSArchitecture == os2.OSArchitecture &&
                os1.TotalVisibleMemorySize == os2.TotalVisibleMemorySize)
                return CompareResultEnum.Identical;
            if (os1.BuildNumber != os2.BuildNumber &&
                os1.Caption != os2.Caption &&
                os1.CodeSet != os2.CodeSet &&
                os1.CountryCode != os2.CountryCode &&
                os1.CSName != os2.CSName &&
                os1.InstallDate != os2.InstallDate &&
                os1.Locale != os2.Locale &&
                os1.NumberOfUsers != os2.NumberOfUsers &&
                os1.OSArchitecture != os2.OSArchitecture &&
                os1.TotalVisibleMemorySize != os2.TotalVisibleMemorySize)
                return CompareResultEnum.CompleteDifferent;
            return CompareResultEnum.PartialMatching;
        }

        public static Os ReadOS()
        {
            try
            {
                Os os = new Os();
                object obj;
                // Each instance overwrites the fields, so the last one returned wins, and with
                // none all fields stay null. A null property becomes an empty string, which
                // compares equal to another empty string.
                foreach (ManagementObject ob in new ManagementObjectSearcher("select * from  Win32_OperatingSystem").Get())
                {
                    obj = ob.GetPropertyValue("BuildNumber");
                    os.BuildNumber = (obj == null ? "" : obj.ToString());
                    obj = ob.GetPropertyValue("Caption");
                    os.Caption = (obj == null ? "" : obj.ToString());
                    obj = ob.GetPropertyValue("CodeSet");
                    os.CodeSet = (obj == null ? "" : obj.ToString());
                    obj = ob.GetPropertyValue("CountryCode");
                    os.CountryCode = (obj == null ? "" : obj.ToString());
                    obj = ob.GetPropertyValue("CSName");
                    os.CSName = (obj == null ? "" : obj.ToString());
                    obj = ob.GetPropertyValue("InstallDate");
                    os.InstallDate = (obj == null ? "" : obj.ToString());
                    obj = ob.GetPropertyValue("LastBootUpTime");
                    os.LastBootUpTime = (obj == null ? "" : obj.ToString());
                    obj = ob.GetPropertyValue("LocalDateTime");
                    os.LocalDateTime = (obj == null ? "" : obj.ToString());
                    obj = ob.GetPropertyValue("Locale");
                    os.Locale = (obj == null ? "" : obj.ToString());
                    obj = ob.GetPropertyValue("NumberOfUsers");
                    os.NumberOfUsers = (obj == null ? "" : obj.ToString());
                    obj = ob.GetPropertyValue("OSArchitecture");
                    os.OSArchitecture = (obj == null ? "" : obj.ToString());
                    obj = ob.GetPropertyValue("TotalVisibleMemorySize");
                    os.TotalVisibleMemorySize = (obj == null ? "" : obj.ToString());
                }
                return os;
            }
            catch
            {
                // Any exception shows a message box and returns null, so Computer.ReadComputer
                // also yields null.
                MessageBox.Show("An Error occured when trying to collect OS information");
                return null;
            }
        }
    }
}
