using System.Xml.Serialization;
using System.Windows;



namespace ComputerConfiguration
{
    /// <summary>
    /// Ranks how far two profiles match, from an exact match to no field in common.
    /// </summary>
    public enum CompareResultEnum { Identical, CompleteDifferent, ShouldBeDifferent, PartialMatching}
    [XmlRoot("Computer")]
    public class Computer
    {
        [XmlElement("CPU")]
        public Cpu CPU;
        [XmlElement("BIOS")]
        public Bios Bios;
        [XmlElement("DISPLAY")]
        public Display Display;
        [XmlElement("OPERATINGSYSTEM")]
        public Os Os;
        [XmlElement("Harddrive")]
        public Drive Drive;
        [XmlElement("BASEBOARD")]
        public Board Board;

        /// <summary>
        /// Combines the part ratings. The OS and drive ratings count only toward Identical and
        /// CompleteDifferent. The ShouldBeDifferent rule looks at CPU, BIOS, display and board
        /// alone. Every part on both computers must be non-null.
        /// </summary>
        public static CompareResultEnum Compare(Computer computer1, Computer computer2)
        {
            CompareResultEnum res1, res2, res3, res4, res5, res6;
            res1 = Cpu.Compare(computer1.CPU, computer2.CPU);
            res2 = Bios.Compare(computer1.Bios, computer2.Bios);
            res3 = Display.Compare(computer1.Display, computer2.Display);
            res4 = Os.Compare(computer1.Os, computer2.Os);
            res5 = Drive.Compare(computer1.Drive, computer2.Drive);
            res6 = Board.Compare(computer1.Board, computer2.Board);
            if (res1 == CompareResultEnum.Identical && res2 == CompareResultEnum.Identical &&
                res3 == CompareResultEnum.Identical && res4 == CompareResultEnum.Identical && 
                res5 == CompareResultEnum.Identical && res6 == CompareResultEnum.Identical)
                return CompareResultEnum.Identical;
            if (res1 == CompareResultEnum.CompleteDifferent && res2 == CompareResultEnum.CompleteDifferent
                && res3 == CompareResultEnum.CompleteDifferent && res4 == CompareResultEnum.CompleteDifferent
                && res5 == CompareResultEnum.CompleteDifferent && res6 == CompareResultEnum.CompleteDifferent)
                return CompareResultEnum.CompleteDifferent;
            // If CPU, BIOS, display and board each differ, the whole machine is rated different
            // even when the OS and drive match.
            if ((res1 == CompareResultEnum.CompleteDifferent || res1 ==  CompareResultEnum.ShouldBeDifferent) &&
                (res2 == CompareResultEnum.CompleteDifferent || res2 == CompareResultEnum.ShouldBeDifferent) &&
                (res3 == CompareResultEnum.CompleteDifferent || res3 == CompareResultEnum.ShouldBeDifferent) &&
                (res6 == CompareResultEnum.CompleteDifferent || res6 == CompareResultEnum.ShouldBeDifferent))
                return CompareResultEnum.ShouldBeDifferent;
            // Any other mix, for example only the display changed, is a partial match.
            return CompareResultEnum.PartialMatching;
        }


        /// <summary>
        /// Reads every part in turn. If any read fails the result is null, so callers must check
        /// it.
        /// </summary>
        public static Computer ReadComputer()
        {
            Computer compute = new Computer();
            compute.Bios = Bios.ReadBIOS();
            compute.Board = Board.ReadBASEBOARD();
            compute.CPU = Cpu.ReadCPU();
            compute.Display = Display.ReadDISPLAY();
            compute.Drive = Drive.ReadHARDDRIVE();
            compute.Os = Os.ReadOS();
            if (compute.Bios == null || compute.Board == null || compute.CPU == null ||
            compute.Display == null || compute.Drive == null || compute.Os == null)
                return null;
           return compute;
        }
    }

    /// <summary>
    /// Pairs a licence number with the machine profile it was issued for.
    /// </summary>
    [XmlRoot("LicenseComputer")]
    public class LicComputer
    {
        [XmlElement("LicenseNumber")]
        public string LicNumber;
        [XmlElement("Computer")]
        public Computer Computer;
    }
    /// <summary>
    /// Adds the edition to the licensed profile so the licence is bound to one edition.
    /// </summary>
    [XmlRoot("SoftwareLicenseComputer")]
    public class SoftLicComputer : LicComputer
    {
        [XmlElement("SoftwareType")]
        public XMLLicensing.SoftwareTypeEnum SoftwareType;

    }
}
