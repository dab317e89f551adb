using System;
using System.IO.Ports;

namespace ConnectorTool
{
    /// <summary>
    /// Works on the SerialPort that the form sets up and hands over.
    /// </summary>
    public class SerialConnector
    {
        private SerialPort m_SerialPort;

        public void SetSerialItem(SerialPort port)
        {
            m_SerialPort = port;
        }

        /// <summary>
        /// Returns false when the port can't be opened.
        /// </summary>
        public bool OpenPort()
        {
            try
            {
                m_SerialPort.Open();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void ClosePort()
        {
            if (m_SerialPort.IsOpen)
            {
                m_SerialPort.Close();
            }
        }

        /// <summary>
        /// Drops what waits in the input buffer.
        /// </summary>
        public void ClearReadBuf()
        {
            m_SerialPort.DiscardInBuffer();
        }

        public void SendData(byte[] buffer, int offset, int count)
        {
            m_SerialPort.Write(buffer, offset, count);
        }

        /// <summary>
        /// Reads up to count bytes into buffer at offset and returns how many came. It gives up
        /// after the port's ReadTimeout and then returns 0.
        /// </summary>
        public int ReadData(byte[] buffer, int offset, int count)
        {
            try
            {
                return m_SerialPort.Read(buffer, offset, count);
            }
            catch (TimeoutException)
            {
                return 0;
            }
        }

        /// <summary>
        /// Closes and releases the port. This is called when the form closes.
        /// </summary>
        public void ClearSerialItem()
        {
            if (m_SerialPort != null)
            {
                ClosePort();
                m_SerialPort.Dispose();
                m_SerialPort = null;
            }
        }
    }
}
