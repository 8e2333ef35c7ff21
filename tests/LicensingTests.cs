/*
 * Exercises the licensing pieces: CryptIO class files, string encryption, file type parsing,
 * hardware matching and both licence checkers. Some checks run in this process; others run the
 * example program under mono in a temporary folder and match its printed lines. Licences are given
 * hardware that no machine reports, so the checkers reach HardwareNoMatch instead of accepting
 * them.
 */
using System;
using System.Diagnostics;
using System.IO;
using ComputerConfiguration;
using XMLLicensing;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Shares the "WMI" collection with the computer tests because CheckOneLic's test sets WMI_DATA
    /// for the whole process.
    /// </summary>
    [Collection("WMI")]
    public class LicensingTests
    {
        /// <summary>
        /// A board serial without a board maker: ReadBASEBOARD sets both or neither, so no machine
        /// has this hardware.
        /// </summary>
        static HardwareConfiguration NoMachine()
        {
            return new HardwareConfiguration { BBSN = "NO-MACHINE" };
        }

        static string NewFolder()
        {
            // A random name under the temp path gives each test an empty folder, so licence files
            // from other tests never mix in.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>Runs the example from a folder of its own, so that it looks for licences there.</summary>
        static string RunExample(string folder)
        {
            // The example, its library and the WMI assembly are copied side by side so the example
            // loads them from that folder. Overwriting allows RunExample to be called twice on one
            // folder, as the last test does.
            foreach (string file in new[] { "ComputerConfiguration.Example.exe", "ComputerConfiguration.dll", "WmiStandIn.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(folder, file), true);
            // The path is quoted so a temp path with spaces stays one argument to mono; stdout is
            // redirected so it can be returned.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(folder, "ComputerConfiguration.Example.exe") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            // The child gets its own WMI_DATA file for machine "1" instead of inheriting whatever
            // value this process last set.
            start.EnvironmentVariables["WMI_DATA"] = Wmi.Write(Wmi.Machine("1"));
            using (Process example = Process.Start(start))
            {
                // Reading all the output before WaitForExit keeps a full pipe from blocking the
                // child while the test waits for it.
                string output = example.StandardOutput.ReadToEnd();
                example.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void WriteClassThenReadClassGivesTheObjectBack()
        {
            string folder = NewFolder();
            string path = Path.Combine(folder, "computer.lic");
            CryptIO.WriteClass(path, new SoftLicComputer
            {
                LicNumber = "L-1",
                SoftwareType = SoftwareTypeEnum.Metal,
                Computer = new Computer { Bios = new Bios { SerialNumber = "BSN1" }, Board = new Board { Product = "P1" } }
            }, false);

            // The file must not show the serial as plain text, yet reading it back must restore
            // each nested value.
            Assert.DoesNotContain("BSN1", File.ReadAllText(path));
            SoftLicComputer read = CryptIO.ReadClass<SoftLicComputer>(path);
            Assert.Equal("L-1", read.LicNumber);
            Assert.Equal(SoftwareTypeEnum.Metal, read.SoftwareType);
            Assert.Equal("BSN1", read.Computer.Bios.SerialNumber);
            Assert.Equal("P1", read.Computer.Board.Product);

            string plain = Path.Combine(folder, "plain.lic");
            File.WriteAllText(plain, "<SoftwareLicenseComputer />");
            // A plain XML file not written by WriteClass is expected to read back as null rather
            // than throwing.
            Assert.Null(CryptIO.ReadClass<SoftLicComputer>(plain));
        }

        [Fact]
        public void EncryptStringThenDecryptStringGivesTheTextBack()
        {
            // Both overloads are covered, one taking a password and one without. In each, the
            // ciphertext differs from the input and decrypts back to it.
            string withPassword = Encryption.EncryptString("SMP-BOARD-7731", "password");
            Assert.NotEqual("SMP-BOARD-7731", withPassword);
            Assert.Equal("SMP-BOARD-7731", Encryption.DecryptString(withPassword, "password"));

            string withKey = Encryption.EncryptString("SMP-BOARD-7731");
            Assert.NotEqual("SMP-BOARD-7731", withKey);
            Assert.Equal("SMP-BOARD-7731", Encryption.DecryptString(withKey));

            // Empty text is expected to map to empty text in both directions.
            Assert.Equal("", Encryption.EncryptString(""));
            Assert.Equal("", Encryption.DecryptString(""));
        }

        [Fact]
        public void FileTypesClassSetsTheTypesNamedInItsString()
        {
            // Types come out in a fixed order rather than the order given, each followed by a
            // space: "VLM;SPT;DAT" prints as "SPT DAT VLM ".
            Assert.Equal("SPT DAT VLM ", new FileTypesClass("VLM;SPT;DAT").ToString());
        }

        [Fact]
        public void CheckWithHWComparesBoardAndBiosMakerAndSerialOnly()
        {
            // The two configurations share BBM, BBSN, BM and BSN and differ in every other field,
            // yet they still match. Changing BSN alone then breaks the match.
            HardwareConfiguration licensed = new HardwareConfiguration { BBM = "BBM", BBSN = "BBSN", BM = "BM", BSN = "BSN", BV = "BV", BBV = "BBV", DC = "DC", DID = "DID" };
            HardwareConfiguration changed = new HardwareConfiguration { BBM = "BBM", BBSN = "BBSN", BM = "BM", BSN = "BSN", BV = "BV2", BBV = "BBV2", DC = "DC2", DID = "DID2" };
            Assert.True(HardwareConfiguration.CheckWithHW(licensed, changed));

            changed.BSN = "BSN2";
            Assert.False(HardwareConfiguration.CheckWithHW(licensed, changed));
        }

        [Fact]
        public void IdealViewLoginWithoutLicenceFindsNone()
        {
            int supportDays;
            IdealViewCustomSettings settings;
            // When no IdealView licence file is found, Login is expected to report
            // LicenseFileNotFound and leave settings null.
            Assert.Equal(IdealViewLicenseStatus.LicenseFileNotFound, IdealViewLicenseChecker.Login(out supportDays, out settings));
            Assert.Null(settings);
        }

        [Fact]
        public void IdealViewCheckOneLicRefusesUnreadableAndForeignLicences()
        {
            int supportDays;
            IdealViewCustomSettings settings;
            string folder = NewFolder();
            string broken = Path.Combine(folder, "broken.lic");
            File.WriteAllText(broken, "not a licence");
            // Text that is not an encrypted class gives DecryptionError before any hardware is
            // compared.
            Assert.Equal(IdealViewLicenseStatus.DecryptionError, IdealViewLicenseChecker.CheckOneLic(broken, out supportDays, out settings));

            // Machine "1" is set before the check, so the licence's NoMachine hardware is compared
            // against it and cannot match. Settings stays null even though the licence carries
            // settings with MCT set.
            Wmi.Use(Wmi.Machine("1"));
            string foreign = Path.Combine(folder, "foreign.lic");
            CryptIO.WriteClass(foreign, new LicenseFormat { LN = "I-1", HC = NoMachine(), CS = new IdealViewCustomSettings { MCT = true } }, false);
            Assert.Equal(IdealViewLicenseStatus.HardwareNoMatch, IdealViewLicenseChecker.CheckOneLic(foreign, out supportDays, out settings));
            Assert.Null(settings);
        }

        [Fact]
        public void LoginsBesideTheExampleRefuseForeignExpiredAndUnreadableLicences()
        {
            string folder = NewFolder();
            // Only a Metal licence exists at first. Concrete therefore finds no file and prints an
            // empty licence number, while Metal reads its number "M-17" before refusing the
            // hardware.
            CryptIO.WriteClass(Path.Combine(folder, "metal.lic"),
                new IntroViewLicenseFormat { V = SoftwareKindConverter.SoftwareString(SoftwareTypeEnum.Metal), LN = "M-17", HC = NoMachine() }, false);

            string output = RunExample(folder);
            Assert.Contains("IntroView Concrete: LicenseFileNotFound, licence number ''", output);
            Assert.Contains("IntroView Metal: HardwareNoMatch, licence number 'M-17'", output);

            // The second run adds an unreadable .lic file, a .tlic whose EOL is yesterday, and an
            // IdealView licence in a Licenses subfolder. IdealView is then expected to report
            // HardwareNoMatch with support days -1000. Concrete reports DecryptionError, and Metal
            // keeps its earlier result.
            File.WriteAllText(Path.Combine(folder, "broken.lic"), "not a licence");
            CryptIO.WriteClass(Path.Combine(folder, "expired.tlic"), new LicenseTemporalFormat { LN = "T-1", EOL = DateConverter.Yesterday }, false);
            Directory.CreateDirectory(Path.Combine(folder, "Licenses"));
            CryptIO.WriteClass(Path.Combine(folder, "Licenses", "ideal.lic"), new LicenseFormat { LN = "I-1", HC = NoMachine() }, false);

            output = RunExample(folder);
            Assert.Contains("IdealView: HardwareNoMatch, support days -1000", output);
            Assert.Contains("IntroView Concrete: DecryptionError", output);
            Assert.Contains("IntroView Metal: HardwareNoMatch, licence number 'M-17'", output);
        }
    }
}
