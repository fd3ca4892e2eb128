/*
 * Builds a serial or TCP Connection from the arguments and opens it. Then, for each stdin line of
 * hex bytes, it writes one packet, reads one reply and prints the reply as spaced hex. Setup
 * errors print usage and return 1. A bad line prints only its error and the loop continues until
 * end of input, which closes the link and returns 0.
 */
using System;
using System.IO.Ports;

namespace MASTER
{
    static class Program
    {
        internal static int Main(string[] args)
        {
            Connection conn;
            try
            {
                // Any type other than RS232 takes the TCP branch; missing arguments or unparsable
                // values throw and land in the catch below.
                if ((ConnectionType)Enum.Parse(typeof(ConnectionType), args[0]) == ConnectionType.RS232)
                {
                    conn = new Connection(new RS232(args[1], int.Parse(args[2]), (Parity)Enum.Parse(typeof(Parity), args[3]), int.Parse(args[4]), (StopBits)Enum.Parse(typeof(StopBits), args[5])));
                }
                else
                {
                    conn = new Connection(new TELNET(args[1], int.Parse(args[2])));
                }
                conn.Open();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                Console.WriteLine("usage: MASTER RS232 <portName> <baudRate> <parity> <dataBits> <stopBits> | ETHERNET <ip> <port>");
                return 1;
            }
            Console.WriteLine(conn.ConnType + " " + conn.RemoteAddress);

            byte[] sPacketBuf = new byte[255 + 6];
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    // Each space-separated token must be hex in 00 to FF, so "ZZ" throws; a blank
                    // line gives an empty packet.
                    byte[] mPacketBuf = Array.ConvertAll(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries), s => Convert.ToByte(s, 16));
                    conn.Write(mPacketBuf, mPacketBuf.Length);
                    int length = conn.Read(sPacketBuf);
                    Console.WriteLine(BitConverter.ToString(sPacketBuf, 0, length).Replace('-', ' '));
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
            conn.Close();
            return 0;
        }
    }
}
