/*
 * Finds and configures readers over UDP without keeping a connection. Each public static method
 * opens its own _Udp link to port 503, sends one Modbus request with TCP framing, and disconnects
 * and disposes the link once the request is done. Discovery broadcasts a device-info read and
 * collects every reply that arrives within two seconds. Reset, RfidSetNetAddress and ReadRegisters
 * address one reader by IP but use the same device ID. Discovery, Reset and RfidSetNetAddress also
 * have overloads that pass a local endpoint to the _Udp constructor. Results come back as
 * ModbusErrEnum codes or a list of DeviceInfo.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace RfidLib
{
    public class RfidReaderUdp
    {

        public const int DefaultTCPPort = 502;
        public const int DefaultUdpPort = 503;
        /// <summary>
        /// Every request in this class carries this device ID, including the ones sent to a single
        /// IP address.
        /// </summary>
        public const byte SerialBroadcastId = 0x00;
        /// <summary>
        /// UDP requests use the TCP framing (MBAP header, no CRC) rather than RTU. The value is
        /// copied into each frame or link before sending.
        /// </summary>
        private static ModbusProtocolEnum UdpProtocol = ModbusProtocolEnum.MODBUS_PROTOCOL_TCP;

        /// <summary>
        /// 获取读写器的详细信息
        /// </summary>
        /// <returns>读写器的Mac地址与IP地址</returns>
        public static List<DeviceInfo> RfidGetDeviceInfo()
        {
            // The list is empty when the send fails or no reader answers in time. Readers are
            // appended in reply order with no check for duplicates.
            List<DeviceInfo> DeviceInfoList = new List<DeviceInfo>();
            _Communication comm = new _Udp();
            comm.Connect(IPAddress.Broadcast.ToString(), DefaultUdpPort);

            _ModbusFrame txFrame = new _ModbusFrame();
            txFrame.DeviceID = SerialBroadcastId;
            txFrame.Cmd = (byte)ModbusCmdEnum.MODBUS_CMD_READ_MULTI_REG;
            txFrame.RegAddr = (ushort)RegMap.REG_ADDR_DEVICE_INFO;
            txFrame.RegCnt = (ushort)RegMap.REG_CNT_DEVICE_INFO;
            txFrame.ModbusProtocol = UdpProtocol;

            // _ModbusSend only sends; the replies are collected by the loop below.
            _ModCmdExecErrEnum err = _ModCmdExec._ModbusSend(comm, txFrame);
            if (err == _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_NONE)
            {
                // The 2000 ms window is measured from here. Each _ModbusRecv call may wait up to
                // MODBUS_EXEC_TIMEOUT, so the last call can end a little after the window closes.
                DateTime end = DateTime.Now;
                while (DateTime.Now < end.AddMilliseconds(2000))
                {
                    _ModbusFrame rxFrame = new _ModbusFrame();
                    // Any result other than NONE is ignored, and listening goes on until the
                    // window closes.
                    err = _ModCmdExec._ModbusRecv(comm, txFrame, ref rxFrame, _ModCmdExec.MODBUS_EXEC_TIMEOUT);
                    if (err == _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_NONE)
                    {
                        DeviceInfo devInfo = new DeviceInfo();
                        // 80 is the byte length of the 40-register device-info block
                        // (REG_CNT_DEVICE_INFO * 2).
                        ReaderParaConvert.ConvertArrayToDeviceInfo(rxFrame.RegValue, 80, ref devInfo);
                        DeviceInfoList.Add(devInfo);
                    }
                }
            }
            // This runs whether or not the send succeeded, so the link is released on both paths.
            comm.Disconnect();
            comm.Dispose();

            return DeviceInfoList;
        }
        /// <summary>
        /// 获取读写器的详细信息
        /// </summary>
        /// <returns>读写器的Mac地址与IP地址</returns>
        public static List<DeviceInfo> RfidGetDeviceInfo(IPEndPoint LocalIPEP)
        {
            List<DeviceInfo> DeviceInfoList = new List<DeviceInfo>();
            // LocalIPEP is handed to the _Udp constructor; the remaining steps match the overload
            // above.
            _Communication comm = new _Udp(LocalIPEP);
            comm.Connect(IPAddress.Broadcast.ToString(), DefaultUdpPort);

            _ModbusFrame txFrame = new _ModbusFrame();
            txFrame.DeviceID = SerialBroadcastId;
            txFrame.Cmd = (byte)ModbusCmdEnum.MODBUS_CMD_READ_MULTI_REG;
            txFrame.RegAddr = (ushort)RegMap.REG_ADDR_DEVICE_INFO;
            txFrame.RegCnt = (ushort)RegMap.REG_CNT_DEVICE_INFO;
            txFrame.ModbusProtocol = UdpProtocol;

            _ModCmdExecErrEnum err = _ModCmdExec._ModbusSend(comm, txFrame);
            if (err == _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_NONE)
            {
                DateTime end = DateTime.Now;
                while (DateTime.Now < end.AddMilliseconds(2000))
                {
                    _ModbusFrame rxFrame = new _ModbusFrame();
                    err = _ModCmdExec._ModbusRecv(comm, txFrame, ref rxFrame, _ModCmdExec.MODBUS_EXEC_TIMEOUT);
                    if (err == _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_NONE)
                    {
                        DeviceInfo devInfo = new DeviceInfo();
                        ReaderParaConvert.ConvertArrayToDeviceInfo(rxFrame.RegValue, 80, ref devInfo);
                        DeviceInfoList.Add(devInfo);
                    }
                }
            }
            comm.Disconnect();
            comm.Dispose();

            return DeviceInfoList;
        }
        /// <summary>
        /// 复位RFID设备
        /// </summary>
        /// <param name="ip">IP地址</param>
        public static ModbusErrEnum Reset(string ip)
        {
            _Communication comm = new _Udp();
            comm.Connect(ip, DefaultUdpPort);
            comm.ModbusProtocol = UdpProtocol;
            // The reset request is a single-coil write of false to coil address 0xFFFF. Under the
            // check below, a timeout or a device error code still returns MODBUS_ERR_NONE.
            ModbusErrEnum err = _ModCmdExec.ModbusWriteSingleCoil(comm, SerialBroadcastId, 0xFFFF, false);
            // Any result except disconnected or internal counts as success, as in RfidReader.Reset.
            if (err != ModbusErrEnum.MODBUS_ERR_DISCONNECTED && err != ModbusErrEnum.MODBUS_ERR_INTERNAL)
            {
                err = ModbusErrEnum.MODBUS_ERR_NONE;
            }
            comm.Disconnect();
            comm.Dispose();
            return err;
        }
        /// <summary>
        /// 复位RFID设备
        /// </summary>
        /// <param name="ip">IP地址</param>
        public static ModbusErrEnum Reset(IPEndPoint LocalIPEP, string ip)
        {
            // The steps are the same as Reset(string), with the link created on LocalIPEP.
            // Disconnected and internal errors remain the only failures reported.
            _Communication comm = new _Udp(LocalIPEP);
            comm.Connect(ip, DefaultUdpPort);
            comm.ModbusProtocol = UdpProtocol;
            ModbusErrEnum err = _ModCmdExec.ModbusWriteSingleCoil(comm, SerialBroadcastId, 0xFFFF, false);
            if (err != ModbusErrEnum.MODBUS_ERR_DISCONNECTED && err != ModbusErrEnum.MODBUS_ERR_INTERNAL)
            {
                err = ModbusErrEnum.MODBUS_ERR_NONE;
            }
            comm.Disconnect();
            comm.Dispose();
            return err;
        }
        /// <summary>
        /// 设置读写器的IP地址
        /// </summary>
        public static ModbusErrEnum RfidSetNetAddress(string SrcIp, string mac, string DstIp, string Mask, string Gateway)
        {
            // This value is returned unchanged if the link does not report connected, so an
            // unreachable SrcIp yields MODBUS_ERR_DISCONNECTED.
            ModbusErrEnum err = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
            // MAC, port, IP, mask and gateway: (3 + 1 + 2 + 2 + 2) registers * 2 = 20 bytes.
            byte[] buf = new byte[(int)RegMap.REG_CNT_MAC * 2 + (int)RegMap.REG_CNT_PORT * 2 + (int)RegMap.REG_CNT_IP * 2 + (int)RegMap.REG_CNT_MASK * 2 + (int)RegMap.REG_CNT_GATEWAY * 2];
            _Communication comm = new _Udp();
            // SrcIp is the address used to reach the reader; DstIp is the new address written into
            // it.
            comm.Connect(SrcIp, DefaultUdpPort);
            comm.ModbusProtocol = UdpProtocol;
            if (comm != null && comm.GetConnectStat())
            {
                // Bad input lands in the catch. An invalid IP, mask or gateway string throws from
                // IPAddress.Parse. A MAC with non-hex characters makes HexStringToByte return
                // null, and a MAC shorter than six bytes makes Array.Copy throw. Colons are
                // removed here, and spaces and dashes inside HexStringToByte, so
                // "01:02:03:04:05:06" gives six bytes.
                try
                {
                    // 获取参数
                    byte[] macBytes = Tool.HexStringToByte(mac.Replace(":", ""), 0);
                    IPAddress ip = IPAddress.Parse(DstIp);
                    IPAddress mask = IPAddress.Parse(Mask);
                    IPAddress gateway = IPAddress.Parse(Gateway);

                    // 转化数据
                    Array.Copy(macBytes, 0, buf, 0, 6);
                    // Bytes 6 and 7 fill the one-register port field. The full layout is MAC 0–5,
                    // port 6–7, IP 8–11, mask 12–15, gateway 16–19.
                    buf[6] = 0x01;
                    buf[7] = 0xF6;
                    Array.Copy(ip.GetAddressBytes(), 0, buf, 8, 4);
                    Array.Copy(mask.GetAddressBytes(), 0, buf, 12, 4);
                    Array.Copy(gateway.GetAddressBytes(), 0, buf, 16, 4);
                }
                catch
                {
                    comm.Disconnect();
                    comm.Dispose();
                    // The link is closed here because this return skips the cleanup after the
                    // write.
                    return ModbusErrEnum.MODBUS_ERR_DATA;
                }
                // The request writes 10 registers from REG_ADDR_MAC. If the first attempt returns
                // any error, it is sent once more and the second result is returned.
                lock (comm)
                {
                    // 设置到设备
                    err = _ModCmdExec.ModbusWriteMultiRegisters(comm, SerialBroadcastId, (ushort)RegMap.REG_ADDR_MAC, (ushort)((int)RegMap.REG_CNT_MAC + (int)RegMap.REG_CNT_PORT + (int)RegMap.REG_CNT_IP +
                        (int)RegMap.REG_CNT_MASK + (int)RegMap.REG_CNT_GATEWAY), buf);
                    // 该命令可能无响应，再执行一次
                    if (err != ModbusErrEnum.MODBUS_ERR_NONE)
                    {
                        // 设置到设备
                        err = _ModCmdExec.ModbusWriteMultiRegisters(comm, SerialBroadcastId, (ushort)RegMap.REG_ADDR_MAC, (ushort)((int)RegMap.REG_CNT_MAC + (int)RegMap.REG_CNT_PORT + (int)RegMap.REG_CNT_IP +
                            (int)RegMap.REG_CNT_MASK + (int)RegMap.REG_CNT_GATEWAY), buf);
                    }
                }
                comm.Disconnect();
                comm.Dispose();
            }
            return err;
        }
        /// <summary>
        /// 设置读写器的IP地址
        /// </summary>
        public static ModbusErrEnum RfidSetNetAddress(IPEndPoint LocalIPEP, string SrcIp, string mac, string DstIp, string Mask, string Gateway)
        {
            // The steps are the same as the overload above, with the link created on LocalIPEP.
            ModbusErrEnum err = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
            byte[] buf = new byte[(int)RegMap.REG_CNT_MAC * 2 + (int)RegMap.REG_CNT_PORT * 2 + (int)RegMap.REG_CNT_IP * 2 + (int)RegMap.REG_CNT_MASK * 2 + (int)RegMap.REG_CNT_GATEWAY * 2];
            _Communication comm = new _Udp(LocalIPEP);
            comm.Connect(SrcIp, DefaultUdpPort);
            comm.ModbusProtocol = UdpProtocol;
            if (comm != null && comm.GetConnectStat())
            {
                try
                {
                    // 获取参数
                    byte[] macBytes = Tool.HexStringToByte(mac.Replace(":", ""), 0);
                    IPAddress ip = IPAddress.Parse(DstIp);
                    IPAddress mask = IPAddress.Parse(Mask);
                    IPAddress gateway = IPAddress.Parse(Gateway);

                    // 转化数据
                    Array.Copy(macBytes, 0, buf, 0, 6);
                    buf[6] = 0x01;
                    buf[7] = 0xF6;
                    Array.Copy(ip.GetAddressBytes(), 0, buf, 8, 4);
                    Array.Copy(mask.GetAddressBytes(), 0, buf, 12, 4);
                    Array.Copy(gateway.GetAddressBytes(), 0, buf, 16, 4);
                }
                catch
                {
                    comm.Disconnect();
                    comm.Dispose();
                    return ModbusErrEnum.MODBUS_ERR_DATA;
                }
                lock (comm)
                {
                    // 设置到设备
                    err = _ModCmdExec.ModbusWriteMultiRegisters(comm, SerialBroadcastId, (ushort)RegMap.REG_ADDR_MAC, (ushort)((int)RegMap.REG_CNT_MAC + (int)RegMap.REG_CNT_PORT + (int)RegMap.REG_CNT_IP + (int)RegMap.REG_CNT_MASK + (int)RegMap.REG_CNT_GATEWAY), buf);
                    // 该命令可能无响应，再执行一次
                    if (err != ModbusErrEnum.MODBUS_ERR_NONE)
                    {
                        // 设置到设备
                        err = _ModCmdExec.ModbusWriteMultiRegisters(comm, SerialBroadcastId, (ushort)RegMap.REG_ADDR_MAC, (ushort)((int)RegMap.REG_CNT_MAC + (int)RegMap.REG_CNT_PORT + (int)RegMap.REG_CNT_IP + (int)RegMap.REG_CNT_MASK + (int)RegMap.REG_CNT_GATEWAY), buf);
                    }
                }
                comm.Disconnect();
                comm.Dispose();
            }
            return err;
        }
        /// <summary>
        /// 读取读写器寄存器信息
        /// </summary>
        public static ModbusErrEnum ReadRegisters(string DstIp, UInt16 RegAddr, UInt16 RegCnt, ref byte[] RegValue)
        {
            // ModbusReadRegisters fills RegValue with RegCnt registers starting at RegAddr. If the
            // link is not connected, no request is made, RegValue is left as passed and
            // MODBUS_ERR_DISCONNECTED is returned.
            ModbusErrEnum err = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
            _Communication comm = new _Udp();
            comm.Connect(DstIp, DefaultUdpPort);
            comm.ModbusProtocol = UdpProtocol;
            if (comm != null && comm.GetConnectStat())
            {
                err = _ModCmdExec.ModbusReadRegisters(comm, SerialBroadcastId, RegAddr, RegCnt, ref RegValue);
                comm.Disconnect();
                comm.Dispose();
            }
            return err;
        }
    }
}
