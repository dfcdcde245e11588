// Stand-in for DeviceId's WMI parts (WmiDeviceIdComponent, AddProcessorId, AddMotherboardSerialNumber; DeviceId 6.11 is served without them): values read from this machine's files instead of WMI.
using System;
using System.IO;
using System.Linq;
using DeviceId.Components;

namespace DeviceId.Components
{
    /// <summary>
    /// A device-id component named after a WMI class and property. There is no WMI here, so its
    /// value is this machine's id (/etc/machine-id, else /var/lib/dbus/machine-id), whatever
    /// class and property are named; null when neither file can be read.
    /// </summary>
    public class WmiDeviceIdComponent : IDeviceIdComponent
    {
        public WmiDeviceIdComponent(string name, string className, string propertyName)
        {
            Name = name;
            ClassName = className;
            PropertyName = propertyName;
        }

        public string Name { get; }

        public string ClassName { get; }

        public string PropertyName { get; }

        public string GetValue()
        {
            return MachineFiles.ReadFirst("/etc/machine-id", "/var/lib/dbus/machine-id");
        }
    }

    internal static class MachineFiles
    {
        /// <summary>The trimmed text of the first of the files that exists, can be read and is not blank.</summary>
        internal static string ReadFirst(params string[] paths)
        {
            foreach (var p in paths)
            {
                try
                {
                    var text = File.Exists(p) ? File.ReadAllText(p).Trim() : null;
                    if (!string.IsNullOrEmpty(text)) return text;
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
            return null;
        }
    }
}

namespace DeviceId
{
    public static class MachineDeviceIdBuilderExtensions
    {
        /// <summary>
        /// Adds the processor's identity: vendor, family, model and stepping of the first processor
        /// in /proc/cpuinfo.
        /// </summary>
        public static DeviceIdBuilder AddProcessorId(this DeviceIdBuilder builder)
        {
            return builder.AddComponent("ProcessorId", new DeviceIdComponent(() =>
            {
                var cpu = MachineFiles.ReadFirst("/proc/cpuinfo");
                if (cpu == null) return null;
                var first = cpu.Split(new[] { "\n\n" }, StringSplitOptions.None)[0].Split('\n')
                    .Select(l => l.Split(new[] { ':' }, 2))
                    .Where(kv => kv.Length == 2)
                    .GroupBy(kv => kv[0].Trim(), StringComparer.OrdinalIgnoreCase)
                    .ToDictionary(g => g.Key, g => g.First()[1].Trim(), StringComparer.OrdinalIgnoreCase);
                var parts = new[] { "vendor_id", "cpu family", "model", "stepping" }.Where(first.ContainsKey).Select(k => first[k]).ToList();
                return parts.Count == 0 ? null : string.Join("-", parts);
            }));
        }

        /// <summary>Adds the board serial from /sys/class/dmi/id/board_serial, else this machine's id.</summary>
        public static DeviceIdBuilder AddMotherboardSerialNumber(this DeviceIdBuilder builder)
        {
            return builder.AddComponent("MotherboardSerialNumber", new DeviceIdComponent(() =>
                MachineFiles.ReadFirst("/sys/class/dmi/id/board_serial", "/etc/machine-id", "/var/lib/dbus/machine-id")));
        }
    }
}
