using System;
using System.IO;

namespace Tests
{
    /// <summary>
    /// Machine files for the WMI stand-in. Every value ends in the given mark, so two marks give
    /// two machines that differ in every field.
    /// </summary>
    static class Wmi
    {
        public static string Machine(string mark)
        {
            return string.Format(@"<Machine>
  <Win32_BIOS Manufacturer='BM{0}' SerialNumber='BSN{0}' SMBIOSBIOSVersion='BBV{0}' PNPDeviceID='BID{0}'>
    <BIOSVersion>BV{0}</BIOSVersion><BIOSVersion>second BV{0}</BIOSVersion>
  </Win32_BIOS>
  <Win32_BaseBoard Manufacturer='BBM{0}' SerialNumber='BBSN{0}' Product='P{0}' PoweredOn='True{0}' />
  <Win32_Processor Description='CD{0}' Name='CN{0}' />
  <Win32_DisplayConfiguration Description='DN{0}' />
  <Win32_VideoController DriverDate='first DD{0}' PNPDeviceID='first VID{0}' />
  <Win32_VideoController DriverDate='DD{0}' PNPDeviceID='VID{0}' />
  <Win32_DiskDrive Caption='DC{0}' PNPDeviceID='DID{0}' />
  <Win32_DiskDrive Caption='second DC{0}' PNPDeviceID='second DID{0}' />
  <Win32_OperatingSystem BuildNumber='{0}' Caption='{0}' CodeSet='{0}' CountryCode='{0}' CSName='{0}'
    InstallDate='{0}' LastBootUpTime='{0}' LocalDateTime='{0}' Locale='{0}' NumberOfUsers='{0}'
    OSArchitecture='{0}' TotalVisibleMemorySize='{0}' />
</Machine>", mark);
        }

        public static string Write(string machine)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, machine);
            return path;
        }

        /// <summary>Points this process's WMI stand-in at a new machine file.</summary>
        public static void Use(string machine)
        {
            Environment.SetEnvironmentVariable("WMI_DATA", Write(machine));
        }
    }
}
