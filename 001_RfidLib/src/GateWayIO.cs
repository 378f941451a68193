/*
 * Maps a gateway's 130-byte Modbus I/O image onto four RFID channels, each owning a 32-byte block
 * of the input and of the output buffer. The caller fills Input, calls ConverInput to decode each
 * channel's status flags, data and tag UID into its Rfid_In, then sets the Rfid_Out fields and
 * calls ConverOutput to pack them into Output. Firmware versions starting with 40, 41 or 42 put
 * one extra byte before the first channel and use 65 registers instead of 64. Rfid_In keeps the
 * previous tag-present bit between calls, so it must be fed successive reads of the same channel.
 */
using System;

namespace RfidLib
{
    public class GateWayIO                     //输入输出数据
    {

        /// <summary>
        /// 130 bytes equals 65 two-byte registers, the larger of the two RegCnt values.
        /// </summary>
        public const int IO_LEN = 130;
        private const int RFID_CNT = 4;
        public  const byte RegAddr = 0;                     //对应的寄存器起始地址
        public byte[] Input = new byte[IO_LEN];             //输入数据
        public byte[] Output = new byte[IO_LEN];            //输出数据    
        /// <summary>
        /// Number of registers to transfer from RegAddr; the constructor sets it to 65 or 64.
        /// </summary>
        public byte RegCnt = 65;
        public Rfid_In[] RfidIn = new Rfid_In[RFID_CNT];
        public Rfid_Out[] RfidOut = new Rfid_Out[RFID_CNT];
        public ModbusErrEnum Errcode = ModbusErrEnum.MODBUS_ERR_NONE;
        public bool RfidCtrlEnabled = false;

        private bool IsGW_EN = true;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="version">固件版本号</param>

        public GateWayIO(string version)
        {
       
            // version must have at least two characters, otherwise Substring throws. A version
            // beginning with 41 enables the leading byte; any other prefix outside 40 to 42 gives
            // offset 0 and 64 registers.
            IsGW_EN = (version.Substring(0, 2) == "40" || version.Substring(0, 2) == "41" || version.Substring(0, 2) == "42");
            if (IsGW_EN) RegCnt = 65;
            else RegCnt = 64;

            // Every channel object is created here, so the conversion methods never meet a null
            // element.
            for (int i = 0; i < RFID_CNT; i++) 
            {
                RfidIn[i] = new Rfid_In();
                RfidOut[i] = new Rfid_Out();
            }

        }

        /// <summary>
        /// 转换输入数据数组为字段
        /// </summary>

        public void ConverInput()
        {

            // Channels sit back to back, 32 bytes apart. With the leading byte they start at 1,
            // 33, 65 and 97 and end at byte 128; without it they start at 0, 32, 64 and 96. Either
            // way the 130-byte buffer passes each channel's length check.
            byte offset = (byte)(IsGW_EN ? 1 : 0);

            for (int i = 0; i < RFID_CNT;i++) 
            {

                RfidIn[i].ConverToCls(Input, offset);
                offset += Rfid_In.RFID_INBUF_LEN;

            }

        }

        /// <summary>
        /// 转换字段为输出数据数组
        /// </summary>

        public void ConverOutput()
        {

            // Same layout as ConverInput. Output bytes outside the four blocks, such as byte 0
            // when the leading byte is used, are not written here.
            byte offset = (byte)(IsGW_EN ? 1 : 0);

            for (int i = 0; i < RFID_CNT; i++)
            {

                RfidOut[i].ConverToArray(ref Output, offset);
                offset += Rfid_Out.RFID_OUTBUF_LEN;

            }

        }

    }

    /// <summary>
    /// Tag 输入
    /// </summary>
    public class Rfid_In
    {

        public const int RFID_INBUF_LEN = 32;
        public const int RFID_DATA_LEN = 30;

        /// <summary>
        /// 逻辑值是否相反，用来指示TP值是否改变
        /// </summary>
        public bool iToggleBit { get; set; }
    
        /// <summary>
        /// 是否错误
        /// </summary>
        public bool Err { get; set; }
        /// <summary>
        /// 是否完成
        /// </summary>
        public bool Done { get; set; }
        /// <summary>
        /// 是否忙碌
        /// </summary>
        public bool Busy { get; set; }
        /// <summary>
        /// 检测到卡
        /// </summary>
        public bool TP { get; set; }
        /// <summary>
        /// 模块就绪
        /// </summary>
        public bool Ready { get; set; }
        /// <summary>
        /// 接收灵敏度
        /// </summary>
        public byte RSSI { get; set; }
        /// <summary>
        /// 是否被动模式
        /// </summary>
        public  bool IsPassiveMode { get; set; }
        /// <summary>
        /// 错误码
        /// </summary>
        public byte ErrCode { get; set; }
        /// <summary>
        /// 读取数据长度
        /// </summary>
        public byte DataLen { get; set; }

        public bool FirstFrame = true;

        
        public bool[] rfu1 = new bool[2];          //保留
        /// <summary>
        /// Tag-present bit from the previous call; comparing it with TP detects the call on which a
        /// tag appears.
        /// </summary>
        private bool TPBak = false;
        
        public byte[] Datas = new byte[RFID_DATA_LEN];

        /// <summary>
        /// Uid(不含tid)
        /// </summary>

        public byte[] Uid = new byte[8];

        /// <summary>
        /// 转换输入数据为字段
        /// </summary>

        public void ConverToCls(byte[] DatasIn, int offset)
        {

            // Returns without changing any field when fewer than 32 bytes remain from offset, so
            // the tag-present history is also kept.
            if (DatasIn == null || DatasIn.Length - offset < RFID_INBUF_LEN) return;

            // Block layout: byte 0 holds six status flags, byte 1 holds RSSI and the passive-mode
            // flag, and bytes 2 to 31 are copied into Datas.
            Array.Copy(DatasIn, offset + 2, Datas, 0, RFID_DATA_LEN);

            //转换输入数据
            RSSI = (byte)((DatasIn[offset + 1] >> 1) & 0x3);
            // Bit 0 of byte 1 is the passive-mode flag and bits 1 and 2 give RSSI from 0 to 3; for
            // example, byte 0x05 gives RSSI 2 with passive mode on.
            IsPassiveMode = (DatasIn[offset + 1] & 1) == 1;

            // Status byte bits 5 down to 0 are toggle, error, done, busy, tag present and ready;
            // bits 6 and 7 are ignored.
            iToggleBit = ((DatasIn[offset] >> 5) & 1) == 1;
            Err = ((DatasIn[offset] >> 4) & 1) == 1;
            Done = ((DatasIn[offset] >> 3) & 1) == 1;
            Busy = ((DatasIn[offset] >> 2) & 1) == 1;
            TP = ((DatasIn[offset] >> 1) & 1) == 1;
            Ready = ((DatasIn[offset] >> 0) & 1) == 1;
            // While the error flag is set, the first data byte is taken as the error code;
            // otherwise ErrCode keeps its last value.
            if (Err) ErrCode = Datas[0];

            // Runs only on the call where TP goes from 0 to 1, so a tag that stays present is read
            // once.
            if (!TPBak && TP)           //TP发送变化,读取uid
            {

                ErrCode = Datas[0];
                if (ErrCode == 0)//如果是正确的数据
                {

                    // This local shadows the DataLen property, which is not assigned here;
                    // Datas[1] gives the UID length.
                    byte DataLen = Datas[1];

                    // Uid grows to DataLen when that is larger but never shrinks, so a smaller
                    // DataLen still copies Uid.Length bytes.
                    if (Uid == null || DataLen > Uid.Length) Uid = new byte[DataLen];

                    // Accepted only if the UID fits the 28 bytes after the length byte and its
                    // last byte is 0xE0; for an 8-byte Uid, Datas[9] is checked and Datas[2..9]
                    // copied. On rejection Uid becomes null and the early return skips the TPBak
                    // update, so the next call with TP still set retries the read.
                    if (Uid.Length > (Datas.Length - 2) || (Datas[2 + Uid.Length - 1] != 0xE0)) { Uid = null; return; }
                    else Array.Copy(Datas, 2, Uid, 0, Uid.Length);                  
                   
                }
               
            }

            // Saved last so the next call can detect the next rising edge.
            this.TPBak = this.TP; 

        }

    }

    /// <summary>
    /// Tag 输出
    /// </summary>
    public class Rfid_Out
    {

        public const int RFID_OUTBUF_LEN = 32;
        public const int RFID_DATA_LEN = 30;


        /// <summary>
        /// 模式：True--主动写、False--被动读/写
        /// </summary>
        public bool mode { get; set; }
        /// <summary>
        /// 触发器：主动下抬上升沿触发主动写（不变?）、被动读/写每个cycle均执行读写（不变?）
        /// </summary>
        public bool Trigger { get; set; }
        /// <summary>
        /// 逻辑值的反,用来指示数据的改变，被动读/写OToggleBit变化一次触发读/写
        /// </summary>
        public bool oToggleBit { get; set; }
        /// <summary>
        /// 读写器使能
        /// </summary>
        public bool Enable { get; set; }
        /// <summary>
        /// 文件选择(该版本暂只使用 0x00:用户区，后面的字节都作为普通数据)
        /// </summary>
        public byte RFU { get; set; }


        /// <summary>
        /// 第一帧是否已下发改变，改变后才赋值
        /// </summary>
        public bool FirstFrame = true;
        /// <summary>
        /// 数据
        /// </summary>
        public byte[] Datas = new byte[RFID_DATA_LEN];

        /// <summary>
        /// 转换字段为输出数据
        /// </summary>

        public void ConverToArray(ref byte[] DataOut, int offset)
        {

            int index = offset;

            // Writes nothing if fewer than 32 bytes remain from offset.
            if (DataOut == null || DataOut.Length - offset < RFID_OUTBUF_LEN) return;

            // The control byte is cleared first so bits from an earlier cycle do not carry over;
            // bits 0 to 3 then come from Enable, oToggleBit, Trigger and mode in that order.
            DataOut[index] = 0;
            DataOut[index] = (Enable ? Tool.SetBit8(ref DataOut[index], 0) : Tool.ResetBit8(ref DataOut[index], 0));
            DataOut[index] = (oToggleBit ? Tool.SetBit8(ref DataOut[index], 1) : Tool.ResetBit8(ref DataOut[index], 1));
            DataOut[index] = (Trigger ? Tool.SetBit8(ref DataOut[index], 2) : Tool.ResetBit8(ref DataOut[index], 2));
            DataOut[index] = (mode ? Tool.SetBit8(ref DataOut[index], 3) : Tool.ResetBit8(ref DataOut[index], 3));
            index++;
            // Byte 1 of the block carries RFU, and the 30 Datas bytes fill bytes 2 to 31.
            DataOut[index++] = RFU;

            Array.Copy(Datas, 0, DataOut, index, RFID_DATA_LEN);
        }

    }

}
