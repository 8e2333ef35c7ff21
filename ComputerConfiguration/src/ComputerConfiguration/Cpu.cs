/*
 * Holds a processor's Description and Name, fills them from a WMI query of Win32_Processor, and
 * grades how two such records differ. ReadCPU builds a record that Compare can then test against
 * another, for example one read back from XML through the XmlElement names.
 */
using System;
using System.Linq;
using System.Management;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace ComputerConfiguration
{
    [Serializable()]
    public class Cpu
    {
        #region "Fields"

        /// <summary>
        /// The XmlElement name, not the property name, sets the stored element, so changing this
        /// string breaks reading XML written earlier.
        /// </summary>
        [XmlElement("Description")]
        public string Description { get; set; }

        [XmlElement("Name")]
        public string Name { get; set; }

        #endregion

        #region "Methods"

        /// <summary>
        /// Compare two CPUs
        /// </summary>
        /// <param name="cpu1">first CPU</param>
        /// <param name="cpu2">second CPU</param>
        /// <returns>comparison result</returns>
        public static CompareResultEnum Compare(Cpu cpu1, Cpu cpu2)
        {
            // Strings compare by value, and a null on both sides counts as equal; a null cpu1 or
            // cpu2 throws NullReferenceException.
            if (cpu1.Description == cpu2.Description &&
                cpu1.Name == cpu2.Name)
                return CompareResultEnum.Identical;

            if (cpu1.Description != cpu2.Description &&
                cpu1.Name != cpu2.Name)
                return CompareResultEnum.CompleteDifferent;

            // Reached only when exactly one field differs, e.g. the same Name but a different
            // Description.
            if (cpu1.Description != cpu2.Description ||
                cpu1.Name != cpu2.Name)
                return CompareResultEnum.ShouldBeDifferent;

            return CompareResultEnum.PartialMatching;
        }
        #endregion

        #region "Reading"

        public static Cpu ReadCPU()
        {
            try
            {
                Cpu info = new Cpu();

                ManagementObjectSearcher mosearcher = new ManagementObjectSearcher(
                                                "select * from  Win32_Processor");

                // Each processor found overwrites the same record, so on a machine with several
                // processors the last one returned wins; with none, both fields stay null.
                foreach (ManagementObject moutil in mosearcher.Get())
                {
                    object tempObj = moutil.GetPropertyValue("Description");
                    // A missing property becomes an empty string rather than null.
                    info.Description = (tempObj == null) ? "" : tempObj.ToString();

                    tempObj = moutil.GetPropertyValue("Name");
                    info.Name = (tempObj == null) ? "" : tempObj.ToString();
                }

                return info;

            }
            catch
            {
                // Any failure in the query shows a message box and returns null, which callers
                // must check.
                MessageBox.Show("An Error occured when trying to collect CPU information");
                return null;
            }

        }

        #endregion
    }
}
