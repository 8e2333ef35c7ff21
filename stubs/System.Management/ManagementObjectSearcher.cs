// Stand-in for the WMI part of System.Management, which Mono cannot serve: it answers
// "select * from <class>" with the instances of that class listed in the XML file that the
// environment variable WMI_DATA names. Each instance is an element named after its class; a scalar
// property is an attribute, an array property repeated child elements.
using System;
using System.Linq;
using System.Xml.Linq;

namespace System.Management
{
    public class ManagementObjectSearcher
    {
        private readonly string className;

        public ManagementObjectSearcher(string query)
        {
            className = query.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Last();
        }

        public ManagementObject[] Get()
        {
            XDocument machine = XDocument.Load(Environment.GetEnvironmentVariable("WMI_DATA"));
            return machine.Root.Elements(className).Select(e => new ManagementObject(e)).ToArray();
        }
    }

    public class ManagementObject
    {
        private readonly XElement instance;

        internal ManagementObject(XElement instance)
        {
            this.instance = instance;
        }

        public object GetPropertyValue(string propertyName)
        {
            XAttribute scalar = instance.Attribute(propertyName);
            if (scalar != null)
                return scalar.Value;
            string[] array = instance.Elements(propertyName).Select(e => e.Value).ToArray();
            return array.Length == 0 ? null : array;
        }
    }
}
