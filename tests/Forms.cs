using System;
using System.Collections.Concurrent;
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
        private static readonly BlockingCollection<Action> tests = new BlockingCollection<Action>();

        /// <summary>
        /// All tests share one UI thread, since Mono's Windows Forms marshals the workers'
        /// reports to the first thread that used it. It has the synchronization context that
        /// Application.Run gives the program.
        /// </summary>
        static Forms() {
            Thread thread = new Thread(() => {
                foreach (Action test in tests.GetConsumingEnumerable()) test();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static void Run(Action test) {
            ExceptionDispatchInfo failure = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim()) {
                tests.Add(() => {
                    try {
                        if (!(SynchronizationContext.Current is WindowsFormsSynchronizationContext))
                            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                        // A modal window that no test expects would block the run: one still open a
                        // tick later is closed, and fails the test.
                        string stray = null;
                        Form seen = null;
                        System.Windows.Forms.Timer watchdog = new System.Windows.Forms.Timer { Interval = 2500 };
                        watchdog.Tick += (sender, e) => {
                            Form modal = Open(form => form.Modal);
                            if (modal != null && modal == seen) {
                                stray = modal.Text + " " + modal.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(modal);
                                modal.Close();
                            }
                            seen = modal;
                        };
                        watchdog.Start();
                        try {
                            test();
                            Assert.True(stray == null, "unexpected window: " + stray);
                        } finally {
                            watchdog.Dispose();
                            // Closing, as a user would, releases the console's port and workers
                            foreach (Form form in Application.OpenForms.Cast<Form>().Reverse().ToList()) form.Close();
                            Application.DoEvents();
                        }
                    } catch (Exception e) {
                        failure = ExceptionDispatchInfo.Capture(e);
                    } finally {
                        done.Set();
                    }
                });
                done.Wait();
            }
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

        public static Form Open(Func<Form, bool> match) {
            return Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Visible && match(form));
        }

        /// <summary>
        /// Acts on the matching modal window once it opens, from a timer that its own message
        /// loop runs; the returned flag tells that it was handled
        /// </summary>
        public static Func<bool> WhenOpen(Func<Form, bool> match, Action<Form> act) {
            bool handled = false;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) => {
                Form form = Open(candidate => candidate.Modal && match(candidate));
                if (form == null) return;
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
