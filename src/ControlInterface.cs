/*
 * Runs the control window for a serial link to a module that switches between a data mode and an
 * AT command mode. The constructor starts a data-mode reader that echoes received characters into
 * the message window. Switching modes cancels the active reader, stops input polling and runs
 * bwModeSwitch, whose completion starts the reader for the new mode. In AT mode it configures the
 * I/O pins and polls the two inputs every tick. Outgoing text and AT commands each go through
 * their own BackgroundWorker with a FIFO queue, and every write locks connectedPort so that writes
 * from different workers never interleave. AT replies are grouped up to an OK or ERROR line and
 * parsed on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using DorneZa.Properties;

namespace DorneZa
{
    public partial class ControlInterface : Form
    {
        /// <summary>
        /// Silence in milliseconds held before and after the "///" write in bwModeSwitch_DoWork,
        /// with the port locked so that no other write falls inside either pause.
        /// </summary>
        private static int ESC_SEQUENCE_TIME = 1000; // 1 second

        /// <summary>
        /// The current mode lives in the state field. It decides whether Disconnect must leave AT
        /// mode first, and which branch bwModeSwitch_DoWork takes.
        /// </summary>
        public enum ConnectionState
        {
            Disconnected,
            ATMode,
            DataMode
        };

        // Input variables
        private SerialPort connectedPort;
        /// <summary>
        /// The form that opened this window. It is shown again when this window disconnects or
        /// closes.
        /// </summary>
        private Form baseForm;
        /// <summary>
        /// When true, the next received text starts a new line headed "Received: ". It is set after
        /// each successful send and cleared after each received character.
        /// </summary>
        private bool lastTextWasSend = true;
        /// <summary>
        /// Starts as DataMode because the constructor starts the data-mode reader. It changes only
        /// in bwModeSwitch_RunWorkerCompleted.
        /// </summary>
        private ConnectionState state = ConnectionState.DataMode;
        /// <summary>
        /// Filled from the second line of an AGLN reply and passed to the SerialSettings dialog.
        /// </summary>
        private string blueToothName;
        /// <summary>
        /// When true, both send paths append '\n' to the typed text.
        /// </summary>
        private bool appendNewLine = false;

        // Background Threads
        private LinkedList<SerialMessage> serialMessageBuffer = new LinkedList<SerialMessage>();
        /// <summary>
        /// AT commands wait here while bwSendAt is busy. Each bwSendAt completion starts the oldest
        /// one, so commands reach the port in the order they were queued.
        /// </summary>
        private LinkedList<AtSendMessage> atMessageBuffer = new LinkedList<AtSendMessage>();

        // Event Variables
        private bool openSerialSettings = false;

        /// <summary>
        /// The port is already open. The window owns it from here on and closes it on disconnect or
        /// close.
        /// </summary>
        public ControlInterface(SerialPort portIn, Connect connForm)
        {
            InitializeComponent();
            connectedPort = portIn;
            baseForm = connForm;

            // Start in data mode
            DataModeListenerParams modeListenerParams = new DataModeListenerParams(connectedPort);

            // The reader runs until its cancellation flag is set by switchMode, disconnect or
            // closing.
            bwDatamodeReader.RunWorkerAsync(modeListenerParams);
        }

        /// <summary>
        /// Queues two AT writes: first the name, then the five serial values, in the same order the
        /// AMRS reply lists them. Index 0 to 4 of serialSettings must each be present, or the
        /// indexer throws.
        /// </summary>
        public void sendSerialSettings(int[] serialSettings, string blueToothName)
        {
            // Set Bluetooth Name
            string messageToSend = "AT*AGLN=\"" + blueToothName + "\",1\r";
            AtSendMessage messageInfo = new AtSendMessage(connectedPort, messageToSend);
            // RunWorkerAsync sets IsBusy at once, so the second command below is queued even when
            // this one has just started the worker.
            if ( bwSendAt.IsBusy == true)
            {
                atMessageBuffer.AddLast(messageInfo);
            }
            else
            {
                bwSendAt.RunWorkerAsync(messageInfo);
            }

            // Set serial parameters
            messageToSend =  "AT*AMRS=" + serialSettings[0].ToString() + 
                ","+serialSettings[1].ToString() + 
                ","+serialSettings[2].ToString() + 
                ","+serialSettings[3].ToString() + 
                ","+serialSettings[4].ToString() + ",1,1\r";

            messageInfo = new AtSendMessage(connectedPort, messageToSend);
            if (bwSendAt.IsBusy == true)
            {
                atMessageBuffer.AddLast(messageInfo);
            }
            else
            {
                bwSendAt.RunWorkerAsync(messageInfo);
            }
        }

        /// <summary>
        /// Cancelling only sets each reader's flag. A reader stops after its current read returns
        /// or times out.
        /// </summary>
        private void disconnect()
        {
            if (bwAtModeReader.IsBusy)
                bwAtModeReader.CancelAsync();

            if (bwDatamodeReader.IsBusy)
                bwDatamodeReader.CancelAsync();

            tReadInputs.Enabled = false;

            // Closing here leaves connectedPort.IsOpen false, so the FormClosing handler raised by
            // Close below does not close the port a second time.
            connectedPort.Close();
            baseForm.Show();
            // This raises ControlInterface_FormClosing, which skips Show because baseForm is
            // already visible.
            this.Close();
        }

        /// <summary>
        /// Covers closing by the window frame, where disconnect was never called. It stops readers
        /// and the timer, then releases the port and the opening form.
        /// </summary>
        private void ControlInterface_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (bwAtModeReader.IsBusy)
                bwAtModeReader.CancelAsync();

            if (bwDatamodeReader.IsBusy)
                bwDatamodeReader.CancelAsync();

            tReadInputs.Enabled = false;

            if (connectedPort.IsOpen) connectedPort.Close();
            if (!baseForm.Visible) baseForm.Show();
        }
        
        /// <summary>
        /// Stops the readers and polling before bwModeSwitch writes to the port, then greys out the
        /// UI until bwModeSwitch_RunWorkerCompleted re-enables the controls for the new mode. With
        /// switchToDisconnect true, that handler disconnects instead of enabling anything.
        /// </summary>
        private void switchMode(bool switchToDisconnect)
         {
             if (bwDatamodeReader.IsBusy)
                bwDatamodeReader.CancelAsync();

             if (bwAtModeReader.IsBusy)
                bwAtModeReader.CancelAsync();

            tReadInputs.Enabled = false;

            SwitchModeParams switchModeParams = new SwitchModeParams(connectedPort);
            // bwModeSwitch_DoWork reads the current mode from this copy and returns the new mode
            // in the same object.
            switchModeParams.state = state;
            switchModeParams.pendingDisconnect = switchToDisconnect;
            bwModeSwitch.RunWorkerAsync(switchModeParams);

            gbIoContainer.Enabled = false;
            gbSerialContainer.Enabled = false;
            bDisconnect.Enabled = false;
            bSwitchMode.Enabled = false;
            lIoBluetoothWarning.Visible = false;
            // The inputs show grey until the next AMRIO reply sets red or green.
            pbInput0.Image = (Bitmap)Resources.ResourceManager.GetObject("grey_button");
            pbInput1.Image = (Bitmap)Resources.ResourceManager.GetObject("grey_button");
        }

        /// <summary>
        /// Queues eight AT commands in a fixed order. It configures pins 10 and 11 (the inputs
        /// shown by pbInput0 and pbInput1), configures pins 12 and 14 (driven by the Output 0 and
        /// Output 1 boxes), writes 0 to both outputs, and then reads both inputs so the images
        /// update at once. Only the first call can start bwSendAt. The rest see IsBusy true and
        /// queue, and each bwSendAt completion sends the next.
        /// </summary>
        private void configureIO()
        {
            AtSendMessage messageInfo0 = new AtSendMessage(connectedPort, "AT*AMCIO=10,2\r");
            AtSendMessage messageInfo1 = new AtSendMessage(connectedPort, "AT*AMCIO=11,2\r");

            AtSendMessage messageInfo2 = new AtSendMessage(connectedPort, "AT*AMCIO=12,0\r");
            AtSendMessage messageInfo3 = new AtSendMessage(connectedPort, "AT*AMCIO=14,0\r");

            AtSendMessage messageInfo4 = new AtSendMessage(connectedPort, "AT*AMWIO=12,0\r");
            AtSendMessage messageInfo5 = new AtSendMessage(connectedPort, "AT*AMWIO=14,0\r");

            AtSendMessage messageInfo6 = new AtSendMessage(connectedPort, "AT*AMRIO=10\r");
            AtSendMessage messageInfo7 = new AtSendMessage(connectedPort, "AT*AMRIO=11\r");

            if (bwSendAt.IsBusy == true)
            {
                atMessageBuffer.AddLast(messageInfo0);
            }
            else
            {
                bwSendAt.RunWorkerAsync(messageInfo0);
            }

            if (bwSendAt.IsBusy == true)
            {
                atMessageBuffer.AddLast(messageInfo1);
            }
            else
            {
                bwSendAt.RunWorkerAsync(messageInfo1);
            }

            if (bwSendAt.IsBusy == true)
            {
                atMessageBuffer.AddLast(messageInfo2);
            }
            else
            {
                bwSendAt.RunWorkerAsync(messageInfo2);
            }

            if (bwSendAt.IsBusy == true)
            {
                atMessageBuffer.AddLast(messageInfo3);
            }
            else
            {
                bwSendAt.RunWorkerAsync(messageInfo3);
            }

            if (bwSendAt.IsBusy == true)
            {
                atMessageBuffer.AddLast(messageInfo4);
            }
            else
            {
                bwSendAt.RunWorkerAsync(messageInfo4);
            }

            if (bwSendAt.IsBusy == true)
            {
                atMessageBuffer.AddLast(messageInfo5);
            }
            else
            {
                bwSendAt.RunWorkerAsync(messageInfo5);
            }

            if (bwSendAt.IsBusy == true)
            {
                atMessageBuffer.AddLast(messageInfo6);
            }
            else
            {
                bwSendAt.RunWorkerAsync(messageInfo6);
            }

            if (bwSendAt.IsBusy == true)
            {
                atMessageBuffer.AddLast(messageInfo7);
            }
            else
            {
                bwSendAt.RunWorkerAsync(messageInfo7);
            }
        }

        /// <summary>
        /// Sets the image for input 10 or 11 from an AMRIO reply. State 0 gives red and 1 gives
        /// green. Any other pin number or state leaves the images as they are. For example, pin 11
        /// with state 1 makes pbInput1 green.
        /// </summary>
        private void setInputStates(int inputNumber, int state)
        {
            try
            {
                switch (inputNumber)
                {
                    case 10:
                        if (state == 0)     // high
                        {
                            pbInput0.Image = (Bitmap)Resources.ResourceManager.GetObject("red_button");
                        }
                        else if (state == 1) // low
                        {
                            pbInput0.Image = (Bitmap)Resources.ResourceManager.GetObject("green_button");
                        }
                        break;
                    case 11:
                        if (state == 0)     // high
                        {
                            pbInput1.Image = (Bitmap)Resources.ResourceManager.GetObject("red_button");
                        }
                        else if (state == 1) // low
                        {
                            pbInput1.Image = (Bitmap)Resources.ResourceManager.GetObject("green_button");
                        }
                        break;
                }
            }
            catch (Exception error)
            {
                MessageBox.Show("Error: \n" + error.Message);
            }
        }

        /// <summary>
        /// Sends the name query before the serial-settings query, so the AGLN reply sets
        /// blueToothName before the AMRS reply opens the dialog with it. The flag set at the end is
        /// consumed by the AMRS branch of bwAtModeReader_ProgressChanged.
        /// </summary>
        private void serialCommSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AtSendMessage messageInfo;
            string serialComm = "AT*AMRS?";
            // Also get the bluetooth name
            messageInfo = new AtSendMessage(connectedPort, "AT*AGLN?\r");

            if (bwSendAt.IsBusy == true)
            {
                atMessageBuffer.AddLast(messageInfo);
            }
            else
            {
                bwSendAt.RunWorkerAsync(messageInfo);
            }

            serialComm = serialComm + "\r";
            messageInfo = new AtSendMessage(connectedPort, serialComm);

            if (bwSendAt.IsBusy == true)
            {
                atMessageBuffer.AddLast(messageInfo);
            }
            else
            {
                bwSendAt.RunWorkerAsync(messageInfo);
            }

            // Open Serial Settings Form;
            openSerialSettings = true;
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            About form = new About();
            form.ShowDialog();
        }

        /// <summary>
        /// Clicks are ignored while a mode switch is running. switchMode also disables this button
        /// until the switch completes.
        /// </summary>
        private void bSwitchMode_Click(object sender, EventArgs e)
        {
            if ( !bwModeSwitch.IsBusy)
            {
                switchMode(false);
            }
        }

        /// <summary>
        /// In AT mode the module is first returned to data mode through switchMode(true), and the
        /// completion handler then calls disconnect. In any other state the window disconnects at
        /// once.
        /// </summary>
        private void bDisconnect_Click(object sender, EventArgs e)
        {
            if (state == ConnectionState.ATMode)
            {
                switchMode(true);
            }
            else
            {
                disconnect();
            }
        }

        /// <summary>
        /// Builds the message and starts bwSendSerial or queues it behind the running send. The
        /// text box is cleared even before the write happens.
        /// </summary>
        private void bSendSerial_Click(object sender, EventArgs e)
        {
            SerialMessage messageInfo = new SerialMessage(connectedPort, tbSendSerial.Text);
            if (appendNewLine == true)
            {
                messageInfo.message += '\n';
            }
            if (!bwSendSerial.IsBusy)
                bwSendSerial.RunWorkerAsync(messageInfo);
            else
                serialMessageBuffer.AddLast(messageInfo);

            tbSendSerial.Text = "";
        }

        /// <summary>
        /// Drives pin 12 high when checked and low when unchecked. The command is queued behind any
        /// pending AT commands.
        /// </summary>
        private void cbOutput0_CheckedChanged(object sender, EventArgs e)
        {
            string toSend;
            AtSendMessage messageInfo;
            if (cbOutput0.Checked)
            {
                toSend = "AT*AMWIO=12,1\r";
            }
            else
            {
                toSend = "AT*AMWIO=12,0\r";
            }
            messageInfo = new AtSendMessage(connectedPort, toSend);
            if (bwSendAt.IsBusy == true)
            {
                atMessageBuffer.AddLast(messageInfo);
            }
            else
            {
                bwSendAt.RunWorkerAsync(messageInfo);
            }
        }

        /// <summary>
        /// Same as Output 0, but for pin 14.
        /// </summary>
        private void cbOutput1_CheckedChanged(object sender, EventArgs e)
        {
            string toSend;
            AtSendMessage messageInfo;
            if (cbOutput1.Checked)
            {
                toSend = "AT*AMWIO=14,1\r";
            }
            else
            {
                toSend = "AT*AMWIO=14,0\r";
            }
            messageInfo = new AtSendMessage(connectedPort, toSend);
            if (bwSendAt.IsBusy == true)
            {
                atMessageBuffer.AddLast(messageInfo);
            }
            else
            {
                bwSendAt.RunWorkerAsync(messageInfo);
            }
        }

        /// <summary>
        /// Runs every 500 ms while enabled, and only in AT mode. It queues two reads whose AMRIO
        /// replies reach setInputStates through the AT reader.
        /// </summary>
        private void tReadInputs_Tick(object sender, EventArgs e)
        {
            try
            {
                AtSendMessage messageInfo0 = new AtSendMessage(connectedPort, "AT*AMRIO=10\r");
                AtSendMessage messageInfo1 = new AtSendMessage(connectedPort, "AT*AMRIO=11\r");
                if (bwSendAt.IsBusy == true)
                {
                    atMessageBuffer.AddLast(messageInfo0);
                }
                else
                {
                    bwSendAt.RunWorkerAsync(messageInfo0);
                }

                if (bwSendAt.IsBusy == true)
                {
                    atMessageBuffer.AddLast(messageInfo1);
                }
                else
                {
                    bwSendAt.RunWorkerAsync(messageInfo1);
                }
            }
            catch (Exception error)
            {
                MessageBox.Show("Error in timer: \n" + error.Message);
            }
        }

        /// <summary>
        /// Enter in the send box does the same as the Send button. The key press is not marked
        /// handled.
        /// </summary>
        private void tbSendSerial_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r') // What to do when enter is pressed while cursor is in send message box
            {
                SerialMessage messageInfo = new SerialMessage(connectedPort, tbSendSerial.Text);
                if (appendNewLine == true)
                {
                    messageInfo.message += '\n';
                }
                if (!bwSendSerial.IsBusy)
                    bwSendSerial.RunWorkerAsync(messageInfo);
                else
                    serialMessageBuffer.AddLast(messageInfo);
                
                tbSendSerial.Text = "";
            }
        }

        /// <summary>
        /// Runs on the UI thread with the mode the worker reached. With a pending disconnect from
        /// AT mode, the first pass switches to data mode. It then reruns the worker with that
        /// result, and the second pass finds state already DataMode and calls disconnect. Otherwise
        /// it re-enables the controls and starts the reader for the new mode.
        /// </summary>
        private void bwModeSwitch_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SwitchModeParams result = e.Result as SwitchModeParams;
            if (result.pendingDisconnect == true)
            {
                // On the second pass state is DataMode because the first pass stored result.state
                // below.
                if (state == ConnectionState.DataMode)
                {
                    disconnect();
                    return;
                }
                else
                {
                    bwModeSwitch.RunWorkerAsync(result);
                }
            }
            else
            {
                // An unchanged mode means the write in bwModeSwitch_DoWork failed. The controls
                // below are still re-enabled for the mode kept.
                if (state == result.state)
                {
                    System.Console.WriteLine("Error on Mode Change: No State Change");
                    lComPortWriteError.Visible = true;
                }

                if (result.state == ConnectionState.ATMode)
                {
                    bDisconnect.Enabled = true;
                    bSwitchMode.Enabled = true;
                    gbIoContainer.Enabled = true;
                    serialCommSettingsToolStripMenuItem.Enabled = true;
                    ATModeListenerParams modeListenerParams = new ATModeListenerParams(connectedPort);
                    // RunWorkerAsync throws InvalidOperationException if the previous AT reader
                    // has not yet seen its cancellation flag. The catch shows the message instead
                    // of letting it escape the handler.
                    try
                    {
                        bwAtModeReader.RunWorkerAsync(modeListenerParams);
                    }
                    catch (Exception error)
                    {
                        MessageBox.Show(error.Message);
                    }

                    tReadInputs.Enabled = true;

                    // Runs after the reader starts, so the replies to these commands are parsed.
                    configureIO();
                }
                else if (result.state == ConnectionState.DataMode)
                {
                    bDisconnect.Enabled = true;
                    bSwitchMode.Enabled = true;
                    gbSerialContainer.Enabled = true;
                    serialCommSettingsToolStripMenuItem.Enabled = false;
                    DataModeListenerParams modeListenerParams = new DataModeListenerParams(connectedPort);
                    try
                    {
                        // Like the AT reader above, this throws if the old data reader is still
                        // running.
                        bwDatamodeReader.RunWorkerAsync(modeListenerParams);
                    }
                    catch (Exception error)
                    {
                        MessageBox.Show(error.Message);
                    }
                }
            }
            state = result.state;
            switch (state)
            {
                case ConnectionState.DataMode:
                    bSwitchMode.Text = "I/O Mode";
                    break;
                case ConnectionState.ATMode:
                    bSwitchMode.Text = "Data Mode";
                    break;
            }
        }

        //  After Serial port has been written to
        private void bwSendSerial_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On failure, bwSendSerial_DoWork has replaced message with the exception text.
            SerialMessage result = e.Result as SerialMessage;
            if (result.success)
            {
                tbMessageWindow.AppendText("\n");
                tbMessageWindow.AppendText("Sent: " + result.message);
                lastTextWasSend = true;
            }
            else
            {
                tbMessageWindow.AppendText("\nUnable to send Message:\n\t" + result.message);
            }

            // Starts the oldest queued send. IsBusy is already false when this handler runs, which
            // RunWorkerAsync requires.
            if (serialMessageBuffer.Count > 0)
            {
                bwSendSerial.RunWorkerAsync(serialMessageBuffer.First.Value);
                serialMessageBuffer.RemoveFirst();
            }
        }

        /// <summary>
        /// Each report holds one character from bwDatamodeReader_DoWork. A header is added only at
        /// the first character after a send, so one reply shows as one "Received:" line.
        /// </summary>
        private void bwDatamodeReader_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            string receivedMessage = e.UserState as string;
            if (lastTextWasSend)
            {
                tbMessageWindow.AppendText("\n");
                tbMessageWindow.AppendText("Received: ");
            }
            tbMessageWindow.AppendText(receivedMessage);
            lastTextWasSend = false;
        }

        /// <summary>
        /// Each report is one reply group: the lines collected before an OK or ERROR line. The
        /// first collected line picks the parser. For AMCIO and AMWIO the pin is the text between
        /// '=' and the first ',', and the state is the one character after it. For example,
        /// "...AMWIO=12,1" logs pin 12 set to 1.
        /// </summary>
        private void bwAtModeReader_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            AtReceiveMessage receiveMessage = e.UserState as AtReceiveMessage;
            if (receiveMessage.isError == false)
            {
                string buffer = receiveMessage.messages.First.Value;
                if (buffer.Contains("AMCIO"))
                {
                    int startIndex, count;
                    startIndex = buffer.IndexOf('=');
                    count = buffer.IndexOf(',') - startIndex - 1;
                    int number = Int32.Parse(buffer.Substring(startIndex + 1, count));
                    int state = Int32.Parse(buffer.Substring(buffer.IndexOf(',') + 1, 1));
                    System.Console.WriteLine("IO Configured: " + number + " as " + state);
                }
                else if (buffer.Contains("AMWIO"))
                {
                    int startIndex, count;
                    startIndex = buffer.IndexOf('=');
                    count = buffer.IndexOf(',') - startIndex - 1;
                    int number = Int32.Parse(buffer.Substring(startIndex + 1, count));
                    int state = Int32.Parse(buffer.Substring(buffer.IndexOf(',') + 1, 1));
                    System.Console.WriteLine("IO Written: " + number + " set to " + state);
                }
                else if (buffer.Contains("AMRIO"))
                {
                    // For AMRIO the pin is everything after '=', and the state is the character
                    // after ':' on the second line. For example, a first line ending "=10" and a
                    // second line ending ":1" make pbInput0 green.
                    int startIndex, count;
                    startIndex = buffer.IndexOf('=');
                    count = buffer.Length - startIndex - 1;
                    int number = Int32.Parse(buffer.Substring(startIndex + 1, count));
                    string pinStatus = receiveMessage.messages.First.Next.Value;
                    int state = Int32.Parse(pinStatus.Substring(pinStatus.IndexOf(':') + 1, 1));
                    try
                    {
                        setInputStates(number, state);
                    }
                    catch (Exception error)
                    {
                        MessageBox.Show("Error: \n" + error.Message);
                    }
                }
                else if (buffer.Contains("AGLN") && receiveMessage.messages.Count > 1)
                {
                    // Skips the character after ':' and drops the last two characters. For
                    // example, a 12-character line with ':' at index 5 gives the characters at
                    // indexes 7 to 9.
                    string blueToothNameResp = receiveMessage.messages.First.Next.Value;
                    int startChar = blueToothNameResp.IndexOf(':');
                    blueToothName = blueToothNameResp.Substring(startChar + 2, blueToothNameResp.Length - 2 - (startChar + 2));
                }
                else if (buffer.Contains("AMRS") && receiveMessage.messages.Count > 1)
                {
                    // The five values are the comma-separated fields after ':'. The last field
                    // drops the final character of the line. The dialog opens only when the menu
                    // item set openSerialSettings, and the flag is cleared first so a later AMRS
                    // reply does not open it again.
                    string settings = receiveMessage.messages.First.Next.Value;
                
                    int startChar = settings.IndexOf(':');
                    int startChar1 = settings.IndexOf(',', startChar + 1);
                    int startChar2 = settings.IndexOf(',', startChar1 + 1);
                    int startChar3 = settings.IndexOf(',', startChar2 + 1);
                    int startChar4 = settings.IndexOf(',', startChar3 + 1);

                    int[] serialSettings = new int[5];
                    serialSettings[0] = Int32.Parse(settings.Substring(startChar + 1, startChar1 - (startChar + 1)));
                    serialSettings[1] = Int32.Parse(settings.Substring(startChar1 + 1, startChar2 - (startChar1 + 1)));
                    serialSettings[2] = Int32.Parse(settings.Substring(startChar2 + 1, startChar3 - (startChar2 + 1)));
                    serialSettings[3] = Int32.Parse(settings.Substring(startChar3 + 1, startChar4 - (startChar3 + 1)));
                    serialSettings[4] = Int32.Parse(settings.Substring(startChar4 + 1, settings.Length - 1 - (startChar4 + 1)));

                    if (openSerialSettings == true)
                    {
                        openSerialSettings = false;
                        SerialSettings serialSettingsWindow = new SerialSettings(this, serialSettings, blueToothName);
                        serialSettingsWindow.ShowDialog();
                    }
                }
            }
            else
            {
                // An ERROR reply is shown with every line collected before it.
                string allMessages = "";
                foreach (string message in receiveMessage.messages)
                {
                    allMessages += message + '\n';
                }
                MessageBox.Show("Got Error From Module: \n" + allMessages);
            }
        }

        //  After Serial port has been written to
        private void bwSendAt_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On failure, bwSendAt_DoWork has replaced message with the exception text.
            AtSendMessage result = e.Result as AtSendMessage;
            if (result.isError)
            {
                // Input polling stops after a failed write, so a dropped link does not raise an
                // error box on every tick. The next switch to I/O mode starts it again.
                tReadInputs.Enabled = false;
                MessageBox.Show("Error Sending Command: \n" + result.message);
            }

            // Sends the next queued command even after a failure, so the queue still drains when
            // the link is down.
            if (atMessageBuffer.Count > 0)
            {
                bwSendAt.RunWorkerAsync(atMessageBuffer.First.Value);
                atMessageBuffer.RemoveFirst();
            }
        }

        // return value SwitchModeParams
        //  Thread that switches the mode of the bluetooth module based on state
        private void bwModeSwitch_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            SwitchModeParams args = e.Argument as SwitchModeParams;

            if (args.state == ConnectionState.ATMode || args.pendingDisconnect) // disconnect when finished
            {
                // With a pending disconnect, AT*ADDM is written only when the module is in AT
                // mode. Either way, the result reports DataMode so the completion handler can
                // disconnect, even when the write fails.
                if (args.state == ConnectionState.ATMode)
                {
                    try
                    {
                        lock(connectedPort)
                        {
                            args.connection.Write("AT*ADDM\r");
                            // The port stays locked for this second, so queued writes wait until
                            // the module has had time to act on the command.
                            System.Threading.Thread.Sleep(1000);
                        }
                    }
                    catch (Exception error)
                    {
                        // Without a pending disconnect, a failed write keeps AT mode, and the
                        // completion handler shows the COM port error label.
                        Console.WriteLine("Write Error " + error.ToString());
                        if (!args.pendingDisconnect)
                        {
                            e.Result = args;
                            return;
                        }
                    }
                }
                // Reached on success, after a failed write with a pending disconnect, or when the
                // disconnect starts from data mode without any write.
                args.state = ConnectionState.DataMode;
            }
            else if (args.state == ConnectionState.DataMode && !args.pendingDisconnect)
            {
                try
                {
                    lock (connectedPort)
                    {
                        // The lock is taken before the first pause, so no other write lands in the
                        // silence on either side of "///".
                        System.Threading.Thread.Sleep(ESC_SEQUENCE_TIME);
                        args.connection.Write("///");
                        System.Threading.Thread.Sleep(ESC_SEQUENCE_TIME);
                    }

                    // The state changes only when the write succeeds. After a timeout or another
                    // write error the result keeps the old state, and the completion handler
                    // shows the COM port error label.
                    args.state = ConnectionState.ATMode;
                }
                catch (Exception error)
                {
                    Console.WriteLine("Write Error " + error.ToString());
                }
            }
            e.Result = args;
        }

        //  Thread that sends all data to board
        private void bwSendSerial_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Write failures are reported through success and message rather than thrown, because
            // the completion handler reads e.Result.
            SerialMessage serialMessageInfo = e.Argument as SerialMessage;
            try
            {
                lock(connectedPort)
                {
                    serialMessageInfo.port.Write(serialMessageInfo.message);
                }
                serialMessageInfo.success = true;
            }
            catch (Exception error)
            {
                serialMessageInfo.success = false;
                serialMessageInfo.message = error.Message;
            }
            e.Result = serialMessageInfo;
        }

        //  Thread that reads data incoming from board in Data Mode
        private void bwDatamodeReader_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            DataModeListenerParams args = e.Argument as DataModeListenerParams;

            // Drops bytes that arrived before this reader started, such as leftover AT replies.
            args.connection.DiscardInBuffer();
            // The cancellation flag is checked only between reads. Timeouts and I/O errors restart
            // the loop so the flag is seen again.
            while (!bwDatamodeReader.CancellationPending)
            {
                try
                {
                    // Reads one character at a time, and each one is reported on its own, so the
                    // window shows text as it arrives.
                    int buffer = args.connection.ReadChar();
                    char bufferChar = (char)buffer;
                    string displayBufferString = "" + bufferChar;
                    bwDatamodeReader.ReportProgress(0, displayBufferString);
                }
                catch (TimeoutException)
                {
                    continue;
                }
                catch (System.IO.IOException)
                {
                    continue;
                }
            }
        }

        //  Thread that reads data incoming from board in AT mode
        private void bwAtModeReader_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            ATModeListenerParams args = e.Argument as ATModeListenerParams;
            SerialPort connection = args.connection;

            // Lines accumulate here until a line containing OK or ERROR, and that line itself is
            // not stored. A fresh object is made after each report because ProgressChanged reads
            // the old one later on the UI thread.
            AtReceiveMessage message = new AtReceiveMessage();

            while (!bwAtModeReader.CancellationPending)
            {
                try
                {
                    string buffer = connection.ReadLine();
                    if (buffer.Contains("OK"))
                    {
                        message.isError = false;
                        bwAtModeReader.ReportProgress(0, message);
                        message = new AtReceiveMessage();
                    }
                    else if (buffer.Contains("ERROR"))
                    {
                        message.isError = true;
                        bwAtModeReader.ReportProgress(0, message);
                        message = new AtReceiveMessage();
                    }
                    else
                    {
                        message.messages.AddLast(buffer);
                    }
                }
                catch (TimeoutException)
                {
                    continue;
                }
                catch (System.IO.IOException)
                {
                    continue;
                }
            }
            e.Result = args;
        }

        //  Thread that sends all data to board
        private void bwSendAt_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // On failure, isError is set and message is replaced by the exception text for the
            // completion handler's error box.
            AtSendMessage serialMessageInfo = e.Argument as AtSendMessage;

            try
            {
                lock(connectedPort)
                {
                    serialMessageInfo.port.Write(serialMessageInfo.message);
                }
            }
            catch (Exception error)
            {
                serialMessageInfo.isError = true;
                serialMessageInfo.message = error.Message;
            }
            e.Result = serialMessageInfo;
        }
    }
}
