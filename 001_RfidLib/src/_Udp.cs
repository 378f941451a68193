/*
 * Implements the _Communication link over UDP datagrams with one UdpClient. Connect only parses
 * the address and stores the destination; no socket connect happens, and GetConnectStat returns
 * true at all times. Write sends the requested slice as one datagram to that destination. Read
 * takes at most one waiting datagram per call and returns 0 when none is queued, which fits a
 * caller that polls. Datagrams from any sender are accepted, since Receive overwrites the endpoint
 * passed to it with the sender's address.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace RfidLib
{
    internal class _Udp : _Communication
    {
        private IPAddress DstIp;
        /// <summary>
        /// remoteIpep is the send target; remoteIpep2 is passed to Receive, which replaces it with
        /// each datagram's sender.
        /// </summary>
        private IPEndPoint remoteIpep, remoteIpep2;
        private bool _disposed = false;
        private UdpClient client;
 
        public _Udp()
        {

            client = new UdpClient();
            _CommuType = CommuTypEnum.COMMU_TYP_UDP;

        }
  
        public _Udp(IPEndPoint LocalIPEP)
        {

            // The caller's endpoint object is changed to port 0 so the system picks a free local
            // port on that address.
            LocalIPEP.Port = 0;
            client = new UdpClient(LocalIPEP);
            _CommuType = CommuTypEnum.COMMU_TYP_UDP;

        }

        /// <summary>
        /// Dispose资源
        /// </summary>
        /// <param name="isDisposing">表示是否手动Dispose</param>
        protected override void Dispose(bool isDisposing)
        {
            // Repeat calls do nothing; exceptions while closing are swallowed so the base dispose
            // still runs.
            if (_disposed)
                return;

            try
            {

                if (isDisposing)
                {

                    Disconnect();
            
                }
            }
            catch
            {
            }

            base.Dispose(isDisposing);
            _disposed = true;
        }

        /// <summary>
        /// 获得连接状态
        /// </summary>
        /// <returns></returns>
        public override bool GetConnectStat()
        {

            return true;

        }

        /// <summary>
        /// 连接设备
        /// </summary>       
        /// <param name="Ip">ip地址</param>
        /// <param name="Port">端口号</param>
        /// <returns>成功返回true；失败返回false</returns>

        public override bool Connect(string Ip,int Port)
        {

            try
            {

                // Parse throws on a bad address string, which is returned as false; no packet is
                // sent here.
                DstIp = IPAddress.Parse(Ip);
                remoteIpep = new IPEndPoint(DstIp, Port);
                // For a broadcast destination the receive endpoint starts as any address, port 0;
                // otherwise it is the device address, port 0.
                remoteIpep2 = new IPEndPoint(DstIp.Equals(IPAddress.Broadcast)? IPAddress.Any :DstIp, 0);               
                return true;

            }
            catch
            {

                return false;

            }

        }

        /// <summary>
        /// 断开连接
        /// </summary>

        public override void Disconnect()
        {

            client.Close();

        }

        /// <summary>
        /// 读
        /// </summary>
        /// <param name="data">读出的数据</param>
        /// <param name="off">读数据偏移量</param>
        /// <param name="cnt">读数据个数</param>
        /// <returns>成功则返回 读入的字节数，失败则返回-1</returns>

        public override int Read(ref byte[] data, int off, int cnt)
        {

            try
            {
              
                if (client.Available > 0)
                {

                    byte[] response = client.Receive(ref remoteIpep2); 
                    // A datagram longer than cnt is cut to cnt bytes and the rest is lost, because
                    // Receive removes the whole datagram from the queue.
                    if (response != null && response.Length > cnt)
                    {

                        Array.Copy(response, 0, data, off, cnt);
                        return cnt;

                    }
                    else
                    {

                        Array.Copy(response, 0, data, off, response.Length);
                        return response.Length;

                    }

                }

            }
            catch
            {

                return -1;

            }

            // Reached when no datagram is waiting, so callers keep polling.
            return 0;

        }

        /// <summary>
        /// 写
        /// </summary>
        /// <param name="data">写入的数据 </param>
        /// <param name="off">写入数据偏移量 </param>
        /// <param name="cnt">写入数据长度 </param>
        /// <returns> 成功则返回写入的字节数，失败则返回-1 </returns>


        public override  int Write(byte[] data, int off, int cnt)
        {

            try
            {

                if (!this.GetConnectStat()) return -1;
                // Send takes data from index 0, so the requested slice is copied to its own array
                // first; Connect must have set remoteIpep beforehand.
                byte[] tmpdata = new byte[cnt];
                Array.Copy(data, off, tmpdata, 0, cnt);
                client.Send(tmpdata,tmpdata.Length,remoteIpep);
                          
                return tmpdata.Length;

            }
            catch(Exception er)
            {

                er.ToString();
                // A failed send returns -1, which never equals the positive frame length that
                // _ModbusSend compares it with.
                return -1;

            }

        }

        /// <summary>
        /// 清空读缓存
        /// </summary>

        public override void ClrRecvBuf()
        {

            try
            {

                // Drops every queued datagram.
                while (client.Available > 0)
                {

                    byte[] response = client.Receive(ref remoteIpep2);
                  
                }

            }
            catch
            {

            }

        }

    }
}
