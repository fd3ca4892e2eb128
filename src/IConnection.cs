/*
 * Declares the packet link contract: remote address, open, close, packet write and read.
 */
namespace MASTER
{
    interface IConnection
    {
        string RemoteAddress { get; set; }
        void PacketWrite(byte[] mPacketBuf, int length);
        int PacketRead(byte[] sPacketBuf);
        void Open();
        void Close();
    }
}
