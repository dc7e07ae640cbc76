using System;
using System.Windows.Forms;

namespace DorneZa {
    static class Program {
        /// <summary>
        /// Starts the program on the Connect window, which ControlInterface hides and shows again
        /// </summary>
        [STAThread]
        static void Main() {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Connect());
        }
    }
}
