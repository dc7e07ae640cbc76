// Stand-in for the GALVIREX Bluetooth serial I/O module, a device this machine lacks. It makes a
// pseudo-terminal and links it at /dev/rfcomm0 (or the path given), where Linux shows a Bluetooth
// serial link, then speaks the module's protocol on it. In data mode it loops every byte back;
// "///" between two seconds of silence switches it to AT command mode, where it answers the
// commands that ControlInterface sends. Its outputs 12 and 14 are wired back to inputs 10 and 11.
// Run it as root, before the program. Ctrl+C ends it and removes the link, and so does the end of
// its input where that is not a terminal.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace GalvirexModule {
    class Module {
        private const int O_RDWR = 2;
        private const int O_NOCTTY = 256;
        private const short POLLIN = 1;
        // the second of silence around the escape, less what the link may take from it
        private static readonly TimeSpan GuardTime = TimeSpan.FromMilliseconds(900);
        // input pin -> the output pin wired to it
        private static readonly Dictionary<int, int> Wiring = new Dictionary<int, int> { { 10, 12 }, { 11, 14 } };

#pragma warning disable 0649 // revents is filled in by poll
        private struct PollFd {
            public int fd;
            public short events;
            public short revents;
        }
#pragma warning restore 0649

        [DllImport("libc", SetLastError = true)] private static extern int posix_openpt(int flags);
        [DllImport("libc", SetLastError = true)] private static extern int grantpt(int fd);
        [DllImport("libc", SetLastError = true)] private static extern int unlockpt(int fd);
        [DllImport("libc")] private static extern IntPtr ptsname(int fd);
        [DllImport("libc", SetLastError = true)] private static extern int open(string path, int flags);
        [DllImport("libc", SetLastError = true)] private static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc")] private static extern void cfmakeraw(byte[] termios);
        [DllImport("libc", SetLastError = true)] private static extern int tcsetattr(int fd, int when, byte[] termios);
        [DllImport("libc", SetLastError = true)] private static extern int symlink(string target, string link);
        [DllImport("libc", SetLastError = true)] private static extern int unlink(string path);
        [DllImport("libc", SetLastError = true)] private static extern int poll([In, Out] PollFd[] fds, uint count, int timeout);
        [DllImport("libc", SetLastError = true)] private static extern IntPtr read(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc", SetLastError = true)] private static extern IntPtr write(int fd, byte[] buffer, IntPtr count);

        private static volatile bool running = true;

        private int master;
        private bool atMode = false;
        private DateTime lastByte = DateTime.MinValue;
        private int heldSlashes = 0;
        private StringBuilder command = new StringBuilder();
        private string name = "GALVIREX";
        private int[] serialSettings = { 115200, 8, 1, 1, 1 };
        private Dictionary<int, int> pinLevels = new Dictionary<int, int>();

        static int Main(string[] args) {
            string link = args.Length > 0 ? args[0] : "/dev/rfcomm0";
            int master = posix_openpt(O_RDWR | O_NOCTTY);
            if (master < 0 || grantpt(master) != 0 || unlockpt(master) != 0)
                return Fail("cannot make a pseudo-terminal");
            string slavePath = Marshal.PtrToStringAnsi(ptsname(master));
            // The stand-in holds the slave open too, so the program can close and reopen the port
            // without the master seeing a hang-up.
            int slave = open(slavePath, O_RDWR | O_NOCTTY);
            byte[] termios = new byte[64];
            if (slave < 0 || tcgetattr(slave, termios) != 0)
                return Fail("cannot open " + slavePath);
            cfmakeraw(termios);
            tcsetattr(slave, 0, termios);
            if (symlink(slavePath, link) != 0)
                return Fail("cannot link " + link + " (it may exist already; run as root)");
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; running = false; };
            if (Console.IsInputRedirected)
                new Thread(() => { while (Console.In.ReadLine() != null) { } running = false; }) { IsBackground = true }.Start();
            Console.WriteLine("GALVIREX module stand-in on " + link + " (" + slavePath + "), data mode; Ctrl+C ends it");
            try {
                new Module { master = master }.Serve();
            } finally {
                unlink(link);
                Console.WriteLine("Link " + link + " removed");
            }
            return 0;
        }

        private static int Fail(string message) {
            Console.Error.WriteLine("GalvirexModule: " + message + " (errno " + Marshal.GetLastWin32Error() + ")");
            return 1;
        }

        private void Serve() {
            byte[] buffer = new byte[256];
            PollFd[] fds = { new PollFd { fd = master, events = POLLIN } };
            while (running) {
                if (poll(fds, 1, 100) > 0 && (fds[0].revents & POLLIN) != 0) {
                    int count = (int)read(master, buffer, (IntPtr)buffer.Length);
                    StringBuilder reply = new StringBuilder();
                    for (int i = 0; i < count; i++)
                        reply.Append(atMode ? Command((char)buffer[i]) : Data((char)buffer[i]));
                    Send(reply.ToString());
                } else if (!atMode && heldSlashes > 0 && DateTime.Now - lastByte >= GuardTime) {
                    // Silence after the held slashes: three of them make the escape, fewer are data.
                    if (heldSlashes == 3) {
                        EnterAtMode();
                    } else {
                        Send(new string('/', heldSlashes));
                        heldSlashes = 0;
                    }
                }
            }
        }

        private void Send(string text) {
            if (text.Length > 0) {
                byte[] bytes = Encoding.ASCII.GetBytes(text);
                write(master, bytes, (IntPtr)bytes.Length);
            }
        }

        /// <summary>
        /// A byte in data mode: looped back, except the slashes that may be the escape
        /// </summary>
        private string Data(char received) {
            DateTime now = DateTime.Now;
            bool silenceBefore = now - lastByte >= GuardTime;
            lastByte = now;
            if (heldSlashes == 3 && silenceBefore) {
                EnterAtMode();
                return Command(received);
            }
            if (received == '/' && (heldSlashes > 0 ? heldSlashes < 3 : silenceBefore)) {
                heldSlashes++;
                return "";
            }
            string loopedBack = new string('/', heldSlashes) + received;
            heldSlashes = 0;
            return loopedBack;
        }

        private void EnterAtMode() {
            atMode = true;
            heldSlashes = 0;
            Console.WriteLine("/// escape: AT mode");
        }

        /// <summary>
        /// A byte in AT mode: a command ends with '\r', and gets its echo, its answer and OK or ERROR
        /// </summary>
        private string Command(char received) {
            if (received == '\n')
                return "";
            if (received != '\r') {
                command.Append(received);
                return "";
            }
            string line = command.ToString();
            command.Clear();
            Console.WriteLine("> " + line);
            List<string> answer = new List<string>();
            bool ok = Answer(line, answer);
            answer.Insert(0, line);
            answer.Add(ok ? "OK" : "ERROR");
            return string.Join("", answer.Select(text => text + "\r\n"));
        }

        private bool Answer(string line, List<string> answer) {
            int[] values;
            if (line == "AT*ADDM") {
                atMode = false;
                lastByte = DateTime.Now;
                Console.WriteLine("data mode");
                return true;
            }
            if (line == "AT*AGLN?") {
                answer.Add("*AGLN:\"" + name + "\"");
                return true;
            }
            if (line == "AT*AMRS?") {
                answer.Add("*AMRS:" + string.Join(",", serialSettings));
                return true;
            }
            if (line.StartsWith("AT*AGLN=\"") && line.EndsWith("\",1")) {
                string newName = line.Substring(9, line.Length - 12);
                if (newName.Length == 0)
                    return false;
                name = newName;
                return true;
            }
            if (Parameters(line, "AT*AMRS=", 7, out values) && values.Take(5).All(value => value > 0)) {
                serialSettings = values.Take(5).ToArray();
                return true;
            }
            if (Parameters(line, "AT*AMCIO=", 2, out values))
                return true;
            if (Parameters(line, "AT*AMWIO=", 2, out values) && (values[1] == 0 || values[1] == 1)) {
                pinLevels[values[0]] = values[1];
                return true;
            }
            if (Parameters(line, "AT*AMRIO=", 1, out values)) {
                int pin = Wiring.ContainsKey(values[0]) ? Wiring[values[0]] : values[0];
                int level;
                pinLevels.TryGetValue(pin, out level);
                answer.Add("*AMRIO:" + level);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads the given number of comma-separated whole numbers after a command's prefix
        /// </summary>
        private static bool Parameters(string line, string prefix, int count, out int[] values) {
            values = null;
            if (!line.StartsWith(prefix))
                return false;
            string[] fields = line.Substring(prefix.Length).Split(',');
            int[] parsed = new int[fields.Length];
            for (int i = 0; i < fields.Length; i++)
                if (!int.TryParse(fields[i], out parsed[i]))
                    return false;
            if (parsed.Length != count)
                return false;
            values = parsed;
            return true;
        }
    }
}
