/*
 * Reads the physical addresses of the local network interfaces, parses MAC address text into six
 * bytes, and sends Wake-on-LAN magic packets over UDP. WakeUp sends to the broadcast address
 * derived from a given IP, on port 7. WakeUpByHostname sends to a given host and port. Both return
 * 1 when the full packet was sent, 0 on a short send, -2 when the MAC text cannot be parsed, and
 * -1 on any exception.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace WelveVio
{
    public class Network
    {
        /// <summary>
        /// 获取本机的Mac地址
        /// </summary>
        /// <returns></returns>
        public static string GetMacs()
        {
            // Every interface is included, each followed by "|", so the string ends with a
            // separator. An interface with no physical address adds an empty entry.
            string ret = "";
            NetworkInterface[] netInterfaces = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface net in netInterfaces)
            {
                ret = ret + net.GetPhysicalAddress().ToString() + "|";
            }
            return ret;
        }

        /// <summary>
        /// 获取本机的Mac地址
        /// </summary>
        /// <returns></returns>
        public static List<string> GetMacByNetworkInterface()
        {
            // Lists the same addresses as GetMacs, one per element, with no separators.
            List<string> ret = new List<string>();
            NetworkInterface[] netInterfaces = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface net in netInterfaces)
            {
                ret.Add(net.GetPhysicalAddress().ToString());
            }
            return ret;
        }

        /// <summary>
        /// 解析Mac地址
        /// </summary>
        /// <param name="_mac"></param>
        /// <returns></returns>
        public static byte[] GetMac(string _mac)
        {
            // Accepts 12 hex digits, or 17 characters where the separator positions are ignored.
            // Any other length returns null, and so does a non-hex pair, through the catch.
            try
            {

                if (_mac.Length == 12)
                {
                    byte[] mac = new byte[6];
                    for (int i = 0; i < 6; i++)
                    {
                        // Pairs are read at offsets 0, 2, 4 and so on, so "AABBCCDDEEFF" gives six
                        // bytes starting with 0xAA.
                        mac[i] = Byte.Parse(_mac.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber);
                    }
                    return mac;
                }
                else if (_mac.Length == 17)
                {
                    byte[] mac = new byte[6];
                    for (int i = 0; i < 6; i++)
                    {
                        // Pairs are read every 3 characters, skipping whatever separator sits
                        // between them. "AA-BB-CC-DD-EE-FF" is read at offsets 0, 3, 6, 9, 12 and
                        // 15.
                        mac[i] = Byte.Parse(_mac.Substring(i * 3, 2), System.Globalization.NumberStyles.HexNumber);
                    }
                    return mac;
                }

                return null;

            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 网络唤醒，返回0表示发送失败，1表示发送成功，-1异常，-2mac不正确
        /// </summary>
        /// <param name="_ip"></param>
        /// <param name="_mac"></param>
        /// <returns></returns>
        public static int WakeUp(string _ip, string _mac)
        {
            try
            {

                // The loopback address is replaced with a fixed address before the broadcast
                // address is derived from it.
                if (_ip == "127.0.0.1") _ip = "192.168.1.1";

                byte[] mac = GetMac(_mac);
                if (mac == null) return -2;


                IPAddress strip = IPAddress.Parse(_ip);
                using UdpClient client = new UdpClient();
                // Sending to the .255 address needs broadcast enabled on the socket.
                client.EnableBroadcast = true;

                var dbip = strip.GetAddressBytes();
                dbip[dbip.Length - 1] = 255;
                var dbip2 = new IPAddress(dbip);


                // Connect fixes the default remote endpoint, so the Send call below needs no
                // address.
                client.Connect(dbip2, 7);
                //WOL包
                Byte[] packet = new Byte[17 * 6];

                // The magic packet is 102 bytes: six 0xFF bytes followed by sixteen copies of the
                // six-byte MAC.
                Byte[] header = new Byte[6]
                {
                    0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF
                };

                for (int i = 0; i < 6; i++)
                { packet[i] = header[i]; }

                for (int i = 1; i < 17; i++)
                    for (int j = 0; j < 6; j++)
                        packet[i * 6 + j] = mac[j];

                // Send returns the number of bytes sent, and anything short of 102 is reported as
                // 0.
                if (client.Send(packet, packet.Length) != packet.Length)
                {
                    return 0;
                }
                return 1;
            }

            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// 域名唤醒
        /// </summary>
        /// <param name="_hostname"></param>
        /// <param name="port"></param>
        /// <param name="_mac"></param>
        /// <returns></returns>
        public static int WakeUpByHostname(string _hostname, int port, string _mac)
        {
            // Same packet as WakeUp, but sent to the named host and the caller's port instead of a
            // derived broadcast address.
            try
            {

                byte[] mac = GetMac(_mac);
                if (mac == null) return -2;


                using UdpClient client = new UdpClient();
                // Hostname resolution happens inside Connect. A resolution failure throws and is
                // reported as -1.
                client.Connect(_hostname, port);

                //WOL包
                Byte[] packet = new Byte[17 * 6];

                Byte[] header = new Byte[6]
                {
                    0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF
                };

                for (int i = 0; i < 6; i++)
                { packet[i] = header[i]; }

                for (int i = 1; i < 17; i++)
                    for (int j = 0; j < 6; j++)
                        packet[i * 6 + j] = mac[j];

                // A partial send is reported as 0, and a full send as 1.
                if (client.Send(packet, packet.Length) != packet.Length)
                {
                    return 0;
                }
                return 1;
            }

            catch
            {
                return -1;
            }
        }
    }
}
