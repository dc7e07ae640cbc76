/*
 * Startup dialog that finds Bluetooth serial ports, lets the user pick one and opens it. On load,
 * a WMI query fills the combo box, and with no matches both the box and the Connect button are
 * disabled. Connect takes the port name from inside the parentheses of the chosen entry and opens
 * it with short timeouts. On success, the open port and this form go to ControlInterface and this
 * form hides; on failure an error box appears and the user may try again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using System.Management;

namespace DorneZa {
    /// <summary>
    /// The main startup window that connects to the meter
    /// </summary>
    public class Connect : Form {
        private Button bConnect;
        private Button bCancel;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private Panel panel1;
        private ComboBox cbComPort;
        private Label lComPort;
        private IContainer components = null;
        /// <summary>
        /// Initializes the form
        /// </summary>
        public Connect() {
            InitializeComponent();
        }
        /// <summary>
        /// When the form loads, set up the combo box with the computer ports that correspond to bluetooth devices
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Connect_Load(object sender, EventArgs e) {
            Console.WriteLine("Connect Starting");
            // Get a list of serial port names.
            cbComPort.Items.Clear();
            // Each WIN32_SerialPort object's properties are scanned for a non-null Name, and only
            // names containing the Bluetooth phrase are listed, so plain serial ports never
            // appear.
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * from WIN32_SerialPort"))
            using (ManagementObjectCollection serialPorts = searcher.Get())
            foreach (ManagementObject queryObj in serialPorts) {
                Console.WriteLine("New Com Port ...");
                foreach (PropertyData prop in queryObj.Properties) {
                    if (prop.Name.Equals("Name") && prop.Value != null) {
                        String value = prop.Value.ToString();
                        if (value.Contains("Standard Serial over Bluetooth link")) {
                            cbComPort.Items.Add(value);
                            Console.WriteLine(value);
                        }
                    }
                }
                // Each queried object is disposed as soon as its properties have been read.
                queryObj.Dispose();
            }
            // The list is built only in this Load handler, so with no match the form stays
            // disabled for the rest of its life.
            if (cbComPort.Items.Count <= 0) {
                bConnect.Enabled = false;
                cbComPort.Enabled = false;
            }
        }
        /// <summary>
        /// Opens the about window when the about menu item is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e) {
            // open the about window
            About about = new About();
            about.ShowDialog();
        }
        /// <summary>
        /// Closes the window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bCancel_Click(object sender, EventArgs e) {
            this.Close();
        }
        /// <summary>
        /// Tries to connect to the port. If successful, opens the next window, otherwise shows an error.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bConnect_Click(object sender, EventArgs e) {
            // With nothing selected the click does nothing.
            if (cbComPort.SelectedIndex >= 0) {
                // See if the port is currently connected
                string port = cbComPort.Items[cbComPort.SelectedIndex].ToString();
                // The port name is the text between the first '(' and the first ')', so an entry
                // like "Standard Serial over Bluetooth link (COM5)" yields "COM5".
                Console.WriteLine(port.Substring(port.IndexOf('(') + 1, port.IndexOf(')') - (port.IndexOf('(') + 1)));
                var serial = new SerialPort(port.Substring(port.IndexOf('(') + 1, port.IndexOf(')') - (port.IndexOf('(') + 1)));
                // Reads and writes that stall longer than 50 ms throw a TimeoutException, so
                // callers using this port must expect it.
                serial.ReadTimeout = 50;
                serial.WriteTimeout = 50;
                // A failed Open is only logged, and IsOpen below decides which branch runs.
                try { serial.Open(); } catch (Exception exp) { Console.WriteLine("Connection Error:\n" + exp.ToString()); }
                if (serial.IsOpen) {
                    // The form is hidden rather than closed, so it stays alive while
                    // ControlInterface holds a reference to it.
                    ControlInterface cInterface = new ControlInterface(serial, this);
                    cInterface.Show();
                    this.Hide();
                } else {
                    // The port is left unopened here, and the dialog stays usable for another
                    // attempt.
                    string message = "Ensure no other applications are using the COM port, check your settings and try again.";
                    string caption = "Unable to connect on " + cbComPort.Items[cbComPort.SelectedIndex].ToString();
                    MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            // Only designer components are released here, and the serial port is not among them.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Connect));
            this.bConnect = new Button();
            this.bCancel = new Button();
            this.menuStrip1 = new MenuStrip();
            this.aboutToolStripMenuItem = new ToolStripMenuItem();
            this.panel1 = new Panel();
            this.cbComPort = new ComboBox();
            this.lComPort = new Label();
            this.menuStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // bConnect
            // 
            this.bConnect.Location = new Point(123, 292);
            this.bConnect.Margin = new Padding(4);
            this.bConnect.Name = "bConnect";
            this.bConnect.Size = new Size(123, 39);
            this.bConnect.TabIndex = 0;
            this.bConnect.Text = "Connect";
            this.bConnect.UseVisualStyleBackColor = true;
            this.bConnect.Click += new EventHandler(this.bConnect_Click);
            // 
            // bCancel
            // 
            this.bCancel.Location = new Point(311, 292);
            this.bCancel.Margin = new Padding(4);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new Size(123, 39);
            this.bCancel.TabIndex = 1;
            this.bCancel.Text = "Cancel";
            this.bCancel.UseVisualStyleBackColor = true;
            this.bCancel.Click += new EventHandler(this.bCancel_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = Color.Silver;
            this.menuStrip1.Items.AddRange(new ToolStripItem[] {
            this.aboutToolStripMenuItem});
            this.menuStrip1.Location = new Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Padding = new Padding(8, 2, 0, 2);
            this.menuStrip1.Size = new Size(594, 28);
            this.menuStrip1.TabIndex = 2;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new Size(62, 24);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // panel1
            // 
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.cbComPort);
            this.panel1.Controls.Add(this.lComPort);
            this.panel1.Location = new Point(16, 44);
            this.panel1.Margin = new Padding(4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(544, 227);
            this.panel1.TabIndex = 3;
            // 
            // cbComPort
            // 
            this.cbComPort.FormattingEnabled = true;
            this.cbComPort.Location = new Point(145, 15);
            this.cbComPort.Margin = new Padding(4);
            this.cbComPort.Name = "cbComPort";
            this.cbComPort.Size = new Size(393, 24);
            this.cbComPort.TabIndex = 1;
            // 
            // lComPort
            // 
            this.lComPort.AutoSize = true;
            this.lComPort.Location = new Point(4, 18);
            this.lComPort.Margin = new Padding(4, 0, 4, 0);
            this.lComPort.Name = "lComPort";
            this.lComPort.Size = new Size(133, 17);
            this.lComPort.TabIndex = 0;
            this.lComPort.Text = "Bluetooth COM Port";
            // 
            // Connect
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(594, 358);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.bConnect);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Margin = new Padding(4);
            this.MaximizeBox = false;
            this.Name = "Connect";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Connect to GALVIREX";
            this.Load += new EventHandler(this.Connect_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
