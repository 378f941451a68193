/*
 * Implements _Communication as a TCP client with a 1500 ms connect limit. Connect starts an
 * asynchronous connect, CallBackMethod records the outcome in IsConnectionSuccessful and signals
 * TimeoutObj, and Connect waits on that event before opening the stream. The stream gets 10 ms
 * read and write timeouts. Read returns 0 when nothing is waiting instead of blocking, and Read
 * and Write return -1 when the socket is not connected or throws.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace RfidLib
{
    /*************************************************************************************
     * Class:		_TcpIp : _Communication
     * Description:	TcpIp客户端通信
    *************************************************************************************/
    internal class _TcpIp : _Communication
    {
        private TcpClient client = new TcpClient();	//TCPIP Client
        private NetworkStream tcpDataStream;
        /// <summary>
        /// CallBackMethod signals this when the connect attempt ends, whether it succeeded or
        /// failed.
        /// </summary>
        private ManualResetEvent TimeoutObj = new ManualResetEvent(false);	//connect timeout
        private bool IsConnectionSuccessful = false;

        private const int CONNECTION_TIMEOUT = 1500;	//in ms
        private bool _disposed = false;
        
        // constructor
        public _TcpIp()
        {
            _CommuType = CommuTypEnum.COMMU_TYP_TCPIP;
        }

        // destructor
        ~_TcpIp()
        {
            Dispose(true);
        }
        protected override void Dispose(bool isDisposing)
        {
            if (_disposed)
                return;

            try
            {
                // The empty catch keeps disposal going if closing the client throws.
                if (isDisposing)
                {
                    Disconnect();
                }
            }
            catch { }

            base.Dispose(isDisposing);
            // Mark instance as disposed.
            _disposed = true;
        }

        /// <summary>
        /// 获取TCPIP的连接状态
        /// </summary>
        override public bool GetConnectStat()
        {
            // Socket.Connected reflects the state as of the last socket operation, so a dropped
            // peer can still read as connected until a read or write fails.
            return client.Client.Connected;
        }


        /// <summary>
        /// 获取本地IP地址
        /// </summary>
        override public string GetLocalAddr()
        {
            return ((IPEndPoint)client.Client.LocalEndPoint).Address.ToString();
        }

        /// <summary>
        /// TCPIP连接
        /// </summary>
        override public bool Connect(string IP, int port)
        {
            try
            {
                // Anything that is not a literal IP address throws here, so host names reach the
                // catch and return false.
                IPAddress.Parse(IP);
                client.BeginConnect(IP, port, new AsyncCallback(CallBackMethod), client);
                // Connect fails if no callback arrives within 1500 ms or the callback saw an
                // error; the client is closed in both cases.
                if ((TimeoutObj.WaitOne(CONNECTION_TIMEOUT, false) == false) || (IsConnectionSuccessful == false))
                {
                    client.Close();
                    return false;
                } 
                    
                tcpDataStream = client.GetStream();
                // These timeouts keep a stalled Read or Write from holding the caller for more
                // than 10 ms.
                tcpDataStream.ReadTimeout = 10;
                tcpDataStream.WriteTimeout = 10;

                return true;
            }
            catch (Exception ex)
            {
                ex.ToString();
                return false;
            }
        }

        private void CallBackMethod(IAsyncResult asyncresult)
        {
            try
            {
                // The flag starts as false, so a throw from EndConnect leaves it false.
                IsConnectionSuccessful = false;
                TcpClient tcpclient = asyncresult.AsyncState as TcpClient;

                if (tcpclient.Client != null)
                {
                    tcpclient.EndConnect(asyncresult);
                    IsConnectionSuccessful = true;
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
                IsConnectionSuccessful = false;
            }
            finally
            {
                // The event is set in finally, so Connect stops waiting as soon as the attempt
                // ends either way.
                TimeoutObj.Set();
            }
        }

        /// <summary>
        /// 关闭TCPIP连接
        /// </summary>
        override public void Disconnect()
        {
            // The stream is null if Connect never reached GetStream; the client is closed anyway.
            tcpDataStream?.Close();
            tcpDataStream?.Dispose();

            client.Close();
        }

        // 读取接收数据
        override public int Read(ref byte[] data, int off, int size)
        {
            try
            {
                if (!GetConnectStat())
                    return -1;

                // DataAvailable is checked first so that Read returns 0 at once when nothing has
                // arrived.
                if (tcpDataStream.DataAvailable)
                {
                    return tcpDataStream.Read(data, off, size);
                }
            }
            catch { return -1; }
            
            return 0;
        }

        // 发送数据
        override public int Write(byte[] data, int off, int size)
        {
            try
            {
                if (!GetConnectStat())
                    return -1;

                tcpDataStream.Write(data, off, size);
                return size;
            }
            catch (Exception ex)
            {
                ex.ToString();
                return -1;
            }
        }

        override public void ClrRecvBuf()
        {
            try
            {
                // Drains the stream in 128-byte chunks. Once it is empty, Read either returns 0 on
                // a closed connection or throws after the 10 ms timeout, and the empty catch ends
                // the loop. A null stream also ends in the catch.
                if (tcpDataStream.DataAvailable)
                {
                    byte[] buf = new byte[128];
                    while (true)
                    {
                        int readCnt = tcpDataStream.Read(buf, 0, buf.Length);
                        if (readCnt == 0)
                        {
                            // 没有可读的数据
                            return;
                        }
                    }
                }
            }
            catch { }
        }
    }
}
