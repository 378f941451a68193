using System;

namespace RfidLib
{
	/// <summary>
	/// 通信类，各种通信方式的约定接口函数
	/// </summary>
	/// <remarks>
	/// 本通信类包括串口、网口。通信方式由 _CommuType 表示。
	/// 通信方式授权委托于子类实现，子类必须实现方法 Connect、Disconnect、GetConnectStat、Read、Write、ClrRecvBuf
	///	</remarks>
	
	// 通信类型
	// modbus 协议版本

	/// <summary>
	/// Transport base whose defaults report no connection and move no bytes until a subclass
	/// overrides them.
	/// </summary>
	internal class _Communication
	{
		/// <summary>
		/// 通信方式的类型
		/// </summary>
		protected CommuTypEnum _CommuType;
		public CommuTypEnum CommuType
		{
			get
			{
				return _CommuType;
			}
		}

		/// <summary>
		/// 记录最后一次请求的报文，用于调试
		/// </summary>
		public string LastReqFrame = "";

		/// <summary>
		/// 记录最后一次接收的响应报文，用于调试
		/// </summary>
		public string LastRespFrame = "";

		/// <summary>
		/// modbus 协议的版本
		/// </summary>
		/// <remarks>
		/// 通信方式不同，采用的 modbus 协议版本也有所不同
		/// modbus Tcp 版本用于网口模式
		/// modbus Uut/Rtu 版本用于串口模式
		/// </remarks>
		public ModbusProtocolEnum ModbusProtocol {get; set;}


		#region 资源释放
		// 析构器，做一些资源释放类的动作
		~_Communication()
		{
			Dispose();
		}

		public void Dispose()
		{
			Dispose(true);
			// Stops the finalizer from running once Dispose has been called explicitly.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Subclasses override this to release their port or socket.
		/// </summary>
		protected virtual void Dispose(bool isDisposing)
		{
		}

		#endregion

		#region 虚函数
		// 打开通信
		public virtual bool Connect(string ip_com, int port_baud)
		{
			return false;
		}

		// 关闭通信
		public virtual void Disconnect()
		{
		}

		// 获取通信是否打开
		public virtual bool GetConnectStat()
		{
			return false;
		}

		// 获取本地地址
		public virtual string GetLocalAddr()
		{
			return "";
		}

		// 阻塞式读，确保读入 cnt 个字节后返回。当连接关闭时读取会失败，此时返回少于 cnt 的字节数
		public virtual int Read(ref byte[] data, int off, int cnt)
		{
			// A return below cnt signals a closed connection, so this default always reports
			// failure.
			return 0;
		}

		// 阻塞式写，确保成功写入 cnt 个字节后返回
		public virtual int Write(byte[] data, int off, int cnt)
		{
			return 0;
		}
		
		// 清空接收缓存
		public virtual void ClrRecvBuf()
		{
		}
		#endregion
	}
}
