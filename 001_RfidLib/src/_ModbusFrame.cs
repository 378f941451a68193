/*
 * Carries one Modbus RTU or TCP request or reply between the builder's encode and parse methods.
 */
namespace RfidLib
{
class _ModbusFrame
{
	public const int MODBUS_FRAME_LEN_MAX = 256;
	public const int MODBUS_REG_CNT_MAX = 123;
	
	public const int MODBUS_TCP_LEN_POS_H = 4;
	public const int MODBUS_TCP_LEN_POS_L = 5;

	/// <summary>
	/// Fixed at 0; received TCP frames carrying another protocol ID are rejected.
	/// </summary>
	public readonly ushort TcpProtocolId = 0;

	public ModbusProtocolEnum ModbusProtocol { get; set; }
	public ushort TcpTransactionID { get; set; }
	public ushort TcpRemainLen { get; set; }
	public byte DeviceID { get; set; }
	public byte Cmd { get; set; }
	public ushort RegAddr { get; set; }
	public ushort RegCnt { get; set; }
	public byte ByteCnt { get; set; }
	/// <summary>
	/// 246 bytes hold 123 two-byte registers, matching MODBUS_REG_CNT_MAX.
	/// </summary>
	public byte[] RegValue = new byte[MODBUS_FRAME_LEN_MAX - 10]; // 无效长度：地址2字节，功能码1字节，长度1字节(16功能码)，crc 2字节
	public ushort Crc { get; set; }

	// response only
	public ModbusErrEnum Errcode { get; set; }
}
}
