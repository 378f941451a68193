/*
 * Implements _Communication over a serial port opened at the caller's baud rate with 8 data bits,
 * no parity and one stop bit. Read returns only bytes already buffered, so callers poll it. Read
 * and Write both return -1 when the port is closed or an exception occurs.
 */
using System;
using System.IO.Ports;


namespace RfidLib
{
    /*************************************************************************************
     * Class:		_Serial : _Communication
     * Description:	串口通信
    *************************************************************************************/
    internal class _Serial : _Communication
    {
        /// <summary>
        /// Disconnect both closes and disposes this port object.
        /// </summary>
        private SerialPort SerialPort = new SerialPort();
        private bool _disposed = false;

        // constructor / destructor
        public _Serial()
        {
            _CommuType = CommuTypEnum.COMMU_TYP_SERIAL;
        }
        ~_Serial()
        {
            Dispose(true);
        }
        /// <summary>
        /// The _disposed flag makes repeat calls do nothing. Exceptions from Disconnect are
        /// swallowed so that base.Dispose still runs and the flag is still set.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            if (_disposed)
                return;

            try
            {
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
        /// 获取串口的连接状态
        /// </summary>
        override public bool GetConnectStat()
        {
            return SerialPort.IsOpen;
        }

        /// <summary>
        /// 串口连接
        /// </summary>
        /// <param name="com">要连接的串口号</param>
        /// <param name="baud">串口的波特率</param>
        override public bool Connect(String com, int baud)
        {
            try
            {
                // 设置串口参数
                SerialPort.PortName = com;
                SerialPort.BaudRate = baud;
                SerialPort.DataBits = 8;
                SerialPort.StopBits = StopBits.One;
                SerialPort.Parity = Parity.None;

                // Any exception returns false, such as an unknown port name or one already in use.
                SerialPort.Open();
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// 关闭串口
        /// </summary>
        override public void Disconnect()
        {
            SerialPort.Close();
            SerialPort.Dispose();
        }

        // 读取收到的数据
        override public int Read(ref byte[] data, int off, int cnt)
        {
            try
            {
                if (!GetConnectStat())
                    return -1;

                // Only what is already buffered is read, capped at cnt, so the call returns at
                // once; 0 means nothing has arrived yet.
                int readCnt = SerialPort.BytesToRead;
                if (readCnt == 0)
                    return 0;

                if (readCnt > cnt)
                    readCnt = cnt;

                return SerialPort.Read(data, off, readCnt);
            }
            catch { return -1; }
        }

        // 发送数据
        override public int Write(byte[] data, int off, int cnt)
        {
            try
            {
                if (!GetConnectStat())
                    return -1;

                SerialPort.Write(data, off, cnt);
                // cnt is reported as written because SerialPort.Write either hands over all the
                // bytes or throws.
                return cnt;
            }
            catch (Exception ex)
            {
                ex.ToString();
                return -1;
            }
        }

        /// <summary>
        /// 清除串口的接收缓冲区
        /// </summary>
        override public void ClrRecvBuf()
        {
            try
            {
                // Discards bytes already received so the next reply is not mixed with earlier
                // data.
                SerialPort.DiscardInBuffer();
            }
            catch { }
        }
    }
}
