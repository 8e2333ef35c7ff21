/*
 * Software types that a SoftLicComputer license record can carry.
 */
using System.Xml.Serialization;
using ComputerConfiguration;
using System.Windows;

namespace XMLLicensing
{
    public enum SoftwareTypeEnum {  Concrete, Metal }
}
