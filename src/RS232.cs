using System.IO.Ports;

namespace MASTER
{
    class RS232 : IConnection
    {
        SerialPort sPort;
        private string remoteAddress;
        public string RemoteAddress
        {
            get { return remoteAddress; }
            set { remoteAddress = value; }
        }

        public RS232(string comName, int baudRate, Parity p, int dataBits, StopBits s)
        {
            sPort = new SerialPort(comName, baudRate, p, dataBits, s);
            // This timeout applies to each ReadByte call below, so a stalled packet ends in a
            // TimeoutException.
            sPort.ReadTimeout = 100;
            this.RemoteAddress = comName;
        }
        /// <summary>
        /// link입력되는 포트로 패킷 하나의 길이만큼 데이터를 씀.
        /// </summary>
        /// <param name="mPacketBuf">보낼 패킷 버퍼</param>
        /// <param name="length">패킷 길이</param>
        public void PacketWrite(byte[] mPacketBuf, int length)
        {
            sPort.Write(mPacketBuf, 0, length);
        }
        /// <summary>
        /// link입력되는 포트에서 패킷 하나의 길이만큼 데이터를 읽어옴.
        /// </summary>
        /// <param name="sPacketBuf">받을 패킷 버퍼</param>
        public int PacketRead(byte[] sPacketBuf)
        {
            #region 시스템 버퍼를 이용한 리드, 구조는 동일
            //메시지 헤더, 레벤쉬타인 문자, 길이, 명령인수, DATA 끝 체크섬
            //0x12,0x34,0x00,0x00,                              ,0x00,0x00

            for (int i = 0; i < 3; i++)
            {
                sPacketBuf[i] = (byte)sPort.ReadByte();
            }
            // Byte 2 is the data length, 0 to 255, so sPacketBuf needs at least 260 bytes.
            for (int i = 0; i < sPacketBuf[2]; i++)
            {
                sPacketBuf[3 + i] = (byte)sPort.ReadByte();
            }
            for (int i = 0; i < 2; i++)
            {
                sPacketBuf[3 + sPacketBuf[2] + i] = (byte)sPort.ReadByte();
            }
            #endregion
            // Three leading bytes, the data and two checksum bytes: a length byte of 4 returns 9.
            return sPacketBuf[2] + 5;
        }

        public void Open()
        {
            sPort.Open();
        }

        public void Close()
        {
            sPort.Close();
        }
    }
}
