/*
 * xUnit tests drive Connection over a serial device and over TCP, and run Program.Main end to end
 * with redirected console streams. The device path and TCP port come from the SLAVE_TTY and
 * SLAVE_PORT environment variables, so that peer must be running before the tests start.
 */
using System;
using System.IO;
using System.IO.Ports;
using Xunit;

namespace MASTER
{
    // Runs against the stand-in slave (stubs/slave), which echoes every byte back.
    public class ConnectionTests
    {
        static readonly string tty = Environment.GetEnvironmentVariable("SLAVE_TTY");
        static readonly string port = Environment.GetEnvironmentVariable("SLAVE_PORT");

        [Fact]
        public void Rs232ReadsEachPacketByItsLengthByte()
        {
            Connection conn = new Connection(new RS232(tty, 9600, Parity.None, 8, StopBits.One));
            conn.Open();
            // Two packets go out in one write. The fourth byte counts data bytes, and each
            // expected read length is that count plus 6, giving 2+6=8 and 1+6=7. A third read with
            // nothing left times out.
            byte[] two = { 0x12, 0x34, 0x03, 0x02, 0xAA, 0xBB, 0x00, 0x00, 0x12, 0x34, 0x02, 0x01, 0xCC, 0x00, 0x00 };
            conn.Write(two, two.Length);
            byte[] sPacketBuf = new byte[255 + 6];
            Assert.Equal(8, conn.Read(sPacketBuf));
            Assert.Equal("12-34-03-02-AA-BB-00-00", BitConverter.ToString(sPacketBuf, 0, 8));
            Assert.Equal(7, conn.Read(sPacketBuf));
            Assert.Equal("12-34-02-01-CC-00-00", BitConverter.ToString(sPacketBuf, 0, 7));
            Assert.Throws<TimeoutException>(() => conn.Read(sPacketBuf));
            conn.Close();
            Assert.False(conn.IsOpen);
        }

        [Fact]
        public void EthernetSendsTheLengthItsPacketSays()
        {
            Connection conn = new Connection(new TELNET("127.0.0.1", int.Parse(port)));
            conn.Open();
            Assert.Equal(ConnectionType.ETHERNET, conn.ConnType);
            // The trailing 0x99 bytes lie past the 8 bytes the fourth byte implies; the test
            // expects the second Read to return 0 instead of them.
            byte[] packet = { 0x12, 0x34, 0x03, 0x02, 0xAA, 0xBB, 0x00, 0x00, 0x99, 0x99 };
            conn.Write(packet, packet.Length);
            byte[] sPacketBuf = new byte[255 + 6];
            Assert.Equal(8, conn.Read(sPacketBuf));
            Assert.Equal("12-34-03-02-AA-BB-00-00", BitConverter.ToString(sPacketBuf, 0, 8));
            Assert.Equal(0, conn.Read(sPacketBuf));
            conn.Close();
        }

        [Fact]
        public void StartSendsEachLineAndPrintsTheReply()
        {
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            // The middle "ZZ" line fails hex parsing, so only its error message appears and the
            // third line is still sent.
            Console.SetIn(new StringReader("12 34 03 02 AA BB 00 00\nZZ\n12 34 02 01 CC 00 00\n"));
            Assert.Equal(0, Program.Main(new[] { "ETHERNET", "127.0.0.1", port }));
            // The header shows RemoteAddress as ip:port; carriage returns are stripped so either
            // newline style matches.
            Assert.Equal("ETHERNET 127.0.0.1:" + port + "\n12 34 03 02 AA BB 00 00\nCould not find any recognizable digits.\n12 34 02 01 CC 00 00\n", output.ToString().Replace("\r", ""));
        }

        [Fact]
        public void StartWithoutArgumentsPrintsUsage()
        {
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            // With no arguments, args[0] throws inside the setup try, so usage is printed and 1
            // returned.
            Assert.Equal(1, Program.Main(new string[0]));
            Assert.Contains("usage: MASTER", output.ToString());
        }
    }
}
