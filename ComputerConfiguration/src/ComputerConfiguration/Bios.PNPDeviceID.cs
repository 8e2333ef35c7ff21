/*
 * Adds a PNPDeviceID string to the partial Bios class, written as the XML element PNPDeviceID.
 */
using System;
using System.Linq;
using System.Management;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace ComputerConfiguration
{
    public partial class Bios
    {
        [XmlElement("PNPDeviceID")]
        public string PNPDeviceID { get; set; }

    }
}
