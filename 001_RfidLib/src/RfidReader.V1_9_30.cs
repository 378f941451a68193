/*
 * Drives RFID readers as a Modbus master over a serial port (RTU) or TCP/IP link and turns
 * register blocks into typed settings, tag data and inventory results. RfidConnect calls
 * CreateModbusMaster, which picks _Serial or _TcpIp by looking for "COM" in the address and
 * connects; it then reads device info, and the version prefix decides whether a GateWayIO object
 * is created for the gateway functions. Most register methods share one pattern: bail out with
 * MODBUS_ERR_DISCONNECTED when Commu is null or down, run one _ModCmdExec call while holding a
 * lock on Commu, then unpack big-endian bytes. For gateway devices, StartGateWaySync runs a
 * background loop that polls inputs into GateWay and pushes its outputs. GWCmdExec runs a
 * toggle-bit handshake through that shared GateWay state, and DestroyModbusMaster stops the loop
 * before it closes the link.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Net;

namespace RfidLib
{
    /// <summary>
    /// Each instance owns at most one link (Commu) and one gateway sync thread. The timeout
    /// accessors below are static and shared by all instances.
    /// </summary>
    public class RfidReader
    {
        #region 版本号
        public const string ApiVer = "V1.9.30";
        #endregion

        #region 设置获取超时时间
        /// <summary>
        /// 设置通信超时时间
        /// </summary>
        /// <param name="timeout">超时时间，ms为单位</param>
        public static void SetTimeout(int timeout)
        {
            // The value is stored in a static field of _ModCmdExec, so it changes the timeout for
            // every RfidReader instance and for every later command, not just this object's.
            _ModCmdExec.MODBUS_EXEC_TIMEOUT = timeout;
        }
        /// <summary>
        /// 获取通信超时时间
        /// </summary>
        /// <returns>超时时间，ms为单位</returns>
        public static int GetTimeout()
        {
            return _ModCmdExec.MODBUS_EXEC_TIMEOUT;
        }
        #endregion

        #region 常量
        /// <summary>
        /// 默认波特率
        /// </summary>
        public const int DefaultBaud = 115200;
        /// <summary>
        /// 默认以太网端口号
        /// </summary>
        public const int DefaultTcpPort = 502;
        /// <summary>
        /// UDP广播端口
        /// </summary>
        public const int DefaultUdpPort = 503;
        /// <summary>
        /// 以太网默认modbus地址
        /// </summary>
        public const byte TcpDefaultDeviceId = (byte)255;
        /// <summary>
        /// modbus主从通信从机广播ID
        /// </summary>
        public const byte SerialBroadcastId = (byte)0;
        /// <summary>
        /// 最大模块ID
        /// </summary>
        public const byte MaxDeviceId = 16;
        #endregion

        #region 串口主从IO扫描
        /// <summary>
        /// 连接地址
        /// </summary>
        public string ConnectAddr = "";
        /// <summary>
        /// Set only by RfidConnect when the device version matches a gateway model, and cleared by
        /// DestroyModbusMaster. While it is null, every GW* method and StartGateWaySync refuse to
        /// run.
        /// </summary>
        private GateWayIO GateWay = null;
        /// <summary>
        /// Only one sync thread is tracked. StartGateWaySync aborts any live one before replacing
        /// it, and StopGateWaySync aborts it and drops the reference.
        /// </summary>
        private Thread GateWaySyncThread = null;
        /// <summary>
        /// 遥控器IO状态
        /// </summary>
        public GateWayIO GateWayStat
        {
            get
            {
                // Returns the live object rather than a snapshot, so its fields keep changing
                // while the sync thread is running.
                return GateWay;
            }
        }
        #endregion

        #region 协议通信层
        /// <summary>
        /// Null whenever no link is open. It is also the lock object for every register command, so
        /// the sync thread's polling and callers' requests never put frames on the link at the same
        /// time.
        /// </summary>
        private _Communication Commu = null;
        /// <summary>
        /// Once true, _SetCommuProtocol stops replacing CommuProtocol with the transport's default,
        /// so a protocol chosen by the caller survives a reconnect.
        /// </summary>
        private bool CommuProtocolSpecified = false;
        /// <summary>
        /// Only a starting value: CreateModbusMaster overwrites it with RTU or TCP unless a
        /// protocol was chosen explicitly.
        /// </summary>
        private ModbusProtocolEnum CommuProtocol = ModbusProtocolEnum.MODBUS_PROTOCOL_RTU;
        /// <summary>
        /// 最后一次请求帧
        /// </summary>
        public string LastReqFrame
        {
            get
            {
                // After a disconnect Commu is null, so the frames of the closed link can no longer
                // be read and an empty string comes back.
                if (Commu == null)
                    return "";
                return Commu.LastReqFrame;
            }
        }
        /// <summary>
        /// 最后一次应答帧
        /// </summary>
        public string LastRespFrame
        {
            get
            {
                if (Commu == null)
                    return "";
                return Commu.LastRespFrame;
            }
        }
        #endregion

        /// <summary>
        /// 读写器信息
        /// </summary>
        private DeviceInfo _RfidInfo = new DeviceInfo();

        #region 重载构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public RfidReader()
        {
            
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="protocol">Modbus协议类型</param>
        private RfidReader(ModbusProtocolEnum protocol)
        {
            // Commu is still null here, so this only stores the protocol; the flag is still false
            // at that point, which lets _SetCommuProtocol accept the value.
            _SetCommuProtocol(protocol);
            // Set after the call above, so later CreateModbusMaster calls keep this protocol
            // instead of the transport default.
            CommuProtocolSpecified = true;
        }
        #endregion

        #region Modbus协议选择
        /// <summary>
        /// 设置通信协议
        /// </summary>
        public void SetCommuProtocol(ModbusProtocolEnum protocol)
        {
            CommuProtocol = protocol;
            CommuProtocolSpecified = true;
            // Applies the choice at once to an open link; with no link, it is applied when
            // CreateModbusMaster creates one.
            if (Commu != null)
                Commu.ModbusProtocol = protocol;
        }
        /// <summary>
        /// 协议选择功能内部运行函数
        /// </summary>
        private void _SetCommuProtocol(ModbusProtocolEnum protocol)
        {
            // Here the argument is only the transport's default, which gives way to any explicit
            // choice.
            if (!CommuProtocolSpecified)
            {
                CommuProtocol = protocol;
            }
            // The link always gets CommuProtocol, whichever of the two values won.
            if (Commu != null)
                Commu.ModbusProtocol = CommuProtocol;
        }
        #endregion

        #region Modbus建立和释放连接
        /// <summary>
        /// 创建Modbus连接
        /// </summary>
        /// <param name="addr">地址</param>
        /// <param name="baud_port">波特率或以太网端口</param>
        /// <returns>true，成功；false，失败</returns>
        public bool CreateModbusMaster(string addr, int baud_port)
        {
            //已建立连接，先释放掉
            DestroyModbusMaster();
            //创建连接
            if (Commu == null)
            {
                // Case-insensitive, as in RfidConnect, so "com3" is a serial port too.
                if (addr.ToUpper().Contains("COM"))
                {
                    // Any address containing "COM" (any case) is treated as a serial port, and
                    // baud_port is then a baud rate.
                    Commu = new _Serial();
                    _SetCommuProtocol(ModbusProtocolEnum.MODBUS_PROTOCOL_RTU);
                }
                else
                {
                    // Every other address goes to the TCP/IP transport, and baud_port is then the
                    // port number.
                    Commu = new _TcpIp();
                    _SetCommuProtocol(ModbusProtocolEnum.MODBUS_PROTOCOL_TCP);
                }
            }
            //开启连接
            if (Commu.Connect(addr, baud_port))
            {
                // ConnectAddr changes only on success. The gateway sync thread later uses it as
                // the target of UDP reads.
                ConnectAddr = addr;
                return true;
            }
            else
            {
                // On failure the half-built link is disposed and nulled, so later calls report
                // MODBUS_ERR_DISCONNECTED instead of using a dead transport.
                Commu.Dispose();
                Commu = null;
                return false;
            }
        }
        /// <summary>
        /// 释放Modbus连接
        /// </summary>
        public void DestroyModbusMaster()
        {
            // The sync thread is stopped before the link is closed, as the loop dereferences Commu.
            // GateWay is cleared so that gateway calls report a disconnect until the next
            // RfidConnect.
            StopGateWaySync();
            if (Commu != null)
            {
                Commu.Disconnect();
                Commu.Dispose();
                Commu = null;
            }
            GateWay = null;
        }
        #endregion
        #region 创建和释放Rfid读写器连接
        /// <summary>
        /// 连接Rfid读写器（适用于快速集成项目开发）
        /// </summary>
        /// <param name="addr">地址串口：xxxCOMx，以太网：IP地址</param>
        /// <returns>true，成功；false，失败</returns>
        public bool RfidConnect(string addr)
        {
            // Only this overload catches exceptions. A null addr makes ToUpper throw, and that
            // comes back as false, as does any exception raised further down the connect path.
            try
            {
                if (addr.ToUpper().Contains("COM"))
                {
                    return RfidConnect(addr, DefaultBaud);//默认115200
                }
                else
                {
                    return RfidConnect(addr, DefaultTcpPort);//默认502
                }
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 连接Rfid读写器
        /// </summary>
        /// <param name="addr">地址串口：xxxCOMx，以太网：IP地址</param>
        /// <param name="baud_port">波特率或以太网端口</param>
        /// <returns>true，成功；false，失败</returns>
        public bool RfidConnect(string addr, int baud_port)
        {
            // Opening the link is not enough: the device must also answer the device info read,
            // and otherwise the link is torn down again below.
            if (CreateModbusMaster(addr, baud_port))
            {
                // Reads into the _RfidInfo field with device ID 0, so the last connected device's
                // info stays on the instance.
                if (this.RfidGetDeviceInfo(ref _RfidInfo) == ModbusErrEnum.MODBUS_ERR_NONE)
                {
                    // Gateway support is decided from the version string alone. Example: "41…" or
                    // "7…" creates a GateWayIO, while any other prefix leaves GateWay null, so the
                    // GW* calls report disconnected.
                    if (//20模块读写器
                       _RfidInfo.Version.Substring(0, 2) == "40"
                       || _RfidInfo.Version.Substring(0, 2) == "41"
                       || _RfidInfo.Version.Substring(0, 2) == "42"
                       //30模块远距离
                       || _RfidInfo.Version.Substring(0, 1) == "6"
                       || _RfidInfo.Version.Substring(0, 1) == "7"
                       )
                        GateWay = new GateWayIO(_RfidInfo.Version);
                    // Returns true even when no GateWayIO was created; only the GW* calls tell the
                    // two cases apart.
                    return true;
                }
            }
            // Reached when either the connect or the info read failed. Clearing everything here
            // means a failed attempt leaves no half-open link.
            DestroyModbusMaster();
            return false;
        }
        /// <summary>
        /// 断开连接Rfid读写器
        /// </summary>
        public void RfidDisconnect()
        {
            DestroyModbusMaster();
        }
        #endregion

        #region 读写器公共功能
        /// <summary>
        /// 获取Modbus主机串口和以太网连接状态
        /// </summary>
        /// <returns>true，已连接；false，异常</returns>
        public bool GetConnectionStat()
        {
            if (Commu == null)
                return false;
            // Reports the transport's own view of the connection; a reader that stopped answering
            // shows up only when a command fails.
            return Commu.GetConnectStat();
        }
        /// <summary>
        /// 获取读写器基本信息
        /// </summary>
        /// <param name="Info">基本信息</param>
        /// <returns>Modbus异常码</returns>
        public ModbusErrEnum RfidGetDeviceInfo(ref DeviceInfo Info)
        {
            // Device ID 0 is the value documented for a reader attached directly to the host.
            return this.RfidGetDeviceInfo(0, ref Info);
        }
        /// <summary>
        /// 获取读写器基本信息
        /// </summary>
        /// <param name="DeviceId">主机连接读写器时 0 固定，总线连接读写器时为读写器ID</param>
        /// <param name="Info">基本信息</param>
        /// <returns>Modbus异常码</returns>
        public ModbusErrEnum RfidGetDeviceInfo(byte DeviceId, ref DeviceInfo Info)
        {
            // Starts as DISCONNECTED so the early return below reports that without a separate
            // assignment.
            ModbusErrEnum ErrCode = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
            //检查串口是否断开
            if (Commu == null || !Commu.GetConnectStat())
                return ErrCode;
            //读状态数据
            byte[] RegValue = new byte[256];
            // Holding the link lock for the whole request and response keeps the sync thread's
            // traffic out of this exchange.
            lock (Commu)
            {
                // 40 registers from 0xF100 come back as 80 bytes, which easily fits the 256-byte
                // buffer.
                ErrCode = _ModCmdExec.ModbusReadRegisters(Commu, (byte)DeviceId, 0xF100, 40, ref RegValue);
            }
            //转换
            if (ErrCode == ModbusErrEnum.MODBUS_ERR_NONE)
            {
                // A caller may pass null and get a new object, or pass an existing one and have it
                // filled in place. On failure Info is left untouched.
                if (Info == null)
                    Info = new DeviceInfo();
                // The 80 passed with the buffer equals the byte count of the 40 registers just
                // read.
                ReaderParaConvert.ConvertArrayToDeviceInfo(RegValue, 80, ref Info);
            }
            return ErrCode;
        }
        /// <summary>
        /// 读写器以太网连接状态查询
        /// 注：（仅支持读写器未通过广播以前的连接状态查询，适用于快速集成项目开发）
        /// </summary>
        /// <returns>读写器信息集合</returns>
        public static List<DeviceInfo> RfidGetDeviceInfo()
        {
            // Static and independent of any instance's link; it only delegates to RfidReaderUdp.
            return RfidReaderUdp.RfidGetDeviceInfo();
        }
        /// <summary>
        /// 获取射频模块映射读写器基本信息
        /// </summary>
        /// <param name="Info">基本信息</param>
        /// <returns>Modbus异常码</returns>
        public ModbusErrEnum RfidGetModuleInfo(ref ModuleInfo Info)
        {
            return RfidGetModuleInfo(0, ref Info);
        }
        /// <summary>
        /// 获取射频模块映射读写器基本信息
        /// </summary>
        /// <param name="DeviceId">主机连接读写器时 0 固定，总线连接读写器时为读写器ID</param>
        /// <param name="Info">基本信息</param>
        /// <returns>Modbus异常码</returns>
        public ModbusErrEnum RfidGetModuleInfo(byte DeviceId, ref ModuleInfo Info)
        {
            ModbusErrEnum ErrCode = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
            //检查串口是否断开
            if (Commu == null || !Commu.GetConnectStat())
                return ErrCode;
            //读状态数据
            byte[] RegValue = new byte[256];
            lock (Commu)
            {
                // 10 registers from 0xF600 are 20 bytes, which the converter parses from offset 0.
                ErrCode = _ModCmdExec.ModbusReadRegisters(Commu, (byte)DeviceId, 0xF600, 10, ref RegValue);
            }
            //转换
            if (ErrCode == ModbusErrEnum.MODBUS_ERR_NONE)
            {
                if (Info == null)
                    Info = new ModuleInfo();
                ReaderParaConvert.ConvertArrayToModuleInfo(RegValue, 0, ref Info);
            }
            return ErrCode;
        }
        /// <summary>
        /// 获取射频模块映射读写器协议栈信息
        /// </summary>
        /// <param name="Info">协议栈信息</param>
        /// <returns>Modbus异常码</returns>
        public ModbusErrEnum RfidGetProtoStackInfo(ref ProtocolStackInfo Info)
        {
            return RfidGetProtoStackInfo(0, ref Info);
        }
        /// <summary>
        /// 获取射频模块映射读写器协议栈信息
        /// </summary>
        /// <param name="DeviceId">主机连接读写器时 0 固定，总线连接读写器时为读写器ID</param>
        /// <param name="Info">协议栈信息</param>
        /// <returns>Modbus异常码</returns>
        public ModbusErrEnum RfidGetProtoStackInfo(byte DeviceId, ref ProtocolStackInfo Info)
        {
            ModbusErrEnum ErrCode = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
            //检查串口是否断开
            if (Commu == null || !Commu.GetConnectStat())
                return ErrCode;
            //读状态数据
            byte[] RegValue = new byte[256];
            lock (Commu)
            {
                // 70 registers from 0xF700 are 140 bytes, parsed from offset 0.
                ErrCode = _ModCmdExec.ModbusReadRegisters(Commu, (byte)DeviceId, 0xF700, 70, ref RegValue);
            }
            //转换
            if (ErrCode == ModbusErrEnum.MODBUS_ERR_NONE)
            {
                if (Info == null)
                    Info = new ProtocolStackInfo();
                ReaderParaConvert.ConvertArrayToStackInfo(RegValue, 0, ref Info);
            }
            return ErrCode;
        }
        /// <summary>
        /// 获取工作模式参数
        /// </summary>
        /// <param name="DeviceId">主机连接读写器时 0 固定，总线连接读写器时为读写器ID</param>
        /// <param name="Cfg">工作参数配置</param>
        /// <returns>Modbus异常码</returns>
        public ModbusErrEnum RfidGetWorkMode(byte DeviceId, ref WorkModeCfg Cfg)
        {
            ModbusErrEnum ErrCode = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
            //检查串口是否断开
            if (Commu == null || !Commu.GetConnectStat())
                return ErrCode;
            //读状态数据
            byte[] RegValue = new byte[256];
            lock (Commu)
            {
                // Each register arrives as two bytes, high byte first, so register n sits at
                // RegValue[2n] and RegValue[2n+1].
                ErrCode = _ModCmdExec.ModbusReadRegisters(Commu, (byte)DeviceId, 0xF200, 9, ref RegValue);
            }
            //转换
            if (ErrCode == ModbusErrEnum.MODBUS_ERR_NONE)
            {
                if (Cfg == null)
                    Cfg = new WorkModeCfg();
                // The mode sits in the low byte of register 0; the high byte at RegValue[0] is not
                // used.
                Cfg.Mode = (WorkModeEnum)RegValue[1];
                Cfg.CacheTime = RegValue[2];
                // Builds register 1 big-endian: bytes 0x01, 0x2C give a CacheTime of 300.
                Cfg.CacheTime = (ushort)((Cfg.CacheTime << 8) | RegValue[3]);
                // The bank is the low byte of register 2.
                Cfg.Bank = (BankEnum)RegValue[5];
                Cfg.ReadAddress = RegValue[6];
                // ReadAddress is register 3, joined big-endian like CacheTime.
                Cfg.ReadAddress = (ushort)((Cfg.ReadAddress << 8) | RegValue[7]);
                Cfg.ReadCount = RegValue[8];
                // ReadCount is register 4.
                Cfg.ReadCount = (ushort)((Cfg.ReadCount << 8) | RegValue[9]);
                // The endian selector is the low byte of register 5.
                Cfg.DataEndian = (DataEndianEnum)RegValue[11];
                // Register 6's low byte holds flags: bit 0 is ReadCheck and bit 1 is WriteCheck,
                // so 0x03 sets both and 0x02 sets only WriteCheck.
                Cfg.ReadCheck = (RegValue[13] & 0x01) == 0x01;
                Cfg.WriteCheck = (RegValue[13] & 0x02) == 0x02;
            }
            return ErrCode;
        }
        /// <summary>
        /// 设置Modbus设备ID
        /// </summary>
        /// <param name="SourDeviceId">主机连接读写器时 0 固定，总线连接读写器时为读写器ID</param>
        /// <param name="DstDeviceId">设置读写器ID</param>
        /// <returns>Modbus异常码</returns>
        public ModbusErrEnum RfidSetDeviceId(byte SourDeviceId, byte DstDeviceId)
        {
            // The checks run in order: link, transport, then range. On TCP the call returns
            // UNSUPPORT even when the ID is out of range.
            ModbusErrEnum ErrCode = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
            //检查串口是否断开
            if (Commu == null || !Commu.GetConnectStat())
                return ErrCode;
            //以太网下不支持
            if (Commu.CommuType != CommuTypEnum.COMMU_TYP_SERIAL)
                return ModbusErrEnum.MODBUS_ERR_UNSUPPORT;
            //范围判断
            if (DstDeviceId > MaxDeviceId || DstDeviceId == 0)
                return ModbusErrEnum.MODBUS_ERR_DATA;
            //设置
            lock (Commu)
            {
                // The request goes to the current ID (SourDeviceId), and the new ID is written
                // into register 0xF1A6.
                ErrCode = _ModCmdExec.ModbusWriteSingleRegister(Commu, SourDeviceId, 0xF1A6, (ushort)DstDeviceId);
            }
            return ErrCode;
        }
        /// <summary>
        /// 设置波特率
        /// </summary>
        /// <param name="DeviceId">0固定；设备ID</param>
        /// <param name="baudrate">波特率： 9600 19200 38400 57600 115200</param>
        public ModbusErrEnum RfidSetBaudrate(byte DeviceId, int baudrate)
        {
            // Serial links only. The rate is not checked against the listed values; it is cast to
            // ushort and written to register 0xF1A7.
            ModbusErrEnum ErrCode = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
            //检查串口是否断开
            if (Commu == null || !Commu.GetConnectStat())
                return ErrCode;
            //以太网下不支持
            if (Commu.CommuType != CommuTypEnum.COMMU_TYP_SERIAL)
                return ModbusErrEnum.MODBUS_ERR_UNSUPPORT;
            //设置
            lock (Commu)
            {
                ErrCode = _ModCmdExec.ModbusWriteSingleRegister(Commu, DeviceId, 0xF1A7, (ushort)baudrate);
            }
            return ErrCode;
        }
        /// <summary>
        /// 设置网络参数
        /// </summary>
        /// <param name="Ip">IP地址 "192.168.1.179"</param>
        /// <param name="Mask">子网掩码 "255.255.255.0"</param>
        /// <param name="Gateway">网关 "192.168.1.1"</param>
        public ModbusErrEnum RfidSetNetAddress(string Ip, string Mask, string Gateway)
        {
            // The 16-byte buffer holds the 12 address bytes plus spare; only 6 registers (12
            // bytes) are sent.
            ModbusErrEnum ErrCode = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
            byte[] RegValue = new byte[16];
            //检查串口是否断开
            if (Commu == null || !Commu.GetConnectStat())
                return ErrCode;
            //非以太网下不支持
            if (Commu.CommuType != CommuTypEnum.COMMU_TYP_TCPIP)
                return ModbusErrEnum.MODBUS_ERR_UNSUPPORT;
            //赋值
            IPAddress ipaddr;
            IPAddress ipMask;
            IPAddress ipGateway;
            try
            {
                // Any address that fails to parse throws, and the catch turns that into
                // MODBUS_ERR_DATA before anything is sent.
                ipaddr = IPAddress.Parse(Ip);
                ipMask = IPAddress.Parse(Mask);
                ipGateway = IPAddress.Parse(Gateway);
                Array.Copy((Array)ipaddr.GetAddressBytes(), 0, (Array)RegValue, 0, 4);
                Array.Copy((Array)ipMask.GetAddressBytes(), 0, (Array)RegValue, 4, 4);
                Array.Copy((Array)ipGateway.GetAddressBytes(), 0, (Array)RegValue, 8, 4);
            }
            catch
            {
                return ModbusErrEnum.MODBUS_ERR_DATA;
            }
            //写
            lock (Commu)
            {
                // Always addressed to TcpDefaultDeviceId (255), the default Ethernet Modbus
                // address, rather than to a caller-supplied ID.
                ErrCode = _ModCmdExec.ModbusWriteMultiRegisters(Commu, TcpDefaultDeviceId, 0xF1A0, 6, RegValue);
            }
            return ErrCode;
        }
        /// <summary>
        /// 设置工作模式
        /// </summary>
        /// <param name="DeviceId">0固定；设备ID</param>
        /// <param name="Workmode">工作参数配置</param>
        /// <returns>Modbus错误代码</returns>
        public ModbusErrEnum RfidSetWorkmode(byte DeviceId, WorkModeCfg Workmode)
        {
            // Writes the same register layout RfidGetWorkMode reads, but only the first 7
            // registers (14 bytes) of it.
            ModbusErrEnum ErrCode = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
            byte[] vr = new byte[16];
            //检查串口是否断开
            if (Commu == null || !Commu.GetConnectStat())
                return ErrCode;
            //赋值
            vr[0] = 0;
            vr[1] = (byte)Workmode.Mode;
            // CacheTime is split big-endian: 300 gives vr[2]=0x01 and vr[3]=0x2C.
            vr[2] = (byte)((Workmode.CacheTime >> 8) & 0xff);
            vr[3] = (byte)((Workmode.CacheTime) & 0xff);
            vr[4] = 0;
            vr[5] = (byte)Workmode.Bank;
            vr[6] = (byte)((Workmode.ReadAddress >> 8) & 0xff);
            vr[7] = (byte)((Workmode.ReadAddress) & 0xff);
            vr[8] = (byte)((Workmode.ReadCount >> 8) & 0xff);
            vr[9] = (byte)((Workmode.ReadCount) & 0xff);
            vr[10]= 0;
            vr[11]= (byte)(Workmode.DataEndian);
            vr[12]= 0;
            vr[13] = 0;
            // Flag bits mirror the reader side: ReadCheck is bit 0 and WriteCheck is bit 1 of
            // register 6's low byte.
            vr[13] |= (byte)(Workmode.ReadCheck ? 0x01 : 0x00);
            vr[13] |= (byte)(Workmode.WriteCheck ? 0x02 : 0x00);
            //写
            lock (Commu)
            {
                // Sent to the caller's DeviceId, starting at 0xF200 as in the read.
                ErrCode = _ModCmdExec.ModbusWriteMultiRegisters(Commu, DeviceId, 0xF200, 7, vr);
            }
            return ErrCode;
        }
        /// <summary>
        /// 设置射频映射协议：自动、ISO18000-6C协议、ISO18000-6B协议
        /// </summary>
        /// <param name="DeviceId">0固定；设备ID</param>
        /// <param name="Protocol">射频协议</param>
        /// <returns>Modbus错误代码</returns>
        public ModbusErrEnum SetRfidProtocol(byte DeviceId, RfidProtocolEnum Protocol)
        {
            ModbusErrEnum ErrCode = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
            // One register: a zero high byte, then the protocol value as the low byte.
            byte[] vr = new byte[2];
            //检查串口是否断开
            if (Commu == null || !Commu.GetConnectStat())
                return ErrCode;
            //赋值
            vr[0] = 0;
            vr[1] = (byte)Protocol;
            //写
            lock (Commu)
            {
                // Register 0xF300 is written with the multi-register function even though it is a
                // single register.
                ErrCode = _ModCmdExec.ModbusWriteMultiRegisters(Commu, DeviceId, 0xF300, 1, vr);
            }
            return ErrCode;
        }
        /// <summary>
        /// 读取读写器状态寄存器
        /// </summary>
        /// <param name="DeviceId">0固定；设备ID</param>
        /// <param name="Stat">状态信息</param>
        /// <returns>Modbus错误代码</returns>
        public ModbusErrEnum RfidGetStat(byte DeviceId, ref RfidStat Stat)
        {
            // The first read covers 4 status registers at 0xF000: status word, error code, read
            // address and read count.
            ModbusErrEnum ErrCode = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
            //检查串口是否断开
            if (Commu == null || !Commu.GetConnectStat())
                return ErrCode;
            //读取状态
            byte[] ReqData = new byte[256];
            lock (Commu)
            {
                ErrCode = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, 0xF000, 4, ref ReqData);
            }
            //解析
            if (ErrCode == ModbusErrEnum.MODBUS_ERR_NONE)
            {
                if (Stat == null)
                    Stat = new RfidStat();
                // The status word is joined big-endian and handed to RfidStat.SetStat, which sets
                // DataCached and the other flags.
                UInt16 temp = ReqData[0];
                temp = (UInt16)((temp << 8) | ReqData[1]);
                Stat.SetStat(temp);
                Stat.ErrCode = ReqData[2];
                Stat.ErrCode = (UInt16)((Stat.ErrCode << 8) | ReqData[3]);
                Stat.ReadAddr = ReqData[4];
                Stat.ReadAddr = (UInt16)((Stat.ReadAddr << 8) | ReqData[5]);
                Stat.ReadCnt = ReqData[6];
                Stat.ReadCnt = (UInt16)((Stat.ReadCnt << 8) | ReqData[7]);
                // With cached data, two more reads follow, each with its own lock, so other
                // requests may run between them.
                if (Stat.DataCached)
                {
                    lock (Commu)
                    {
                        // 0x78 registers (120, that is 240 bytes) from 0xF004 land in the same
                        // 256-byte buffer, overwriting the status bytes that were already parsed.
                        ErrCode = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, 0xF004, 0x78, ref ReqData);
                    }
                    if (ErrCode == ModbusErrEnum.MODBUS_ERR_NONE)
                    {
                        // With a read count of 0 the first 8 bytes are formatted without
                        // separators; otherwise ReadCnt words become ReadCnt*2 bytes separated by
                        // spaces, so 3 gives six bytes like "01 02 03 04 05 06".
                        if (Stat.ReadCnt == 0)
                        {
                            Stat.CachedDataHex = Tool.ByteToHexString(ReqData, 0, 8, "");
                        }
                        else
                        {
                            Stat.CachedDataHex = Tool.ByteToHexString(ReqData, 0, Stat.ReadCnt * 2, " ");
                        }
                        lock (Commu)
                        {
                            // The status is read again after the cache read to refresh the status
                            // flags and error code. ReadAddr and ReadCnt keep the values from the
                            // first read.
                            ErrCode = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, 0xF000, 4, ref ReqData);
                        }
                        if (ErrCode == ModbusErrEnum.MODBUS_ERR_NONE)
                        {
                            temp = ReqData[0];
                            temp = (UInt16)((temp << 8) | ReqData[1]);
                            Stat.SetStat(temp);
                            Stat.ErrCode = ReqData[2];
                            Stat.ErrCode = (UInt16)((Stat.ErrCode << 8) | ReqData[3]);
                        }
                    }
                }
            }
            // Returns the code of the last read made, so a failure in a follow-up read is reported
            // even though the first read already filled Stat.
            return ErrCode;
        }
        #endregion

        #region Modbus底层通信
        /// <summary>
        /// Modbus多寄存器写操作
        /// </summary>
        /// <param name="DeviceId">0固定；设备ID</param>
        /// <param name="RegAddr">寄存器首地址</param>
        /// <param name="RegCnt">寄存器长度</param>
        /// <param name="RegValue">写值</param>
        /// <returns>Modbus错误代码</returns>
        public ModbusErrEnum ModbusWriteMultiRegisters(byte DeviceId, ushort RegAddr, ushort RegCnt, byte[] RegValue)
        {
            // Raw passthrough with no range checks: RegValue must hold at least RegCnt*2 bytes for
            // the values sent.
            if (Commu == null || !Commu.GetConnectStat())
                return ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
            lock (Commu)
            {
                return _ModCmdExec.ModbusWriteMultiRegisters(Commu, DeviceId, RegAddr, RegCnt, RegValue);
            }
        }
        /// <summary>
        /// Modbus多寄存器读操作
        /// </summary>
        /// <param name="DeviceId">0固定；设备ID</param>
        /// <param name="RegAddr">寄存器首地址</param>
        /// <param name="RegCnt">寄存器长度</param>
        /// <param name="RegValue">读取值</param>
        /// <returns>Modbus错误代码</returns>
        public ModbusErrEnum ModbusReadMultiRegisters(byte DeviceId, ushort RegAddr, ushort RegCnt, ref byte[] RegValue)
        {
            // The gateway sync thread uses this too, so its polling takes the same Commu lock as
            // user calls.
            if (Commu == null || !Commu.GetConnectStat())
                return ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
            lock (Commu)
            {
                return _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, RegAddr, RegCnt, ref RegValue);
            }
        }
        #endregion

        #region 射频通信
        /// <summary>
        /// 读取电子标签信息
        /// </summary>
        /// <param name="DeviceId">0固定；设备ID</param>
        /// <param name="Info">电子标签信息，传入对象不为null则解析结果写入该对象成员；为null则创建新对象并解析，作为函数返回值</param>
        /// <returns>Modbus错误代码</returns>
        public ModbusErrEnum RfidGetTagInfo(byte DeviceId, ref TagInfo Info)
        {
            ModbusErrEnum ErrCode = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
            //检查串口是否断开
            if (Commu == null || !Commu.GetConnectStat())
                return ErrCode;
            //读取
            byte[] ReqData = new byte[16];
            lock (Commu)
            {
                // 5 registers from 0xE000 give 10 bytes: an 8-byte UID followed by a 2-byte user
                // memory size.
                ErrCode = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, 0xE000, 5, ref ReqData);
            }
            //解析
            if (ErrCode == ModbusErrEnum.MODBUS_ERR_NONE)
            {
                if (Info == null)
                    Info = new TagInfo();
                // Copies into the existing Info.UidByt array, which must hold at least 8 bytes.
                Array.Copy((Array)ReqData, (Array)Info.UidByt, 8);
                Info.UidStr = Tool.ByteToHexString(Info.UidByt, 0, 8, "");
                Info.UserMemSize = ReqData[8];
                // The size is joined big-endian: bytes 0x00, 0x70 give 112.
                Info.UserMemSize = (Info.UserMemSize << 8) | ReqData[9];
            }
            return ErrCode;
        }
        /// <summary>
        /// 读取ISO14443A标签信息
        /// </summary>
        /// <param name="DeviceId">0固定；设备ID</param>
        /// <param name="Info">电子标签信息，传入对象不为null则解析结果写入该对象成员；为null则创建新对象并解析，作为函数返回值</param>
        /// <returns>Modbus错误代码</returns>
        public ModbusErrEnum RfidGetTagInfo_14443A(byte DeviceId, ref TagInfo_14443A Info)
        {
            ModbusErrEnum ErrCode = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
            //检查串口是否断开
            if (Commu == null || !Commu.GetConnectStat())
                return ErrCode;
            //读取
            byte[] ReqData = new byte[16];
            lock (Commu)
            {
                // 7 registers from 0xE100 give 14 bytes: SAK at byte 1, UID length at byte 3, UID
                // from byte 4.
                ErrCode = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, 0xE100, 7, ref ReqData);
            }
            //解析
            if (ErrCode == ModbusErrEnum.MODBUS_ERR_NONE)
            {
                if (Info == null)
                    Info = new TagInfo_14443A();
                Info.SAK = ReqData[1];
                // Only the ISO 14443A UID sizes 4, 7 and 10 are accepted. A 10-byte UID fills
                // bytes 4 to 13, exactly the 14 bytes read.
                if (ReqData[3] == 4 || ReqData[3] == 7 || ReqData[3] == 10)
                {
                    Info.UidByt = new byte[ReqData[3]];
                    Array.Copy((Array)ReqData, 4, Info.UidByt, 0, Info.UidByt.Length);
                    Info.UidStr = Tool.ByteToHexString(Info.UidByt, 0, Info.UidByt.Length, "");
                }
                else
                    ErrCode = ModbusErrEnum.MODBUS_ERR_DATA;
            }
            return ErrCode;
        }
        /// <summary>
        /// 读取ISO14443A标签记录信息
        /// </summary>
        /// <param name="DeviceId">0固定；设备ID</param>
        /// <param name="Count">标签数量</param>
        /// <returns>标签信息集合，失败时为null</returns>
        public TagInfo_14443A[] RfidGetTagRecord_14443A(byte DeviceId, int Count)
        {
            // Returns null both when the link is down and when the read fails, so callers cannot
            // tell the two apart.
            ModbusErrEnum ErrCode = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
            int count = Count;
            //检查串口是否断开
            if (Commu == null || !Commu.GetConnectStat())
                return null;
            //检查数量
            if (count > 5)
                count = 5;
            //开始读取
            byte[] ReqData = new byte[100];
            lock (Commu)
            {
                // 35 registers from 0xE107 give 70 bytes, that is 5 records of 14 bytes each, read
                // in full whatever Count is.
                ErrCode = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, 0xE107, 35, ref ReqData);
            }
            //解析
            if (ErrCode == ModbusErrEnum.MODBUS_ERR_NONE)
            {
                TagInfo_14443A[] Infos = new TagInfo_14443A[count];
                for (int i = 0; i < count; i++)
                {
                    // Record i starts at i*14. Example: for i = 2 the SAK is at byte 29, the
                    // length at byte 31 and the UID from byte 32.
                    int UidLen = ReqData[3 + i * 14];
                    Infos[i] = new TagInfo_14443A();
                    // A record with an invalid length stays in the array as an empty
                    // TagInfo_14443A rather than being dropped or failing the call.
                    if (UidLen == 4 || UidLen == 7 || UidLen == 10)
                    {
                        Infos[i].SAK = ReqData[1 + i * 14];
                        Infos[i].UidByt = new byte[UidLen];
                        Array.Copy((Array)ReqData, 4 + i * 14, Infos[i].UidByt, 0, Infos[i].UidByt.Length);
                        Infos[i].UidStr = Tool.ByteToHexString(Infos[i].UidByt, 0, Infos[i].UidByt.Length, "");
                    }

                }
                return Infos;
            }
            else
                return null;
        }
        /// <summary>
        /// 读取电子标签用户区数据
        /// </summary>
        /// <param name="DeviceId">0固定；设备ID</param>
        /// <param name="ReadAddr">读取地址</param>
        /// <param name="ReadCnt">读取的字数</param>
        /// <param name="Data">读取数据</param>
        /// <returns>Modbus错误代码</returns>
        public ModbusErrEnum RfidReadUserData(byte DeviceId, ushort ReadAddr, ushort ReadCnt, ref byte[] Data)
        {
            ModbusErrEnum ErrCode = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
            //检查串口是否断开
            if (Commu == null || !Commu.GetConnectStat())
                return ErrCode;
            //检测地址和长度
            if (ReadAddr + ReadCnt > 4096)
                return ModbusErrEnum.MODBUS_ERR_PARAM;
            //检测Data合法性
            if (Data == null || Data.Length < (ReadCnt * 2))
                Data = new byte[ReadCnt * 2];
            //开始读取
            lock (Commu)
            {
                // The tag word address is used directly as the Modbus register address.
                ErrCode = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, ReadAddr, ReadCnt, ref Data);
            }
            return ErrCode;
        }
        /// <summary>
        /// 写电子标签用户区数据
        /// </summary>
        /// <param name="DeviceId">0固定；设备ID</param>
        /// <param name="WriteAddr">写标签用户区的地址</param>
        /// <param name="WriteCnt">写标签用户区字数</param>
        /// <param name="Data">写入的数据</param>
        /// <returns>Modbus错误代码</returns>
        public ModbusErrEnum RfidWriteUserData(byte DeviceId, ushort WriteAddr, ushort WriteCnt, byte[] Data)
        {
            ModbusErrEnum ErrCode = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
            //检查串口是否断开
            if (Commu == null || !Commu.GetConnectStat())
                return ErrCode;
            //检测地址和长度
            if (WriteAddr + WriteCnt > 4096)
                return ModbusErrEnum.MODBUS_ERR_PARAM;
            //检测Data合法性
            if (Data == null || Data.Length < (WriteCnt * 2))
                return ModbusErrEnum.MODBUS_ERR_PARAM;
            //开始写入
            lock (Commu)
            {
                ErrCode = _ModCmdExec.ModbusWriteMultiRegisters(Commu, DeviceId, WriteAddr, WriteCnt, Data);
            }
            return ErrCode;
        }
        #endregion

        #region 开关量通信
        /// <summary>
        /// 开启线程扫描开关量设备
        /// </summary>
        /// <param name="ctrl">是否使能开关量输出</param>
        /// <returns>true，成功；false，失败</returns>
        public bool StartGateWaySync(bool ctrl)
        {
            // Needs both a gateway device (set by RfidConnect) and a live link.
            if (GateWay == null || !GetConnectionStat())
                return false;
            //线程异常时退出旧的
            if (GateWaySyncThread != null && GateWaySyncThread.IsAlive)
            {
                // A running loop is aborted so that only one thread ever polls this reader.
                GateWaySyncThread.Abort();
            }
            //启动线程
            GateWaySyncThread = new Thread(GateWaySyncHandle);
            // Background, so a running sync loop does not keep the process alive at exit.
            GateWaySyncThread.IsBackground = true;
            GateWaySyncThread.Start();
            // The loop reads this flag on every pass. false makes TCP links poll inputs over UDP
            // and stops output writes.
            GateWay.RfidCtrlEnabled = ctrl;
            return true;
        }
        /// <summary>
        /// 开启线程扫描开关量设备
        /// </summary>
        /// <param name="ip">读远距离IP</param>
        /// <returns>true，成功；false，失败</returns>
        public bool StartGateWaySync(string ip)
        {
            // The loop copies ConnectAddr when it starts, so the address must be set before the
            // call below starts the thread.
            ConnectAddr = ip;
            return StartGateWaySync(false);
        }
        /// <summary>
        /// 退出扫描开关量设备线程
        /// </summary>
        public void StopGateWaySync()
        {
            //线程异常时退出旧的
            if (GateWaySyncThread != null && GateWaySyncThread.IsAlive)
            {
                // DestroyModbusMaster calls this first, so the loop no longer touches Commu once
                // the link is closed.
                GateWaySyncThread.Abort();
            }
            GateWaySyncThread = null;
        }
        /// <summary>
        /// 线程函数
        /// </summary>
        /// <param name="obj">未使用</param>
        private void GateWaySyncHandle(object obj)
        {
            // The check runs once, at thread start; after that the loop runs until the thread is
            // aborted.
            if (GateWay == null || !GetConnectionStat())
                return;
            //命令缓存
            byte[] OutBuf = new byte[130];
            // A local copy, so changing ConnectAddr later does not retarget a running loop.
            string connectAddr = ConnectAddr;
            while (true)
            {
                //读取开关量输入数据
                if (GateWay.RfidCtrlEnabled || Commu.CommuType == CommuTypEnum.COMMU_TYP_SERIAL)
                {
                    // Device 0, register 0, RegCnt registers; this goes through
                    // ModbusReadMultiRegisters and therefore takes the Commu lock.
                    GateWay.Errcode = ModbusReadMultiRegisters(0, 0, GateWay.RegCnt, ref GateWay.Input);
                }
                else if (Commu.CommuType == CommuTypEnum.COMMU_TYP_TCPIP && !GateWay.RfidCtrlEnabled)
                {
                    // UDP read from register 0 at the address captured when the thread started.
                    GateWay.Errcode = RfidReaderUdp.ReadRegisters(connectAddr, 0x00, GateWay.RegCnt, ref GateWay.Input);
                }
                if (GateWay.Errcode == ModbusErrEnum.MODBUS_ERR_NONE)
                {
                    // The raw input is passed through Tool.DataSwap in place before decoding, and
                    // only after a successful read.
                    Tool.DataSwap(ref GateWay.Input, 0, GateWay.Input.Length);
                    // Decoding runs under the RfidIn lock, so a reader that takes the same lock
                    // never sees a half-updated input set.
                    lock (GateWay.RfidIn)
                    {
                        //转换开关量输入数据
                        GateWay.ConverInput();
                    }
                }
                // Two 15 ms sleeps per pass: a full cycle takes about 30 ms plus the time of the
                // transfers.
                Thread.Sleep(15);
                //下发Modbus开关量输出数据
                if (GateWay.RfidCtrlEnabled)
                {
                    // Encoding runs under the RfidOut lock, the same lock GWCmdExec holds while it
                    // changes Datas, Trigger and the toggle bits.
                    lock (GateWay.RfidOut)
                    {
                        GateWay.ConverOutput();
                    }
                    //遥控器型号 跟上次通信的数据不同
                    if (!OutBuf.Equals(GateWay.Output))
                    {
                        // The output is copied and passed through DataSwap into OutBuf before the
                        // write; the second copy then resets OutBuf to the unswapped output.
                        Array.Copy(GateWay.Output, OutBuf, OutBuf.Length);
                        Tool.DataSwap(ref OutBuf, 0, OutBuf.Length);
                        // Written to device 0 at register 0, matching the input read. The result
                        // overwrites Errcode from the input step.
                        GateWay.Errcode = ModbusWriteMultiRegisters(0, 0, GateWay.RegCnt, OutBuf);
                        Array.Copy(GateWay.Output, OutBuf, OutBuf.Length);

                    }
                }
                Thread.Sleep(15);
            }
        }

        /// <summary>
        /// 设置远距离Modbus模式
        /// </summary>
        public ModbusErrEnum CMWorkModeSet(CMWorkMode mode)
        {
            // One register at 0xF400 on device 255, with the mode cast to byte.
            ModbusErrEnum ErrCode = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
            //检查串口是否断开
            if (Commu == null || !Commu.GetConnectStat())
                return ErrCode;
            //写
            lock (Commu)
            {
                ErrCode = _ModCmdExec.ModbusWriteSingleRegister(Commu, TcpDefaultDeviceId, 0xF400, (byte)mode);
            }
            return ErrCode;
        }
        /// <summary>
        /// 读取遥控器工作模式
        /// </summary>
        public ModbusErrEnum GWAutoModeGet(ref GWAutoMode AutoMode)
        {
            ModbusErrEnum ErrCode = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
            //检查串口是否断开
            if (Commu == null || !Commu.GetConnectStat())
                return ErrCode;
            //读寄存器
            byte[] RegValue = new byte[256];
            lock (Commu)
            {
                // 5 registers from 0xF128 (10 bytes) on device 255.
                ErrCode = _ModCmdExec.ModbusReadRegisters(Commu, TcpDefaultDeviceId, 0xF128, 5, ref RegValue);
            }
            //转换
            if (ErrCode == ModbusErrEnum.MODBUS_ERR_NONE)
            {
                if (AutoMode == null)
                    AutoMode = new GWAutoMode();
                // A conversion that returns false turns a successful transfer into
                // MODBUS_ERR_INTERNAL.
                if (!GWAutoMode.ConvertFromArray(RegValue, 0, ref AutoMode))
                {
                    ErrCode = ModbusErrEnum.MODBUS_ERR_INTERNAL;
                }
            }
            return ErrCode;
        }
        /// <summary>
        /// 设置遥控器工作模式
        /// </summary>
        public ModbusErrEnum GWAutoModeSet(GWAutoMode AutoMode)
        {
            ModbusErrEnum ErrCode = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
            //检查串口是否断开
            if (Commu == null || !Commu.GetConnectStat())
                return ErrCode;
            //赋值
            byte[] ByteBuf = new byte[256];
            try
            {
                // Any exception while building the buffer, for example from a bad AutoMode, comes
                // back as MODBUS_ERR_DATA and nothing is sent.
                GWAutoMode.ConvertToAyyay(ref ByteBuf, 0, AutoMode);
            }
            catch
            {
                return ModbusErrEnum.MODBUS_ERR_DATA;
            }
            //写
            lock (Commu)
            {
                // Only the first 10 bytes of the 256-byte buffer go out, as 5 registers at 0xF128.
                ErrCode = _ModCmdExec.ModbusWriteMultiRegisters(Commu, TcpDefaultDeviceId, 0xF128, 5, ByteBuf);
            }
            return ErrCode;
        }

        /// <summary>
        /// 远距离项目
        /// </summary>
        public void GWEnableRfid(bool[] enable)
        {
            if (GateWay == null || !GetConnectionStat())
                return;
            if (enable == null)
                return;
            // At most the first 4 entries are used. Example: a 2-element array changes only
            // outputs 0 and 1, and the others keep their state.
            int len = enable.Length >= 4 ? 4 : enable.Length;
            for (int i = 0; i < len; i++)
            {
                // Only the in-memory output state changes here; nothing is sent by this method.
                GateWay.RfidOut[i].Enable = enable[i];
            }
        }
        /// <summary>
        /// 读取电子标签ID
        /// </summary>
        /// <param name="rfid">1号读写器或2号读写器</param>
        /// <param name="Uid">传入对象不为null则解析结果写入该对象；为null则创建新对象并解析，作为函数返回值</param>
        /// <param name="UidLen">电子标签ID长度</param>
        /// <returns>Modbus错误代码</returns>
        public ModbusErrEnum GWRfidReadUID(RfidNum rfid, ref byte[] Uid, ref int UidLen)
        {
            if (GateWay == null || !GetConnectionStat())
                return ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
            byte[] Req = new byte[1];
            byte[] Resp = new byte[28];
            int RespLen = 0;
            // Command code 0x01 with no arguments. Resp starts at 28 bytes, and GWCmdExec may
            // replace it if the reply is longer.
            Req[0] = 0x01;
            if (GWCmdExec(rfid, Req, Req.Length, ref Resp, ref RespLen))
            {
                // UidLen is set even when the reply is empty.
                UidLen = RespLen;
                if (RespLen > 0)
                {
                    if (Uid == null || Uid.Length < RespLen)
                        Uid = new byte[RespLen];
                    Array.Copy(Resp, Uid, RespLen);
                    return ModbusErrEnum.MODBUS_ERR_NONE;
                }
                // A successful exchange with an empty reply is reported as MODBUS_ERR_ADDR.
                return ModbusErrEnum.MODBUS_ERR_ADDR;
            }
            // Any failure of GWCmdExec (a device error, a timeout or a lost Ready signal) is
            // reported as MODBUS_ERR_TIMEOUT.
            return ModbusErrEnum.MODBUS_ERR_TIMEOUT;
        }
        /// <summary>
        /// 读取电子标签
        /// </summary>
        /// <param name="rfid">1号读写器或2号读写器</param>
        /// <param name="addr">读取地址</param>
        /// <param name="len">读取长度 单位：字</param>
        /// <param name="datas">读取的数据</param>
        /// <returns>Modbus错误代码</returns>
        public ModbusErrEnum GWRfidRead(RfidNum rfid, ushort addr, byte len, ref byte[] datas)
        {
            if (GateWay == null || !GetConnectionStat())
                return ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
            byte[] Req = new byte[4];
            int RespLen = 0;
            // A 4-byte request: command 0x11, the word address big-endian, then the length in
            // words. Example: addr 0x0102 with len 4 gives 11 01 02 04.
            Req[0] = 0x11;
            Req[1] = (byte)((addr >> 8) & 0xff);
            Req[2] = (byte)((addr >> 0) & 0xff);
            Req[3] = len;
            // datas goes straight to GWCmdExec as the reply buffer and is replaced there if it is
            // null or too short.
            if (GWCmdExec(rfid, Req, Req.Length, ref datas, ref RespLen))
            {
                return ModbusErrEnum.MODBUS_ERR_NONE;
            }
            return ModbusErrEnum.MODBUS_ERR_TIMEOUT;
        }
        /// <summary>
        /// 写入电子标签
        /// </summary>
        /// <param name="rfid">1号读写器或2号读写器</param>
        /// <param name="addr">写入地址</param>
        /// <param name="len">写入长度 单位：字</param>
        /// <param name="datas">写入的数据</param>
        /// <returns>Modbus错误代码</returns>
        public ModbusErrEnum GWRfidWrite(RfidNum rfid, ushort addr, byte len, byte[] datas)
        {
            if (GateWay == null || !GetConnectionStat())
                return ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
            if (datas == null || datas.Length < len)
                return ModbusErrEnum.MODBUS_ERR_PARAM;
            byte[] Req = new byte[4 + datas.Length];
            byte[] Resp = null;
            int RespLen = 0;
            // Same header as the read, with command 0x12, followed by the data bytes.
            Req[0] = 0x12;
            Req[1] = (byte)((addr >> 8) & 0xff);
            Req[2] = (byte)((addr >> 0) & 0xff);
            Req[3] = len;
            // The whole payload is copied; the request is sized to datas.Length.
            Array.Copy(datas, 0, Req, 4, datas.Length);
            // A request longer than 30 bytes is sent by GWCmdExec in 30-byte chunks. Resp starts
            // as null and is allocated there if the device replies with data.
            if (GWCmdExec(rfid, Req, Req.Length, ref Resp, ref RespLen))
            {
                return ModbusErrEnum.MODBUS_ERR_NONE;
            }
            return ModbusErrEnum.MODBUS_ERR_TIMEOUT;
        }
        /// <summary>
        /// 使用开关量执行读写命令
        /// </summary>
        /// <param name="rfid">1号读写器或2号读写器</param>
        /// <param name="dataReq">读写器命令码</param>
        /// <param name="LenReq">读写器命令长度</param>
        /// <param name="dataResp">读写器应答码</param>
        /// <param name="LenResp">读写器应答长度</param>
        /// <returns>true，执行成功；false，执行失败</returns>
        private bool GWCmdExec(RfidNum rfid, byte[] dataReq, int LenReq, ref byte[] dataResp, ref int LenResp)
        {
            // Runs one request/response exchange over the gateway's output and input images.
            // Trigger starts it, and each further chunk is paced by toggle bits: the device flips
            // iToggleBit, and this side answers by flipping oToggleBit. Example: a 70-byte request
            // goes out as 30, 30 and 10 bytes, and a 40-byte reply comes back as 28 bytes and then
            // 12. The loops poll without sleeping; RfidIn changes only when the sync loop decodes
            // fresh input, so StartGateWaySync must be running.
            int id = (int)rfid;
            // The input toggle state before the first packet; any later difference means the
            // device has taken the current chunk.
            bool state_req = GateWay.RfidIn[id].iToggleBit;
            int cnt = 0;
            bool result = false;
            // One start time serves every deadline, so 800, 2000 and 2500 ms are measured from the
            // start of the call, not per phase.
            DateTime time_start = DateTime.Now;
            //第一包长度
            cnt = LenReq > 30 ? 30 : LenReq;
            try
            {
                //下发第一包（开始信号）
                lock (GateWay.RfidOut)
                {
                    // The data is copied before Trigger is set, inside the same lock, so the sync
                    // loop never encodes a trigger with stale data.
                    Array.Copy(dataReq, GateWay.RfidOut[id].Datas, cnt);
                    GateWay.RfidOut[id].Trigger = true;
                }
                //发送待执行的数据 剩下数据
                while ((cnt < LenReq) && GateWay.RfidIn[id].Ready)
                {
                    //发起
                    if (state_req != GateWay.RfidIn[id].iToggleBit)
                    {
                        int len = 0;
                        // Chunk size: a full 30 bytes while more than 30 remain, otherwise the
                        // rest. With LenReq 70 and cnt 60, 60+30 is not below 70, so len is 10.
                        if (cnt + 30 < LenReq)
                            len = 30;
                        else
                            len = LenReq - cnt;
                        lock (GateWay.RfidOut)
                        {
                            Array.Copy(dataReq, cnt, GateWay.RfidOut[id].Datas, 0, len);
                            // Flipping the output toggle tells the device a new chunk is in Datas.
                            GateWay.RfidOut[id].oToggleBit = !GateWay.RfidOut[id].oToggleBit;
                        }
                        //应答
                        cnt += len;
                        // The expected input toggle is flipped too, so the next device flip is
                        // detected as the next acknowledgement.
                        state_req = !state_req;
                    }
                    // The whole send phase must finish within 800 ms of the call start.
                    if ((DateTime.Now - time_start).TotalMilliseconds > 800)
                        return false;
                }
                //接收响应帧 开始信号
                while (GateWay.RfidIn[id].Ready)
                {
                    // An error flag ends the exchange with result still false; the code byte is
                    // kept in RfidIn[id].ErrCode for the caller to inspect.
                    if (GateWay.RfidIn[id].Err)//响应数据
                    {
                        GateWay.RfidIn[id].ErrCode = GateWay.RfidIn[id].Datas[0];
                        break;
                    }
                    if (GateWay.RfidIn[id].Done)
                    {
                        // The toggle state is resynchronized at the first reply packet, because
                        // the send phase may have left state_req out of step.
                        state_req = GateWay.RfidIn[id].iToggleBit;
                        GateWay.RfidIn[id].ErrCode = GateWay.RfidIn[id].Datas[0];
                        GateWay.RfidIn[id].DataLen = GateWay.RfidIn[id].Datas[1];
                        int cnt_recv = 0;
                        // LenResp is set from the device's length byte before any data is copied,
                        // so it holds the announced length even if the call later times out.
                        LenResp = GateWay.RfidIn[id].DataLen;
                        // The reply buffer is reused when it is big enough; otherwise a new one of
                        // exactly DataLen bytes is made.
                        if (dataResp == null || dataResp.Length < GateWay.RfidIn[id].DataLen)
                            dataResp = new byte[GateWay.RfidIn[id].DataLen];
                        // The first reply packet holds at most 28 data bytes, because its bytes 0
                        // and 1 carry the error code and the length.
                        if (GateWay.RfidIn[id].DataLen > 28)
                            cnt_recv = 28;
                        else
                            cnt_recv = GateWay.RfidIn[id].DataLen;
                        Array.Copy(GateWay.RfidIn[id].Datas, 2, dataResp, 0, cnt_recv);
                        lock (GateWay.RfidOut)
                        {
                            // Flipping oToggleBit acknowledges the first reply packet, which asks
                            // the device for the next one.
                            GateWay.RfidOut[id].oToggleBit = !GateWay.RfidOut[id].oToggleBit;
                        }
                        //响应剩下数据
                        while (cnt_recv < LenResp)
                        {
                            //如果进入事件
                            if (state_req != GateWay.RfidIn[id].iToggleBit)
                            {
                                int len = 0;
                                if (cnt_recv + 30 < LenResp)
                                    len = 30;
                                else
                                    len = LenResp - cnt_recv;
                                // Follow-up packets have no header, so their data starts at
                                // Datas[0] and can be up to 30 bytes.
                                Array.Copy(GateWay.RfidIn[id].Datas, 0, dataResp, cnt_recv, len);
                                cnt_recv += len;
                                lock (GateWay.RfidOut)
                                {
                                    GateWay.RfidOut[id].oToggleBit = !GateWay.RfidOut[id].oToggleBit;
                                }
                                state_req = !state_req;
                            }
                            // Receiving must finish within 2000 ms of the call start.
                            if ((DateTime.Now - time_start).TotalMilliseconds > 2000)
                                return false;
                        }
                        //执行成功
                        if (LenResp == cnt_recv && GateWay.RfidIn[id].ErrCode == 0)
                            result = true;
                        break;
                    }
                    if ((DateTime.Now - time_start).TotalMilliseconds > 2000)
                        return false;
                }
                //发送开始信号结束位
                lock (GateWay.RfidOut)
                {
                    // Dropping Trigger ends the exchange, and the loop below waits for the device
                    // to clear Done and Err so the next call starts from a clean state.
                    GateWay.RfidOut[id].Trigger = false;
                }
                //等待应答结束
                while (GateWay.RfidIn[id].Done || GateWay.RfidIn[id].Err)
                {
                    // Clearing has to happen within 2500 ms of the call start, or the call returns
                    // false even if result was already true.
                    if ((DateTime.Now - time_start).TotalMilliseconds > 2500)
                        return false;
                }
                return result;
            }
            finally 
            {
                //发送开始信号结束位
                lock (GateWay.RfidOut)
                {
                    // Runs on every exit, including timeouts and exceptions, so Trigger is never
                    // left set after the call.
                    GateWay.RfidOut[id].Trigger = false;
                }
            }
        }
        #endregion

        #region 远距离 固件升级、恢复和复位
        /// <summary>
        /// 远距离固件升级函数
        /// </summary>
        /// <param name="DeviceId">0固定；设备ID</param>
        /// <param name="para">固件升级参数</param>
        /// <returns>Modbus错误代码</returns>
        public ModbusErrEnum Upgrade(byte DeviceId, UpgradePara para)
        {
            if (Commu == null || !Commu.GetConnectStat())
                return ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
            // The record length depends on the buffer index: index 0x0000 or 0x270F sends a length
            // of 0, and every other index sends 0x40. Example: BufIndex 5 sends 0x40.
            ushort datalenth = para.BufIndex;

            if (datalenth == 0x0000 || datalenth == 0x270F)
            {
                datalenth = 0;
            }
            else
            {
                datalenth = 0x40;
            }
            // Sent as a Modbus file write with file number 0x01 and BufIndex as the record
            // position.
            return _ModCmdExec.ModbusWriteFile(Commu, (byte)DeviceId, 0x01, para.BufIndex, datalenth, para.Buffer);
        }
        /// <summary>
        /// 远距离固件升级函数
        /// </summary>
        /// <param name="DeviceId">0固定；设备ID</param>
        /// <param name="para">固件升级参数</param>
        /// <param name="RecordNum">记录码</param>
        /// <returns>Modbus错误代码</returns>
        public ModbusErrEnum Upgrade(byte DeviceId, UpgradePara para, ushort RecordNum)
        {
            if (Commu == null || !Commu.GetConnectStat())
                return ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
            // The caller's RecordNum goes in the argument where the other overload puts its
            // computed length.
            return _ModCmdExec.ModbusWriteFile(Commu, (byte)DeviceId, 0x01, para.BufIndex, RecordNum, para.Buffer);
        }
        /// <summary>
        /// 远距离复位命令
        /// </summary>
        /// <param name="DeviceId">0固定；设备ID</param>
        /// <returns>Modbus错误代码</returns>
        public ModbusErrEnum Reset(byte DeviceId)
        {
            // Writes coil 0xFFFF with false. Commu is not checked here.
            ModbusErrEnum ErrCode = _ModCmdExec.ModbusWriteSingleCoil(Commu, (byte)DeviceId, (ushort)0xFFFF, false);
            // Every result except DISCONNECTED and INTERNAL counts as success, so a timeout after
            // the reset command is reported as MODBUS_ERR_NONE.
            if (ErrCode != ModbusErrEnum.MODBUS_ERR_DISCONNECTED && ErrCode != ModbusErrEnum.MODBUS_ERR_INTERNAL)
                ErrCode = ModbusErrEnum.MODBUS_ERR_NONE;
            return ErrCode;
        }
        /// <summary>
        /// 远距离复位进入固件升级模式函数
        /// </summary>
        /// <param name="DeviceId">0固定；设备ID</param>
        /// <returns>Modbus错误代码</returns>
        public ModbusErrEnum Reset2Upgrade(byte DeviceId)
        {
            // Same as Reset, but with coil 0xFFFE, and the same rule for which results count as
            // success.
            ModbusErrEnum ErrCode = _ModCmdExec.ModbusWriteSingleCoil(Commu, (byte)DeviceId, (ushort)0xFFFE, false);
            if (ErrCode != ModbusErrEnum.MODBUS_ERR_DISCONNECTED && ErrCode != ModbusErrEnum.MODBUS_ERR_INTERNAL)
                ErrCode = ModbusErrEnum.MODBUS_ERR_NONE;
            return ErrCode;
        }
        #endregion

        #region 高频专用：协议参数设置
        /// <summary>
        /// 读取UHF读写器配置参数
        /// </summary>
        /// <param name="DeviceId">0固定；设备ID</param>
        /// <param name="Cfg">配置参数</param>
        /// <returns>Modbus错误代码</returns>
        public ModbusErrEnum UhfRfidGetCfg(byte DeviceId, ref UHFCfg Cfg)
        {
            ModbusErrEnum ErrCode = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
            //检查串口是否断开
            if (Commu == null || !Commu.GetConnectStat())
                return ErrCode;
            //读状态数据
            byte[] RegValue = new byte[256];
            lock (Commu)
            {
                // 35 registers from 0xF301 (70 bytes).
                ErrCode = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, 0xF301, 35, ref RegValue);
            }
            //转换
            if (ErrCode == ModbusErrEnum.MODBUS_ERR_NONE)
            {
                // Unlike most readers here, Cfg is not created when null; it goes to the converter
                // as it is.
                ReaderParaConvert.ConvertArrayToUhfCfg(RegValue, 0, ref Cfg);
            }
            return ErrCode;
        }
        /// <summary>
        /// 读取UHF读写器配置参数
        /// </summary>
        /// <param name="DeviceId">0固定；设备ID</param>
        /// <param name="Cfg">配置参数</param>
        /// <returns>Modbus错误代码</returns>
        public ModbusErrEnum UhfRfidGetCfg(byte DeviceId, ref UHFCfgEx Cfg)
        {
            ModbusErrEnum ErrCode = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
            //检查串口是否断开
            if (Commu == null || !Commu.GetConnectStat())
                return ErrCode;
            //读状态数据
            byte[] RegValue = new byte[256];
            lock (Commu)
            {
                // 42 registers (84 bytes): the 35-register base configuration plus the antenna
                // mask and the per-antenna power words.
                ErrCode = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, 0xF301, 42, ref RegValue);
            }
            //转换
            if (ErrCode == ModbusErrEnum.MODBUS_ERR_NONE)
            {
                int Offset = 0;
                if (Cfg == null)
                    Cfg = new UHFCfgEx();
                // The converter returns the offset just after the base configuration, so the extra
                // fields are found relative to it.
                Offset = ReaderParaConvert.ConvertArrayToUhfCfg(RegValue, 0, ref Cfg.BaseCfg);
                // Skips the high byte of the antenna register; the enable bits sit in its low
                // byte.
                Offset++;
                for (int i = 0; i < Cfg.AntEnable.Length; i++)
                    Cfg.AntEnable[i] = (RegValue[Offset] & (1 << i)) != 0;
                Offset++;
                for (int i = 0; i < Cfg.powerEx.Length; i++)
                {
                    if (Cfg.powerEx[i] == null)
                        Cfg.powerEx[i] = new UhfPower();
                    // Each antenna has 4 bytes: the read power word, then the write power word,
                    // both big-endian.
                    Cfg.powerEx[i].power_r = RegValue[Offset++];
                    Cfg.powerEx[i].power_r = (UInt16)((Cfg.powerEx[i].power_r << 8) | RegValue[Offset++]);
                    Cfg.powerEx[i].power_w = RegValue[Offset++];
                    Cfg.powerEx[i].power_w = (UInt16)((Cfg.powerEx[i].power_w << 8) | RegValue[Offset++]);
                }
            }
            return ErrCode;
        }
        /// <summary>
        /// 设置UHF读写器配置参数
        /// </summary>
        /// <param name="DeviceId">0固定；设备ID</param>
        /// <param name="Cfg">配置参数</param>
        /// <returns>Modbus错误代码</returns>
        public ModbusErrEnum UhfRfidSetCfg(byte DeviceId, UHFCfg Cfg)
        {
            ModbusErrEnum ErrCode = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
            // 70 bytes, matching the 35 registers written.
            byte[] RegValue = new byte[70];
            //检查串口是否断开
            if (Commu == null || !Commu.GetConnectStat())
                return ErrCode;
            //转换
            ReaderParaConvert.UhfCfgToConvertArray(ref RegValue, 0, Cfg);
            //开始写
            lock (Commu)
            {
                // Written to the same 0xF301 block that UhfRfidGetCfg reads.
                ErrCode = _ModCmdExec.ModbusWriteMultiRegisters(Commu, DeviceId, 0xF301, 35, RegValue);
            }
            return ErrCode;
        }
        /// <summary>
        /// 设置UHF读写器配置参数
        /// </summary>
        /// <param name="DeviceId">0固定；设备ID</param>
        /// <param name="Cfg">配置参数</param>
        /// <returns>Modbus错误代码</returns>
        public ModbusErrEnum UhfRfidSetCfg(byte DeviceId, UHFCfgEx Cfg)
        {
            ModbusErrEnum ErrCode = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
            // 84 bytes for the 42-register extended block.
            byte[] RegValue = new byte[84];
            //检查串口是否断开
            if (Commu == null || !Commu.GetConnectStat())
                return ErrCode;
            //转换
            int Offset = ReaderParaConvert.UhfCfgToConvertArray(ref RegValue, 0, Cfg.BaseCfg);
            // The high byte of the antenna register is zero, and the low byte collects one enable
            // bit per antenna.
            RegValue[Offset++] = 0;
            RegValue[Offset] = 0;
            for (int i = 0; i < Cfg.AntEnable.Length; i++)
                RegValue[Offset] |= (Byte)(Cfg.AntEnable[i] ? (1 << i) : 0);
            Offset++;
            for (int i = 0; i < Cfg.powerEx.Length; i++)
            {
                // A null entry still fills its 4 bytes, so later antennas stay at the right
                // offsets.
                if (Cfg.powerEx[i] != null)
                {
                    RegValue[Offset++] = (byte)((Cfg.powerEx[i].power_r >> 8) & 0xff);
                    RegValue[Offset++] = (byte)((Cfg.powerEx[i].power_r) & 0xff);
                    RegValue[Offset++] = (byte)((Cfg.powerEx[i].power_w >> 8) & 0xff);
                    RegValue[Offset++] = (byte)((Cfg.powerEx[i].power_w) & 0xff);
                }
                else
                {
                    // A missing power entry is written as the fixed values 12 (read) and 18
                    // (write).
                    RegValue[Offset++] = 0;
                    RegValue[Offset++] = 12;
                    RegValue[Offset++] = 0;
                    RegValue[Offset++] = 18;
                }
            }
            //开始写
            lock (Commu)
            {
                ErrCode = _ModCmdExec.ModbusWriteMultiRegisters(Commu, DeviceId, 0xF301, 42, RegValue);
            }
            return ErrCode;
        }
        #endregion

        #region 高频专用：盘存询命令
        /// <summary>
        /// 盘存询到对应的结果 （实体接口函数）
        /// </summary>
        /// <param name="tagCnt">电子标签的数量</param>
        /// <param name="bytcnt">长度</param>
        /// <param name="datas">读取数据</param>
        /// <param name="offset">偏移</param>
        /// <returns>RFID结果集</returns>
        private UhfEpc[] conver2epc(int tagCnt, int bytcnt, byte[] datas, int offset)
        {
            // Each tag record is 2 bytes of PC (big-endian), then the EPC bytes (length from
            // UhfEpc.GetEpcLen(PC)), then one skipped byte and one RSSI byte. Any inconsistency
            // makes the whole result null.
            UhfEpc[] epc = new UhfEpc[tagCnt];
            int epc_offset = 0;
            // The data window, offset + bytcnt, must fit inside the buffer.
            if (datas == null || datas.Length < offset + bytcnt)
                return null;
            for (int i = 0; i < tagCnt; i++)
            {
                // Each record needs at least the two PC bytes before its length is known.
                if (epc_offset + 2 > bytcnt)
                    return null;
                epc[i] = new UhfEpc();
                epc[i].PC = datas[offset + epc_offset++];
                epc[i].PC = (UInt16)((epc[i].PC << 8) | datas[offset + epc_offset++]);
                epc[i].EpcLen = UhfEpc.GetEpcLen(epc[i].PC);
                // The "+2" covers the skipped byte and the RSSI byte after the EPC, and a negative
                // length from GetEpcLen is rejected.
                if (epc[i].EpcLen < 0 || epc_offset + epc[i].EpcLen + 2 > bytcnt)
                    return null;
                epc[i].EPC = new byte[epc[i].EpcLen];
                Array.Copy(datas, offset + epc_offset, epc[i].EPC, 0, epc[i].EpcLen);
                epc[i].EpcStr = Tool.ByteToHexString(epc[i].EPC, 0, epc[i].EpcLen, "");
                epc_offset += epc[i].EpcLen;
                // Skips the byte between the EPC and the RSSI.
                epc_offset++;
                epc[i].RSSI = datas[offset + epc_offset++];
            }
            // The records must use up exactly bytcnt bytes. Example: two tags with 12-byte EPCs
            // take 16 bytes each, so bytcnt must be 32.
            if (bytcnt != epc_offset)
                return null;
            return epc;
        }
        /// <summary>
        /// 盘存询销量型标签（实体接口函数）
        /// </summary>
        /// <param name="DeviceId">0固定；设备ID</param>
        /// <param name="reg_addr">寄存器地址</param>
        /// <returns>RFID结果集</returns>
        private UhfEpc[] UhfRfidInventory(byte DeviceId, UInt16 reg_addr)
        {
            ModbusErrEnum ErrCode = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
            //检查串口是否断开
            if (Commu == null || !Commu.GetConnectStat())
                return null;

            //第一次读状态数据13个寄存器
            byte[] RegValue = new byte[512];
            lock (Commu)
            {
                // The first read of 13 registers (26 bytes) gives the tag count in bytes 2 and 3,
                // the total record length in bytes 4 and 5, and the first records from byte 6.
                ErrCode = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, reg_addr, 13, ref RegValue);
            }
            //解析
            if (ErrCode == ModbusErrEnum.MODBUS_ERR_NONE)
            {
                int TagCount = RegValue[2];
                TagCount = (TagCount << 8) | RegValue[3];
                int TagLenth = RegValue[4];
                TagLenth = (TagLenth << 8) | RegValue[5];
                int Offset = 6;
                // No tags returns null, the same value as a failed read, so callers cannot tell
                // the two apart.
                if (TagCount == 0)
                    return null;
                // The total length must fit the 512-byte buffer after the 6 header bytes, so at
                // most 506 bytes.
                if (TagLenth > RegValue.Length - Offset)
                    return null;
                // With one tag, the 20 bytes after the header are decoded as they are. With more,
                // the records are read again from register reg_addr+3 into offset 0.
                if (TagCount > 1)
                {
                    Offset = 0;
                    // Reads longer than 240 bytes are split into 240-byte (120-register) blocks.
                    // Example: TagLenth 500 reads 240, 240 and 20 bytes at registers reg_addr+3,
                    // +123 and +243.
                    if (TagLenth > 240)
                    {
                        int off = 0;
                        byte[] buf = new byte[256];
                        while (off < TagLenth)
                        {
                            int bk_len = (off + 240 < TagLenth ? 240 : TagLenth - off);
                            lock (Commu)
                            {
                                // off/2 turns the byte offset into a register offset, and the +3
                                // skips the three header registers.
                                ErrCode = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, (ushort)(3 + reg_addr + off / 2), (ushort)(bk_len / 2), ref buf);
                            }
                            if (ErrCode == ModbusErrEnum.MODBUS_ERR_NONE)
                            {
                                // Each block goes into RegValue at the same byte offset; any
                                // failed block drops the whole result.
                                Array.Copy(buf, 0, RegValue, off, bk_len);
                                off += bk_len;
                            }
                            else
                                return null;
                        }
                    }
                    else
                    {
                        lock (Commu)
                        {
                            // A single read of TagLenth/2 registers overwrites RegValue from
                            // offset 0.
                            ErrCode = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, (ushort)(3 + reg_addr), (ushort)(TagLenth / 2), ref RegValue);
                        }
                        if (ErrCode != ModbusErrEnum.MODBUS_ERR_NONE)
                        {
                            return null;
                        }
                    }
                }
                // Offset is 6 for the single-tag case, which uses the header read, and 0 when the
                // records were read again.
                return conver2epc(TagCount, TagLenth, RegValue, Offset);
            }
            return null;
        }
        /// <summary>
        /// 盘存询销量型标签
        /// </summary>
        /// <param name="DeviceId">0固定；设备ID</param>
        /// <returns>RFID结果集</returns>
        public UhfEpc[] UhfRfidInventory(byte DeviceId)
        {
            // Uses the first antenna's inventory register.
            return UhfRfidInventory(DeviceId, UhfRegAddr.REG_ADDR_EPC_R[0]);
        }
        /// <summary>
        /// 盘存询销量型标签
        /// </summary>
        /// <param name="DeviceId">0固定；设备ID</param>
        /// <param name="ant">0：天线1号；1：天线2号；2：天线3号；3：天线4号</param>
        /// <returns>RFID结果集</returns>
        public UhfEpc[] UhfRfidInventory(byte DeviceId, byte ant)
        {
            // An antenna index past the table returns null, the same as an empty or failed
            // inventory.
            if (ant >= UhfRegAddr.REG_ADDR_EPC_R.Length)
                return null;
            return UhfRfidInventory(DeviceId, UhfRegAddr.REG_ADDR_EPC_R[ant]);
        }
        /// <summary>
        /// 多天线盘存询销量型标签（RT）
        /// </summary>
        /// <param name="DeviceId">0固定；设备ID</param>
        /// <returns>RFID结果集</returns>
        public UhfEpc[] UhfRfidInventoryMultiAnt(byte DeviceId)
        {
            // Same decoding as the single-antenna call, with the multi-antenna result register.
            return UhfRfidInventory(DeviceId, UhfRegAddr.REG_ADDR_EPC_MULTI_ANT);
        }
        /// <summary>
        /// 写入标签PC+EPC码
        /// </summary>
        /// <param name="DeviceId">0固定；设备ID</param>
        /// <param name="Pc">PC协议控制码</param>
        /// <param name="Epc">EPC码</param>
        /// <param name="EpcOff">EPC码偏移位置</param>
        /// <returns>Modbus错误代码</returns>
        public ModbusErrEnum UhfRfidWriteEpc(byte DeviceId, byte ant, UInt16 Pc, byte[] Epc, int EpcOff)
        {
            ModbusErrEnum ErrCode = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
            if (ant > UhfRegAddr.REG_ADDR_EPC_W.Length)
                return ModbusErrEnum.MODBUS_ERR_PARAM;
            //检查串口是否断开
            if (Commu == null || !Commu.GetConnectStat())
                return ErrCode;
            // Epc must hold the EPC length implied by Pc, starting at EpcOff.
            if (Epc == null || UhfEpc.GetEpcLen(Pc) + EpcOff > Epc.Length)
                return ModbusErrEnum.MODBUS_ERR_PARAM;
            //拼包
            byte[] Value = new byte[60];
            // The payload is the 2-byte PC, big-endian, followed by the EPC bytes.
            int offset = 0;
            Value[offset++] = (byte)((Pc >> 8) & 0xff);
            Value[offset++] = (byte)((Pc >> 0) & 0xff);
            Array.Copy(Epc, EpcOff, Value, 2, UhfEpc.GetEpcLen(Pc));
            // offset is then 2 + EPC length, and half of it is the register count. Example: a
            // 12-byte EPC gives 14 bytes, so 7 registers.
            offset += UhfEpc.GetEpcLen(Pc);
            if (ant >= UhfRegAddr.REG_ADDR_EPC_W.Length)
                return ModbusErrEnum.MODBUS_ERR_PARAM;
            //写到标签去
            lock (Commu)
            {
                ErrCode = _ModCmdExec.ModbusWriteMultiRegisters(Commu, DeviceId, UhfRegAddr.REG_ADDR_EPC_W[ant], (ushort)(offset / 2), Value);
            }
            return ErrCode;
        }
        /// <summary>
        /// 写入标签PC+EPC码
        /// </summary>
        /// <param name="DeviceId">0固定；设备ID</param>
        /// <param name="Pc">PC协议控制码</param>
        /// <param name="Epc">EPC码</param>
        /// <param name="EpcOff">EPC码偏移位置</param>
        public ModbusErrEnum UhfRfidWriteEpc(byte DeviceId, UInt16 Pc, byte[] Epc, int EpcOff)
        {
            // Uses antenna 0.
            return UhfRfidWriteEpc(DeviceId, 0, Pc, Epc, EpcOff);
        }
        /// <summary>
        /// 读取电子标签用户区数据
        /// </summary>
        /// <param name="DeviceId">0固定；设备ID</param>
        /// <param name="ant">0：天线1号；1：天线2号；2：天线3号；3：天线4号；</param>
        /// <param name="ReadAddr">读取地址</param>
        /// <param name="ReadCnt">读取的字数</param>
        /// <param name="Data">读取数据</param>
        /// <returns>Modbus错误代码</returns>
        public ModbusErrEnum UhfRfidReadUserData(byte DeviceId, byte ant, ushort ReadAddr, ushort ReadCnt, ref byte[] Data)
        {
            ModbusErrEnum ErrCode = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
            //检查串口是否断开
            if (Commu == null || !Commu.GetConnectStat())
                return ErrCode;
            //检测地址和长度
            if (ant >= UhfRegAddr.REG_ADDR_USER.Length)
                return ModbusErrEnum.MODBUS_ERR_PARAM;
            // At most 120 words per read.
            if (ReadCnt > 120)
                return ModbusErrEnum.MODBUS_ERR_PARAM;
            //检测Data合法性
            if (Data == null || Data.Length < (ReadCnt * 2))
                Data = new byte[ReadCnt * 2];
            //开始读取
            lock (Commu)
            {
                // The tag word address is added to the antenna's user-area base, and the sum is
                // cast to ushort as the register address.
                ErrCode = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, (ushort)(ReadAddr + UhfRegAddr.REG_ADDR_USER[ant]), ReadCnt, ref Data);
            }
            return ErrCode;
        }
        /// <summary>
        /// 写电子标签用户区数据
        /// </summary>
        /// <param name="DeviceId">0固定；设备ID</param>
        /// <param name="ant">0：天线1号；1：天线2号；2：天线3号；3：天线4号；</param>
        /// <param name="WriteAddr">写标签用户区的地址</param>
        /// <param name="WriteCnt">写标签用户区字数</param>
        /// <param name="Data">写入的数据</param>
        /// <returns>Modbus错误代码</returns>
        public ModbusErrEnum UhfRfidWriteUserData(byte DeviceId, byte ant, ushort WriteAddr, ushort WriteCnt, byte[] Data)
        {
            ModbusErrEnum ErrCode = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
            //检查串口是否断开
            if (Commu == null || !Commu.GetConnectStat())
                return ErrCode;
            //检测地址和长度
            if (ant >= UhfRegAddr.REG_ADDR_USER.Length)
                return ModbusErrEnum.MODBUS_ERR_PARAM;
            // Same 120-word limit as the read.
            if (WriteCnt > 120)
                return ModbusErrEnum.MODBUS_ERR_PARAM;
            //检测Data合法性
            if (Data == null || Data.Length < (WriteCnt * 2))
                return ModbusErrEnum.MODBUS_ERR_PARAM;
            //开始写入
            lock (Commu)
            {
                // The same per-antenna base addressing as the user-area read.
                ErrCode = _ModCmdExec.ModbusWriteMultiRegisters(Commu, DeviceId, (ushort)(WriteAddr + UhfRegAddr.REG_ADDR_USER[ant]), WriteCnt, Data);
            }
            return ErrCode;
        }
        /// <summary>
        /// 读取电子标签TID数据
        /// </summary>
        /// <param name="DeviceId">0固定；设备ID</param>
        /// <param name="ant">0：天线1号；1：天线2号；2：天线3号；3：天线4号；</param>
        /// <param name="ReadAddr">读取地址</param>
        /// <param name="ReadCnt">读取的字数</param>
        /// <param name="Data">读取数据</param>
        /// <returns>Modbus错误代码</returns>
        public ModbusErrEnum UhfRfidReadTID(byte DeviceId, byte ant, ushort ReadAddr, ushort ReadCnt, ref byte[] Data)
        {
            ModbusErrEnum ErrCode = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
            //检查串口是否断开
            if (Commu == null || !Commu.GetConnectStat())
                return ErrCode;
            //检测地址和长度
            if (ant >= UhfRegAddr.REG_ADDR_TID_R.Length)
                return ModbusErrEnum.MODBUS_ERR_PARAM;
            // The TID read is limited to 32 words.
            if (ReadCnt > 32)
                return ModbusErrEnum.MODBUS_ERR_PARAM;
            //检测Data合法性
            if (Data == null || Data.Length < (ReadCnt * 2))
                Data = new byte[ReadCnt * 2];
            //开始读取
            lock (Commu)
            {
                // The register address is the antenna's TID base plus ReadAddr, cast to ushort.
                ErrCode = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, (ushort)(ReadAddr + UhfRegAddr.REG_ADDR_TID_R[ant]), ReadCnt, ref Data);
            }
            return ErrCode;
        }

        #endregion
    }
}
