/*
 * Wraps an IConnection transport and forwards writes, reads, open and close to it, keeping a flag
 * for whether Open was last called. The connection type is fixed when the object is built, from
 * the transport's runtime type.
 */
using System.IO.Ports;

namespace MASTER
{
    public enum ConnectionType
    {
        RS232 = 0,
        ETHERNET
    }

    class Connection
    {
        public string RemoteAddress
        {
            get { return conn.RemoteAddress; }
            set { conn.RemoteAddress = value; }
        }

        private bool isOpen;
        public bool IsOpen
        {
            get { return isOpen; }
            private set { isOpen = value; }
        }
        private ConnectionType connType;
        internal ConnectionType ConnType
        {
            get { return connType; }
            private set { connType = value; }
        }
        private IConnection conn;
        public Connection(IConnection conn)
        {
            this.conn = conn;
            // Only an RS232 instance counts as RS232, and any other transport, such as TELNET, is
            // treated as ETHERNET.
            this.ConnType = this.conn is RS232 ? ConnectionType.RS232 : ConnectionType.ETHERNET;
        }
        public void Write(byte[] mPacketBuf, int length)
        {
            conn.PacketWrite(mPacketBuf, length);
        }
        public int Read(byte[] sPacketBuf)
        {
            return conn.PacketRead(sPacketBuf);
        }
        public void Open()
        {
            conn.Open();
            // The flag is set only after conn.Open returns, so if Open throws, IsOpen stays false.
            IsOpen = true;
        }
        public void Close()
        {
            conn.Close();
            IsOpen = false;
        }
    }
}
