using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DorneZa.Tests {
    /// <summary>
    /// Drives the program's forms under the display, as a user's clicks would
    /// </summary>
    static class Forms {
        /// <summary>
        /// Runs a test on a thread of its own, so Windows Forms owns its synchronization context
        /// </summary>
        public static void Run(Action test) {
            ExceptionDispatchInfo failure = null;
            Thread thread = new Thread(() => {
                try { test(); } catch (Exception e) { failure = ExceptionDispatchInfo.Capture(e); }
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList()) form.Dispose();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (failure != null) failure.Throw();
        }

        public static T Get<T>(object owner, string field) {
            return (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>
        /// Pumps the message loop until the condition holds, failing after the given seconds
        /// </summary>
        public static void WaitFor(Func<bool> condition, string what, int seconds = 10) {
            Stopwatch clock = Stopwatch.StartNew();
            while (!condition()) {
                Assert.True(clock.Elapsed.TotalSeconds < seconds, "timed out waiting for " + what);
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static Form Open(string title) {
            return Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Visible && form.Text.StartsWith(title));
        }

        /// <summary>
        /// Acts on the modal window with the given title once it opens, from a timer that its
        /// own message loop runs; the returned flag tells that it was handled
        /// </summary>
        public static Func<bool> WhenOpen(string title, Action<Form> act) {
            bool handled = false;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) => {
                Form form = Open(title);
                if (form == null || !form.Modal) return;
                timer.Dispose();
                handled = true;
                act(form);
            };
            timer.Start();
            return () => handled;
        }

        public static Connect ShowConnect() {
            Connect connect = new Connect();
            connect.Show();
            Application.DoEvents();
            return connect;
        }
    }
}
