/*
 * Builds Computer objects through Computer.ReadComputer from machine files made by Wmi.Machine.
 * The tests check which WMI value lands in each property and how Compare grades pairs of
 * computers. The "WMI" collection keeps these tests from running in parallel with the licensing
 * tests, since both set the process-wide WMI_DATA variable.
 */
using ComputerConfiguration;
using Xunit;

namespace Tests
{
    [Collection("WMI")]
    public class ComputerConfigurationTests
    {
        /// <summary>
        /// Wmi.Use must run first so that the following ReadComputer sees the machine with this
        /// mark rather than one set by an earlier test.
        /// </summary>
        static Computer Read(string mark)
        {
            Wmi.Use(Wmi.Machine(mark));
            return Computer.ReadComputer();
        }

        [Fact]
        public void ReadComputerFillsEveryPartFromWmi()
        {
            Computer c = Read("1");

            // The machine file holds two BIOSVersion values, two video controllers and two disk
            // drives. The expected values show that the first BIOSVersion, the last video
            // controller and the first disk drive are the ones kept.
            Assert.Equal("BV1", c.Bios.BIOSVersion);
            Assert.Equal("BSN1", c.Bios.SerialNumber);
            Assert.Equal("BBV1", c.Bios.SMBIOSBIOSVersion);
            Assert.Equal("BID1", c.Bios.PNPDeviceID);
            Assert.Equal("BBSN1", c.Board.SerialNumber);
            Assert.Equal("P1", c.Board.Product);
            Assert.Equal("True1", c.Board.PoweredOn);
            Assert.Equal("CN1", c.CPU.Name);
            Assert.Equal("DN1", c.Display.DeviceName);
            Assert.Equal("DD1", c.Display.DriverDate);
            Assert.Equal("VID1", c.Display.PNPDeviceID);
            Assert.Equal("DC1", c.Drive.Caption);
            Assert.Equal("DID1", c.Drive.PNPDeviceID);
            Assert.Equal("1", c.Os.TotalVisibleMemorySize);
        }

        [Fact]
        public void CompareRatesTheWholeComputerFromItsParts()
        {
            Computer first = Read("1");
            Computer other = Read("2");

            Assert.Equal(CompareResultEnum.Identical, Computer.Compare(first, Read("1")));
            Assert.Equal(CompareResultEnum.CompleteDifferent, Computer.Compare(first, other));

            // Once the OS and drive are copied from the first computer, the expected grade moves
            // from CompleteDifferent to ShouldBeDifferent. Changing only the display of an
            // otherwise identical computer gives PartialMatching.
            other.Os = first.Os;
            other.Drive = first.Drive;
            Assert.Equal(CompareResultEnum.ShouldBeDifferent, Computer.Compare(first, other));

            Computer displayChanged = Read("1");
            displayChanged.Display = other.Display;
            Assert.Equal(CompareResultEnum.PartialMatching, Computer.Compare(first, displayChanged));
        }
    }
}
