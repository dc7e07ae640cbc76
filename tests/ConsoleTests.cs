/*
 * Drives the console end to end against a module on ModuleStandIn.Port. Each test opens Connect,
 * then OpenConsole picks the port and clicks Connect. From there the test works only through the
 * real controls: sending text, switching modes, setting outputs and editing module settings.
 * Replies come back asynchronously, so results are polled with Forms.WaitFor rather than read at
 * once. A lamp's state is judged by one pixel compared with the red and green images in the
 * program's own resources.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Xunit;

namespace DorneZa.Tests {
    public class ConsoleTests {
        /// <summary>
        /// The generated Resources class keeps its ResourceManager as a non-public static property,
        /// so reflection is the only way to reach it.
        /// </summary>
        private static readonly ResourceManager art = (ResourceManager)typeof(Connect).Assembly.GetType("DorneZa.Properties.Resources")
            .GetProperty("ResourceManager", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        /// <summary>
        /// Lamp samples the same pixel, (8, 8), so a lamp counts as red or green only when that
        /// pixel exactly matches the one in these images.
        /// </summary>
        private static readonly Color red = ((Bitmap)art.GetObject("red_button")).GetPixel(8, 8);
        private static readonly Color green = ((Bitmap)art.GetObject("green_button")).GetPixel(8, 8);

        private static Color Lamp(ControlInterface console, string pictureBox) {
            return ((Bitmap)Forms.Get<PictureBox>(console, pictureBox).Image).GetPixel(8, 8);
        }

        private static ControlInterface OpenConsole(Connect connect) {
            // The item set here must equal the text the port list shows for the module's link, or
            // Connect will open a different port.
            Forms.Get<ComboBox>(connect, "cbComPort").SelectedItem = ModuleStandIn.Port;
            Forms.Get<Button>(connect, "bConnect").PerformClick();
            return (ControlInterface)Forms.Open(form => form is ControlInterface);
        }

        private static void Send(ControlInterface console, string text, bool byEnter) {
            TextBox box = Forms.Get<TextBox>(console, "tbSendSerial");
            box.Text = text;
            // OnKeyPress is protected, so it is invoked by reflection. Passing '\r' covers the
            // path where Enter sends the text, as opposed to the button.
            if (byEnter)
                typeof(Control).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(box, new object[] { new KeyPressEventArgs('\r') });
            else
                Forms.Get<Button>(console, "bSendSerial").PerformClick();
        }

        private static void WaitForMessages(ControlInterface console, params string[] lines) {
            TextBox window = Forms.Get<TextBox>(console, "tbMessageWindow");
            // Contains searches the whole message window, including earlier lines, which is why
            // each send in a test uses a different word. The quoted list becomes the wait's
            // description, for example "Sent: first", "Received: first".
            Forms.WaitFor(() => Array.TrueForAll(lines, line => window.Text.Contains(line)), "\"" + string.Join("\", \"", lines) + "\"");
        }

        private static void SwitchMode(ControlInterface console, string nextLabel) {
            Button button = Forms.Get<Button>(console, "bSwitchMode");
            button.PerformClick();
            // The wait requires the button to be enabled again as well as relabelled.
            // GalvirexModule needs 900 ms of silence on each side of its escape, so the switch is
            // not immediate.
            Forms.WaitFor(() => button.Enabled && button.Text == nextLabel, "the switch to " + nextLabel);
        }

        /// <summary>
        /// Switches to I/O mode and waits for the module's first answers, both inputs low
        /// </summary>
        private static void EnterIoMode(ControlInterface console) {
            SwitchMode(console, "Data Mode");
            // GalvirexModule answers AT*AMRIO for a pin nobody has written with level 0, so both
            // lamps must start red.
            Forms.WaitFor(() => Lamp(console, "pbInput0") == red && Lamp(console, "pbInput1") == red, "both inputs low");
        }

        [Fact]
        public void ConnectOpensTheConsole() {
            using (new ModuleStandIn()) Forms.Run(() => {
                Connect connect = Forms.ShowConnect();
                ControlInterface console = OpenConsole(connect);
                Assert.NotNull(console);
                Assert.True(Forms.Get<SerialPort>(console, "connectedPort").IsOpen);
                // Connect is hidden, not closed, while the console is open;
                // DisconnectReturnsToConnect later expects it visible again.
                Assert.False(connect.Visible);
            });
        }

        [Fact]
        public void SentTextComesBack() {
            using (new ModuleStandIn()) Forms.Run(() => {
                ControlInterface console = OpenConsole(Forms.ShowConnect());
                Send(console, "first", false);
                WaitForMessages(console, "Sent: first", "Received: first");
                // Both sends must come back, because GalvirexModule loops every byte back in data
                // mode.
                Send(console, "second", true);
                WaitForMessages(console, "Sent: second", "Received: second");
            });
        }

        [Fact]
        public void InputLampsFollowTheOutputsInIoMode() {
            using (new ModuleStandIn()) Forms.Run(() => {
                ControlInterface console = OpenConsole(Forms.ShowConnect());
                EnterIoMode(console);
                Assert.True(Forms.Get<GroupBox>(console, "gbIoContainer").Enabled);
                Forms.Get<CheckBox>(console, "cbOutput0").Checked = true;
                // GalvirexModule wires outputs 12 and 14 back to inputs 10 and 11, so a checked
                // output shows up on the lamp of the input wired to it.
                Forms.WaitFor(() => Lamp(console, "pbInput0") == green, "input 0 high");
                // Raising one output must leave the other input low, since each output feeds just
                // one input.
                Assert.Equal(red, Lamp(console, "pbInput1"));
                Forms.Get<CheckBox>(console, "cbOutput1").Checked = true;
                Forms.WaitFor(() => Lamp(console, "pbInput1") == green, "input 1 high");
            });
        }

        [Fact]
        public void DataModeReturnsFromIoMode() {
            using (new ModuleStandIn()) Forms.Run(() => {
                ControlInterface console = OpenConsole(Forms.ShowConnect());
                EnterIoMode(console);
                // The second switch asks for the label to read I/O Mode again, meaning the console
                // is back in data mode. The text sent next must then be looped back.
                SwitchMode(console, "I/O Mode");
                Assert.True(Forms.Get<GroupBox>(console, "gbSerialContainer").Enabled);
                Send(console, "again", false);
                WaitForMessages(console, "Sent: again", "Received: again");
            });
        }

        [Theory]
        [InlineData(false, false)]
        [InlineData(true, false)]
        [InlineData(true, true)]
        public void DisconnectReturnsToConnect(bool fromIoMode, bool linkDropped) {
            using (ModuleStandIn module = new ModuleStandIn()) Forms.Run(() => {
                Connect connect = Forms.ShowConnect();
                ControlInterface console = OpenConsole(connect);
                if (fromIoMode) EnterIoMode(console);
                if (linkDropped) {
                    // The module goes away. The user closes each error box until no more come.
                    module.Dispose();
                    string error = null;
                    Stopwatch sinceLastBox = Stopwatch.StartNew();
                    // A Windows Forms timer ticks on the UI thread even while a modal box runs its
                    // own message loop, so it can close boxes that would otherwise block the test.
                    using (System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 50 }) {
                        closer.Tick += (sender, e) => {
                            Form box = Forms.Open(form => form.Modal);
                            if (box == null) return;
                            error = Forms.Get<string>(box, "msgbox_text");
                            box.Close();
                            sinceLastBox.Restart();
                        };
                        closer.Start();
                        // The wait needs at least one box and then 1.5 s with no new one, so every
                        // repeated error is gone before Disconnect is pressed. error keeps the
                        // text of the last box.
                        Forms.WaitFor(() => error != null && sinceLastBox.ElapsedMilliseconds > 1500, "the error boxes to stop");
                    }
                    Assert.StartsWith("Error Sending Command", error);
                }
                SerialPort port = Forms.Get<SerialPort>(console, "connectedPort");
                // The port and both readers are taken before Disconnect, because the console is
                // disposed afterwards.
                BackgroundWorker[] readers = { Forms.Get<BackgroundWorker>(console, "bwDatamodeReader"), Forms.Get<BackgroundWorker>(console, "bwAtModeReader") };
                Forms.Get<Button>(console, "bDisconnect").PerformClick();
                // A user reconnects only after the old console's readers have stopped
                Forms.WaitFor(() => console.IsDisposed && connect.Visible && !Array.Exists(readers, reader => reader.IsBusy), "the Connect window");
                Assert.False(port.IsOpen);
                // With the module gone there is nothing to reconnect to, so the test ends here.
                if (linkDropped) return;
                // the module is left in data mode, so a new connection's text comes back
                console = OpenConsole(connect);
                Send(console, "after", false);
                WaitForMessages(console, "Received: after");
            });
        }

        [Fact]
        public void AGoneLinkCannotBeConnected() {
            Forms.Run(() => {
                Connect connect;
                // Connect is shown while the module exists, so its list still holds the port. The
                // using block ends before the click, so the link is gone by the time Connect is
                // pressed.
                using (new ModuleStandIn()) connect = Forms.ShowConnect();
                string caption = null;
                Func<bool> shown = Forms.WhenOpen(form => form.Text.StartsWith("Unable to connect"), box => { caption = box.Text; box.Close(); });
                // null means no console opened; the refusal is shown as a box instead.
                Assert.Null(OpenConsole(connect));
                Assert.True(shown());
                Assert.Equal("Unable to connect on " + ModuleStandIn.Port, caption);
                Assert.True(connect.Visible);
            });
        }

        private static void OpenSettings(ControlInterface console, Action<Form> act) {
            Func<bool> handled = Forms.WhenOpen(form => form is SerialSettings, act);
            // The handler is armed before the menu click that opens the dialog, and the wait then
            // lasts until it has run.
            Forms.Get<ToolStripMenuItem>(console, "serialCommSettingsToolStripMenuItem").PerformClick();
            Forms.WaitFor(handled, "the module settings");
        }

        [Fact]
        public void ModuleSettingsAreSavedAndReadBack() {
            using (new ModuleStandIn()) Forms.Run(() => {
                ControlInterface console = OpenConsole(Forms.ShowConnect());
                EnterIoMode(console);
                OpenSettings(console, dialog => {
                    Forms.Get<TextBox>(dialog, "tbName").Text = "Bench";
                    // Only two of the five codes change. Save still sends all five, so the
                    // read-back below shows whether the others survived.
                    Forms.Get<NumericUpDown>(dialog, "nudDataBits").Value = 7;
                    Forms.Get<NumericUpDown>(dialog, "nudParity").Value = 2;
                    Forms.Get<Button>(dialog, "bSave").PerformClick();
                });
                string name = null;
                decimal[] values = null;
                OpenSettings(console, dialog => {
                    name = Forms.Get<TextBox>(dialog, "tbName").Text;
                    // The fields are read in the order of the AMRS answer. Starting from
                    // GalvirexModule's defaults 115200, 8, 1, 1, 1, setting data bits to 7 and
                    // parity to 2 gives 115200, 7, 1, 2, 1.
                    values = new[] { "nudBaudRate", "nudDataBits", "nudStopBits", "nudParity", "nudFlowControl" }
                        .Select(field => Forms.Get<NumericUpDown>(dialog, field).Value).ToArray();
                    Forms.Get<Button>(dialog, "bCancel").PerformClick();
                });
                Assert.Equal("Bench", name);
                // the stand-in's other values stay as they were
                Assert.Equal(new decimal[] { 115200, 7, 1, 2, 1 }, values);
            });
        }

        [Fact]
        public void AnEmptyNameGetsTheModulesError() {
            using (new ModuleStandIn()) Forms.Run(() => {
                ControlInterface console = OpenConsole(Forms.ShowConnect());
                EnterIoMode(console);
                string error = null;
                // The predicate skips SerialSettings, so only the box that follows the Save is
                // caught.
                Func<bool> shown = Forms.WhenOpen(form => !(form is SerialSettings), box => { error = Forms.Get<string>(box, "msgbox_text"); box.Close(); });
                OpenSettings(console, dialog => {
                    Forms.Get<TextBox>(dialog, "tbName").Text = "";
                    Forms.Get<Button>(dialog, "bSave").PerformClick();
                });
                Forms.WaitFor(shown, "the module's error");
                Assert.StartsWith("Got Error From Module", error);
                // Trace: the line AT*AGLN="",1 is 12 characters long, so the name taken from it is
                // Substring(9, 0), which is empty. GalvirexModule then answers ERROR. Its reply
                // echoes the command first, so the error text holds that command.
                Assert.Contains("AT*AGLN=\"\",1", error);
            });
        }
    }
}
