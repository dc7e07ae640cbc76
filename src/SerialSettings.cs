using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DorneZa {
    /// <summary>
    /// Edits the module's Bluetooth name and serial settings, which the owner reads in I/O mode
    /// </summary>
    public class SerialSettings : Form {
        private ControlInterface owner;
        private Label lName;
        private TextBox tbName;
        private Label lBaudRate;
        private NumericUpDown nudBaudRate;
        private Label lDataBits;
        private NumericUpDown nudDataBits;
        private Label lStopBits;
        private NumericUpDown nudStopBits;
        private Label lParity;
        private NumericUpDown nudParity;
        private Label lFlowControl;
        private NumericUpDown nudFlowControl;
        private Button bSave;
        private Button bCancel;
        private IContainer components = null;
        /// <summary>
        /// Initializes the form with the values read from the module
        /// </summary>
        /// <param name="owner">The console that sends the edited values</param>
        /// <param name="serialSettings">The five AMRS values, in the order the module gives them</param>
        /// <param name="blueToothName">The module's Bluetooth name</param>
        public SerialSettings(ControlInterface owner, int[] serialSettings, string blueToothName) {
            InitializeComponent();
            this.owner = owner;
            tbName.Text = blueToothName;
            nudBaudRate.Value = serialSettings[0];
            nudDataBits.Value = serialSettings[1];
            nudStopBits.Value = serialSettings[2];
            nudParity.Value = serialSettings[3];
            nudFlowControl.Value = serialSettings[4];
        }
        /// <summary>
        /// Sends the edited name and settings to the module, then closes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bSave_Click(object sender, EventArgs e) {
            int[] serialSettings = new int[] {
                (int)nudBaudRate.Value, (int)nudDataBits.Value, (int)nudStopBits.Value,
                (int)nudParity.Value, (int)nudFlowControl.Value };
            owner.sendSerialSettings(serialSettings, tbName.Text);
            this.Close();
        }
        /// <summary>
        /// Closes the window without sending anything
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bCancel_Click(object sender, EventArgs e) {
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
        /// <summary>
        /// Lays out one labelled number field of a module code
        /// </summary>
        private void InitializeField(Label label, NumericUpDown field, string text, int row) {
            label.AutoSize = true;
            label.Location = new Point(16, 60 + row * 34);
            label.Text = text + " (code)";
            field.Location = new Point(180, 58 + row * 34);
            field.Maximum = int.MaxValue;
            field.Size = new Size(120, 22);
            field.TabIndex = row + 1;
            this.Controls.Add(label);
            this.Controls.Add(field);
        }
        private void InitializeComponent() {
            this.lName = new Label();
            this.tbName = new TextBox();
            this.lBaudRate = new Label();
            this.nudBaudRate = new NumericUpDown();
            this.lDataBits = new Label();
            this.nudDataBits = new NumericUpDown();
            this.lStopBits = new Label();
            this.nudStopBits = new NumericUpDown();
            this.lParity = new Label();
            this.nudParity = new NumericUpDown();
            this.lFlowControl = new Label();
            this.nudFlowControl = new NumericUpDown();
            this.bSave = new Button();
            this.bCancel = new Button();
            this.SuspendLayout();
            // 
            // lName
            // 
            this.lName.AutoSize = true;
            this.lName.Location = new Point(16, 22);
            this.lName.Name = "lName";
            this.lName.Text = "Bluetooth name";
            // 
            // tbName
            // 
            this.tbName.Location = new Point(180, 20);
            this.tbName.Name = "tbName";
            this.tbName.Size = new Size(220, 22);
            this.tbName.TabIndex = 0;
            // 
            // the module's codes, in the order of the AMRS answer
            // 
            InitializeField(this.lBaudRate, this.nudBaudRate, "Baud rate", 0);
            InitializeField(this.lDataBits, this.nudDataBits, "Data bits", 1);
            InitializeField(this.lStopBits, this.nudStopBits, "Stop bits", 2);
            InitializeField(this.lParity, this.nudParity, "Parity", 3);
            InitializeField(this.lFlowControl, this.nudFlowControl, "Flow control", 4);
            // 
            // bSave
            // 
            this.bSave.Location = new Point(80, 240);
            this.bSave.Name = "bSave";
            this.bSave.Size = new Size(110, 34);
            this.bSave.TabIndex = 6;
            this.bSave.Text = "Save";
            this.bSave.UseVisualStyleBackColor = true;
            this.bSave.Click += new EventHandler(this.bSave_Click);
            // 
            // bCancel
            // 
            this.bCancel.Location = new Point(230, 240);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new Size(110, 34);
            this.bCancel.TabIndex = 7;
            this.bCancel.Text = "Cancel";
            this.bCancel.UseVisualStyleBackColor = true;
            this.bCancel.Click += new EventHandler(this.bCancel_Click);
            // 
            // SerialSettings
            // 
            this.AcceptButton = this.bSave;
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.bCancel;
            this.ClientSize = new Size(420, 290);
            this.Controls.Add(this.lName);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.bSave);
            this.Controls.Add(this.bCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SerialSettings";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "GALVIREX Module Settings";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
