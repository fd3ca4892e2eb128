/*
 * Exchanges packets with a TCP endpoint. Open connects and starts a background thread that keeps
 * copying incoming bytes into a shared 261-byte buffer. PacketRead takes that buffer under a lock
 * and resets the byte count. Open must run first, because the client, stream and thread are
 * created there.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Net.Sockets;

namespace MASTER
{
    class TELNET : IConnection
    {
        private string remoteAddress;
        public string RemoteAddress
        {
            get { return remoteAddress; }
            set { remoteAddress = value; }
        }
        string ip;
        int port;
        TcpClient client;
        NetworkStream stream;

        Thread tListen;
        byte[] buffer = new byte[255 + 6];                    //read버퍼는 255이라 데이터사이즈 최대는 255,메시지헤더 2,길이 1,명령인수1,체크섬2 => 총 261
        public int readSize = 0;
        public TELNET(string ip, int port)
        {
            this.ip = ip;
            this.port = port;
            this.RemoteAddress = ip + ":" + port;
        }
        public void PacketWrite(byte[] mPacketBuf, int length)
        {
            // The byte count comes from the packet's byte at index 3 plus 6, so a value of 10
            // there sends 16 bytes.
            stream.Write(mPacketBuf, 0, mPacketBuf[3] + 6);
            Thread.Sleep(300);
        }
        public int PacketRead(byte[] sPacketBuf)
        {
            lock (buffer)
            {
                // The whole 261-byte buffer is copied whatever readSize is, so sPacketBuf must
                // hold at least that many bytes.
                for (int i = 0; i < buffer.Length; i++)
                {
                    sPacketBuf[i] = buffer[i];
                }
                // Returns the bytes gathered since the previous call, or 0 if none arrived.
                // Resetting readSize makes the reader thread refill from the start.
                int temp = readSize;
                readSize = 0;
                return temp;
            }
        }
        public void Read()
        {
            while (true)
            {
                // Once readSize reaches 261, reading pauses until PacketRead resets the count.
                while (client.Available > 0 && readSize < buffer.Length)
                {
                    lock (buffer)
                    {
                        // Reads at most what fits, so with readSize 250 and 20 bytes available,
                        // only 11 are read.
                        readSize += stream.Read(buffer, readSize, Math.Min(client.Available, buffer.Length - readSize));
                    }
                }
            }
        }
        public void Open()
        {
            client = new TcpClient(ip, port);
            client.ReceiveBufferSize = buffer.Length;
            client.NoDelay = true;
            stream = client.GetStream();

            tListen = new Thread(new ThreadStart(Read));
            tListen.Start();
        }

        public void Close()
        {
            tListen.Abort();
            client.Close();
        }
    }
}
