/*
 * Adds Product and PoweredOn strings to the partial Board class, each written as an XML element of
 * the same name.
 */
using System;
using System.Linq;
using System.Management;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace ComputerConfiguration
{
    /// <summary>
    /// Mainboard profile, read from Win32_BaseBoard.
    /// </summary>
    public partial class Board
    {
        [XmlElement("Product")]
        public string Product { get; set; }
        [XmlElement("PoweredOn")]
        public string PoweredOn { get; set; }

    }
}
