/*
 * Shows a small fixed-size dialog with the program's name in bold and the version of its own
 * assembly. It opens centred on its owner and stays off the taskbar. OK is also the Enter key's
 * accept button, and clicking it closes the dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DorneZa {
    /// <summary>
    /// Shows the program's name and version
    /// </summary>
    public class About : Form {
        private Label lName;
        private Label lVersion;
        private Button bOk;
        private IContainer components = null;
        /// <summary>
        /// Initializes the form
        /// </summary>
        public About() {
            InitializeComponent();
            // This runs after InitializeComponent, which creates lVersion. The number comes from
            // the assembly's own metadata, so a new version needs no change here.
            lVersion.Text = "Version " + typeof(About).Assembly.GetName().Version.ToString();
        }
        /// <summary>
        /// Closes the window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bOk_Click(object sender, EventArgs e) {
            this.Close();
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
            this.lName = new Label();
            this.lVersion = new Label();
            this.bOk = new Button();
            this.SuspendLayout();
            // 
            // lName
            // 
            this.lName.AutoSize = true;
            this.lName.Font = new Font(this.Font, FontStyle.Bold);
            this.lName.Location = new Point(20, 20);
            this.lName.Name = "lName";
            this.lName.TabIndex = 0;
            this.lName.Text = "GALVIREX Control Console";
            // 
            // lVersion
            // 
            this.lVersion.AutoSize = true;
            this.lVersion.Location = new Point(20, 50);
            this.lVersion.Name = "lVersion";
            this.lVersion.TabIndex = 1;
            // 
            // bOk
            // 
            this.bOk.Location = new Point(217, 90);
            this.bOk.Margin = new Padding(4);
            this.bOk.Name = "bOk";
            this.bOk.Size = new Size(100, 32);
            this.bOk.TabIndex = 2;
            this.bOk.Text = "OK";
            this.bOk.UseVisualStyleBackColor = true;
            this.bOk.Click += new EventHandler(this.bOk_Click);
            // 
            // About
            // 
            this.AcceptButton = this.bOk;
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(334, 140);
            this.Controls.Add(this.lName);
            this.Controls.Add(this.lVersion);
            this.Controls.Add(this.bOk);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "About";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "About";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
