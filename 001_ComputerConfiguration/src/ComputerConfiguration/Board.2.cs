using System;
using System.Linq;
using System.Management;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace ComputerConfiguration
{
    /// <summary>
    /// Mainboard profile, read from the first Win32_BaseBoard row.
    /// </summary>
    [Serializable]    
    public class Board
    {
        [XmlElement("Product")]
        public string Product { get; set; }
        [XmlElement("PoweredOn")]
        public string PoweredOn { get; set; }

        /// <summary>
        /// Only two fields. One matching field gives PartialMatching, and this method never returns
        /// ShouldBeDifferent.
        /// </summary>
        public static CompareResultEnum Compare(Board bo1, Board bo2)
        {
            if (bo1.Product == bo2.Product &&
                bo1.PoweredOn == bo2.PoweredOn)
                return CompareResultEnum.Identical;
            if (bo1.Product != bo2.Product &&
                bo1.PoweredOn != bo2.PoweredOn)
                return CompareResultEnum.CompleteDifferent;
            return CompareResultEnum.PartialMatching;
        }
        /// <summary>
        /// Returns null after a message box if WMI fails. PoweredOn is stored as the text form of
        /// the WMI value.
        /// </summary>
        public static Board ReadBASEBOARD()
        {
            try
            {
                Board board = new Board();
                object obj;
                foreach (ManagementObject ob in new ManagementObjectSearcher("select * from  Win32_BaseBoard").Get())
                {
                    obj = ob.GetPropertyValue("Product");
                    board.Product = (obj == null ? "" : obj.ToString());
                    obj = ob.GetPropertyValue("PoweredOn");
                    board.PoweredOn = (obj == null ? "" : obj.ToString());
                    // Uses only the first board row, so the result does not depend on how many
                    // rows WMI returns.
                    break;
                }
                return board;
            }
            catch
            {
                MessageBox.Show("An Error occured when trying to collect BASEBOARD information");
                return null;
            }
        }

    }
}
