/*
 * Reads the base board record from WMI's Win32_BaseBoard class into a Board object and classifies
 * how two boards differ. ReadBASEBOARD copies the manufacturer, serial number, product and
 * powered-on state as strings, and uses an empty string when a value is missing. Compare looks
 * only at the manufacturer and the serial number, and a serial mismatch with a shared manufacturer
 * gives ShouldBeDifferent.
 */
using System;
using System.Linq;
using System.Management;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace ComputerConfiguration
{
    /// <summary>
    /// Read the base board information
    /// </summary>
    [Serializable()]
    public partial class Board
    {
        #region "Fields"

        [XmlElement("Manufacturer")]
        public string Manufacturer { get; set; }

        [XmlElement("SerialNumber")]
        public string SerialNumber { get; set; }

        #endregion

        #region "Methods"

        /// <summary>
        /// Compare two base boards
        /// </summary>
        /// <param name="board1">first base board</param>
        /// <param name="board2">second base board</param>
        /// <returns>comparison result</returns>
        public static CompareResultEnum Compare(Board board1, Board board2)
        {
            // With only two fields, each of the four outcomes matches one case: both equal, both
            // different, only the serial different, or only the manufacturer different, which
            // gives PartialMatching.
            if (board1.Manufacturer == board2.Manufacturer &&
                board1.SerialNumber == board2.SerialNumber)
                return CompareResultEnum.Identical;

            if (board1.Manufacturer != board2.Manufacturer &&
                board1.SerialNumber != board2.SerialNumber)
                return CompareResultEnum.CompleteDifferent;

            if (board1.SerialNumber != board2.SerialNumber)
                return CompareResultEnum.ShouldBeDifferent;

            return CompareResultEnum.PartialMatching;
        }
        #endregion

        #region "Read"

        /// <summary>
        /// If the query throws, this shows a message box and returns null. With no Win32_BaseBoard
        /// instances, it returns a Board whose properties are all null.
        /// </summary>
        public static Board ReadBASEBOARD()
        {
            try
            {
                Board baseBoard = new Board();

                ManagementObjectSearcher mosearcher = new ManagementObjectSearcher(
                                                "select * from Win32_BaseBoard");

                // If several instances come back, each one overwrites the previous values, so the
                // last one wins.
                foreach (ManagementObject moutil in mosearcher.Get())
                {
                    object tempObj = moutil.GetPropertyValue("Manufacturer");
                    baseBoard.Manufacturer = (tempObj == null) ? "" : tempObj.ToString();

                    tempObj = moutil.GetPropertyValue("SerialNumber");
                    baseBoard.SerialNumber = (tempObj == null) ? "" : tempObj.ToString();

                    tempObj = moutil.GetPropertyValue("Product");
                    baseBoard.Product = (tempObj == null) ? "" : tempObj.ToString();

                    // PoweredOn is stored through ToString, so a boolean value reads as "True" or
                    // "False".
                    tempObj = moutil.GetPropertyValue("PoweredOn");
                    baseBoard.PoweredOn = (tempObj == null) ? "" : tempObj.ToString();
                }

                return baseBoard;

            }
            catch
            {
                MessageBox.Show("An Error occured when trying to collect BASEBOARD information");
                return null;
            }

        }

        #endregion
    }
}
