// Stand-in for Windows WMI (System.Management), which this machine lacks. It answers a
// Win32_SerialPort query with the serial devices under /dev, named the way Windows names them:
// Linux's Bluetooth serial links (/dev/rfcomm*) as "Standard Serial over Bluetooth link (<path>)",
// other serial ports as "Communications Port (<path>)". Other WMI classes have no objects here.
// It holds no COM objects, so Dispose has nothing to release.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Management {
    public class ManagementObjectSearcher : IDisposable {
        private readonly string query;

        public ManagementObjectSearcher(string query) {
            this.query = query;
        }

        public ManagementObjectCollection Get() {
            List<ManagementObject> results = new List<ManagementObject>();
            // WQL names the class after FROM
            string[] words = query.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            int from = Array.FindIndex(words, w => w.Equals("from", StringComparison.OrdinalIgnoreCase));
            if (from < 0 || from + 1 >= words.Length || !words[from + 1].Equals("Win32_SerialPort", StringComparison.OrdinalIgnoreCase))
                return new ManagementObjectCollection(results);
            foreach (string path in Devices("rfcomm*"))
                results.Add(new ManagementObject("Standard Serial over Bluetooth link (" + path + ")"));
            foreach (string path in Devices("ttyS*").Concat(Devices("ttyUSB*")).Concat(Devices("ttyACM*")))
                results.Add(new ManagementObject("Communications Port (" + path + ")"));
            return new ManagementObjectCollection(results);
        }

        public void Dispose() {
        }

        private static IEnumerable<string> Devices(string pattern) {
            return Directory.GetFiles("/dev", pattern).OrderBy(path => path, StringComparer.Ordinal);
        }
    }

    public class ManagementObjectCollection : IEnumerable<ManagementObject>, IDisposable {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects) {
            this.objects = objects;
        }

        public IEnumerator<ManagementObject> GetEnumerator() {
            return objects.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        public void Dispose() {
        }
    }

    public class ManagementObject : IDisposable {
        private readonly PropertyData[] properties;

        internal ManagementObject(string name) {
            properties = new[] { new PropertyData("Name", name) };
        }

        public IEnumerable<PropertyData> Properties {
            get { return properties; }
        }

        public void Dispose() {
        }
    }

    public class PropertyData {
        internal PropertyData(string name, object value) {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public object Value { get; private set; }
    }
}
