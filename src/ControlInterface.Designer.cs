namespace DorneZa
{
    partial class ControlInterface
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlInterface));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.advancedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.serialCommSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gbIoContainer = new System.Windows.Forms.GroupBox();
            this.lIoBluetoothWarning = new System.Windows.Forms.Label();
            this.cbOutput1 = new System.Windows.Forms.CheckBox();
            this.cbOutput0 = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.pbInput0 = new System.Windows.Forms.PictureBox();
            this.pbInput1 = new System.Windows.Forms.PictureBox();
            this.gbSerialContainer = new System.Windows.Forms.GroupBox();
            this.tbMessageWindow = new System.Windows.Forms.TextBox();
            this.bSendSerial = new System.Windows.Forms.Button();
            this.tbSendSerial = new System.Windows.Forms.TextBox();
            this.bDisconnect = new System.Windows.Forms.Button();
            this.bSwitchMode = new System.Windows.Forms.Button();
            this.bwModeSwitch = new System.ComponentModel.BackgroundWorker();
            this.bwSendSerial = new System.ComponentModel.BackgroundWorker();
            this.bwDatamodeReader = new System.ComponentModel.BackgroundWorker();
            this.bwAtModeReader = new System.ComponentModel.BackgroundWorker();
            this.bwSendAt = new System.ComponentModel.BackgroundWorker();
            this.tReadInputs = new System.Windows.Forms.Timer(this.components);
            this.lComPortWriteError = new System.Windows.Forms.Label();
            this.menuStrip1.SuspendLayout();
            this.gbIoContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbInput0)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbInput1)).BeginInit();
            this.gbSerialContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = System.Drawing.Color.Silver;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem,
            this.advancedToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Padding = new System.Windows.Forms.Padding(8, 2, 0, 2);
            this.menuStrip1.Size = new System.Drawing.Size(559, 28);
            this.menuStrip1.TabIndex = 3;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(62, 24);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // advancedToolStripMenuItem
            // 
            this.advancedToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.serialCommSettingsToolStripMenuItem});
            this.advancedToolStripMenuItem.Name = "advancedToolStripMenuItem";
            this.advancedToolStripMenuItem.Size = new System.Drawing.Size(74, 24);
            this.advancedToolStripMenuItem.Text = "Settings";
            // 
            // serialCommSettingsToolStripMenuItem
            // 
            this.serialCommSettingsToolStripMenuItem.Enabled = false;
            this.serialCommSettingsToolStripMenuItem.Name = "serialCommSettingsToolStripMenuItem";
            this.serialCommSettingsToolStripMenuItem.Size = new System.Drawing.Size(225, 24);
            this.serialCommSettingsToolStripMenuItem.Text = "GALVIREX Module Settings";
            this.serialCommSettingsToolStripMenuItem.ToolTipText = "Must be in IO mode to access these settings";
            this.serialCommSettingsToolStripMenuItem.Click += new System.EventHandler(this.serialCommSettingsToolStripMenuItem_Click);
            // 
            // gbIoContainer
            // 
            this.gbIoContainer.Controls.Add(this.lIoBluetoothWarning);
            this.gbIoContainer.Controls.Add(this.cbOutput1);
            this.gbIoContainer.Controls.Add(this.cbOutput0);
            this.gbIoContainer.Controls.Add(this.label2);
            this.gbIoContainer.Controls.Add(this.label1);
            this.gbIoContainer.Controls.Add(this.pbInput0);
            this.gbIoContainer.Controls.Add(this.pbInput1);
            this.gbIoContainer.Enabled = false;
            this.gbIoContainer.Location = new System.Drawing.Point(16, 58);
            this.gbIoContainer.Margin = new System.Windows.Forms.Padding(4);
            this.gbIoContainer.Name = "gbIoContainer";
            this.gbIoContainer.Padding = new System.Windows.Forms.Padding(4);
            this.gbIoContainer.Size = new System.Drawing.Size(527, 181);
            this.gbIoContainer.TabIndex = 4;
            this.gbIoContainer.TabStop = false;
            this.gbIoContainer.Text = "Digital I/O";
            // 
            // lIoBluetoothWarning
            // 
            this.lIoBluetoothWarning.AutoSize = true;
            this.lIoBluetoothWarning.ForeColor = System.Drawing.Color.Firebrick;
            this.lIoBluetoothWarning.Location = new System.Drawing.Point(15, 158);
            this.lIoBluetoothWarning.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lIoBluetoothWarning.Name = "lIoBluetoothWarning";
            this.lIoBluetoothWarning.Size = new System.Drawing.Size(479, 17);
            this.lIoBluetoothWarning.TabIndex = 7;
            this.lIoBluetoothWarning.Text = "Note: You may be unable to form a bluetooth connection while in this mode";
            this.lIoBluetoothWarning.Visible = false;
            // 
            // cbOutput1
            // 
            this.cbOutput1.AutoSize = true;
            this.cbOutput1.Location = new System.Drawing.Point(336, 112);
            this.cbOutput1.Margin = new System.Windows.Forms.Padding(4);
            this.cbOutput1.Name = "cbOutput1";
            this.cbOutput1.Size = new System.Drawing.Size(85, 21);
            this.cbOutput1.TabIndex = 5;
            this.cbOutput1.Text = "Output 1";
            this.cbOutput1.UseVisualStyleBackColor = true;
            this.cbOutput1.CheckedChanged += new System.EventHandler(this.cbOutput1_CheckedChanged);
            // 
            // cbOutput0
            // 
            this.cbOutput0.AutoSize = true;
            this.cbOutput0.Location = new System.Drawing.Point(336, 31);
            this.cbOutput0.Margin = new System.Windows.Forms.Padding(4);
            this.cbOutput0.Name = "cbOutput0";
            this.cbOutput0.Size = new System.Drawing.Size(85, 21);
            this.cbOutput0.TabIndex = 4;
            this.cbOutput0.Text = "Output 0";
            this.cbOutput0.UseVisualStyleBackColor = true;
            this.cbOutput0.CheckedChanged += new System.EventHandler(this.cbOutput0_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(144, 106);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(51, 17);
            this.label2.TabIndex = 3;
            this.label2.Text = "Input 1";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(144, 36);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(51, 17);
            this.label1.TabIndex = 2;
            this.label1.Text = "Input 0";
            // 
            // pbInput0
            // 
            this.pbInput0.Image = ((System.Drawing.Image)(resources.GetObject("pbInput0.Image")));
            this.pbInput0.Location = new System.Drawing.Point(93, 25);
            this.pbInput0.Margin = new System.Windows.Forms.Padding(4);
            this.pbInput0.Name = "pbInput0";
            this.pbInput0.Size = new System.Drawing.Size(43, 39);
            this.pbInput0.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbInput0.TabIndex = 1;
            this.pbInput0.TabStop = false;
            // 
            // pbInput1
            // 
            this.pbInput1.Image = ((System.Drawing.Image)(resources.GetObject("pbInput1.Image")));
            this.pbInput1.Location = new System.Drawing.Point(93, 94);
            this.pbInput1.Margin = new System.Windows.Forms.Padding(4);
            this.pbInput1.Name = "pbInput1";
            this.pbInput1.Size = new System.Drawing.Size(43, 39);
            this.pbInput1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbInput1.TabIndex = 0;
            this.pbInput1.TabStop = false;
            // 
            // gbSerialContainer
            // 
            this.gbSerialContainer.Controls.Add(this.tbMessageWindow);
            this.gbSerialContainer.Controls.Add(this.bSendSerial);
            this.gbSerialContainer.Controls.Add(this.tbSendSerial);
            this.gbSerialContainer.Location = new System.Drawing.Point(16, 246);
            this.gbSerialContainer.Margin = new System.Windows.Forms.Padding(4);
            this.gbSerialContainer.Name = "gbSerialContainer";
            this.gbSerialContainer.Padding = new System.Windows.Forms.Padding(4);
            this.gbSerialContainer.Size = new System.Drawing.Size(527, 241);
            this.gbSerialContainer.TabIndex = 5;
            this.gbSerialContainer.TabStop = false;
            this.gbSerialContainer.Text = "Serial Communication";
            // 
            // tbMessageWindow
            // 
            this.tbMessageWindow.BackColor = System.Drawing.Color.White;
            this.tbMessageWindow.Location = new System.Drawing.Point(19, 27);
            this.tbMessageWindow.Margin = new System.Windows.Forms.Padding(4);
            this.tbMessageWindow.Multiline = true;
            this.tbMessageWindow.Name = "tbMessageWindow";
            this.tbMessageWindow.ReadOnly = true;
            this.tbMessageWindow.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbMessageWindow.Size = new System.Drawing.Size(475, 169);
            this.tbMessageWindow.TabIndex = 3;
            // 
            // bSendSerial
            // 
            this.bSendSerial.Location = new System.Drawing.Point(392, 204);
            this.bSendSerial.Margin = new System.Windows.Forms.Padding(4);
            this.bSendSerial.Name = "bSendSerial";
            this.bSendSerial.Size = new System.Drawing.Size(107, 25);
            this.bSendSerial.TabIndex = 2;
            this.bSendSerial.Text = "Send";
            this.bSendSerial.UseVisualStyleBackColor = true;
            this.bSendSerial.Click += new System.EventHandler(this.bSendSerial_Click);
            // 
            // tbSendSerial
            // 
            this.tbSendSerial.Location = new System.Drawing.Point(19, 204);
            this.tbSendSerial.Margin = new System.Windows.Forms.Padding(4);
            this.tbSendSerial.Name = "tbSendSerial";
            this.tbSendSerial.Size = new System.Drawing.Size(352, 22);
            this.tbSendSerial.TabIndex = 1;
            this.tbSendSerial.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbSendSerial_KeyPress);
            // 
            // bDisconnect
            // 
            this.bDisconnect.Location = new System.Drawing.Point(16, 518);
            this.bDisconnect.Margin = new System.Windows.Forms.Padding(4);
            this.bDisconnect.Name = "bDisconnect";
            this.bDisconnect.Size = new System.Drawing.Size(119, 41);
            this.bDisconnect.TabIndex = 6;
            this.bDisconnect.Text = "Disconnect";
            this.bDisconnect.UseVisualStyleBackColor = true;
            this.bDisconnect.Click += new System.EventHandler(this.bDisconnect_Click);
            // 
            // bSwitchMode
            // 
            this.bSwitchMode.Location = new System.Drawing.Point(143, 518);
            this.bSwitchMode.Margin = new System.Windows.Forms.Padding(4);
            this.bSwitchMode.Name = "bSwitchMode";
            this.bSwitchMode.Size = new System.Drawing.Size(112, 41);
            this.bSwitchMode.TabIndex = 7;
            this.bSwitchMode.Text = "I/O Mode";
            this.bSwitchMode.UseVisualStyleBackColor = true;
            this.bSwitchMode.Click += new System.EventHandler(this.bSwitchMode_Click);
            // 
            // bwModeSwitch
            // 
            this.bwModeSwitch.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwModeSwitch_DoWork);
            this.bwModeSwitch.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwModeSwitch_RunWorkerCompleted);
            // 
            // bwSendSerial
            // 
            this.bwSendSerial.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwSendSerial_DoWork);
            this.bwSendSerial.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwSendSerial_RunWorkerCompleted);
            // 
            // bwDatamodeReader
            // 
            this.bwDatamodeReader.WorkerReportsProgress = true;
            this.bwDatamodeReader.WorkerSupportsCancellation = true;
            this.bwDatamodeReader.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwDatamodeReader_DoWork);
            this.bwDatamodeReader.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bwDatamodeReader_ProgressChanged);
            // 
            // bwAtModeReader
            // 
            this.bwAtModeReader.WorkerReportsProgress = true;
            this.bwAtModeReader.WorkerSupportsCancellation = true;
            this.bwAtModeReader.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwAtModeReader_DoWork);
            this.bwAtModeReader.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bwAtModeReader_ProgressChanged);
            // 
            // bwSendAt
            // 
            this.bwSendAt.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwSendAt_DoWork);
            this.bwSendAt.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwSendAt_RunWorkerCompleted);
            // 
            // tReadInputs
            // 
            this.tReadInputs.Interval = 500;
            this.tReadInputs.Tick += new System.EventHandler(this.tReadInputs_Tick);
            // 
            // lComPortWriteError
            // 
            this.lComPortWriteError.AutoSize = true;
            this.lComPortWriteError.ForeColor = System.Drawing.Color.Firebrick;
            this.lComPortWriteError.Location = new System.Drawing.Point(36, 497);
            this.lComPortWriteError.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lComPortWriteError.Name = "lComPortWriteError";
            this.lComPortWriteError.Size = new System.Drawing.Size(482, 17);
            this.lComPortWriteError.TabIndex = 8;
            this.lComPortWriteError.Text = "*** Error - Unable to Write to Bluetooth COM Port - Select Correct COM Port";
            this.lComPortWriteError.Visible = false;
            // 
            // ControlInterface
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(559, 574);
            this.Controls.Add(this.lComPortWriteError);
            this.Controls.Add(this.bSwitchMode);
            this.Controls.Add(this.bDisconnect);
            this.Controls.Add(this.gbIoContainer);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.gbSerialContainer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.Name = "ControlInterface";
            this.Text = "GALVIREX Control Console";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ControlInterface_FormClosing);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.gbIoContainer.ResumeLayout(false);
            this.gbIoContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbInput0)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbInput1)).EndInit();
            this.gbSerialContainer.ResumeLayout(false);
            this.gbSerialContainer.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.GroupBox gbIoContainer;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pbInput0;
        private System.Windows.Forms.PictureBox pbInput1;
        private System.Windows.Forms.GroupBox gbSerialContainer;
        private System.Windows.Forms.CheckBox cbOutput1;
        private System.Windows.Forms.CheckBox cbOutput0;
        private System.Windows.Forms.Button bDisconnect;
        private System.Windows.Forms.Button bSwitchMode;
        private System.Windows.Forms.Button bSendSerial;
        private System.Windows.Forms.TextBox tbSendSerial;
        private System.ComponentModel.BackgroundWorker bwModeSwitch;
        private System.Windows.Forms.Label lIoBluetoothWarning;
        private System.ComponentModel.BackgroundWorker bwSendSerial;
        private System.ComponentModel.BackgroundWorker bwDatamodeReader;
        private System.ComponentModel.BackgroundWorker bwAtModeReader;
        private System.ComponentModel.BackgroundWorker bwSendAt;
        private System.Windows.Forms.Timer tReadInputs;
        private System.Windows.Forms.ToolStripMenuItem advancedToolStripMenuItem;
        private System.Windows.Forms.TextBox tbMessageWindow;
        private System.Windows.Forms.ToolStripMenuItem serialCommSettingsToolStripMenuItem;
        private System.Windows.Forms.Label lComPortWriteError;
    }
}
