// Stand-in for the WMI classes ROOT.CIMV2.Win32.PnPEntity and LogicalMemoryConfiguration (generated
// by mgmtclassgen on Windows) that MachineInfo reads: devices come from /sys, memory from /proc/meminfo.
using System;
using System.Collections;
using System.IO;

namespace ROOT.CIMV2.Win32
{
    /// <summary>
    /// A plug and play device; Caption is its product name.
    /// </summary>
    public class PnPEntity
    {
        private readonly string caption;

        private PnPEntity(string caption)
        {
            this.caption = caption;
        }

        public string Caption
        {
            get { return caption; }
        }

        /// <summary>
        /// The USB devices that name a product.
        /// </summary>
        public static PnPEntityCollection GetInstances()
        {
            ArrayList list = new ArrayList();
            string usb = "/sys/bus/usb/devices";
            if (Directory.Exists(usb))
            {
                foreach (string dir in Directory.GetDirectories(usb))
                {
                    string product = Path.Combine(dir, "product");
                    if (File.Exists(product))
                        list.Add(new PnPEntity(File.ReadAllText(product).Trim()));
                }
            }
            return new PnPEntityCollection(list);
        }

        public class PnPEntityCollection : IEnumerable
        {
            private readonly ArrayList items;

            internal PnPEntityCollection(ArrayList items)
            {
                this.items = items;
            }

            public IEnumerator GetEnumerator()
            {
                return items.GetEnumerator();
            }
        }
    }

    /// <summary>
    /// The machine's memory; TotalPhysicalMemory is in kilobytes.
    /// </summary>
    public class LogicalMemoryConfiguration
    {
        private readonly ulong totalPhysicalMemory;

        private LogicalMemoryConfiguration(ulong totalPhysicalMemory)
        {
            this.totalPhysicalMemory = totalPhysicalMemory;
        }

        public ulong TotalPhysicalMemory
        {
            get { return totalPhysicalMemory; }
        }

        /// <summary>
        /// One instance, read from the MemTotal line of /proc/meminfo.
        /// </summary>
        public static LogicalMemoryConfigurationCollection GetInstances()
        {
            ArrayList list = new ArrayList();
            if (File.Exists("/proc/meminfo"))
            {
                foreach (string line in File.ReadAllLines("/proc/meminfo"))
                {
                    if (!line.StartsWith("MemTotal:")) continue;
                    string[] parts = line.Split(new char[] { ' ', ':' }, StringSplitOptions.RemoveEmptyEntries);
                    list.Add(new LogicalMemoryConfiguration(ulong.Parse(parts[1])));
                    break;
                }
            }
            return new LogicalMemoryConfigurationCollection(list);
        }

        public class LogicalMemoryConfigurationCollection : IEnumerable
        {
            private readonly ArrayList items;

            internal LogicalMemoryConfigurationCollection(ArrayList items)
            {
                this.items = items;
            }

            public IEnumerator GetEnumerator()
            {
                return items.GetEnumerator();
            }
        }
    }
}
