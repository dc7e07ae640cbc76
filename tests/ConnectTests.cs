/*
 * Checks the Connect window's port list against the serial devices found under /dev. Only
 * Bluetooth rfcomm links may be offered, and with no link both the list and the Connect button
 * must be disabled. It also checks that OK closes the About dialog and that Cancel closes Connect.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DorneZa.Tests {
    public class ConnectTests {
        [Fact]
        public void ListsOnlyTheBluetoothLinks() {
            // a Bluetooth link and a plain serial port, as the WMI stand-in finds them in /dev
            string[] devices = { "/dev/rfcomm7", "/dev/ttyUSB7" };
            // Empty files are enough, because ManagementObjectSearcher finds devices by file name
            // with Directory.GetFiles. Creating them needs write access to /dev.
            foreach (string device in devices) File.WriteAllBytes(device, new byte[0]);
            try {
                Forms.Run(() => {
                    Connect connect = Forms.ShowConnect();
                    ComboBox ports = Forms.Get<ComboBox>(connect, "cbComPort");
                    string[] items = ports.Items.Cast<object>().Select(item => item.ToString()).ToArray();
                    Assert.Contains("Standard Serial over Bluetooth link (/dev/rfcomm7)", items);
                    // Every entry must be an rfcomm link, so the Communications Port entry for
                    // /dev/ttyUSB7 must have been left out.
                    Assert.All(items, item => Assert.StartsWith("Standard Serial over Bluetooth link (/dev/rfcomm", item));
                    Assert.True(ports.Enabled);
                    Assert.True(Forms.Get<Button>(connect, "bConnect").Enabled);
                });
            } finally {
                // The files are removed even when an assertion fails, because
                // WithoutLinksConnectIsDisabled requires /dev to hold no rfcomm file.
                foreach (string device in devices) File.Delete(device);
            }
        }

        [Fact]
        public void WithoutLinksConnectIsDisabled() {
            Assert.Empty(Directory.GetFiles("/dev", "rfcomm*"));
            Forms.Run(() => {
                Connect connect = Forms.ShowConnect();
                Assert.False(Forms.Get<ComboBox>(connect, "cbComPort").Enabled);
                Assert.False(Forms.Get<Button>(connect, "bConnect").Enabled);
            });
        }

        [Fact]
        public void AboutClosesWithOkAndCancelClosesConnect() {
            Forms.Run(() => {
                Connect connect = Forms.ShowConnect();
                // The handler is armed before the click that opens About, so it can press that
                // dialog's OK. aboutClosed then reports whether the handler ran.
                Func<bool> aboutClosed = Forms.WhenOpen(form => form is About, about => Forms.Get<Button>(about, "bOk").PerformClick());
                Forms.Get<ToolStripMenuItem>(connect, "aboutToolStripMenuItem").PerformClick();
                Assert.True(aboutClosed());
                Forms.Get<Button>(connect, "bCancel").PerformClick();
                Assert.True(connect.IsDisposed);
            });
        }
    }
}
