/*
 * Wraps a Modbus master, either a serial RTU link or a TCP link, to configure RFID readers and
 * move tag data over it. Connecting picks serial or TCP from the address and then reads the device
 * info; for certain firmware version prefixes it also creates a GateWayIO object. Almost every
 * register-level method checks that Commu exists and reports connected, then runs one _ModCmdExec
 * exchange while holding a lock on Commu. The raw big-endian bytes are then unpacked into result
 * objects. Gate-style devices use a background thread that polls the input registers and writes
 * output changes, while GWCmdExec drives a toggle-bit handshake over those shared buffers.
 */
using System;
using System.Net;
using System.Threading;
using System.Collections.Generic;

namespace RfidLib
{
	/// <summary>
	/// 读写器操作类
	/// </summary>
	public class RfidReader
	{
		#region 构造
		/// <summary>
		/// Leaves CommuProtocolSpecified false, so CreateModbusMaster chooses RTU framing for
		/// serial addresses and TCP framing for everything else.
		/// </summary>
		public RfidReader()
		{

		}

		/// <summary>
		/// Calls _SetCommuProtocol while the flag is still false, so the protocol is stored.
		/// Setting the flag afterwards makes later CreateModbusMaster calls keep this framing
		/// instead of choosing one by address type.
		/// </summary>
		private RfidReader(ModbusProtocolEnum protocol)
		{
			_SetCommuProtocol(protocol);
			CommuProtocolSpecified = true;
		}
		#endregion

		#region 通用方法
		/// <summary>
		/// Holds the address of the last successful CreateModbusMaster. The gateway sync thread
		/// copies it when it starts and uses it for UDP polling; StartGateWaySync(string)
		/// overwrites it.
		/// </summary>
		public string ConnectAddr = "";
		public const string ApiVer = "V1.9.34";		// API版本

		public const int DefaultBaud = 115200;		// 串口通信默认波特率
		public const int DefaultTcpPort = 502;		// TCP通信默认端口
		public const int DefaultUdpPort = 503;		// UDP通信默认端口
		public const byte TcpDefaultDeviceId = 0xFF;// TCP网口设备号
		public const byte SerialBroadcastId = 0;	// 串口设备号
		/// <summary>
		/// RfidSetDeviceId uses this as the upper bound and also rejects 0, so a new device ID must
		/// be 1 to 16.
		/// </summary>
		public const byte MaxDeviceId = 16;			// 读写器最大可配设备号

		/// <summary>
		/// Chooses between the standard register layout and the Customized.Lanralor layout in the
		/// tag-info, user-data and UHF inventory and user-data calls. Each call reads it afresh, so
		/// a change takes effect on the next call.
		/// </summary>
		private Customized _Cust = Customized.Standard;
		/// <summary>
		/// RfidConnect fills this; the prefix of its Version string decides whether GateWay is
		/// created.
		/// </summary>
		private DeviceInfo _RfidInfo = new DeviceInfo();

		public void SetCust(Customized cust)
		{
			_Cust = cust;
		}

		public Customized GetCust()
		{
			return _Cust;
		}

		/// <summary>
		/// Writes a static field on _ModCmdExec, so the timeout is shared by every RfidReader
		/// instance, not only this one.
		/// </summary>
		public static void SetTimeout(int timeout)
		{
			_ModCmdExec.MODBUS_EXEC_TIMEOUT = timeout;
		}

		public static int GetTimeout()
		{
			return _ModCmdExec.MODBUS_EXEC_TIMEOUT;
		}
		#endregion

		#region 闸门类扩展
		/// <summary>
		/// Stays null unless the connected device's version matched one of the gate prefixes in
		/// RfidConnect. Every GW* method and StartGateWaySync return early while it is null.
		/// </summary>
		private GateWayIO GateWay = null;
		/// <summary>
		/// 获取闸门类外设状态对象
		/// </summary>
		public GateWayIO GateWayStat
		{
			get { return GateWay; }
		}

		/// <summary>
		/// Returns an empty string when there is no link object, so callers can show the last frame
		/// without checking for null.
		/// </summary>
		public string LastReqFrame
		{
			get
			{
				if (Commu == null)
					return "";
				else
					return Commu.LastReqFrame;
			}
		}

		public string LastRespFrame
		{
			get
			{
				if (Commu == null)
					return "";
				else
					return Commu.LastRespFrame;
			}
		}

		/// <summary>
		/// Runs GateWaySyncHandle. Only one is kept: StartGateWaySync aborts a live thread before
		/// it creates the next one.
		/// </summary>
		private Thread GateWaySyncThread = null;
		#endregion

		#region 通信
		/// <summary>
		/// Besides carrying traffic, this object is the lock target for every register exchange.
		/// That keeps request and response pairs from several threads from overlapping on the same
		/// link.
		/// </summary>
		private _Communication Commu = null;
		// 只应该在connect时指定
		private bool CommuProtocolSpecified = false;
		// 只应该在方法中改动
		private ModbusProtocolEnum CommuProtocol = ModbusProtocolEnum.MODBUS_PROTOCOL_RTU;

		/// <summary>
		/// Records an explicit choice and sets the flag, so CreateModbusMaster's automatic RTU/TCP
		/// choice is skipped from then on. If a link is already open, the choice is applied to it
		/// at once.
		/// </summary>
		public void SetCommuProtocol(ModbusProtocolEnum protocol)
		{
			CommuProtocol = protocol;
			CommuProtocolSpecified = true;
			if (Commu != null)
				Commu.ModbusProtocol = protocol;
		}

		/// <summary>
		/// Overwrites CommuProtocol only when no explicit choice was made, but always pushes the
		/// stored value to an open link. For example, after SetCommuProtocol(MODBUS_PROTOCOL_TCP),
		/// connecting to "COM3" builds a _Serial link that still uses MODBUS_PROTOCOL_TCP framing.
		/// </summary>
		private void _SetCommuProtocol(ModbusProtocolEnum protocol)
		{
			if (!CommuProtocolSpecified)
			{
				CommuProtocol = protocol;
			}
			if (Commu != null)
				Commu.ModbusProtocol =  CommuProtocol;
		}

		/// <summary>
		/// 创建Modbus主机
		/// e.g
		/// // 连接到串口COM1，默认波特率
		/// RfidConnect("COM1", 115200);		
		/// // 连接到IP地址192.168.1.154
		/// RfidConnect("192.168.1.154", 502);	
		/// </summary>
		/// <param name="addr">连接地址（串口为“COM*”，网口为“IP，端口”）</param>
		/// <param name="baud_port">通信波特率/端口号</param>
		/// <returns>true 连接正常，false 连接失败</returns>
		public bool CreateModbusMaster(string addr, int baud_port)
		{
			// 销毁Modbus主机
			DestroyModbusMaster();
			
			// DestroyModbusMaster has just cleared Commu, so a new link is built on every call.
			// The match is a case-insensitive substring test: any address containing "com" goes to
			// serial, and every other address is treated as TCP/IP.
			if (Commu == null)
			{
				// 先创建串口或网口
				if (addr.ToUpper().Contains("COM"))
				{
					Commu = new _Serial();
					_SetCommuProtocol(ModbusProtocolEnum.MODBUS_PROTOCOL_RTU);
				}
				else
				{
					Commu = new _TcpIp();
					_SetCommuProtocol(ModbusProtocolEnum.MODBUS_PROTOCOL_TCP);
				}
			}
			// 连接
			if (Commu.Connect(addr, baud_port))
			{
				// ConnectAddr changes only when the connection succeeds; a failed attempt leaves
				// the previous value.
				ConnectAddr = addr;
				return true;
			}
			else
			{
				// Disposing and clearing the link on failure makes GetConnectionStat report false
				// and makes every register method return MODBUS_ERR_DISCONNECTED.
				Commu.Dispose();
				Commu = null;
				return false;
			}
		}

		/// <summary>
		/// 销毁Modbus主机
		/// 该函数无返回值，即无论是否成功都不再返回。
		/// </summary>
		public void DestroyModbusMaster()
		{
			// The sync thread dereferences Commu and GateWay, so it is stopped before either is
			// set to null.
			StopGateWaySync();
			// The link is disconnected before it is disposed.
			if (Commu != null)
			{
				Commu.Disconnect();
				Commu.Dispose();
				Commu = null;
			}
			// GateWay is cleared so that a later connection to a non-gate device does not keep
			// gate state from the old one.
			GateWay = null;
		}
		#endregion

		#region 通用操作
		/// <summary>
		/// 连接读写器（使用默认波特率和端口）
		/// </summary>
		/// <param name="addr">"COM*"或"IP地址"</param>
		/// <returns>true连接成功、false连接失败</returns>
		public bool RfidConnect(string addr)
		{
			// Any exception, for example from ToUpper on a null address, is turned into false
			// here. The two-argument overload has no such catch.
			try
			{
				if (addr.ToUpper().Contains("COM"))
				{
					return RfidConnect(addr, DefaultBaud);
				}
				else
				{
					return RfidConnect(addr, DefaultTcpPort);
				}
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// 连接读写器（指定波特率和端口）
		/// </summary>
		/// <param name="addr">"COM*"或"IP地址"</param>
		/// <param name="baud_port">端口波特率或通信端口</param>
		/// <returns>true连接成功、false连接失败</returns>
		public bool  RfidConnect(string addr, int baud_port)
		{
 			// A connection counts as successful only when the link opens and the device-info read
 			// also succeeds. Otherwise everything is torn down below.
 			if (CreateModbusMaster(addr, baud_port))
			{
				// 连接成功
				// 获取设备信息
				if (RfidGetDeviceInfo(ref _RfidInfo) == ModbusErrEnum.MODBUS_ERR_NONE)
				{
					// Version strings starting with "40", "41" or "42", or with "6" or "7", get a
					// GateWayIO built from that version. For example, "412…" gets one and "43…"
					// does not.
					if (_RfidInfo.Version.Substring(0, 2) == "40" ||
					    _RfidInfo.Version.Substring(0, 2) == "41" ||
					    _RfidInfo.Version.Substring(0, 2) == "42" ||
					    _RfidInfo.Version.Substring(0, 1) == "6" ||
						_RfidInfo.Version.Substring(0, 1) == "7")
						GateWay = new GateWayIO(_RfidInfo.Version);
					return true;
				}
			}

			// Reached after either failure, so a link that opened but did not answer the info read
			// is also destroyed.
			DestroyModbusMaster();
 			
 			return false;
		}

 		/// <summary>
 		/// 断开（销毁）读写器连接
 		/// </summary>
		public void RfidDisconnect()
		{
			DestroyModbusMaster(); 
		}

 		/// <summary>
 		/// 获得读写器连接状态
 		/// </summary>
 		/// <returns></returns>
		public bool GetConnectionStat()
		{
			if (Commu == null)
				return false;
			else
				return Commu.GetConnectStat();
		}

		/// <summary>
		/// 获取本地Ip地址
		/// </summary>
		/// <returns>IP地址</returns>
		public string GetLocalAddr()
		{
			if (Commu == null)
				return "";
			else
				return Commu.GetLocalAddr();
		}
		#endregion

		#region 基础信息获取
		/// <summary>
		/// 读取读写器的基本参数信息
		/// </summary>
		/// <param name="info"></param>
		/// <returns></returns>
		public ModbusErrEnum RfidGetDeviceInfo(ref DeviceInfo Info)
		{
			// Uses device ID 0, the same value as SerialBroadcastId.
			return RfidGetDeviceInfo(0, ref Info);
		}

		/// <summary>
		/// 读取读写器的基本参数信息
		/// </summary>
		/// <param name="info"></param>
		/// <returns></returns>
		public ModbusErrEnum RfidGetDeviceInfo(byte DeviceId, ref DeviceInfo Info)
		{
			// Same pattern as the other register readers: return MODBUS_ERR_DISCONNECTED when
			// there is no link, read into a 256-byte buffer under the Commu lock, allocate the
			// result object only if it is null, and fill it only on MODBUS_ERR_NONE. On failure
			// the caller's object is left untouched.
			ModbusErrEnum Res = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			if (Commu == null || !Commu.GetConnectStat())
				return Res;
			byte[] val = new byte[256];
			lock (Commu)
			{
				Res = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, (ushort)RegMap.REG_ADDR_DEVICE_INFO, (ushort)RegMap.REG_CNT_DEVICE_INFO, ref val);
			}
			if (Res == ModbusErrEnum.MODBUS_ERR_NONE)
			{
				if (Info == null)
					Info = new DeviceInfo();
				// Parsing of the reply starts at byte offset 80, while the module and stack
				// readers start at 0.
				ReaderParaConvert.ConvertArrayToDeviceInfo(val, 80, ref Info);
			}
			
			return Res;
		}

		/// <summary>
		/// 广播获取本网络的Rfid读写器
		/// </summary>
		/// <returns></returns>
		public static List<DeviceInfo> RfidGetDeviceInfo()
		{
			// Static broadcast through RfidReaderUdp; it needs no instance and no open connection.
			return RfidReaderUdp.RfidGetDeviceInfo();
		}
		#endregion

		#region 功能占位图查询
		public ModbusErrEnum RfidGetModuleInfo(ref ModuleInfo Info)
		{
			return RfidGetModuleInfo(0, ref Info);
		}

		/// <summary>
		/// Reads the module-info registers and parses them from offset 0 into Info, allocating Info
		/// when it is null.
		/// </summary>
		public ModbusErrEnum RfidGetModuleInfo(byte DeviceId, ref ModuleInfo Info)
		{
			ModbusErrEnum Res = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			if (Commu == null || !Commu.GetConnectStat())
				return Res;
			byte[] val = new byte[256];
			lock (Commu)
			{
				Res = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, (ushort)RegMap.REG_ADDR_UHF_MODULE_INFO, (ushort)RegMap.REG_CNT_UHF_MODULE_INFO, ref val);
			}
			if (Res == ModbusErrEnum.MODBUS_ERR_NONE)
			{
				if (Info == null)
					Info = new ModuleInfo();
				ReaderParaConvert.ConvertArrayToModuleInfo(val, 0, ref Info);
			}
			
			return Res;
		}
		#endregion

		#region 协议栈信息
		public ModbusErrEnum RfidGetProtoStackInfo(ref ProtocolStackInfo Info)
		{
			return RfidGetProtoStackInfo(0, ref Info);
		}

		/// <summary>
		/// Reads the protocol-stack registers and parses them from offset 0 into Info, allocating
		/// Info when it is null.
		/// </summary>
		public ModbusErrEnum RfidGetProtoStackInfo(byte DeviceId, ref ProtocolStackInfo Info)
		{
			ModbusErrEnum Res = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			if (Commu == null || !Commu.GetConnectStat())
				return Res;
			byte[] val = new byte[256];
			lock (Commu)
			{
				Res = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, (ushort)RegMap.REG_ADDR_STACK, (ushort)RegMap.REG_CNT_STACK, ref val);
			}
			if (Res == ModbusErrEnum.MODBUS_ERR_NONE)
			{
				if (Info == null)
					Info = new ProtocolStackInfo();
				ReaderParaConvert.ConvertArrayToStackInfo(val, 0, ref Info);
			}
			
			return Res;
		}
		#endregion

		#region 工作模式
		/// <summary>
		/// 获取读写器工作模式
		/// </summary>
		/// <param name="DeviceId">工作地址</param>
		/// <param name="Cfg">工作模式配置参数，若为null则系统自动分配一个WorkModeCfg对象</param>
		/// <returns></returns>
		public ModbusErrEnum RfidGetWorkMode(byte DeviceId, ref WorkModeCfg Cfg)
		{
			ModbusErrEnum Res = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			if (Commu == null || !Commu.GetConnectStat())
				return Res;
			byte[] val = new byte[256];
			lock (Commu)
			{
				Res = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, (ushort)RegMap.REG_ADDR_WORKMODE_CFG, (ushort)RegMap.REG_CNT_WORKMODE_CFG, ref val);
			}
			if (Res == ModbusErrEnum.MODBUS_ERR_NONE)
			{
				if (Cfg == null)
					Cfg = new WorkModeCfg();
				// Each register arrives as a big-endian byte pair, and single-byte fields sit in
				// the low byte. Mode is val[1], CacheTime is bytes 2–3, Bank is val[5],
				// ReadAddress is bytes 6–7, ReadCount is bytes 8–9, DataEndian is val[11], and
				// bits 0 and 1 of val[13] are the read and write checks. For example, val[2]=0x01
				// and val[3]=0x2C give CacheTime 300.
				Cfg.Mode = (WorkModeEnum)val[1];
				Cfg.CacheTime = val[2];	Cfg.CacheTime = (ushort)((Cfg.CacheTime << 8) | val[3]);
				Cfg.Bank = (BankEnum)val[5];
				Cfg.ReadAddress = val[6]; Cfg.ReadAddress = (UInt16)((Cfg.ReadAddress << 8) | val[7]);
				Cfg.ReadCount = val[8]; Cfg.ReadCount = (UInt16)((Cfg.ReadCount << 8) | val[9]);
				Cfg.DataEndian = (DataEndianEnum)val[11];
				Cfg.ReadCheck = ((val[13] & 0x01) == 0x01);
				Cfg.WriteCheck = ((val[13] & 0x02) == 0x02);
			}
			
			return Res;
		}
		#endregion

		#region 设备配置
		/// <summary>
		/// 设置设备Id
		/// </summary>
		/// <param name="SourDeviceId"></param>
		/// <param name="DstDeviceId"></param>
		/// <returns></returns>
		public ModbusErrEnum RfidSetDeviceId(byte SourDeviceId, byte DstDeviceId)
		{
 			// Works only over a serial link. The write is addressed to the current ID SourDeviceId
 			// and stores the new ID, which must be 1 to MaxDeviceId.
 			ModbusErrEnum Res = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
 			if (Commu == null || !Commu.GetConnectStat())
				return Res;
			if (Commu.CommuType != CommuTypEnum.COMMU_TYP_SERIAL)
			{
				return ModbusErrEnum.MODBUS_ERR_UNSUPPORT;
			}
			if (DstDeviceId > MaxDeviceId || DstDeviceId == 0)
			{
				return ModbusErrEnum.MODBUS_ERR_DATA;
			}
			lock (Commu)
			{
				Res = _ModCmdExec.ModbusWriteSingleRegister(Commu, SourDeviceId, (ushort)RegMap.REG_ADDR_DEVICE_ID, DstDeviceId);
			}
			
			return Res;
		}

		/// <summary>
		/// 波特率配置
		/// </summary>
		/// <param name="DeviceId">设备Id</param>
		/// <param name="baudrate">写入波特率，可调波特率未enum BaudrateConfig{}</param>
		/// <returns></returns>
		public ModbusErrEnum RfidSetBaudrate(byte DeviceId, int baudrate)
		{
			ModbusErrEnum Res = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			if (Commu == null || !Commu.GetConnectStat())
				return Res;
			lock (Commu)
			{
				// The value is sent as one 16-bit register exactly as passed, with no range check
				// in this method.
				Res = _ModCmdExec.ModbusWriteSingleRegister(Commu, DeviceId, (ushort)RegMap.REG_ADDR_BAUDRATE, (UInt16)(baudrate));
			}
			
			return Res;
		}

		/// <summary>
		/// 读写器网络地址设置
		/// </summary>
		/// <param name="Ip">IP地址</param>
		/// <param name="Mask">子网掩码</param>
		/// <param name="Gateway">默认网关</param>
		/// <returns></returns>
		public ModbusErrEnum RfidSetNetAddress(string Ip, string Mask, string Gateway)
		{
			// Works only over TCP/IP. It parses three dotted addresses and packs four bytes each
			// into val[0..11], then writes them as 6 registers (12 bytes) to REG_ADDR_IP,
			// addressed to TcpDefaultDeviceId. Any parse exception becomes MODBUS_ERR_DATA before
			// anything is sent.
			ModbusErrEnum Res = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			byte[] val = new byte[16];
			if (Commu == null || !Commu.GetConnectStat())
				return Res;
			if (Commu.CommuType != CommuTypEnum.COMMU_TYP_TCPIP)
			{
				return ModbusErrEnum.MODBUS_ERR_UNSUPPORT;
			}
			IPAddress IpAdd, MaskAdd, GatewayAdd;
			try
			{
				IpAdd = IPAddress.Parse(Ip);
				MaskAdd = IPAddress.Parse(Mask);
				GatewayAdd = IPAddress.Parse(Gateway);
				Array.Copy(IpAdd.GetAddressBytes(), 0, val, 0, 4);
				Array.Copy(MaskAdd.GetAddressBytes(), 0, val, 4, 4);
				Array.Copy(GatewayAdd.GetAddressBytes(), 0, val, 8, 4);
			}
			catch
			{
				return ModbusErrEnum.MODBUS_ERR_DATA;
			}
			lock (Commu)
			{
				Res = _ModCmdExec.ModbusWriteMultiRegisters(Commu, TcpDefaultDeviceId, (ushort)RegMap.REG_ADDR_IP, 6, val);
			}
			
			return Res;
		}

		/// <summary>
		/// 读写器网络地址设置
		/// </summary>
		/// <param name="deviceID">设备Id</param>
		/// <param name="Ip">IP地址</param>
		/// <param name="Mask">子网掩码</param>
		/// <param name="Gateway">默认网关</param>
		/// <returns></returns>
		public ModbusErrEnum RfidSetNetAddress(byte deviceID, string Ip, string Mask, string Gateway)
		{
			// Same packing as the overload above, but it works on any link type and is addressed
			// to the given device ID.
			ModbusErrEnum Res = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			byte[] val = new byte[16];
			if (Commu == null || !Commu.GetConnectStat())
				return Res;
			IPAddress IpAdd, MaskAdd, GatewayAdd;
			try
			{
				IpAdd = IPAddress.Parse(Ip);
				MaskAdd = IPAddress.Parse(Mask);
				GatewayAdd = IPAddress.Parse(Gateway);
				Array.Copy(IpAdd.GetAddressBytes(), 0, val, 0, 4);
				Array.Copy(MaskAdd.GetAddressBytes(), 0, val, 4, 4);
				Array.Copy(GatewayAdd.GetAddressBytes(), 0, val, 8, 4);
			}
			catch
			{
				return ModbusErrEnum.MODBUS_ERR_DATA;
			}
			lock (Commu)
			{
				Res = _ModCmdExec.ModbusWriteMultiRegisters(Commu, deviceID, (ushort)RegMap.REG_ADDR_IP, 6, val);
			}

			return Res;
		}
		#endregion

		#region 工作模式
		public ModbusErrEnum RfidSetWorkmode(byte DeviceId, WorkModeCfg Workmode)
		{
			ModbusErrEnum Res = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			byte[] val = new byte[16];
			if (Commu == null || !Commu.GetConnectStat())
				return Res;
			// Mirrors the layout that RfidGetWorkMode reads: 7 registers (14 bytes) with the
			// unused high bytes set to 0.
			val[0] = 0;
			val[1] = (byte)Workmode.Mode;
			val[2] = (byte)((Workmode.CacheTime >> 8) & 0xFF);
			val[3] = (byte)(Workmode.CacheTime & 0xFF);
			val[4] = 0;
			val[5] = (byte)Workmode.Bank;
			val[6] = (byte)((Workmode.ReadAddress >> 8) & 0xFF);
			val[7] = (byte)(Workmode.ReadAddress & 0xFF);
			val[8] = (byte)((Workmode.ReadCount >> 8) & 0xFF);
			val[9] = (byte)(Workmode.ReadCount & 0xFF);
			val[10] = 0;
			val[11] = (byte)Workmode.DataEndian;
			val[12] = 0;
			val[13] = 0;
			// ReadCheck and WriteCheck share val[13] as bit 0 and bit 1; for example, both true
			// gives 0x03.
			val[13] |= (byte)(Workmode.ReadCheck ? 0x01 : 0x00);
			val[13] |= (byte)(Workmode.WriteCheck ? 0x02 : 0x00);

			lock (Commu)
			{
				Res = _ModCmdExec.ModbusWriteMultiRegisters(Commu, DeviceId, (ushort)RegMap.REG_ADDR_WORKMODE_CFG, 7, val);
			}
			
			return Res;
		}

		public ModbusErrEnum SetRfidProtocol(byte DeviceId, RfidProtocolEnum Protocol)
		{
			ModbusErrEnum Res = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			byte[] val = new byte[2];
			if (Commu == null || !Commu.GetConnectStat())
				return Res;
			val[0] = 0;
			// The protocol value goes in the low byte of one register, and the high byte is 0.
			val[1] = (byte)Protocol;
			lock (Commu) 
			{
				Res = _ModCmdExec.ModbusWriteMultiRegisters(Commu, DeviceId, (ushort)RegMap.REG_ADDR_RFID_PROTOCOL, (ushort)RegMap.REG_CNT_RFID_PROTOCOL, val);
			}
			
			return Res;
		}
		#endregion

		#region 状态获取
		/// <summary>
		/// 获取读写器状态及标签数据
		/// </summary>
		/// <param name="DeviceId">设备Id</param>
		/// <param name="Stat">状态寄存器值，以及相关协议交换过来的标签数据或错误信心</param>
		/// <returns></returns>
		public ModbusErrEnum RfidGetStat(byte DeviceId, ref RfidStat Stat)
		{
			// Reads 4 status registers: the status word, the error code, the read address and the
			// read count. When the status shows cached data, it reads the mapped memory and then
			// reads the status again to refresh the status word and error code. ReadAddr and
			// ReadCnt keep the values from the first read. The returned code is the result of the
			// last exchange performed.
			ModbusErrEnum Res = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			if (Commu == null || !Commu.GetConnectStat())
				return Res;
			byte[] val = new byte[256];
			lock (Commu)
			{
				Res = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, (ushort)RegMap.REG_ADDR_RFID_STAT, 4, ref val);
			}
			if (Res == ModbusErrEnum.MODBUS_ERR_NONE)
			{
				if (Stat == null)
					Stat = new RfidStat();
				UInt16 Temp2 = val[0];
				Temp2 = (UInt16)((Temp2 << 8) | val[1]);
				Stat.SetStat(Temp2);
				Stat.ErrCode = val[2];
				Stat.ErrCode = (UInt16)((Stat.ErrCode << 8) | val[3]);
				Stat.ReadAddr = val[4];
				Stat.ReadAddr = (UInt16)((Stat.ReadAddr << 8) | val[5]);
				Stat.ReadCnt = val[6];
				Stat.ReadCnt = (UInt16)((Stat.ReadCnt << 8) | val[7]);
				if (Stat.DataCached)
				{
					// Each exchange takes the lock separately, so another thread's request can run
					// between the status read and the data read.
					lock (Commu)
					{
						Res = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, (ushort)RegMap.REG_ADDR_MAPPED_MEM_DATA, (ushort)RegMap.REG_CNT_MAPPED_MEM_DATA, ref val);
					}
					if (Res == ModbusErrEnum.MODBUS_ERR_NONE)
					{
						// With ReadCnt 0, the first 8 bytes are formatted without separators.
						// Otherwise ReadCnt registers, which is ReadCnt × 2 bytes, are formatted
						// separated by spaces; for example, ReadCnt 3 gives six space-separated
						// hex bytes.
						if (Stat.ReadCnt == 0)
						{
							Stat.CachedDataHex = Tool.ByteToHexString(val, 0, 8, "");
						}
						else
						{
							Stat.CachedDataHex = Tool.ByteToHexString(val, 0, Stat.ReadCnt << 1, " ");
						}
						lock (Commu)
						{
							Res = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, (ushort)RegMap.REG_ADDR_RFID_STAT, 4, ref val);
						}
						if (Res == ModbusErrEnum.MODBUS_ERR_NONE)
						{
							Temp2 = val[0];
							Temp2 = (UInt16)((Temp2 << 8) | val[1]);
							Stat.SetStat(Temp2);
							Stat.ErrCode = val[2];
							Stat.ErrCode = (UInt16)((Stat.ErrCode << 8) | val[3]);
						}
					}
				}
			}
			
			return Res;
		}
		#endregion

		#region 常用操作
		/// <summary>
		/// 写多个寄存器
		/// </summary>
		/// <param name="DeviceId">Modbus设备号</param>
		/// <param name="RegAddr">寄存器地址</param>
		/// <param name="RegCnt">寄存器个数</param>
		/// <param name="RegValue">待写的寄存器值区</param>
		/// <returns></returns>
		public ModbusErrEnum ModbusWriteMultiRegisters(byte DeviceId, ushort RegAddr, ushort RegCnt, byte[] RegValue)
		{
			// Raw pass-through that adds only the connection check and the Commu lock around the
			// shared executor.
			if (Commu == null || !Commu.GetConnectStat())
				return ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			lock (Commu)
			{
				return _ModCmdExec.ModbusWriteMultiRegisters(Commu, DeviceId, RegAddr, RegCnt, RegValue);
			}
		}

		/// <summary>
		/// 读多个寄存器
		/// </summary>
		/// <param name="DeviceId">Modbus设备号</param>
		/// <param name="RegAddr">寄存器地址</param>
		/// <param name="RegCnt">寄存器个数</param>
		/// <param name="RegValue">接收数据的byte数组</param>
		/// <returns></returns>
		public ModbusErrEnum ModbusReadMultiRegisters(byte DeviceId, ushort RegAddr, ushort RegCnt, ref byte[] RegValue)
		{
			if (Commu == null || !Commu.GetConnectStat())
				return ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			lock (Commu)
			{
				return _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, RegAddr, RegCnt, ref RegValue);
			}
		}
		#endregion
		
		#region ISO14443A标签操作
		/// <summary>
		/// 读取当前活动的14443A标签信息（如不存在活动标签则返回失败）
		/// </summary>
		/// <param name="DeviceId">Modbus设备号</param>
		/// <param name="Info">返回标签信息</param>
		/// <returns></returns>
		public ModbusErrEnum RfidGetTagInfo(byte DeviceId, ref TagInfo Info)
		{
			ModbusErrEnum Res = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			if (Commu == null || !Commu.GetConnectStat())
				return Res;
			byte[] val = new byte[16];
			lock (Commu)
			{
				// With the Lanralor customization, tag info sits at register 0; otherwise it sits
				// at 0xE000. The 5 registers hold 8 UID bytes followed by a big-endian memory
				// size.
				if (_Cust == Customized.Lanralor)
					Res = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, 0, (ushort)RegMap.REG_CNT_TAG_INFO_15693, ref val);
				else
					Res = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, (ushort)RegMap.REG_ADDR_TAG_INFO_15693, (ushort)RegMap.REG_CNT_TAG_INFO_15693, ref val);
			}
			if (Res == ModbusErrEnum.MODBUS_ERR_NONE)
			{
				if (Info == null)
					Info = new TagInfo();
				// The first 8 reply bytes are copied into the existing Info.UidByt array, and
				// UidStr is their hex form with no separators.
				Array.Copy(val, Info.UidByt, 8);
				Info.UidStr = Tool.ByteToHexString(Info.UidByt, 0, 8, "");
				// The final size is (val[8] << 8) | val[9]; for example, 0x00 followed by 0x70
				// gives 112.
				Info.UserMemSize = val[8];
				Info.UserMemSize = (val[8] << 8) | val[9];
			}
		
			return Res;
		}
		#endregion

		#region ISO18000-3 M1标签操作
		public ModbusErrEnum RfidGetTagInfo_14443A(byte DeviceId, ref TagInfo_14443A Info)
		{
			ModbusErrEnum Res = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			if (Commu == null || !Commu.GetConnectStat())
				return Res;
			byte[] val = new byte[16];
			lock (Commu)
			{
				Res = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, (ushort)RegMap.REG_ADDR_TAG_INFO_14443A, (ushort)RegMap.REG_CNT_TAG_INFO_14443A, ref val);
			}
			if (Res == ModbusErrEnum.MODBUS_ERR_NONE)
			{
				if (Info == null)
					Info = new TagInfo_14443A();
				// SAK is the low byte of the first register, and val[3] gives the UID length. Only
				// lengths of 4, 7 or 10 bytes are accepted. Any other length returns
				// MODBUS_ERR_DATA with SAK already stored and the UID fields unchanged.
				Info.SAK = val[1];
				if (val[3] == 0x04 || val[3] == 0x07 || val[3] == 0x0A)
				{
					Info.UidByt = new byte[val[3]];
					Array.Copy(val, 4, Info.UidByt, 0, Info.UidByt.Length);
					Info.UidStr = Tool.ByteToHexString(Info.UidByt, 0, Info.UidByt.Length, "");
				}
				else
					Res = ModbusErrEnum.MODBUS_ERR_DATA;
			}
			
			return Res;
		}

		/// <summary>
		/// Count is capped at 5. Each record is 14 bytes, with SAK at +1, the UID length at +3 and
		/// the UID from +4. For example, record 2 reads SAK from val[29], the length from val[31]
		/// and the UID from val[32]. Records with a length other than 4, 7 or 10 stay as default
		/// objects, and the method returns null when disconnected or when the read fails.
		/// </summary>
		public TagInfo_14443A[] RfidGetTagRecord_14443A(byte DeviceId, int Count)
		{
			ModbusErrEnum Res = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			int Cnt = Count;
			if (Commu == null || !Commu.GetConnectStat())
				return null;
			if(Cnt > 5)
				Cnt = 5;
			byte[] val = new byte[100];
			lock (Commu)
			{
				Res = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, (ushort)RegMap.REG_ADDR_TAG_RECORD_14443A, (ushort)RegMap.REG_CNT_TAG_RECORD_14443A, ref val);
			}
			if (Res == ModbusErrEnum.MODBUS_ERR_NONE)
			{
				TagInfo_14443A[] Infos = new TagInfo_14443A[Cnt];
				//存储顺序
				for (int i = 0; i < Cnt; i++)
				{
					int uid_len = val[i * 14 + 3];
					Infos[i] = new TagInfo_14443A();
					//uid长度
					if (uid_len == 0x04 || uid_len == 0x07 || uid_len == 0x0A)
					{
						Infos[i].SAK = val[i * 14 + 1];
						Infos[i].UidByt = new byte[uid_len];
						Array.Copy(val, 4 + (i * 14), Infos[i].UidByt, 0, Infos[i].UidByt.Length);
						Infos[i].UidStr = Tool.ByteToHexString(Infos[i].UidByt, 0, Infos[i].UidByt.Length, "");
					}
				}

				return Infos;
			}
			
			return null;
		}
		#endregion

		#region 数据读写
		/// <summary>
		/// 读用户数据
		/// </summary>
		/// <param name="DeviceId">Modbus设备号</param>
		/// <param name="ReadAddr">读数据的起始地址</param>
		/// <param name="ReadCnt">读数据的个数</param>
		/// <param name="Data">读取返回的数据</param>
		/// <returns></returns>
		public ModbusErrEnum RfidReadUserData(byte DeviceId, ushort ReadAddr, ushort ReadCnt, ref byte[] Data)
		{
			ModbusErrEnum Res = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			if (Commu == null || !Commu.GetConnectStat())
				return Res;
			// The address plus the count must stay at or below 0x4000. For example, 0x3FF0 with
			// 0x10 registers passes, while 0x11 registers is rejected.
			if ((ReadAddr + ReadCnt) > 0x4000)
				return ModbusErrEnum.MODBUS_ERR_PARAM;
			// Data is replaced by a new array only when it is null or shorter than ReadCnt × 2
			// bytes; a larger array from the caller is reused.
			if (Data == null || (Data.Length < (ReadCnt << 1)))
				Data = new byte[ReadCnt << 1];
			lock (Commu)
			{
				// The Lanralor customization shifts user data up by 5 registers. RfidWriteUserData
				// applies the same shift.
				if (_Cust == Customized.Lanralor)
					Res = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, (ushort)(0x05 + ReadAddr), ReadCnt, ref Data);
				else
					Res = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, ReadAddr, ReadCnt, ref Data);
			}
			
			return Res;
		}

		/// <summary>
		/// 写用户数据
		/// </summary>
		/// <param name="DeviceId">Modbus设备号</param>
		/// <param name="WriteAddr">写数据的起始地址</param>
		/// <param name="WriteCnt">写数据的个数</param>
		/// <param name="Data">待写入的数据</param>
		/// <returns></returns>
		public ModbusErrEnum RfidWriteUserData(byte DeviceId, ushort WriteAddr, ushort WriteCnt, byte[] Data)
		{
			ModbusErrEnum Res = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			if (Commu == null || !Commu.GetConnectStat())
				return Res;
			if ((WriteAddr + WriteCnt) > 0x4000)
				return ModbusErrEnum.MODBUS_ERR_PARAM;
			// Unlike the read, a missing or short buffer is rejected rather than allocated,
			// because its bytes are the payload.
			if (Data == null || (Data.Length < (WriteCnt << 1)))
				return ModbusErrEnum.MODBUS_ERR_PARAM;
			lock (Commu)
			{
				if (_Cust == Customized.Lanralor)
					Res = _ModCmdExec.ModbusWriteMultiRegisters(Commu, DeviceId, (ushort)(WriteAddr + 5), WriteCnt, Data);
				else
					Res = _ModCmdExec.ModbusWriteMultiRegisters(Commu, DeviceId, WriteAddr, WriteCnt, Data);
			}
			
			return Res;
		}
		#endregion

		#region 闸门类扩展
		/// <summary>
		/// 开启闸门连接同步线程，调用一次
		/// </summary>
		/// <param name="ctrl">ctrl为true表示打开Rfid控制器，为false为只读取Rfid控制器输入</param>
		/// <returns></returns>
		public bool StartGateWaySync(bool ctrl)
		{
			// Needs a gate device and a live link. RfidCtrlEnabled is set after the thread starts,
			// so the thread's first pass may still see the previous value.
			if (GateWay == null || !GetConnectionStat())
				return false;
			if (GateWaySyncThread != null && GateWaySyncThread.IsAlive)
			{
				GateWaySyncThread.Abort();
			}
			GateWaySyncThread = new Thread(GateWaySyncHandle);
			GateWaySyncThread.IsBackground = true;
			GateWaySyncThread.Start();
			GateWay.RfidCtrlEnabled = ctrl;
			return true;
		}

		/// <summary>
		/// 指定地址后启动闸门同步（只读取Rfid控制器输入）
		/// </summary>
		public bool StartGateWaySync(string ip)
		{
			// The thread copies ConnectAddr when it starts, so UDP polling goes to this ip.
			// Passing false means a TCP link is polled over UDP and never writes outputs.
			ConnectAddr = ip;
			return this.StartGateWaySync(false);
		}
		/// <summary>
		/// 停止线程
		/// </summary>
		public void StopGateWaySync()
		{
			// The field is cleared even when no thread was running, so the next StartGateWaySync
			// always creates a new thread.
			if (GateWaySyncThread != null && GateWaySyncThread.IsAlive)
			{
				GateWaySyncThread.Abort();
			}
			GateWaySyncThread = null;
		}

		/// <summary>
		/// 闸门类输入输出交换线程
		/// </summary>
		/// <param name="obj"></param>
		private void GateWaySyncHandle(Object obj)
		{
			// Loops until the thread is aborted. When outputs are controlled, or the link is
			// serial, inputs are read through the Modbus link, which locks Commu; on a read-only
			// TCP link they are read over UDP instead. Successful input is swapped and decoded
			// under the RfidIn lock. Outputs are encoded under the RfidOut lock and written only
			// when control is enabled. The two 15 ms sleeps give a cycle of about 30 ms plus
			// exchange time.
			if (GateWay == null || !GetConnectionStat())
				return;
			byte[] outputData = new byte[GateWayIO.IO_LEN];
			string _ConnectAddr = ConnectAddr;
			while (true)
			{
				if (GateWay.RfidCtrlEnabled || Commu.CommuType == CommuTypEnum.COMMU_TYP_SERIAL)
				{
					GateWay.Errcode = ModbusReadMultiRegisters(0, GateWayIO.RegAddr, GateWay.RegCnt, ref GateWay.Input);
				}
				else if (Commu.CommuType == CommuTypEnum.COMMU_TYP_TCPIP && !GateWay.RfidCtrlEnabled)
				{
					// 这里直接传ConnectAddr，当二次调用TCP接口时Commu.ConnectAddr会改变
					GateWay.Errcode = RfidReaderUdp.ReadRegisters(_ConnectAddr, 0, GateWay.RegCnt, ref GateWay.Input);
				}
				if (GateWay.Errcode == ModbusErrEnum.MODBUS_ERR_NONE)
				{
					// Input is passed through Tool.DataSwap before decoding, and the output copy
					// goes through the same call before it is written.
					Tool.DataSwap(ref GateWay.Input, 0, GateWay.Input.Length);
					lock (GateWay.RfidIn)
					{
						GateWay.ConverInput();
					}
				}
				// 线程暂停15ms
				Thread.Sleep(15);
				if (GateWay.RfidCtrlEnabled)
				{
					lock (GateWay.RfidOut)
					{
						GateWay.ConverOutput();
					}
					if (!Object.Equals(outputData, GateWay.Output))
					{
						// outputData is a private copy, so the swap does not change
						// GateWay.Output. It is refreshed from Output again after the write.
						Array.Copy(GateWay.Output, outputData, outputData.Length);
						// 单字节交换
						Tool.DataSwap(ref outputData, 0, outputData.Length);
						GateWay.Errcode = ModbusWriteMultiRegisters(0, GateWayIO.RegAddr, GateWay.RegCnt, outputData);
						Array.Copy(GateWay.Output, outputData, outputData.Length);
					}
				}
				// 线程暂停15ms
				Thread.Sleep(15);
			}
		}

		/// <summary>
		/// Writes the mode as one register, always addressed to TcpDefaultDeviceId whatever device
		/// ID is in use.
		/// </summary>
		public ModbusErrEnum CMWorkModeSet(CMWorkMode mode)
		{
			ModbusErrEnum Res = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			if (Commu == null || !Commu.GetConnectStat())
				return Res;
			lock (Commu)
			{
				Res = _ModCmdExec.ModbusWriteSingleRegister(Commu, TcpDefaultDeviceId, (ushort)RegMap.REG_ADDR_CM_WORK_MODE, (byte)mode);
			}
			
			return Res;
		}

		/// <summary>
		/// If the register read succeeds but GWAutoMode.ConvertFromArray rejects the data, the
		/// result is MODBUS_ERR_INTERNAL rather than a transport error.
		/// </summary>
		public ModbusErrEnum GWAutoModeGet(ref GWAutoMode AutoMode)
		{
			ModbusErrEnum Res = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			if (Commu == null || !Commu.GetConnectStat())
				return Res;
			byte[] val = new byte[256];
			lock (Commu)
			{
				Res = _ModCmdExec.ModbusReadRegisters(Commu, TcpDefaultDeviceId, (ushort)RegMap.REG_ADDR_GW_AUTO_MODE, (ushort)RegMap.REG_CNT_GW_AUTO_MODE, ref val);
			}
			if (Res == ModbusErrEnum.MODBUS_ERR_NONE)
			{
				if (AutoMode == null)
					AutoMode = new GWAutoMode();
				if (!GWAutoMode.ConvertFromArray(val, 0, ref AutoMode))
				{
					Res = ModbusErrEnum.MODBUS_ERR_INTERNAL;
				}
			}

			return Res;
		}

		/// <summary>
		/// Any exception while converting AutoMode to bytes returns MODBUS_ERR_DATA before any
		/// traffic is sent.
		/// </summary>
		public ModbusErrEnum GWAutoModeSet(GWAutoMode AutoMode)
		{
			ModbusErrEnum Res = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			if (Commu == null || !Commu.GetConnectStat())
				return Res;
			byte[] val = new byte[256];
			try
			{
				GWAutoMode.ConvertToAyyay(ref val, 0, AutoMode);
			}
			catch
			{
				return ModbusErrEnum.MODBUS_ERR_DATA;
			}
			lock (Commu)
			{
				Res = _ModCmdExec.ModbusWriteMultiRegisters(Commu, TcpDefaultDeviceId, (ushort)RegMap.REG_ADDR_GW_AUTO_MODE, (ushort)RegMap.REG_CNT_GW_AUTO_MODE, val);
			}
			
			return Res;
		}

		/// <summary>
		/// Rfid通道使能设置
		/// </summary>
		/// <param name="enable">通道使能列表， 只取前4个(0, 1，2， 3)</param>
		/// <returns></returns>
		public void GWEnableRfid(bool[] enable)
		{
			// Only sets local RfidOut[i].Enable flags. Nothing reaches the device until the sync
			// thread's next output pass, which runs only when RfidCtrlEnabled is true.
			if (GateWay == null || !GetConnectionStat())
				return;
			if (enable == null)
				return;
			// At most 4 entries are used; a shorter array updates only the first entries and
			// leaves the rest unchanged.
			int cnt = enable.Length >= 4 ? 4 : enable.Length;
			for (int i = 0; i < cnt; ++i)
			{
				GateWay.RfidOut[i].Enable = enable[i];
			}
		}
		
		/// <summary>
		/// 读取UID
		/// </summary>
		/// <param name="rfid"></param>
		/// <param name="Uid">回写UID</param>
		/// <param name="UidLen"></param>
		/// <returns></returns>
		public ModbusErrEnum GWRfidReadUID(RfidNum rfid, ref byte[] Uid, ref int UidLen)
		{
			// Sends a one-byte command. Any GWCmdExec failure is reported as MODBUS_ERR_TIMEOUT,
			// and a successful but empty reply as MODBUS_ERR_ADDR. Uid is reallocated only when it
			// is null or too short, and UidLen carries the real length.
			if (GateWay == null || !GetConnectionStat())
				return ModbusErrEnum.MODBUS_ERR_DISCONNECTED;

			byte[] datas = new byte[1];
			byte[] recv = new byte[28];
			int recvLen = 0;
			datas[0] = (byte)GwCmd.GwCmd_ReadUid;
			if (GWCmdExec(rfid, datas, datas.Length, ref recv, ref recvLen))
			{
				UidLen = recvLen;
				if (recvLen > 0)
				{
					if (Uid == null || Uid.Length < recvLen)
						Uid = new byte[recvLen];
					Array.Copy(recv, Uid, recvLen);
					return ModbusErrEnum.MODBUS_ERR_NONE;
				}
				else
				{
					return ModbusErrEnum.MODBUS_ERR_ADDR;
				}
			}
			return ModbusErrEnum.MODBUS_ERR_TIMEOUT;
		}

		/// <summary>
		/// 从标签中直接读取数据
		/// </summary>
		/// <param name="rfid"></param>
		/// <param name="addr"></param>
		/// <param name="len"></param>
		/// <param name="datas">回写数据</param>
		/// <returns></returns>
		public ModbusErrEnum GWRfidRead(RfidNum rfid, ushort addr, byte len, ref byte[] datas)
		{
			if (GateWay == null || !GetConnectionStat())
				return ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			// The 4-byte command is the opcode, the address as a big-endian pair, and the length.
			// The reply lands in datas, which GWCmdExec may reallocate. The received length is not
			// returned, so the caller relies on len.
			byte[] cmd = new byte[4];
			int recvLen = 0;
			cmd[0] = (byte)GwCmd.GwCmd_Read;
			cmd[1] = (byte)((addr >> 8) & 0xFF);
			cmd[2] = (byte)(addr & 0xFF);
			cmd[3] = len;
			if (GWCmdExec(rfid, cmd, cmd.Length, ref datas, ref recvLen))
			{
				return ModbusErrEnum.MODBUS_ERR_NONE;
			}
			return ModbusErrEnum.MODBUS_ERR_TIMEOUT;
		}

		/// <summary>
		/// 往标签中直接写数据
		/// </summary>
		/// <param name="rfid"></param>
		/// <param name="addr"></param>
		/// <param name="len"></param>
		/// <param name="datas"></param>
		/// <returns></returns>
		public ModbusErrEnum GWRfidWrite(RfidNum rfid, ushort addr, byte len, byte[] datas)
		{
			if (GateWay == null || !GetConnectionStat())
				return ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			if (datas == null || datas.Length < len)
				return ModbusErrEnum.MODBUS_ERR_PARAM;

			// The frame is a 4-byte header plus the whole payload. GWCmdExec sends it in chunks of
			// 30 bytes, so 40 bytes of data become a 44-byte frame sent as 30 bytes and then 14.
			byte[] cmd = new byte[4 + datas.Length];
			byte[] recv = null;
			int recvLen = 0;
			// Command 0x12. The whole payload is copied; the frame length comes from datas.Length.
			cmd[0] = (byte)GwCmd.GwCmd_Write;
			cmd[1] = (byte)((addr >> 8) & 0xFF);
			cmd[2] = (byte)(addr & 0xFF);
			cmd[3] = len;
			Array.Copy(datas, 0, cmd, 4, datas.Length);
			if (GWCmdExec(rfid, cmd, cmd.Length, ref recv, ref recvLen))
			{
				return ModbusErrEnum.MODBUS_ERR_NONE;
			}
			return ModbusErrEnum.MODBUS_ERR_TIMEOUT;
		}

		/// <summary>
		/// 改函数在访问标签时阻塞
		/// </summary>
		/// <param name="rfid">Rfid通道</param>
		/// <param name="dataReq">请求数据</param>
		/// <param name="LenReq">请求数据长度</param>
		/// <param name="dataResp">响应数据</param>
		/// <param name="LenResp">响应数据长度</param>
		/// <returns></returns>
 		private bool GWCmdExec(RfidNum rfid, byte[] dataReq, int LenReq, ref byte[] dataResp, ref int LenResp)
 		{
 			// Busy-waits on the RfidIn flags, which only the sync thread updates, so that thread
 			// must be running. Every deadline (800, 2000 and 2500 ms) is measured from entry.
 			// oldToggleBit follows the device's input toggle, and each chunk is exchanged when
 			// that bit changes.
 			int i = (int)rfid;
 			bool oldToggleBit = GateWay.RfidIn[i].iToggleBit;
 			int j = 0;
 			bool y = false;
 			DateTime curTime = DateTime.Now;
 
 			// 进行输出交换
 			// 输出第一帧数据（仅第一帧用Simple模式）
 			j = LenReq > 30 ? 30 : LenReq;
 			try
 			{
 				lock (GateWay.RfidOut)
 				{
 					Array.Copy(dataReq, GateWay.RfidOut[i].Datas, j);
 					GateWay.RfidOut[i].Trigger = true;
					
 				}
				
 				// 输出剩余帧数据
 				while (j < LenReq && GateWay.RfidIn[i].Ready)
 				{
 					if (oldToggleBit != GateWay.RfidIn[i].iToggleBit)
 					{
 						int len = 0;
 						if ((j + 30) < LenReq)
 							len = 30;
 						else
 							len = LenReq - j;
						
 						lock (GateWay.RfidOut)
 						{
 							Array.Copy(dataReq, j, GateWay.RfidOut[i].Datas, 0, len);
 							GateWay.RfidOut[i].oToggleBit ^= true;
 						}
						
 						j += len;
 						oldToggleBit ^= true;
 					}
 					// The whole request must be sent within 800 ms of entry, or the call returns
 					// false; the finally block still clears Trigger.
 					if ((DateTime.Now - curTime).TotalMilliseconds > 800.0)
 						return false;
 				}
 
 				// 输入数据响应
 				while (GateWay.RfidIn[i].Ready)
 				{
 					if (GateWay.RfidIn[i].Err)
 					{
 						GateWay.RfidIn[i].ErrCode = GateWay.RfidIn[i].Datas[0];
 						break;
 					}
 					// Done carries the error code in Datas[0] and the response length in Datas[1],
 					// with the payload starting at Datas[2]. dataResp is grown to the full length
 					// when it is too small.
 					if (GateWay.RfidIn[i].Done)
 					{
 						oldToggleBit = GateWay.RfidIn[i].iToggleBit;
 						GateWay.RfidIn[i].ErrCode = GateWay.RfidIn[i].Datas[0];
 						GateWay.RfidIn[i].DataLen = GateWay.RfidIn[i].Datas[1];
 						int k = 0;
 						LenResp = GateWay.RfidIn[i].DataLen;
 						if (dataResp == null || dataResp.Length < GateWay.RfidIn[i].DataLen)
 							dataResp = new byte[GateWay.RfidIn[i].DataLen];
 						// The first frame holds at most 28 payload bytes because two header bytes
 						// precede them. Later frames carry up to 30 bytes from Datas[0]; a 60-byte
 						// response arrives as 28, then 30, then 2.
 						if (GateWay.RfidIn[i].DataLen > 28)
 							k = 28;
 						else
 							k = GateWay.RfidIn[i].DataLen;
 						Array.Copy(GateWay.RfidIn[i].Datas, 2, dataResp, 0, k);
						
 						// 翻转输出位，通知闸门类本通道的输入已接收
 						lock (GateWay.RfidOut)
 						{
 							GateWay.RfidOut[i].oToggleBit ^= true;
 						}
						
 						// Each further chunk is copied when the input toggle changes and
 						// acknowledged by flipping the output toggle, within 2000 ms of entry.
 						while (k < LenResp)
 						{
 							if (oldToggleBit != GateWay.RfidIn[i].iToggleBit)
 							{
 								int len = 0;
 								if ((k + 30) < LenResp)
 									len = 30;
 								else
 									len = LenResp - k;
 								Array.Copy(GateWay.RfidIn[i].Datas, 0, dataResp, k, len);
 								k += len;
 								lock (GateWay.RfidOut)
 								{
 									GateWay.RfidOut[i].oToggleBit ^= true;
 								}
 								oldToggleBit ^= true;
 							}
 							if ((DateTime.Now - curTime).TotalMilliseconds > 2000.0)
 								return false;
 						}
 						// 响应校验
 						if (LenResp == k && GateWay.RfidIn[i].ErrCode == 0)
 							y = true;
 						break;
 					}
 					if ((DateTime.Now - curTime).TotalMilliseconds > 2000.0)
 						return false;
 				}
				
 				// Dropping Trigger ends the command, and the method then waits up to 2500 ms from
 				// entry for both Done and Err to clear.
 				lock (GateWay.RfidOut)
 				{
 					GateWay.RfidOut[i].Trigger = false;
 				}
				
 				while (GateWay.RfidIn[i].Done || GateWay.RfidIn[i].Err)
 				{
 					if ((DateTime.Now - curTime).TotalMilliseconds > 2500.0)
 						return false;
 				}
 
 				return y;
 			}
 			finally
 			{
 				// 加线程保护
 				lock (GateWay.RfidOut)
 				{
 					GateWay.RfidOut[i].Trigger = false;
 				}
 			}
 		}
		#endregion
		
		#region 文件更新
		/// <summary>
		/// 文件更新
		/// </summary>
		/// <param name="DeviceId">Modbus从机设备号</param>
		/// <param name="para">更新文件Buffer信息</param>
		/// <returns></returns>
		public ModbusErrEnum Upgrade(byte DeviceId, UpgradePara para)
		{
			// The record-number argument becomes 0 when BufIndex is 0 or
			// UpgradePara.BUF_INDEX_END, and 64 otherwise. BufIndex itself is passed unchanged as
			// the record index.
			if (Commu == null || !Commu.GetConnectStat())
				return ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			ushort PackIndex = para.BufIndex;
			if (PackIndex == 0 || PackIndex == UpgradePara.BUF_INDEX_END) // 9999为纯升级状态
				PackIndex = 0x0;
			else
				PackIndex = 64;
			return _ModCmdExec.ModbusWriteFile(Commu, DeviceId, UpgradePara.FILE_NUMBER, para.BufIndex, PackIndex, para.Buffer);
		}

		/// <summary>
		/// 文件更新
		/// </summary>
		/// <param name="DeviceId">Modbus从机设备号</param>
		/// <param name="para">更新文件Buffer信息</param>
		/// <param name="RecordNum">指定每笔记录的双字节数，如果是FLASH存储需4的整数倍， 否则为2的整数倍（MCS15和16)</param>
		/// <returns></returns>
		public ModbusErrEnum Upgrade(byte DeviceId, UpgradePara para, ushort RecordNum)
		{
			// The caller's RecordNum goes straight to ModbusWriteFile; the XML doc states its
			// multiple-of-2 or multiple-of-4 rule.
			if (Commu == null || !Commu.GetConnectStat())
				return ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			return _ModCmdExec.ModbusWriteFile(Commu, DeviceId, UpgradePara.FILE_NUMBER, para.BufIndex, RecordNum, para.Buffer);
		}

		/// <summary>
		/// 复位模块，需本指令设置成功后才能修改Modbus寄存器
		/// </summary>
		/// <param name="DeviceId"></param>
		/// <returns></returns>
		public ModbusErrEnum Reset(byte DeviceId)
		{
			// Unlike the other methods, this one does no connection check of its own. Every result
			// except MODBUS_ERR_DISCONNECTED and MODBUS_ERR_INTERNAL is reported as
			// MODBUS_ERR_NONE, so a timeout also counts as success.
			ModbusErrEnum Res  = _ModCmdExec.ModbusWriteSingleCoil(Commu, DeviceId, 0xFFFF, false);
			if (Res != ModbusErrEnum.MODBUS_ERR_DISCONNECTED &&
				Res != ModbusErrEnum.MODBUS_ERR_INTERNAL)
				Res = ModbusErrEnum.MODBUS_ERR_NONE;
			return Res;
		}

		public ModbusErrEnum Reset2Upgrade(byte DeviceId)
		{
			// Same coil write and result mapping as Reset, but to coil address 0xFFFE.
			ModbusErrEnum Res = _ModCmdExec.ModbusWriteSingleCoil(Commu, DeviceId, 0xFFFE, false);
			if (Res != ModbusErrEnum.MODBUS_ERR_DISCONNECTED &&
				Res != ModbusErrEnum.MODBUS_ERR_INTERNAL)
				Res = ModbusErrEnum.MODBUS_ERR_NONE;
			return Res;
		}
		#endregion
		
		#region UHF标签操作
		/// <summary>
		/// 获取10个当前工作频率
		/// </summary>
		/// <param name="DeviceId">设备Id</param>
		/// <param name="Cfg">UHF频率参数</param>
		/// <returns></returns>
		public ModbusErrEnum UhfRfidGetFreq(byte DeviceId, ref UhfFreq Cfg)
		{
			ModbusErrEnum Res = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			if (Commu == null || !Commu.GetConnectStat())
				return Res;
			byte[] val = new byte[256];
			lock (Commu)
			{
				Res = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, (ushort)RegMap.REG_ADDR_UHF_REGION, (ushort)RegMap.REG_CNT_UHF_REGION, ref val);
			}
			if (Res == ModbusErrEnum.MODBUS_ERR_NONE)
			{
				// Unlike most getters, this method does not allocate Cfg when it is null; Cfg goes
				// to ConvertArrayToUhfFreq as it is.
				ReaderParaConvert.ConvertArrayToUhfFreq(val, 0, ref Cfg);
			}
			return Res;
		}

		/// <summary>
		/// RFID UHF获取读写器寄存器参数
		/// </summary>
		/// <param name="DeviceId">设备Id</param>
		/// <param name="Cfg">UHF读写器配置对象</param>
		/// <returns></returns>
		public ModbusErrEnum UhfRfidGetCfg(byte DeviceId, ref UHFCfg Cfg)
		{
			ModbusErrEnum Res = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			if (Commu == null || !Commu.GetConnectStat())
				return Res;
			byte[] val = new byte[256];
			lock (Commu)
			{
				Res = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, (ushort)RegMap.REG_ADDR_UHF_CFG, (ushort)RegMap.REG_CNT_UHF_CFG, ref val);
			}
			if (Res == ModbusErrEnum.MODBUS_ERR_NONE)
			{
				// Cfg is passed to the converter as it is, with no null allocation in this method.
				ReaderParaConvert.ConvertArrayToUhfCfg(val, 0, ref Cfg);
			}
			return Res;
		}

		public ModbusErrEnum UhfRfidGetCfg(byte DeviceId, ref UHFCfgEx Cfg)
		{
			ModbusErrEnum Res = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			if (Commu == null || !Commu.GetConnectStat())
				return Res;
			byte[] val = new byte[256];
			lock (Commu)
			{
				Res = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, (ushort)RegMap.REG_ADDR_UHF_CFG, (ushort)RegMap.REG_CNT_UHF_CFG_EX, ref val);
			}
			if (Res == ModbusErrEnum.MODBUS_ERR_NONE)
			{
				// The base config is parsed first, and the converter returns the next free index.
				// One byte (the zero high byte) is skipped, and the next byte is a bitmask where
				// bit j enables antenna j; 0x05 enables antennas 0 and 2. Then each antenna has
				// two big-endian words, the read power and then the write power.
				int i = 0;
				if (Cfg == null)
					Cfg = new UHFCfgEx();
				i = ReaderParaConvert.ConvertArrayToUhfCfg(val, 0, ref Cfg.BaseCfg);
				i++;
				for (int j = 0; j < Cfg.AntEnable.Length; j++)
					Cfg.AntEnable[j] = (val[i] & (1 << j)) != 0;
				i++;
				for (int j = 0; j < Cfg.powerEx.Length; j++)
				{
					if (Cfg.powerEx[j] == null)
						Cfg.powerEx[j] = new UhfPower();
					Cfg.powerEx[j].power_r = val[i++]; Cfg.powerEx[j].power_r = (UInt16)((Cfg.powerEx[j].power_r << 8) | val[i++]);
					Cfg.powerEx[j].power_w = val[i++]; Cfg.powerEx[j].power_w = (UInt16)((Cfg.powerEx[j].power_w << 8) | val[i++]);
				}
			}
			return Res;
		}

		/// <summary>
		/// 设置10个指定工作频率
		/// </summary>
		/// <param name="DeviceId">设备Id</param>
		/// <param name="Cfg">UHF频率参数对象</param>
		/// <returns></returns>
		public ModbusErrEnum UhfRfidSetFreq(byte DeviceId, UhfFreq Cfg)
		{
			ModbusErrEnum Res = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			byte[] val = new byte[54]; // 27个寄存器
			if (Commu == null || !Commu.GetConnectStat())
				return Res;
			ReaderParaConvert.UhfFreqToConvertArray(ref val, 0, Cfg);
			lock (Commu)
			{
				Res = _ModCmdExec.ModbusWriteMultiRegisters(Commu, DeviceId, (ushort)RegMap.REG_ADDR_UHF_REGION, (ushort)RegMap.REG_CNT_UHF_REGION, val);
			}
			return Res;
		}

		/// <summary>
		/// 设置UHF工作参数
		/// </summary>
		/// <param name="DeviceId">设备Id</param>
		/// <param name="Cfg">UHF读写器配置参数</param>
		/// <returns></returns>
		public ModbusErrEnum UhfRfidSetCfg(byte DeviceId, UHFCfg Cfg)
		{
			ModbusErrEnum Res = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			byte[] val = new byte[70]; // 35个寄存器
			if (Commu == null || !Commu.GetConnectStat())
				return Res;
			ReaderParaConvert.UhfCfgToConvertArray(ref val, 0, Cfg);
			lock (Commu)
			{
				Res = _ModCmdExec.ModbusWriteMultiRegisters(Commu, DeviceId, (ushort)RegMap.REG_ADDR_UHF_CFG, (ushort)RegMap.REG_CNT_UHF_CFG, val);
			}
			return Res;
		}

		public ModbusErrEnum UhfRfidSetCfg(byte DeviceId, UHFCfgEx Cfg)
		{
			ModbusErrEnum Res = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			byte[] val = new byte[84]; // 42个寄存器
			if (Commu == null || !Commu.GetConnectStat())
				return Res;
			// Layout matches the UHFCfgEx reader: base config, a zero byte, the antenna bitmask
			// byte, then 4 bytes per antenna for the read and write power.
			int k = ReaderParaConvert.UhfCfgToConvertArray(ref val, 0, Cfg.BaseCfg);
			val[k++] = 0;
			val[k] = 0;
			for (int i = 0; i < Cfg.AntEnable.Length; i++)
				val[k] |= (byte)(Cfg.AntEnable[i] ? 1 << i : 0);
			k++;
			for (int i = 0; i < Cfg.powerEx.Length; i++)
			{
				if (Cfg.powerEx[i] != null)
				{
					val[k++] = (byte)((Cfg.powerEx[i].power_r >> 8) & 0xFF);
					val[k++] = (byte)(Cfg.powerEx[i].power_r & 0xFF);
					val[k++] = (byte)((Cfg.powerEx[i].power_w >> 8) & 0xFF);
					val[k++] = (byte)(Cfg.powerEx[i].power_w & 0xFF);
				}
				else
				{
					// A null powerEx entry is written as the default read and write powers in the
					// low bytes, with zero high bytes.
					val[k++] = 0; val[k++] = UhfPower.DEFAULT_POWER_R;
					val[k++] = 0; val[k++] = UhfPower.DEFAULT_POWER_W;
				}
			}
			lock (Commu)
			{
				Res = _ModCmdExec.ModbusWriteMultiRegisters(Commu, DeviceId, (ushort)RegMap.REG_ADDR_UHF_CFG, (ushort)RegMap.REG_CNT_UHF_CFG_EX, val);
			}
			return Res;
		}

		/// <summary>
		/// Each tag record is a 2-byte PC, EPC bytes whose count comes from the PC, one reserved
		/// byte, and an RSSI byte, so a record is EpcLen + 4 bytes. Two tags with 12-byte EPCs
		/// therefore need bytcnt 32. The method returns null unless the bytes consumed equal bytcnt
		/// exactly.
		/// </summary>
		private UhfEpc[] conver2epc(int tagCnt, int bytcnt, byte[] datas, int offset)
		{
			UhfEpc[] epc = new UhfEpc[tagCnt];
			int i = 0;
			if (datas == null || datas.Length < (offset + bytcnt))
				return null;
			for (int j = 0; j < tagCnt; j++)
			{
				epc[j] = new UhfEpc();
				epc[j].PC = datas[offset + i++]; epc[j].PC = (UInt16)((epc[j].PC << 8) | datas[offset + i++]);
				epc[j].EpcLen = UhfEpc.GetEpcLen(epc[j].PC);
				epc[j].EPC = new byte[epc[j].EpcLen];
				Array.Copy(datas, offset + i, epc[j].EPC, 0, epc[j].EpcLen);
				epc[j].EpcStr = Tool.ByteToHexString(epc[j].EPC, 0, epc[j].EpcLen, "");
				i += epc[j].EpcLen;
				i++; // 跳过保留字节
				epc[j].RSSI = datas[offset + i++];
			}
			if (bytcnt != i)
				return null;
			return epc;
		}

		/// <summary>
		/// 标签盘存
		/// </summary>
		/// <param name="DeviceId">设备Id</param>
		/// <param name="reg_addr">工作天线寄存器地址</param>
		/// <returns>盘存的Epc结果</returns>
		private UhfEpc[] UhfRfidInventory(byte DeviceId, ushort reg_addr)
		{
			// The first read takes 13 registers (26 bytes): bytes 2–3 hold the tag count, bytes
			// 4–5 the byte count, and one tag's record starts at byte 6. Zero tags returns null. A
			// single tag is parsed straight from this read.
			ModbusErrEnum Res = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			if (Commu == null || !Commu.GetConnectStat())
				return null;
			byte[] val = new byte[512];
			lock (Commu)
			{
				Res = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, reg_addr, 13, ref val);
			}
			if (Res == ModbusErrEnum.MODBUS_ERR_NONE)
			{
				int tagCnt = val[2]; tagCnt = (tagCnt << 8) | val[3];
				int bytcnt = val[4]; bytcnt = (bytcnt << 8) | val[5];
				int offset = 6;
				if (tagCnt == 0)
					return null;
				if (tagCnt > 1)
				{
					// For several tags, the records are read again from reg_addr + 3, past the
					// three header registers, into val from offset 0. This takes one read when
					// bytcnt is at most 240, otherwise 240-byte chunks through temp. For example,
					// 500 bytes are read at +3, +123 and +243 as 120, 120 and 10 registers.
					offset = 0;
					if (bytcnt <= 240)// 上限
					{
						lock (Commu)
						{
							Res = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, (ushort)(0x0003 + reg_addr), (ushort)(bytcnt >> 1), ref val);
						}
						if (Res != ModbusErrEnum.MODBUS_ERR_NONE)
						{
							return null;
						}
					}
					else
					{
						int j = 0;
						byte[] temp = new byte[256]; // 上限
						while (j < bytcnt)
						{
							int len = ((j + 240) < bytcnt ? 240 : (bytcnt - j));
							lock (Commu)
							{
								Res = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, (ushort)(0x0003 + reg_addr + (j >> 1)), (ushort)(len >> 1), ref temp);
							}
							if (Res == ModbusErrEnum.MODBUS_ERR_NONE)
							{
								Array.Copy(temp, 0, val, j, len);
								j += len;
							}
							else
								return null;
						}
					}
				}
				return conver2epc(tagCnt, bytcnt, val, offset);
			}
			return null;
		}

		/// <summary>
		/// 标签盘存
		/// </summary>
		/// <param name="DeviceId">设备Id</param>
		/// <returns>盘存的Epc结果</returns>
		public UhfEpc[] UhfRfidInventory(byte DeviceId)
		{
			// Uses antenna 0's register from the table that matches the current customization.
			if (_Cust == Customized.Lanralor)
				return UhfRfidInventory(DeviceId, UhfRegAddrLanralor.REG_ADDR_EPC_R[0]);
			else
				return UhfRfidInventory(DeviceId, UhfRegAddr.REG_ADDR_EPC_R[0]);
		}
		
		public UhfEpc[] UhfRfidInventory(byte DeviceId, byte ant)
		{
			if (_Cust == Customized.Lanralor)
			{
				// ant is checked against the table that is used, and an out-of-range antenna
				// returns null without any traffic.
				if (ant >= UhfRegAddrLanralor.REG_ADDR_EPC_R.Length) return null;
				return UhfRfidInventory(DeviceId, UhfRegAddrLanralor.REG_ADDR_EPC_R[ant]);
			}
			else
			{
				if (ant >= UhfRegAddr.REG_ADDR_EPC_R.Length) return null;
				return UhfRfidInventory(DeviceId, UhfRegAddr.REG_ADDR_EPC_R[ant]);
			}
		}

		public UhfEpc[] UhfRfidInventoryMultiAnt(byte DeviceId)
		{
			// Reads the register for the combined multi-antenna result, through the same header
			// and record parsing as the other inventory calls.
			if (_Cust == Customized.Lanralor)
				return UhfRfidInventory(DeviceId, UhfRegAddrLanralor.REG_ADDR_EPC_MULTI_ANT);
			else
				return UhfRfidInventory(DeviceId, UhfRegAddr.REG_ADDR_EPC_MULTI_ANT);
		}

		/// <summary>
		/// 标签写EPC
		/// </summary>
		/// <param name="DeviceId">设备Id</param>
		/// <param name="ant">天线序号</param>
		/// <param name="Pc">标签的PC值</param>
		/// <param name="Epc">标签的EPC值數組（不含PC值）</param>
		/// <param name="EpcOff">参数Epc数组的有效内容起始位置（不含PC值）</param>
		/// <returns></returns>
		public ModbusErrEnum UhfRfidWriteEpc(byte DeviceId, byte ant, UInt16 Pc, byte[] Epc, int EpcOff)
		{
			// Always uses the UhfRegAddr table, whatever _Cust is. The frame is the PC as a
			// big-endian pair followed by GetEpcLen(Pc) bytes taken from Epc at EpcOff. The
			// register count is half the frame length, so a 12-byte EPC makes a 14-byte frame of 7
			// registers.
			ModbusErrEnum Res = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			byte[] val = new byte[60];
			int tempori = 0;
			if (ant >= UhfRegAddr.REG_ADDR_EPC_W.Length)
				return ModbusErrEnum.MODBUS_ERR_PARAM;
			if (Commu == null || !Commu.GetConnectStat())
				return Res;
			if (Epc == null || (UhfEpc.GetEpcLen(Pc) + EpcOff) > Epc.Length)
				return ModbusErrEnum.MODBUS_ERR_PARAM;
			if (ant >= UhfRegAddr.REG_ADDR_EPC_W.Length)
				return ModbusErrEnum.MODBUS_ERR_PARAM;
			val[tempori++] = (byte)((Pc >> 8) & 0xFF);
			val[tempori++] = (byte)(Pc & 0xFF);
			Array.Copy(Epc, EpcOff, val, 2, UhfEpc.GetEpcLen(Pc));
			tempori += UhfEpc.GetEpcLen(Pc);
			lock (Commu)
			{
				Res = _ModCmdExec.ModbusWriteMultiRegisters(Commu, DeviceId, UhfRegAddr.REG_ADDR_EPC_W[ant], (ushort)(tempori >> 1), val);
			}
			return Res;
		}

		public ModbusErrEnum UhfRfidWriteEpc(byte DeviceId, UInt16 Pc, byte[] Epc, int EpcOff)
		{
			// Writes through antenna 0.
			return UhfRfidWriteEpc(DeviceId, 0, Pc, Epc, EpcOff);
		}

		/// <summary>
		/// UHF标签读用户数据
		/// </summary>
		/// <param name="DeviceId">设备Id</param>
		/// <param name="ant">天线序号</param>
		/// <param name="ReadAddr">读数据的起始地址</param>
		/// <param name="ReadCnt">读数据的个数</param>
		/// <param name="Data">读取返回的数据</param>
		/// <returns></returns>
		public ModbusErrEnum UhfRfidReadUserData(byte DeviceId, byte ant, ushort ReadAddr, ushort ReadCnt, ref byte[] Data)
		{
			// Accepts up to 120 registers (240 bytes). The register address is ReadAddr plus the
			// antenna's base from the table that _Cust selects, but ant is bounds-checked against
			// the UhfRegAddr table.
			ModbusErrEnum Res = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			if (Commu == null || !Commu.GetConnectStat())
				return Res;
			if (ant >= UhfRegAddr.REG_ADDR_USER.Length)
				return ModbusErrEnum.MODBUS_ERR_PARAM;
			if (ReadCnt > 120)
				return ModbusErrEnum.MODBUS_ERR_PARAM;
			if (Data == null || (Data.Length < (ReadCnt << 1)))
				Data = new byte[ReadCnt << 1];
			lock (Commu)
			{
				if (_Cust == Customized.Lanralor)
					Res = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, (ushort)(ReadAddr + UhfRegAddrLanralor.REG_ADDR_USER[ant]), ReadCnt, ref Data);
				else
					Res = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, (ushort)(ReadAddr + UhfRegAddr.REG_ADDR_USER[ant]), ReadCnt, ref Data);
			}
			return Res;
		}

		/// <summary>
		/// UHF标签写用户数据
		/// </summary>
		/// <param name="DeviceId">设备Id</param>
		/// <param name="ant">天线序号</param>
		/// <param name="WriteAddr">写数据的起始地址</param>
		/// <param name="WriteCnt">写数据的个数</param>
		/// <param name="Data">待写入的数据</param>
		/// <returns></returns>
		public ModbusErrEnum UhfRfidWriteUserData(byte DeviceId, byte ant, ushort WriteAddr, ushort WriteCnt, byte[] Data)
		{
			// Same limits and address choice as UhfRfidReadUserData, but the payload must already
			// hold WriteCnt × 2 bytes.
			ModbusErrEnum Res = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			if (Commu == null || !Commu.GetConnectStat())
				return Res;
			if (ant >= UhfRegAddr.REG_ADDR_USER.Length)
				return ModbusErrEnum.MODBUS_ERR_PARAM;
			if (WriteCnt > 120)
				return ModbusErrEnum.MODBUS_ERR_PARAM;
			if (Data == null || (Data.Length < (WriteCnt << 1)))
				return ModbusErrEnum.MODBUS_ERR_PARAM;
			lock (Commu)
			{
				if (_Cust == Customized.Lanralor)
					Res = _ModCmdExec.ModbusWriteMultiRegisters(Commu, DeviceId, (ushort)(WriteAddr + UhfRegAddrLanralor.REG_ADDR_USER[ant]), WriteCnt, Data);
				else
					Res = _ModCmdExec.ModbusWriteMultiRegisters(Commu, DeviceId, (ushort)(WriteAddr + UhfRegAddr.REG_ADDR_USER[ant]), WriteCnt, Data);
			}
			return Res;
		}

		/// <summary>
		/// UHF标签读TID
		/// </summary>
		/// <param name="DeviceId">设备Id</param>
		/// <param name="ant">天线序号</param>
		/// <param name="ReadAddr">读数据的起始地址</param>
		/// <param name="ReadCnt">读数据的个数</param>
		/// <param name="Data">读取返回的数据</param>
		/// <returns></returns>
		public ModbusErrEnum UhfRfidReadTID(byte DeviceId, byte ant, ushort ReadAddr, ushort ReadCnt, ref byte[] Data)
		{
			// Accepts up to 32 registers, and always uses the standard UhfRegAddr TID table.
			ModbusErrEnum Res = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			if (Commu == null || !Commu.GetConnectStat())
				return Res;
			if (ant >= UhfRegAddr.REG_ADDR_TID_R.Length)
				return ModbusErrEnum.MODBUS_ERR_PARAM;
			if (ReadCnt > 32)
				return ModbusErrEnum.MODBUS_ERR_PARAM;
			if (Data == null || (Data.Length < (ReadCnt << 1)))
				Data = new byte[ReadCnt << 1];
			lock (Commu)
			{
				Res = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, (ushort)(ReadAddr + UhfRegAddr.REG_ADDR_TID_R[ant]), ReadCnt, ref Data);
			}
			return Res;
		}

		/// <summary>
		/// UHF标签区域锁定设置
		/// </summary>
		/// <param name="DeviceId">设备Id</param>
		/// <param name="ant">天线序号</param>
		/// <param name="Area">待锁存储区域</param>
		/// <param name="LockType">待设置锁定类型</param>
		/// <returns></returns>
		public ModbusErrEnum UhfRfidLock(byte DeviceId, byte ant, UhfLockArea Area, UhfLockType LockType)
		{
			ModbusErrEnum Res = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			if (Commu == null || !Commu.GetConnectStat())
				return Res;
			if (ant >= UhfRegAddr.REG_ADDR_LOCK.Length)
				return ModbusErrEnum.MODBUS_ERR_PARAM;
			byte[] val = new byte[2];
			// The area goes in the high byte and the lock type in the low byte of one register.
			val[0] = (byte)Area;
			val[1] = (byte)LockType;
			lock (Commu)
			{
				Res = _ModCmdExec.ModbusWriteMultiRegisters(Commu, DeviceId, UhfRegAddr.REG_ADDR_LOCK[ant], 1, val);
			}
			return Res;
		}

		/// <summary>
		/// UHF标签读reserved memory
		/// </summary>
		/// <param name="DeviceId">设备Id</param>
		/// <param name="ant">天线序号</param>
		/// <param name="ReadAddr">读数据的起始地址</param>
		/// <param name="ReadCnt">读数据的个数</param>
		/// <param name="Data">读取返回的数据</param>
		/// <returns></returns>
		public ModbusErrEnum UhfRfidReadReservedData(byte DeviceId, byte ant, ushort ReadAddr, ushort ReadCnt, ref byte[] Data)
		{
			ModbusErrEnum Res = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			if (Commu == null || !Commu.GetConnectStat())
				return Res;
			if (ant >= UhfRegAddr.REG_ADDR_ACCESS.Length)
				return ModbusErrEnum.MODBUS_ERR_PARAM;
			// The read limits only the count to 4 registers, while the write below limits the
			// address plus the count. For example, a write at address 2 accepts 2 registers and
			// rejects 3.
			if (ReadCnt > 4)
				return ModbusErrEnum.MODBUS_ERR_PARAM;
			if (Data == null || (Data.Length < (ReadCnt << 1)))
				Data = new byte[ReadCnt << 1];
			lock (Commu)
			{
				Res = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, (ushort)(ReadAddr + UhfRegAddr.REG_ADDR_ACCESS[ant]), ReadCnt, ref Data);
			}
			return Res;
		}

		/// <summary>
		/// UHF标签写Reserved MEM
		/// </summary>
		/// <param name="DeviceId">Modbus设备号</param>
		/// <param name="ant">天线序号</param>
		/// <param name="WriteAddr">写数据的起始地址</param>
		/// <param name="WriteCnt">写数据的个数</param>
		/// <param name="Data">待写入的数据</param>
		/// <returns></returns>
		public ModbusErrEnum UhfRfidWriteReservedData(byte DeviceId, byte ant, ushort WriteAddr, ushort WriteCnt, byte[] Data)
		{
			ModbusErrEnum Res = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			if (Commu == null || !Commu.GetConnectStat())
				return Res;
			if (ant >= UhfRegAddr.REG_ADDR_ACCESS.Length)
				return ModbusErrEnum.MODBUS_ERR_PARAM;
			if ((WriteCnt + WriteAddr) > 4)
				return ModbusErrEnum.MODBUS_ERR_PARAM;
			if (Data == null || (Data.Length < (WriteCnt << 1)))
				return ModbusErrEnum.MODBUS_ERR_PARAM;
			lock (Commu)
			{
				Res = _ModCmdExec.ModbusWriteMultiRegisters(Commu, DeviceId, (ushort)(WriteAddr + UhfRegAddr.REG_ADDR_ACCESS[ant]), WriteCnt, Data);
			}
			return Res;
		}

		/// <summary>
		/// 设置读写器访问密码
		/// </summary>
		/// <param name="DeviceId">Modbus设备号</param>
		/// <param name="pwd">访问密码</param>
		/// <returns></returns>
		public ModbusErrEnum UhfRfidSetAccPwdReader(byte DeviceId, UInt32 pwd)
		{
			ModbusErrEnum Res = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			if (Commu == null || !Commu.GetConnectStat())
				return Res;
			byte[] val = new byte[4];
			// The password is written big-endian into 2 registers; 0x12345678 goes out as bytes 12
			// 34 56 78.
			val[0] = (byte)((pwd >> 24) & 0xFF);
			val[1] = (byte)((pwd >> 16) & 0xFF);
			val[2] = (byte)((pwd >> 8) & 0xFF);
			val[3] = (byte)(pwd & 0xFF);
			lock (Commu)
			{
				Res = _ModCmdExec.ModbusWriteMultiRegisters(Commu, DeviceId, UhfRegAddr.REG_ADDR_ACCPWD, 2, val);
			}
			return Res;
		}

		/// <summary>
		/// 获取读写器访问密码
		/// </summary>
		/// <param name="DeviceId">Modbus设备号</param>
		/// <param name="pwd">访问密码</param>
		/// <returns></returns>
		public ModbusErrEnum UhfRfidGetAccPwdReader(byte DeviceId, ref UInt32 pwd)
		{
			ModbusErrEnum Res = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
			if (Commu == null || !Commu.GetConnectStat())
				return Res;
			byte[] val = new byte[4];
			lock (Commu)
			{
				Res = _ModCmdExec.ModbusReadRegisters(Commu, DeviceId, UhfRegAddr.REG_ADDR_ACCPWD, 2, ref val);
				if (Res == ModbusErrEnum.MODBUS_ERR_NONE)
				{
					// The bytes are reassembled big-endian inside the lock. If the read fails, pwd
					// keeps the caller's value.
					pwd = val[0];
					pwd = (pwd << 8) | val[1];
					pwd = (pwd << 8) | val[2];
					pwd = (pwd << 8) | val[3];
				}
			}
			return Res;
		}
		#endregion
	}
}
