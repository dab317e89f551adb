/*
 * Presents a small window for choosing a serial port, reading two firmware version bytes from a
 * device and starting external update tools. The port list is filled on load and refreshed by the
 * designer's one-second ComPortTimer. Opening copies the index fields m_BaudRate, m_Parity,
 * m_DataBits and m_StopBits into MySerialPort, hands it to the SerialConnector m_Port and then
 * calls ReadDeviceInfo, which sends the one-byte queries 0x08 and 0x09 and reads one byte back for
 * each. The Read button instead runs a reset batch file twice, then opens the port, reads the
 * versions and closes it again. The two update buttons call a native NuvoISP.dll function or start
 * a batch file.
 */
using System;
using System.Drawing;
using System.Threading;
using System.IO.Ports;
using System.Windows.Forms;
using ConnectorTool;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace SerialCom
{
    public partial class Converter_Form : Form
    {
        #region Init
        /// <summary>
        /// Imported from NuvoISP.dll in the capture folder; button_FWMain_Click calls it after
        /// closing the port if the port is open.
        /// </summary>
        [DllImport("capture/NuvoISP.dll", EntryPoint = "ShowNUCUpdated")]
        public static extern void ShowNUCUpdated();

        /// <summary>
        /// Wrapper that does the actual open, send, read and close; MySerialPort must be passed to
        /// it with SetSerialItem before each OpenPort.
        /// </summary>
        private SerialConnector m_Port;
        /// <summary>
        /// Port names currently shown in ComSel; SerialComDetect compares the length of this array
        /// with a fresh scan.
        /// </summary>
        private System.Object[] Group_Port;
        private System.Object[] Group_Port_New;

        /// <summary>
        /// Hold the formatted version captions; set to empty when a query gets a zero reply.
        /// </summary>
        private System.String Version_Main;
        private System.String Version_Cap;

        /// <summary>
        /// Decides whether open_button_Click opens the port and queries the device, or closes it.
        /// </summary>
        public bool UartIsOpen;
        public bool Set_Panel_Is_open = true;
        public int SetPanelCnt;
        public string ReceiveString = "";
        public int ReceiveNum;
        public bool FileTaskReceiveFlag = false;
        public int FileLength;
        public int deviceType;
        public int PIPID = 0;
        public bool RecieveMode = true;
        /// <summary>
        /// Only index 0 is used here, to hold the single reply byte of each query.
        /// </summary>
        public byte[] RecData = new byte[256];
        public int currentLevel = 0;
        public int[,] FlashData = new int[10, 20];
        /// <summary>
        /// These are indexes into the switches in open_button_Click, not raw settings: the defaults
        /// 5, 0, 0 and 1 give 115200 baud, no parity, 8 data bits and one stop bit.
        /// </summary>
        public int m_BaudRate = 5;
        public int m_Parity = 0;
        public int m_DataBits = 0;
        public int m_StopBits = 1;
        public string FileString = "";

        public String FWversion = "";

        public Converter_Form()
        {
            InitializeComponent();
            m_Port = new SerialConnector();
        }
        #endregion

        #region Load,Detect Com port, Close UART
        private void Converter_Form_Load(object sender, EventArgs e)
        {
            // SerialComDetect reads Group_Port.Length, so Group_Port has to be filled here before
            // the timer's first check.
            Group_Port = SerialPort.GetPortNames();
            ComSel.Items.AddRange(Group_Port);
            // With no ports the index is -1, so ComSel.Text is empty and the Read button stops at
            // its empty-name check.
            if (ComSel.Items.Count != 0)
            {
                ComSel.SelectedIndex = 0;
            }
            else
            {
                ComSel.SelectedIndex = -1;
            }
        }

        private void ComPortTimer_Tick(object sender, EventArgs e)
        {
            SerialComDetect();
        }

        private void SerialComDetect()
        {
            Group_Port_New = SerialPort.GetPortNames();
            // Only the number of names is compared; the combo box is rebuilt, and its selection
            // reset to the first entry, only when that number changes.
            if(Group_Port.Length != Group_Port_New.Length )
            {
                ComSel.Items.Clear();
                ComSel.Items.AddRange(Group_Port_New);
                Group_Port = Group_Port_New;

                if (ComSel.Items.Count != 0)
                {
                    ComSel.SelectedIndex = 0;
                }
                else
                {
                    ComSel.SelectedIndex = -1;
                }

            }
        }

        private void Converter_Form_Closed(object sender, FormClosedEventArgs e)
        {
            // Releases the connector's serial item when the window closes, whether or not the port
            // was opened.
            if (m_Port != null)
            {
                m_Port.ClearSerialItem();
            }
        }
        #endregion

        #region UART Connecting, exiting, Panel Detection, and Read device Info
        private void open_button_Click(object sender, EventArgs e)
        {
            // The wait cursor covers the blocking open and both one-byte reads, and it is restored
            // after either branch.
            this.Cursor = Cursors.WaitCursor;

            if (UartIsOpen == false)
            {
                MySerialPort.PortName = ComSel.Text;

                // For example, m_BaudRate 5 selects 115200, and any value outside 0 to 6 falls
                // back to 9600.
                switch (m_BaudRate)
                {
                    case 0: MySerialPort.BaudRate = 2400; break;
                    case 1: MySerialPort.BaudRate = 9600; break;
                    case 2: MySerialPort.BaudRate = 19200; break;
                    case 3: MySerialPort.BaudRate = 38400; break;
                    case 4: MySerialPort.BaudRate = 57600; break;
                    case 5: MySerialPort.BaudRate = 115200; break;
                    case 6: MySerialPort.BaudRate = 921600; break;
                    default: MySerialPort.BaudRate = 9600; break;
                }

                switch (m_Parity)
                {
                    case 0: MySerialPort.Parity = Parity.None; break;
                    case 1: MySerialPort.Parity = Parity.Odd; break;
                    case 2: MySerialPort.Parity = Parity.Even; break;
                    case 3: MySerialPort.Parity = Parity.Mark; break;
                    case 4: MySerialPort.Parity = Parity.Space; break;
                    default: MySerialPort.Parity = Parity.None; break;
                }

                // Any nonzero m_DataBits selects 9 data bits.
                if (m_DataBits == 0)
                {
                    MySerialPort.DataBits = 8;
                }
                else
                {
                    MySerialPort.DataBits = 9;
                }

                switch (m_StopBits)
                {
                    case 0: MySerialPort.StopBits = StopBits.None; break;
                    case 1: MySerialPort.StopBits = StopBits.One; break;
                    case 2: MySerialPort.StopBits = StopBits.OnePointFive; break;
                    case 3: MySerialPort.StopBits = StopBits.Two; break;
                    default: MySerialPort.StopBits = StopBits.One; break;
                }

                // Set on MySerialPort before it is handed to m_Port, so they apply to the reads
                // ReadDeviceInfo makes through the connector.
                MySerialPort.ReadTimeout = 500;
                MySerialPort.WriteTimeout = 500;
                MySerialPort.WriteBufferSize = 4096;


                m_Port.SetSerialItem(MySerialPort);

                // The connection counts as open only if the port opens and both version queries
                // succeed; otherwise autoDisconnect closes it again and UartIsOpen stays false.
                if (m_Port.OpenPort() == true)
                {
                    if (ReadDeviceInfo() == true)
                    {
                        open_button.Image = global::SerialCom.Properties.Resources.Close;
                        UartIsOpen = true;
                        ComSel.Enabled = false;
                    }
                    else
                    {
                        autoDisconnect();
                    }
                }
                else
                {
                    MessageBox.Show(ComSel.Text + " open failed.");
                }
            }
            else
            {
                // Closing restores the Open image, re-enables port selection and stops
                // timer_audio, the same steps autoDisconnect takes.
                open_button.Image = global::SerialCom.Properties.Resources.Open;

                UartIsOpen = false;
                m_Port.ClosePort();
                ReceiveString = "";

                ComSel.Enabled = true;
                timer_audio.Enabled = false;
            }

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Puts the form back in its disconnected state; used after a failed version query and
        /// before the main firmware update.
        /// </summary>
        public void autoDisconnect()
        {
            open_button.Image = global::SerialCom.Properties.Resources.Open;

            UartIsOpen = false;
            m_Port.ClosePort();
            ReceiveString = "";

            ComSel.Enabled = true;
            timer_audio.Enabled = false;
        }

        /// <summary>
        /// Returns true only when both queries return a nonzero byte; the labels are reset to their
        /// plain captions first, so an earlier result never stays on screen after a failure.
        /// </summary>
        public bool ReadDeviceInfo()
        {
            byte[] testsend;
            testsend = new byte[1];
            label_main.Text = "Firmware Version(Main):";
            label_EJ511.Text = "Firmware Version(Capture):";
            //capture 
            testsend[0] = 0x08;
            // The read buffer and the reply byte are cleared before each query, so the one byte read
            // back is the reply to this query and not a leftover byte. No reply reads as zero.
            m_Port.ClearReadBuf();
            m_Port.SendData(testsend, 0, testsend.Length);
            RecData[0] = 0;
            m_Port.ReadData(RecData, 0, 1);
            // A zero reply byte is treated as "not ready". The method returns false, and the
            // version labels keep their plain captions.
            if (RecData[0] == 0)
            {
                MessageBox.Show("Device is not ready.");
                Version_Cap = "";
                return false;
            }
            if (RecData[0] != 0)
            {
                // The high nibble is the major number and the low nibble the minor: a reply of
                // 0x23 gives "v.2.3", and 0x1A gives "v.1.10".
                Version_Cap = "Firmware Version(Capture): v." + (RecData[0] >> 4) + "." + (RecData[0] & 0x0F);
            }
            //main 
            testsend[0] = 0x09;
            // The main query repeats the same steps with 0x09; if it fails after the capture query
            // succeeded, Version_Cap keeps its text but the labels stay plain.
            m_Port.ClearReadBuf();
            m_Port.SendData(testsend, 0, testsend.Length);
            RecData[0] = 0;
            m_Port.ReadData(RecData, 0, 1);
            if (RecData[0] == 0)
            {
                MessageBox.Show("Device is not ready.");
                Version_Main = "";
                return false;
            }
            if (RecData[0] != 0)
            {
                Version_Main = "Firmware Version(Main): v." + (RecData[0] >> 4) + "." + (RecData[0] & 0x0F);
            }

                // Both strings are non-empty whenever this point is reached, so both labels are
                // updated together.
                if (Version_Main != "" && Version_Cap != "")
                {
                    label_EJ511.Text = Version_Cap;
                    label_main.Text = Version_Main;
                }
 
                return true;

        }

        #endregion

        private void button_FWMain_Click(object sender, EventArgs e)
        { 
            // Closing first leaves UartIsOpen false and ComSel enabled after the native call
            // returns.
            if (UartIsOpen == true)
            {
                autoDisconnect();//Disconnect serial port
            }            
            ShowNUCUpdated();
        }

        private void BN_CAP_Click(object sender, EventArgs e)
        {
            // Process.Start does not wait here, so the click handler returns while the batch file
            // still runs in its own console window; Dispose frees only the Process object.
            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
            startInfo.FileName = "capture\\01.Burn_HW_FW_DESC.bat";
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = false;
            System.Diagnostics.Process.Start(startInfo).Dispose();

        }

        private void button_read_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            ResetAndReadDeviceInfo();
            this.Cursor = Cursors.Default;
        }

        private void ComSel_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Runs the reset batch file twice, then opens the selected port, reads the versions and
        /// closes it; it never sets UartIsOpen or changes open_button, so the port ends closed.
        /// </summary>
        private void ResetAndReadDeviceInfo()
        {
            //Reset HW        
            ProcessStartInfo myreset = new ProcessStartInfo();
            myreset.FileName = "capture\\HW_FW_DESC\\reset NUC.bat";
            myreset.UseShellExecute = false;
            myreset.CreateNoWindow = true;
                // Process.Start returns at once, so the 200 ms and 500 ms sleeps are the only
                // pauses between the two resets and before the port is opened.
                System.Diagnostics.Process.Start(myreset).Dispose();
                System.Threading.Thread.Sleep(200);

            System.Diagnostics.Process.Start(myreset).Dispose();
            System.Threading.Thread.Sleep(500);

            //Connect COM port
            if (ComSel.Text == "")
            {
                MessageBox.Show("No com port, re-plug again.");
                return;
            }
            // The same index-to-setting mapping as in open_button_Click is applied here.
            MySerialPort.PortName = ComSel.Text;                     

                switch (m_BaudRate)
                {
                    case 0: MySerialPort.BaudRate = 2400; break;
                    case 1: MySerialPort.BaudRate = 9600; break;
                    case 2: MySerialPort.BaudRate = 19200; break;
                    case 3: MySerialPort.BaudRate = 38400; break;
                    case 4: MySerialPort.BaudRate = 57600; break;
                    case 5: MySerialPort.BaudRate = 115200; break;
                    case 6: MySerialPort.BaudRate = 921600; break;
                    default: MySerialPort.BaudRate = 9600; break;
                }

                switch (m_Parity)
                {
                    case 0: MySerialPort.Parity = Parity.None; break;
                    case 1: MySerialPort.Parity = Parity.Odd; break;
                    case 2: MySerialPort.Parity = Parity.Even; break;
                    case 3: MySerialPort.Parity = Parity.Mark; break;
                    case 4: MySerialPort.Parity = Parity.Space; break;
                    default: MySerialPort.Parity = Parity.None; break;
                }

                if (m_DataBits == 0)
                {
                    MySerialPort.DataBits = 8;
                }
                else
                {
                    MySerialPort.DataBits = 9;
                }

                switch (m_StopBits)
                {
                    case 0: MySerialPort.StopBits = StopBits.None; break;
                    case 1: MySerialPort.StopBits = StopBits.One; break;
                    case 2: MySerialPort.StopBits = StopBits.OnePointFive; break;
                    case 3: MySerialPort.StopBits = StopBits.Two; break;
                    default: MySerialPort.StopBits = StopBits.One; break;
                }

                MySerialPort.ReadTimeout = 500;
                MySerialPort.WriteTimeout = 500;
                MySerialPort.WriteBufferSize = 4096;


                m_Port.SetSerialItem(MySerialPort);
               
                if (m_Port.OpenPort() == true)
                {
                    // The result is ignored because ReadDeviceInfo shows its own message on
                    // failure, and the port is closed in either case.
                    ReadDeviceInfo();
                    m_Port.ClosePort();
                }
                else
                {
                    MessageBox.Show(ComSel.Text + " open failed.");
                    this.Cursor = Cursors.Default;
                    return;
                }
        }
    }
}
