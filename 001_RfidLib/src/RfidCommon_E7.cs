/*
 * Defines the codes written to or read from the reader's registers: tag bank, data byte order,
 * RFID protocol and work modes. RegMap gives the Modbus register addresses and lengths that the
 * reader classes put into frames, as RfidReaderUdp does for device info and network settings. Each
 * area has an ADDR member for its first register and a CNT member for its length in 16-bit
 * registers, so a byte buffer for an area is CNT * 2 long. Several names share one address where a
 * larger block begins with a smaller field.
 */
namespace RfidLib
{
	/*************************************************************************************
	* enum:		BankEnum
	* Description:	标签Bank关键字
	*************************************************************************************/	
    public enum BankEnum : byte
    {
        BANK_EPC  = 0,
        BANK_TID  = 1,
        BANK_USER = 2,
    };
	
	/*************************************************************************************
	* enum:		DataEndianEnum
	* Description:	标签数据大小端
	*************************************************************************************/
    public enum DataEndianEnum : byte
    {
        ENDIAN_LITTLE = 0x00,
        ENDIAN_BIG    = 0x01,

    };
	
	/*************************************************************************************
	* enum:		RfidProtocolEnum
	* Description:	RFID协议
	*************************************************************************************/	
    public enum RfidProtocolEnum : byte
    {
        RFID_PROTOCOL_15693   = 0x00,
        RFID_PROTOCOL_14443A  = 0x01,

    };

	/*************************************************************************************
	* enum:		WorkModeEnum
	* Description:	工作模式
	*************************************************************************************/	
    public enum WorkModeEnum : byte
    {
        RFID_WORKMODE_PASSIVE  = 0x00,	// 命令-响应式
        RFID_WORKMODE_ACTIVE   = 0x01,	// 循环模式
        RFID_WORKMODE_DATA_TRAN= 0x02	// 数据透明传输
    };

    public enum CMWorkMode : byte
    {
        CM_WORK_MODE_IDLE = 0x00,
        CM_WORK_MODE_BUS  = 0x01,
        CM_WORK_MODE_GW   = 0x02,
    };

	/*************************************************************************************
	* enum:		RegMap
	* Description:	寄存器地址
	*************************************************************************************/	
    internal enum RegMap : ushort
    {
        /// <summary>
        /// The tag memory window is 0x1000 registers, 8192 bytes, starting at register 0.
        /// </summary>
        REG_ADDR_TAG_MEM         = 0x0000,  // 标签区
        REG_CNT_TAG_MEM          = 0x1000,  // 4096

        REG_ADDR_186K_EPC_W      = 0x7f00,

        /// <summary>
        /// The 15693 info block is the 4-register UID followed by the 1-register memory size. That
        /// is why REG_ADDR_TAG_INFO_15693 and REG_ADDR_UID_15693 share 0xe000 and the block count
        /// is 4 + 1 = 5.
        /// </summary>
        REG_ADDR_TAG_INFO_15693  = 0xe000,  // 57344
        REG_CNT_TAG_INFO_15693   = 0x0005,  // 5    
        REG_ADDR_UID_15693       = 0xe000,  // 57344
        REG_CNT_UID_15693        = 0x0004,  // 4    
        REG_ADDR_MEM_SIZE_15693  = 0xe004,  // 57348
        REG_CNT_MEM_SIZE_15693   = 0x0001,  // 1  

        /// <summary>
        /// The 14443A record starts right after the 7-register info block: 0xe100 + 7 = 0xe107.
        /// </summary>
        REG_ADDR_TAG_INFO_14443A = 0xe100, // 57600
        REG_CNT_TAG_INFO_14443A  = 0x0007, // 7   
        REG_ADDR_TAG_RECORD_14443A = 0xe107, // 57607
        REG_CNT_TAG_RECORD_14443A  = 0x0023,    // 35

        /// <summary>
        /// Trigger, count and byte count take one register each, so the first EPC begins at 0xe203.
        /// </summary>
        REG_ADDR_EPC_TRIG        = 0xe200,  // 57856
        REG_CNT_EPC_TRIG         = 0x0001,
        REG_ADDR_EPC_CNT         = 0xe201,  // 57857
        REG_CNT_EPC_CNT          = 0x0001,
        REG_ADDR_EPC_BYTCNT      = 0xe202,  // 57858
        REG_CNT_EPC_BYTCNT       = 0x0001,
        REG_ADDR_FIRST_EPC_OFF   = 0xe203,  // 57859
        REG_CNT_RFID_STAT_AREA   = 0x007c,

        /// <summary>
        /// The bits of this one register are laid out by RfidStatBits.
        /// </summary>
        REG_ADDR_RFID_STAT     = 0xf000,  // 61440
        REG_CNT_RFID_STAT      = 0x0001,
        REG_ADDR_ERRCODE       = 0xf001,  // 61441
        REG_CNT_ERRCODE        = 0x0001,

        /// <summary>
        /// The address and count registers come before up to 120 data registers (240 bytes)
        /// starting at 0xf004.
        /// </summary>
        REG_ADDR_MAPPED_MEM_ADDR = 0xf002,
        REG_CNT_MAPPED_MEM_ADDR  = 0x0001,

        REG_ADDR_MAPPED_MEM_CNT  = 0xf003,
        REG_CNT_MAPPED_MEM_CNT   = 0x0001,

        REG_ADDR_MAPPED_MEM_DATA = 0xf004,
        REG_CNT_MAPPED_MEM_DATA  = 0x0078,  // 120

        /// <summary>
        /// The 40-register device-info block is the fields below from vendor name (0xf100) to baud
        /// rate (0xf127): 10 + 10 + 2 + 6 + 3 + 1 + 2 + 2 + 2 + 1 + 1 = 40. RfidGetDeviceInfo
        /// therefore reads them all in one 80-byte request. GW auto mode at 0xf128 lies just past
        /// the block and is not part of it.
        /// </summary>
        REG_ADDR_DEVICE_INFO     = 0xf100,  // 61696
        REG_CNT_DEVICE_INFO      = 0x0028,  // 40

        REG_ADDR_VENDOR_NAME     = 0xf100,  // 61696
        REG_CNT_VENDOR_NAME      = 0x000A,  // 10

        REG_ADDR_PRODUCT_CODE    = 0xf10a,   // 61706
        REG_CNT_PRODUCT_CODE     = 0x000A,   // 10

        REG_ADDR_VERSION         = 0xf114,   // 61716
        REG_CNT_VERSION          = 0x0002,   // 2

        REG_ADDR_SN              = 0xf116,   // 61718
        REG_CNT_SN               = 0x0006,   // 6

        /// <summary>
        /// MAC, port, IP, mask and gateway are contiguous from 0xf11c to 0xf125, which lets
        /// RfidSetNetAddress write all ten registers in one request.
        /// </summary>
        REG_ADDR_MAC             = 0xf11c,  // 61724
        REG_CNT_MAC              = 0x0003,  // 3

        REG_ADDR_PORT            = 0xf11f,  // 61727
        REG_CNT_PORT             = 0x0001,  // 1

        REG_ADDR_IP              = 0xf120,  // 61728
        REG_CNT_IP               = 0x0002,      

        REG_ADDR_MASK            = 0xf122,  // 61730
        REG_CNT_MASK             = 0x0002,

        REG_ADDR_GATEWAY         = 0xf124,  // 61732
        REG_CNT_GATEWAY          = 0x0002,

        REG_ADDR_DEVICE_ID       = 0xf126,  // 61734
        REG_CNT_DEVICE_ID        = 0x0001,

        REG_ADDR_BAUDRATE       = 0xf127,  // 61735
        REG_CNT_BAUDRATE        = 0x0001,

        REG_ADDR_GW_AUTO_MODE    = 0xf128,  // 61736
        REG_CNT_GW_AUTO_MODE     = 0x0005,  

        /// <summary>
        /// The 9-register work-mode block runs from mode at 0xf200 through GPO control at 0xf208.
        /// </summary>
        REG_ADDR_WORKMODE_CFG    = 0xf200,  // 61952
        REG_CNT_WORKMODE_CFG     = 0x0009,  // 9

        REG_ADDR_MODE            = 0xf200,  // 61952
        REG_CNT_MODE             = 0x0001,

        REG_ADDR_CACHE_TIME      = 0xf201,  // 61953
        REG_CNT_CACHE_TIME       = 0x0001,

        REG_ADDR_BANK            = 0xf202,  // 61954
        REG_CNT_BANK             = 0x0001,

        REG_ADDR_READ_ADDR       = 0xf203,  // 61955
        REG_CNT_READ_ADDR        = 0x0001,

        REG_ADDR_READ_CNT        = 0xf204,  // 61956
        REG_CNT_READ_CNT         = 0x0001,

        REG_ADDR_ENDIAN          = 0xf205,  // 61957
        REG_CNT_ENDIAN           = 0x0001,

        REG_ADDR_DATA_CHECK      = 0xf206,  // 61958
        REG_CNT_DATA_CHECK       = 0x0001,

        REG_ADDR_TRIGGER_MODE    = 0xf207,  // 61959  // GPI
        REG_CNT_TRIGGER_MODE     = 0x0001,

        REG_ADDR_GPO_CTRL        = 0xf208,  // 61960  
        REG_CNT_GPO_CTRL         = 0x0001,

        REG_ADDR_RFID_PROTOCOL   = 0xf300,  // 62208
        REG_CNT_RFID_PROTOCOL    = 0x0001,

        /// <summary>
        /// The UHF configuration block starts at the same register as the 2-register power field,
        /// and the region field follows at 0xf303. The _EX count reads 42 registers from the same
        /// start instead of 35.
        /// </summary>
        REG_ADDR_UHF_CFG         = 0xf301,  // 62209
        REG_CNT_UHF_CFG          = 0x0023,
        REG_CNT_UHF_CFG_EX       = 0x002a,

        REG_ADDR_UHF_POWER       = 0xf301,  // 62209
        REG_CNT_UHF_POWER        = 0x0002,

        REG_ADDR_UHF_REGION      = 0xf303,  // 62211
        REG_CNT_UHF_REGION       = 0x001b,  // 27

        REG_ADDR_CM_WORK_MODE    = 0xf400,  // 62464
        REG_CNT_CM_WORK_MODE     = 0x0001,

        REG_ADDR_UHF_MODULE_INFO = 0xf600,  // 62976
        REG_CNT_UHF_MODULE_INFO  = 0x000a,

        REG_ADDR_STACK           = 0xf700,  // 63232
        REG_CNT_STACK            = 0x0046,
    };
}
