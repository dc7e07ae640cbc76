using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using System.Data;

namespace DorneZa {
    /// <summary>
    /// Parameters for the mode-change background worker. State is not set by the constructor and
    /// keeps its enum default until a caller assigns it.
    /// </summary>
    public class SwitchModeParams {
        private bool _pendingDisconnect;
        public bool pendingDisconnect {
            get { return _pendingDisconnect; }
            set { _pendingDisconnect = value; }
        }//the method is currently attempting to disconnect the bluetooth connection
        private System.IO.Ports.SerialPort _connection;
        public System.IO.Ports.SerialPort connection {
            get { return _connection; }
            set { _connection = value; }
        }//the connection between the computer and the GALVIREX's bluetooth
        private ControlInterface.ConnectionState _state;
        public ControlInterface.ConnectionState state {
            get { return _state; }
            set { _state = value; }
        }//the state to set the connection to after the mode change has ended
        private string _message;
        public string message {
            get { return _message; }
            set { _message = value; }
        }//the message to send to the meter
        /// <summary>
        /// the object that contains the parameters for the bg worker in ControlInterface::switchMode().
        /// </summary>
        /// <param name="conn">The connection between the computer and the GALVIREX's bluetooth</param>
        public SwitchModeParams(SerialPort conn) {
            message = "";
            connection = conn;
            // A new instance never asks the worker to drop the Bluetooth link. A caller has to set
            // this before the worker runs.
            pendingDisconnect = false;
        }
    }
    /// <summary>
    /// Unlike the other parameter classes, this constructor sets only the connection. Message stays
    /// null and state keeps its enum default.
    /// </summary>
    public class DataModeListenerParams {
        private System.IO.Ports.SerialPort _connection;
        public System.IO.Ports.SerialPort connection {
            get { return _connection; }
            set { _connection = value; }
        }
        private string _message;
        public string message {
            get { return _message; }
            set { _message = value; }
        }
        private ConnectionState _state;
        public ConnectionState state {
            get { return _state; }
            set { _state = value; }
        }
        public DataModeListenerParams(SerialPort conn) {
            connection = conn;
        }
    }
    public class ATModeListenerParams {
        private System.IO.Ports.SerialPort _connection;
        public System.IO.Ports.SerialPort connection {
            get { return _connection; }
            set { _connection = value; }
        }//The connection between the computer and the GALVIREX's bluetooth
        private bool _hasError;
        public bool hasError {
            get { return _hasError; }
            set { _hasError = value; }
        }//the method received an error from the AT mode
        private bool _message;
        public bool message {
            get { return _message; }
            set { _message = value; }
        }//the message that's returned
        /// <summary>
        /// the object that contains the parameters for the bg worker in ControlInterface::startATmode().
        /// </summary>
        /// <param name="conn">The connection between the computer and the GALVIREX's bluetooth</param>
        public ATModeListenerParams(SerialPort conn) {
            connection = conn;
            // hasError starts false, so a fresh instance reports no error until the AT reply
            // handling sets it.
            hasError = false;
        }
    }
    public class SerialMessage {
        private bool _success;
        public bool success {
            get { return _success; }
            set { _success = value; }
        }//true if we got a response
        private System.IO.Ports.SerialPort _port;
        public System.IO.Ports.SerialPort port {
            get { return _port; }
            set { _port = value; }
        }//the port
        private string _message;
        public string message {
            get { return _message; }
            set { _message = value; }
        }//the message to be sent
        /// <summary>
        /// Holds the information for the BackgroundWorker in serialWrite()
        /// </summary>
        /// <param name="conn">The port</param>
        /// <param name="msg">The message to be sent</param>
        public SerialMessage(SerialPort conn, string msg) {
            port = conn;
            message = msg;
            // success starts false, so a write that never gets a response reads as a failure.
            success = false;
        }
    }
    public class AtReceiveMessage {
        private LinkedList<string> _messages;
        public LinkedList<string> messages {
            get { return _messages; }
            set { _messages = value; }
        }//the response to an AT command
        private bool _isError;
        public bool isError {
            get { return _isError; }
            set { _isError = value; }
        }//true if the received message was an error
        /// <summary>
        /// Holds the information from the BackgroundWorker in serialWrite()
        /// </summary>
        public AtReceiveMessage() {
            // The list is created here so responses can be appended straight away without a null
            // check. isError keeps its default of false.
            messages = new LinkedList<string>();
        }
    }
    public class AtSendMessage {
        private bool _isError;
        public bool isError {
            get { return _isError; }
            set { _isError = value; }
        }//true if something went wrong
        private System.IO.Ports.SerialPort _port;
        public System.IO.Ports.SerialPort port {
            get { return _port; }
            set { _port = value; }
        }//the port for sending the message
        private string _message;
        public string message {
            get { return _message; }
            set { _message = value; }
        }//the message to be sent
        public AtSendMessage(SerialPort connection, string message) {
            this.port = connection;
            this.message = message;
            // isError starts false and only changes if something sets it after the send.
            this.isError = false;
        }
    }
}
