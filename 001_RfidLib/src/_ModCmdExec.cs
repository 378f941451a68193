/*
 * Runs Modbus requests over a _Communication link and turns the outcome into a ModbusErrEnum. Each
 * public operation fills a request frame and passes it to _ModbusExec. That method checks the
 * link, takes the protocol from it, drops stale input, sends with _ModbusSend and then waits in
 * _ModbusRecv for a reply from the same device and function. ModbusErrConv maps transport and
 * parsing codes; after a good exchange the reply's own Errcode becomes the result, and reads copy
 * the reply data to the caller's array. The hex text of the last request and reply is stored on
 * the link.
 */
using System;

namespace RfidLib
{
    internal class _ModCmdExec
    {

        /// <summary>
        /// Reply timeout in milliseconds for every operation except ModbusWriteFile; it is static
        /// and writable, so a change applies to all later calls.
        /// </summary>
        public static int MODBUS_EXEC_TIMEOUT = 1500;                   //Modbus命令执行超时时间
        /// <summary>
        /// Pause in milliseconds between polls of the link while waiting for a reply.
        /// </summary>
        public const int RECV_INTERVAL = 3;                             //Modbus帧间隔
        /// <summary>
        /// ModbusWriteFile waits this long instead of MODBUS_EXEC_TIMEOUT.
        /// </summary>
        public const int MODBUS_WRITE_FILE_TIMEOUT = 5000;              //写文件操作超时时间


        /// <summary>
        /// 发送modbus请求帧
        /// </summary>
        /// <param name="Commu">通讯接口</param>
        /// <param name="Req">请求帧</param>
        /// <returns>成功返回 等于0，失败返回非0</returns>
        /// 
        public  static _ModCmdExecErrEnum _ModbusSend(_Communication Commu, _ModbusFrame Req)
        {

            // Goff ends up as the number of bytes the builder wrote; it stays 0 for an unknown
            // protocol, so nothing is sent.
            byte[] Buffer = new byte[_ModbusFrame.MODBUS_FRAME_LEN_MAX];
            int Goff = 0;
            _ModCmdExecErrEnum Result = _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_SEND;

            switch (Req.ModbusProtocol)
            {

                case ModbusProtocolEnum.MODBUS_PROTOCOL_RTU:
                    Goff = _ModbusBuilder.ModbusRtuToArray(Req, ref Buffer);
                    break;

                case ModbusProtocolEnum.MODBUS_PROTOCOL_TCP:
                    Goff = _ModbusBuilder.ModbusTcpToArray(Req, ref Buffer);
                    break;

                default:
                    Result = _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_PROTOCOL;
                    break;

            }

            // Success needs the builder to produce bytes and Write to report the full count; a
            // partial or failed write leaves the send error in place and no request text is
            // stored.
            if (Goff > 0)                               //成功生成帧
            {

                if (Goff == Commu.Write(Buffer, 0, Goff))       //成功发送
                {

                    Commu.LastReqFrame = Tool.ByteToHexString(Buffer, 0, Goff, " ");
                    Result = _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_NONE;

                }

            }

            return Result;

        }

        /// <summary>
        /// 读取modbus响应帧
        /// </summary>
        /// <param name="Commu">通讯接口</param>
        /// <param name="Req">请求帧</param>
        /// <param name="Resp">响应帧</param>
        /// <param name="Timeout">超时时间</param>
        /// <returns>成功返回 等于0，失败返回非0</returns>

        public  static _ModCmdExecErrEnum _ModbusRecv(_Communication Commu, _ModbusFrame Req, ref _ModbusFrame Resp, int Timeout)
        {


            byte[] Buffer = new byte[_ModbusFrame.MODBUS_FRAME_LEN_MAX];
            int Goff = 0;
            ModbusProtocolEnum ProtocolType = Req.ModbusProtocol;
            System.DateTime StartTime = System.DateTime.Now;
            // The expected reply length is worked out from the request before any byte arrives.
            int AduPduLen = _ModbusBuilder.CalcRespPduLen(Req); //获得响应PDU长度
            int AduFrameLen = _ModbusBuilder.CalcFrameLen(ProtocolType, AduPduLen);     //获得响应帧(PDU+通讯头尾)长度
            _ModCmdExecErrEnum Result = _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_TIMEOUT;
            // COff marks where the next candidate frame starts in Buffer, and bytes before it are
            // skipped; Goff is the end of the data received so far.
            int COff = 0;

            // Bytes accumulate in Buffer across polls, so a reply split over several reads is
            // joined.
            while ((System.DateTime.Now - StartTime).TotalMilliseconds < Timeout)       //超时
            {

                Goff += Commu.Read(ref Buffer, Goff, Buffer.Length - Goff);

                // Parsing starts once the bytes from COff reach either the expected reply size or
                // the size of a frame with a two-byte PDU. The second test lets a reply shorter
                // than expected be parsed without waiting for the full size.
                if (((Goff - COff) >= AduFrameLen) || (((Goff - COff) >= _ModbusBuilder.CalcFrameLen(ProtocolType, 2))))
                {

                    switch (ProtocolType)
                    {

                        case ModbusProtocolEnum.MODBUS_PROTOCOL_RTU:
                            Result = _ModbusBuilder.ArrayToModbusRtu(Buffer, (byte)(COff), (byte)(Goff - COff), ref Resp);
                            break;

                        case ModbusProtocolEnum.MODBUS_PROTOCOL_TCP:
                            Result = _ModbusBuilder.ArrayToModbusTcp(Buffer, (byte)(COff), (byte)(Goff - COff), ref Resp);
                            break;

                        default:
                            return _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_PROTOCOL;

                    }

                    // A frame error moves the start forward by one byte, so leading noise or a
                    // partial earlier frame is stepped over until a valid frame lines up; Result
                    // stays FRAME meanwhile.
                    if (Result == _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_FRAME)
                    {

                        COff++;

                    }
                    else if (Result == _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_NONE)
                    {

                        Commu.LastRespFrame = Tool.ByteToHexString(Buffer, (byte)(COff), (byte)(Goff - COff), " ");
                        // A reply is accepted only from the same device and for the same function.
                        // Masking 0x7F lets an exception reply (function | 0x80) match. A mismatch
                        // is skipped, and the wait goes on until timeout.
                        if (Req.DeviceID == Resp.DeviceID && Req.Cmd == (Resp.Cmd & 0x7F))
                        {

                            Result = _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_NONE;
                            break;

                        }
                        // All bytes read so far are dropped as candidates, and the result is reset
                        // so that running out of time still reports TIMEOUT.
                        COff = Goff;
                        Result = _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_TIMEOUT;

                    }

                }

                // The loop blocks the calling thread until a matching reply arrives or time runs
                // out.
                System.Threading.Thread.Sleep(RECV_INTERVAL);

            }

            // When time runs out the result is whatever the last step left: TIMEOUT if nothing was
            // parsed or the last reply was rejected, otherwise the parser's last code, such as
            // FRAME.
            return Result;

        }

        /// <summary>
        /// 执行modbus命令
        /// </summary>
        /// <param name="Commu">通讯接口</param>
        /// <param name="Req">请求帧</param>
        /// <param name="Resp">响应帧</param>
        /// <param name="Timeout">超时时间</param>
        /// <returns>返回modbus错误格式枚举值</returns>

        static _ModCmdExecErrEnum _ModbusExec(_Communication Commu, _ModbusFrame Req, ref _ModbusFrame Resp, int Timeout)
        {

            _ModCmdExecErrEnum Err = _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_COMMU_COLSED;

            try
            {

                // A null or disconnected link fails before anything is sent.
                if (Commu == null || !Commu.GetConnectStat())
                {

                    return _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_COMMU_COLSED;       //断开状态

                }

                // The frame format always follows the link, so callers do not set the protocol
                // themselves.
                Req.ModbusProtocol = Commu.ModbusProtocol;
                // Stale input is dropped before sending so an old reply is not taken as the answer
                // to this request; the frame texts are cleared so a failure does not show the
                // previous exchange.
                Commu.ClrRecvBuf();
                Commu.LastReqFrame = Commu.LastRespFrame = "";
                Err = _ModbusSend(Commu, Req);                                  //发送modbus请求

                if (Err == _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_NONE)          //发送成功
                {

                    Err = _ModbusRecv(Commu, Req, ref Resp, Timeout);           //接收modbus响应

                }

            }
            catch
            {

                // Any exception from the link or the frame builders is reported as a closed link.
                Err = _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_COMMU_COLSED;

            }

            return Err;

        }

        /// <summary>
        /// 转换命令执行错误枚举
        /// </summary>
        /// <param name="Err">命令执行错误枚举值</param>
        /// <returns>Modbus错误枚举值</returns>

        public static ModbusErrEnum ModbusErrConv (_ModCmdExecErrEnum Err)
        {

            // Any code not listed below, _MOD_CMD_EXEC_ERR_NONE included, maps to MODBUS_ERR_NONE.
            ModbusErrEnum Result = ModbusErrEnum.MODBUS_ERR_NONE;

            switch (Err)
            {

                case _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_COMMU_COLSED:           //通信已断开
                case _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_SEND:                   //发送失败
                    Result = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;
                    break;

                case _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_TIMEOUT:                //响应超时
                    Result = ModbusErrEnum.MODBUS_ERR_TIMEOUT;
                    break;

                case _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_PROTOCOL:               //协议类型错误
                case _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_RECVING:                //串口忙碌
                    Result = ModbusErrEnum.MODBUS_ERR_INTERNAL;
                    break;

                case _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_FRAME:                  //帧错误
                    Result = ModbusErrEnum.MODBUS_ERR_FRAME;
                    break;
            }

            return Result;

        } 

        /// <summary>
        /// 读取寄存器数据
        /// </summary>
        /// <param name="Commu">通讯接口</param>
        /// <param name="DeviceId">设备ID</param>
        /// <param name="RegAddr">寄存器起始地址</param>
        /// <param name="RegCnt">访问寄存器数</param>
        /// <param name="RegValue">寄存器内存储的数据</param>
        /// <returns>Modbus错误格式枚举值</returns>

        public static  ModbusErrEnum ModbusReadRegisters(_Communication Commu, byte DeviceId, ushort RegAddr, ushort RegCnt, ref byte[] RegValue)
        {

            _ModbusFrame Req = new _ModbusFrame();
            _ModbusFrame Resp = new _ModbusFrame();
            ModbusErrEnum Err = ModbusErrEnum.MODBUS_ERR_NONE;

            // The limit is 123 registers, so request and reply fit the frame buffers.
            if (RegCnt > _ModbusFrame.MODBUS_REG_CNT_MAX) return ModbusErrEnum.MODBUS_ERR_PARAM;
            Req.DeviceID = DeviceId;
            Req.Cmd = (byte)ModbusCmdEnum.MODBUS_CMD_READ_MULTI_REG;                     //命令码
            Req.RegAddr = RegAddr;              //寄存器起始地址
            Req.RegCnt = RegCnt;                //访问寄存器数数

            Err = ModbusErrConv(_ModbusExec(Commu, Req, ref Resp, MODBUS_EXEC_TIMEOUT));

            if (Err == ModbusErrEnum.MODBUS_ERR_NONE)                     //通讯成功
            {

                if (Resp.Errcode == ModbusErrEnum.MODBUS_ERR_NONE)      //命令成功
                {

                    // The caller's array is reused when long enough and replaced otherwise; for
                    // example, 10 registers need 20 bytes. The replacement happens before the byte
                    // count check, so RegValue can change even when the result is a frame error.
                    if (RegValue == null || RegValue.Length < (Req.RegCnt << 1))
                    {

                        RegValue = new byte[Req.RegCnt << 1];

                    }
                    // The reply must carry exactly two bytes per requested register; only then are
                    // they copied, in reply order.
                    if (Resp.ByteCnt == (Req.RegCnt << 1)) Array.Copy(Resp.RegValue, RegValue, (Req.RegCnt << 1));
                    else Err = ModbusErrEnum.MODBUS_ERR_FRAME;              //帧错误

                }
                // Otherwise the device's own status is the result.
                else Err = Resp.Errcode;

            }

            return Err;

        }

        /// <summary>
        /// 写单个寄存器
        /// </summary>
        /// <param name="Commu">通讯接口</param>
        /// <param name="DeviceId">设备ID</param>
        /// <param name="RegAddr">寄存器起始地址</param>
        /// <param name="RegValue">写入值</param>
        /// <returns>Modbus错误格式枚举值</returns>

        public static ModbusErrEnum ModbusWriteSingleRegister(_Communication Commu, byte DeviceId, ushort RegAddr, ushort RegValue)
        {

            _ModbusFrame Req = new _ModbusFrame();
            _ModbusFrame Resp = new _ModbusFrame();
            ModbusErrEnum Err = ModbusErrEnum.MODBUS_ERR_NONE;

            Req.DeviceID = DeviceId;
            Req.Cmd = (byte)ModbusCmdEnum.MODBUS_CMD_WRITE_SINGLE_REG;
            Req.RegAddr = RegAddr;
            Req.RegCnt = 0x01;
            // Big-endian: 0x1234 is sent as 0x12 then 0x34.
            Req.RegValue[0] = (byte)(RegValue >> 8);
            Req.RegValue[1] = (byte)(RegValue);
            Req.ByteCnt = (byte)(Req.RegCnt << 1);

            Err = ModbusErrConv(_ModbusExec(Commu, Req, ref Resp, MODBUS_EXEC_TIMEOUT));

            if (Err == ModbusErrEnum.MODBUS_ERR_NONE)                    //通讯成功
            {

                // After a good exchange the device's status is the result; no reply data is
                // checked.
                Err = Resp.Errcode;

            }

            return Err;

        }

        /// <summary>
        /// 写多个寄存器
        /// </summary>
        /// <param name="Commu">通讯接口</param>
        /// <param name="DeviceId">设备ID</param>
        /// <param name="RegAddr">寄存器起始地址</param>
        /// <param name="RegCnt">访问寄存器数量</param>
        /// <param name="RegValue">写入数组</param>
        /// <returns>Modbus错误格式枚举值</returns>

        public static ModbusErrEnum ModbusWriteMultiRegisters(_Communication Commu, byte DeviceId, ushort RegAddr, ushort RegCnt, byte[] RegValue)
        {

            _ModbusFrame Req = new _ModbusFrame();
            _ModbusFrame Resp = new _ModbusFrame();
            ModbusErrEnum Err = ModbusErrEnum.MODBUS_ERR_NONE;

            try
            {

                Req.DeviceID = DeviceId;
                Req.Cmd = (byte)ModbusCmdEnum.MODBUS_CMD_WRITE_MULTI_REG;
                Req.RegAddr = RegAddr;
                Req.RegCnt = RegCnt;
                // Computed before the range check. For example, 123 registers give 246 bytes,
                // which fits in a byte.
                Req.ByteCnt = (byte)(Req.RegCnt << 1);
                if (RegCnt > _ModbusFrame.MODBUS_REG_CNT_MAX) return ModbusErrEnum.MODBUS_ERR_PARAM;
                // RegValue must hold at least two bytes per register, and extra bytes are ignored.
                // From here on, exceptions are reported as an internal error.
                if (RegValue == null || RegValue.Length < Req.ByteCnt) return ModbusErrEnum.MODBUS_ERR_PARAM;
                Array.Copy(RegValue, Req.RegValue, Req.ByteCnt);

                Err = ModbusErrConv(_ModbusExec(Commu, Req, ref Resp, MODBUS_EXEC_TIMEOUT));

                if (Err == ModbusErrEnum.MODBUS_ERR_NONE)                    //通讯成功
                {

                    Err = Resp.Errcode;

                }

            }
            catch
            {

                return ModbusErrEnum.MODBUS_ERR_INTERNAL;

            }

            return Err;

        }


        /// <summary>
        /// 读多个线圈
        /// </summary>
        /// <param name="Commu">通讯接口</param>
        /// <param name="DeviceId">设备ID</param>
        /// <param name="ColiAddr">线圈起始地址</param>
        /// <param name="CoilCnt">线圈数</param>
        /// <param name="ColiValue">线圈值数组</param>
        /// <returns>Modbus错误格式枚举值</returns>

        public static ModbusErrEnum ModbusReadMultiCoils(_Communication Commu, byte DeviceId, ushort ColiAddr, ushort CoilCnt, ref byte[] ColiValue)
        {

            _ModbusFrame Req = new _ModbusFrame();
            _ModbusFrame Resp = new _ModbusFrame();
            ModbusErrEnum Err = ModbusErrEnum.MODBUS_ERR_NONE;

            Req.DeviceID = DeviceId;
            Req.Cmd = (byte)ModbusCmdEnum.MODBUS_CMD_READ_MULTI_COIL;
            Req.RegAddr = ColiAddr;
            Req.RegCnt = CoilCnt;

            Err = ModbusErrConv(_ModbusExec(Commu, Req, ref Resp, MODBUS_EXEC_TIMEOUT));

            if (Err == ModbusErrEnum.MODBUS_ERR_NONE)
            {

                if (Resp.Errcode == ModbusErrEnum.MODBUS_ERR_NONE)
                {

                    // Coils are packed eight per byte and rounded up; for example, 10 coils give
                    // (10 + 7) >> 3 = 2 bytes.
                    byte Bytecnt = (byte)((Req.RegCnt + 7) >> 3);              //字节数

                    // As with registers, the array is replaced if too short before the reply size
                    // is checked.
                    if (ColiValue == null || ColiValue.Length < Bytecnt)
                    {
 
                        ColiValue = new byte[Bytecnt];

                    }
                    // The reply byte count must equal the computed count, otherwise the result is
                    // a frame error.
                    if (Resp.ByteCnt == Bytecnt) Array.Copy(Resp.RegValue, ColiValue, Bytecnt);
                    else Err = ModbusErrEnum.MODBUS_ERR_FRAME;              //帧错误

                }
                else Err = Resp.Errcode;

            }

            return Err;

        }

        /// <summary>
        /// 写单个线圈
        /// </summary>
        /// <param name="Commu">通讯接口</param>
        /// <param name="DeviceId">设备ID</param>
        /// <param name="ColiAddr">线圈起始地址</param>
        /// <param name="ColiValue">线圈值，1为ON，0为OFF</param>
        /// <returns>Modbus错误格式枚举值</returns>

        public static ModbusErrEnum ModbusWriteSingleCoil(_Communication Commu, byte DeviceId, ushort ColiAddr, bool ColiValue)
        {

            _ModbusFrame Req = new _ModbusFrame();
            _ModbusFrame Resp = new _ModbusFrame();
            ModbusErrEnum Err = ModbusErrEnum.MODBUS_ERR_NONE;


            Req.DeviceID = DeviceId;
            Req.Cmd = (byte)ModbusCmdEnum.MODBUS_CMD_WRITE_SINGLE_COIL;
            Req.RegAddr = ColiAddr;
            Req.RegCnt = 0x01;
            Req.ByteCnt = 0x02;
            // ON is stored as bytes 0x00, 0x01 and OFF as 0x00, 0x00.
            Req.RegValue[0] = 0x00;
            Req.RegValue[1] = (byte)(ColiValue ? 0x01 : 0x00);

            Err = ModbusErrConv(_ModbusExec(Commu, Req, ref Resp, MODBUS_EXEC_TIMEOUT));

            if (Err == ModbusErrEnum.MODBUS_ERR_NONE)                    //通讯成功
            {

                Err = Resp.Errcode;

            }

            return Err;

        }

        /// <summary>
        /// 写多个线圈
        /// </summary>
        /// <param name="Commu">通讯接口</param>
        /// <param name="DeviceId">设备ID</param>
        /// <param name="ColiAddr">线圈起始地址</param>
        /// <param name="CoilCnt">线圈数</param>
        /// <param name="ColiValue">线圈值</param>
        /// <returns>Modbus错误格式枚举值</returns>

        public static ModbusErrEnum ModbusWriteMultiCoils(_Communication Commu, byte DeviceId, ushort ColiAddr, ushort CoilCnt, byte[] ColiValue)
        {

            _ModbusFrame Req = new _ModbusFrame();
            _ModbusFrame Resp = new _ModbusFrame();
            ModbusErrEnum Err = ModbusErrEnum.MODBUS_ERR_NONE;

            try
            {

                Req.DeviceID = DeviceId;
                Req.Cmd = (byte)ModbusCmdEnum.MODBUS_CMD_WRITE_MULTI_COIL;
                Req.RegAddr = ColiAddr;
                Req.RegCnt = CoilCnt;
                // One bit per coil, rounded up: 10 coils need 2 bytes, so ColiValue must hold at
                // least that many, and only those bytes are sent.
                Req.ByteCnt = (byte)((Req.RegCnt + 7) >> 3);
                if (ColiValue == null || ColiValue.Length < Req.ByteCnt) return ModbusErrEnum.MODBUS_ERR_PARAM;
                Array.Copy(ColiValue, Req.RegValue, Req.ByteCnt);

                Err = ModbusErrConv(_ModbusExec(Commu, Req, ref Resp, MODBUS_EXEC_TIMEOUT));

                if (Err == ModbusErrEnum.MODBUS_ERR_NONE)                    //通讯成功
                {

                    Err = Resp.Errcode;

                }
            }
            catch
            {

                return ModbusErrEnum.MODBUS_ERR_INTERNAL;

            }

            return Err;

        }

        /// <summary>
        /// 写文件
        /// </summary>
        /// <param name="Commu">通讯接口</param>
        /// <param name="DeviceId">设备ID</param>
        /// <param name="FilIndex">文件号</param>
        /// <param name="RecordIndex">文件记录起始地址</param>
        /// <param name="RecordNum">访问文件记录数</param>
        /// <param name="Buffer">写入数组</param>
        /// <returns>Modbus错误格式枚举值</returns>

        public static ModbusErrEnum ModbusWriteFile(_Communication Commu, byte DeviceId, ushort FilIndex, ushort RecordIndex, ushort RecordNum, byte[] Buffer)
        {

            _ModbusFrame Req = new _ModbusFrame();
            _ModbusFrame Resp = new _ModbusFrame();
            ModbusErrEnum Err = ModbusErrEnum.MODBUS_ERR_NONE;

            try
            {

                Req.DeviceID = DeviceId;
                Req.Cmd = (byte)ModbusCmdEnum.MODBUS_CMD_WRITE_FILE;
                // Buffer must hold two bytes per record; for example, 4 records need 8 bytes.
                if (Buffer == null || Buffer.Length < (RecordNum << 1)) 
                {

                    return ModbusErrEnum.MODBUS_ERR_PARAM; 
                    
                }
              
                // Payload: a fixed first byte, then file number, starting record and record count,
                // each as two big-endian bytes, then the record data; ByteCnt advances with each
                // byte written.
                Req.ByteCnt = 0;
                Req.RegValue[Req.ByteCnt++] = 0x06;
                Req.RegValue[Req.ByteCnt++] = (byte)((FilIndex >> 8) & 0xFF);
                Req.RegValue[Req.ByteCnt++] = (byte)(FilIndex & 0xFF);
                Req.RegValue[Req.ByteCnt++] = (byte)((RecordIndex >> 8) & 0xFF);
                Req.RegValue[Req.ByteCnt++] = (byte)(RecordIndex & 0xFF);
                Req.RegValue[Req.ByteCnt++] = (byte)((RecordNum >> 8) & 0xFF);
                Req.RegValue[Req.ByteCnt++] = (byte)(RecordNum & 0xFF);
                Array.Copy(Buffer, 0, Req.RegValue, Req.ByteCnt, (RecordNum<<1));
                // ByteCnt ends at 7 plus the data length, so 4 records give 7 + 8 = 15 bytes.
                Req.ByteCnt += (byte)(RecordNum << 1);

                // File writes wait up to MODBUS_WRITE_FILE_TIMEOUT, 5000 ms.
                Err = ModbusErrConv(_ModbusExec(Commu, Req, ref Resp, MODBUS_WRITE_FILE_TIMEOUT));

                if (Err == ModbusErrEnum.MODBUS_ERR_NONE)                    //通讯成功
                {

                    Err = Resp.Errcode;

                }

            }
            catch
            {

                // Exceptions while building or sending are reported as an internal error.
                return ModbusErrEnum.MODBUS_ERR_INTERNAL;

            }

            return Err;

        }

    }

}
