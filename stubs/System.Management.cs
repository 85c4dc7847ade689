// Stand-in for WMI's System.Management, which Mono lacks. Built in instead of that assembly off
// Windows only, with just what CX12 calls. It answers CX12's three queries from this machine:
// Win32_Processor from /proc/cpuinfo, Win32_DiskDrive from /sys/block/*/device/serial and
// Win32_NetworkAdapter from /sys/class/net.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Management
{
    class ManagementObjectSearcher
    {
        private string query;

        public ManagementObjectSearcher(string query)
        {
            this.query = query;
        }

        // "select A, B from C": one object for each C on this machine, carrying A and B.
        public List<ManagementObject> Get()
        {
            string[] parts = query.Split(new[] { " from " }, StringSplitOptions.None);
            string[] selected = parts[0].Substring("select ".Length).Split(',').Select(name => name.Trim()).ToArray();
            return Rows(parts[1].Trim())
                .Select(row => new ManagementObject(selected.Select(name => new PropertyData(name, row.ContainsKey(name) ? row[name] : null)).ToList()))
                .ToList();
        }

        private static IEnumerable<Dictionary<string, object>> Rows(string wmiClass)
        {
            if (wmiClass == "Win32_Processor")
            {
                // The first processor's identifying fields, x86 or ARM.
                string[] fields = { "vendor_id", "cpu family", "model", "stepping", "CPU implementer", "CPU architecture", "CPU variant", "CPU part", "CPU revision" };
                IEnumerable<string> id = File.ReadLines("/proc/cpuinfo").TakeWhile(line => line.Trim() != "")
                    .Select(line => line.Split(':')).Where(kv => kv.Length == 2 && fields.Contains(kv[0].Trim())).Select(kv => kv[1].Trim());
                yield return new Dictionary<string, object> { { "ProcessorId", string.Join("-", id) } };
            }
            else if (wmiClass == "Win32_DiskDrive")
            {
                foreach (string serial in Directory.GetDirectories("/sys/block").OrderBy(d => d).Select(d => Path.Combine(d, "device/serial")).Where(File.Exists))
                    yield return new Dictionary<string, object> { { "SerialNumber", File.ReadAllText(serial).Trim() } };
            }
            else if (wmiClass == "Win32_NetworkAdapter")
            {
                // ARPHRD_ETHER (1) in /sys/class/net/*/type is Ethernet.
                foreach (string net in Directory.GetDirectories("/sys/class/net").OrderBy(d => d))
                    yield return new Dictionary<string, object> {
                        { "AdapterType", File.ReadAllText(Path.Combine(net, "type")).Trim() == "1" ? "Ethernet 802.3" : null },
                        { "MACAddress", File.ReadAllText(Path.Combine(net, "address")).Trim().ToUpper() } };
            }
        }
    }

    class ManagementObject
    {
        public List<PropertyData> Properties { get; private set; }

        public ManagementObject(List<PropertyData> properties)
        {
            Properties = properties;
        }
    }

    class PropertyData
    {
        public string Name { get; private set; }
        public object Value { get; private set; }

        public PropertyData(string name, object value)
        {
            Name = name;
            Value = value;
        }
    }
}
