/*
 * Builds a hardware profile of the machine from six parts and grades how closely two profiles
 * match. ReadComputer asks each part class to read itself and returns null if any read fails.
 * Compare asks each part class for a CompareResultEnum grade and folds the six grades into one.
 * The profile and the license records that wrap it set their XML names through XmlRoot and
 * XmlElement, so the element names come from the attributes and not from the C# names.
 */
using System.Xml.Serialization;
using System.Windows;



namespace ComputerConfiguration
{
    /// <summary>
    /// Every per-part Compare and Computer.Compare return one of these four grades; PartialMatching
    /// is the fallback when no stricter grade applies.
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

        public static CompareResultEnum Compare(Computer computer1, Computer computer2)
        {
            CompareResultEnum cpuMatch, biosMatch, displayMatch, osMatch, driveMatch, boardMatch;
            cpuMatch = Cpu.Compare(computer1.CPU, computer2.CPU);
            biosMatch = Bios.Compare(computer1.Bios, computer2.Bios);
            displayMatch = Display.Compare(computer1.Display, computer2.Display);
            osMatch = Os.Compare(computer1.Os, computer2.Os);
            driveMatch = Drive.Compare(computer1.Drive, computer2.Drive);
            boardMatch = Board.Compare(computer1.Board, computer2.Board);
            // Identical and CompleteDifferent each need all six parts to report that same grade.
            if (cpuMatch == CompareResultEnum.Identical && biosMatch == CompareResultEnum.Identical &&
                displayMatch == CompareResultEnum.Identical && osMatch == CompareResultEnum.Identical && 
                driveMatch == CompareResultEnum.Identical && boardMatch == CompareResultEnum.Identical)
                return CompareResultEnum.Identical;
            if (cpuMatch == CompareResultEnum.CompleteDifferent && biosMatch == CompareResultEnum.CompleteDifferent
                && displayMatch == CompareResultEnum.CompleteDifferent && osMatch == CompareResultEnum.CompleteDifferent
                && driveMatch == CompareResultEnum.CompleteDifferent && boardMatch == CompareResultEnum.CompleteDifferent)
                return CompareResultEnum.CompleteDifferent;
            // Os and Drive are left out here: if CPU, BIOS, display and board are each
            // CompleteDifferent or ShouldBeDifferent, the result is ShouldBeDifferent even when Os
            // and Drive are Identical.
            if ((cpuMatch == CompareResultEnum.CompleteDifferent || cpuMatch ==  CompareResultEnum.ShouldBeDifferent) &&
                (biosMatch == CompareResultEnum.CompleteDifferent || biosMatch == CompareResultEnum.ShouldBeDifferent) &&
                (displayMatch == CompareResultEnum.CompleteDifferent || displayMatch == CompareResultEnum.ShouldBeDifferent) &&
                (boardMatch == CompareResultEnum.CompleteDifferent || boardMatch == CompareResultEnum.ShouldBeDifferent))
                return CompareResultEnum.ShouldBeDifferent;
            return CompareResultEnum.PartialMatching;
        }


        public static Computer ReadComputer()
        {
            Computer computer = new Computer();
            computer.Bios = Bios.ReadBIOS();
            computer.Board = Board.ReadBASEBOARD();
            computer.CPU = Cpu.ReadCPU();
            computer.Display = Display.ReadDISPLAY();
            computer.Drive = Drive.ReadHARDDRIVE();
            computer.Os = Os.ReadOS();
            // If any part read fails, the whole profile is null. All six reads still run first, so
            // several error boxes can appear.
            if (computer.Bios == null || computer.Board == null || computer.CPU == null ||
            computer.Display == null || computer.Drive == null || computer.Os == null)
                return null;
           return computer;
        }
    }

    [XmlRoot("LicenseComputer")]
    public class LicComputer
    {
        [XmlElement("LicenseNumber")]
        public string LicNumber;
        [XmlElement("Computer")]
        public Computer Computer;
    }
    /// <summary>
    /// Adds a software type to the license number and computer profile inherited from LicComputer.
    /// </summary>
    [XmlRoot("SoftwareLicenseComputer")]
    public class SoftLicComputer : LicComputer
    {
        [XmlElement("SoftwareType")]
        public XMLLicensing.SoftwareTypeEnum SoftwareType;

    }
}
