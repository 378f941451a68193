using System;


namespace RfidLib
{
	/*************************************************************************************
	* Enum:		ModbusCmdEnum
	* Description:	Modbus命令
	*************************************************************************************/
    /// <summary>
    /// The standard Modbus function codes.
    /// </summary>
    public enum ModbusCmdEnum : byte
    {
        MODBUS_CMD_READ_MULTI_COIL   = 0x01,
        MODBUS_CMD_WRITE_SINGLE_COIL = 0x05,
        MODBUS_CMD_WRITE_MULTI_COIL  = 0x0F,
        MODBUS_CMD_READ_MULTI_REG    = 0x03,	// 读寄存器
        MODBUS_CMD_WRITE_SINGLE_REG  = 0x06,
        MODBUS_CMD_WRITE_MULTI_REG   = 0x10,
        MODBUS_CMD_WRITE_FILE        = 0x15,
    };

    public enum GwCmd
    {
        GwCmd_ReadUid = 0x01,
        GwCmd_Read  = 0x11,
        GwCmd_Write = 0x12,
    };


    /// <summary>
    /// Modbus返回值错误码
    /// </summary>
    /// <remarks>
    /// Values up to 0x0B are codes carried in device replies; from 0x80 up they are raised on
    /// the host side.
    /// </remarks>
    public enum ModbusErrEnum : byte
    {
        MODBUS_ERR_NONE           = 0x00,	// 无错误
        MODBUS_ERR_CMD            = 0x01,	// 非法命令
        MODBUS_ERR_ADDR           = 0x02,	// 非法地址
        MODBUS_ERR_DATA           = 0x03,	// 非法数据
        MODBUS_ERR_DEVICE         = 0x04,	// 从设备错误
        MODBUS_ERR_ACK            = 0x05,	// 确认
        MODBUS_ERR_BUSY           = 0x06,	// 从设备忙碌

        MODBUS_ERR_READER_NORESP  = 0x0A,	// 读写器无响应
        MODBUS_ERR_TAG_NORESP     = 0x0B,   // 标签无响应

        MODBUS_ERR_FRAME          = 0x80,   // 帧错误

        MODBUS_ERR_TIMEOUT        = 0x81,	// 超时

        MODBUS_ERR_DISCONNECTED   = 0x82, // 通信未连接

        MODBUS_ERR_PARAM          = 0x83, // 参数错误

        MODBUS_ERR_UNSUPPORT      = 0x84, // 不支持的操作
        MODBUS_ERR_INTERNAL       = 0x8F, // 内部错误

    };

	/*************************************************************************************
	* Enum:		ModbusProtocolEnum
	* Description:	Modbus协议类型
	*************************************************************************************/
    /// <summary>
    /// RTU frames carry a CRC16; TCP frames carry an MBAP header instead.
    /// </summary>
    public enum ModbusProtocolEnum : byte
    {
        MODBUS_PROTOCOL_RTU = 0x00,	// Modbus RTU协议
        MODBUS_PROTOCOL_TCP = 0x01,	// Modbus TCP协议

    };

	/*************************************************************************************
	* enum:		RfidNum
	* Description:	RFID天线
	*************************************************************************************/
    public enum RfidNum
    {
        RFID_1 = 0x00,
        RFID_2 = 0x01,
        RFID_3 = 0x02,
        RFID_4 = 0x03,
    };

	/*************************************************************************************
	* enum:		Customized
	* Description:	客户定制版本
	*************************************************************************************/
    public enum Customized
    {
        Standard,
        Lanralor,
    };

	/*************************************************************************************
	* enum:		UhfLockArea
	* Description:	UHF标签锁定区域
	*************************************************************************************/
    public enum UhfLockArea : byte
    {
        KILL_PWD   = 0,
        ACCESS_PWD = 1,
        EPC        = 2,
        TID        = 3,
        USER       = 4,
    };

	/*************************************************************************************
	* enum:		UhfLockType
	* Description:	UHF标签锁定类型
	*************************************************************************************/
    public enum UhfLockType : byte
    {
        UNLOCK       = 0,
        PERMA_UNLOCK = 1,
        LOCK         = 2,
        PERMA_LOCK   = 3,
    };

	/*************************************************************************************
	* enum:		RfidStatBits
	* Description:	状态寄存器位定义
	*************************************************************************************/
    internal enum RfidStatBits
    {
        BIT_READY       = 0,
        BIT_MODE_L      = 1,	// 2位
        BIT_HIDDEN      = 3,
        BIT_TAG_PRESENT = 4,
        BIT_CACHE_DATA  = 5,
        BIT_BUSY        = 6,
        BIT_DONE        = 7,
        BIT_ERROR       = 8,
        BIT_RSSI_L      = 9,	// 2位
        BIT_IS_EMV      = 11,
    };

	/*************************************************************************************
	* enum:		CommuTypEnum
	* Description:	通信类型
	*************************************************************************************/
    internal enum CommuTypEnum
    {
        COMMU_TYP_SERIAL = 0,
        COMMU_TYP_TCPIP  = 1,
        COMMU_TYP_UDP    = 2,
    };

	/*************************************************************************************
	* enum:		_ModCmdExecErrEnum
	* Description:	命令执行错误码
	*************************************************************************************/
    internal enum _ModCmdExecErrEnum : byte
    {
        _MOD_CMD_EXEC_ERR_NONE         = 0x00,
        _MOD_CMD_EXEC_ERR_COMMU_COLSED = 0x01,
        _MOD_CMD_EXEC_ERR_SEND         = 0x02,
        _MOD_CMD_EXEC_ERR_TIMEOUT      = 0x03,
        _MOD_CMD_EXEC_ERR_PROTOCOL     = 0x04,
        _MOD_CMD_EXEC_ERR_RECVING      = 0x05,
        _MOD_CMD_EXEC_ERR_FRAME        = 0x06,
    };
}
