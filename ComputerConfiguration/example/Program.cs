/*
 * Prints the computer profile from Computer.ReadComputer as XML, or a notice when it comes back
 * null. It then prints the IdealView licence status with its support days, and one IntroView
 * status line with its licence number for each SoftwareTypeEnum value.
 */
using System;
using System.Xml.Serialization;
using XMLLicensing;

namespace ComputerConfiguration.Example
{
    /// <summary>
    /// Prints this computer's profile, then what the licence checkers say of the licence files
    /// beside this program.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            Computer computer = Computer.ReadComputer();
            if (computer == null)
                Console.WriteLine("This computer's profile could not be read.");
            else
                new XmlSerializer(typeof(Computer)).Serialize(Console.Out, computer);
            // XmlSerializer leaves the output on the XML's last line, so this blank line starts
            // the status lines on lines of their own.
            Console.WriteLine();

            int supportDays;
            IdealViewCustomSettings settings;
            IdealViewLicenseStatus idealView = IdealViewLicenseChecker.Login(out supportDays, out settings);
            Console.WriteLine("IdealView: {0}, support days {1}", idealView, supportDays);

            // Enum.GetValues gives every declared software type, so each one is checked and
            // printed even when no licence for it exists.
            foreach (SoftwareTypeEnum type in Enum.GetValues(typeof(SoftwareTypeEnum)))
            {
                string licenseNumber, start, finish;
                IntroViewLicenseStatus introView = IntroViewLicenseChecker.Login(type, out licenseNumber, out start, out finish);
                Console.WriteLine("IntroView {0}: {1}, licence number '{2}'", type, introView, licenseNumber);
            }
        }
    }
}
