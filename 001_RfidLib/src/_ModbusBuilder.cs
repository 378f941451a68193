/*
 * Encodes _ModbusFrame requests into Modbus RTU or TCP byte frames and decodes replies back into a
 * frame, with helpers that predict reply sizes. Encoders write big-endian fields after the device
 * ID and function code and return the byte count. The count is 0 when the command is unsupported
 * or its byte count is inconsistent. RTU appends a CRC16, while TCP prefixes a 6-byte header and
 * patches its length. Decoders return RECVING when the data is shorter than the reply needs, FRAME
 * on unknown codes, a bad header or a bad CRC, and NONE otherwise.
 */
using System;

namespace RfidLib
{
	class _ModbusBuilder
	{
		/// <summary>
		/// For write commands RegValue must already hold the value bytes; a null dst_data gets a
		/// new 256-byte buffer. Example: a read-multi request is ID, code, address 2, count 2 and
		/// CRC 2, giving 8 bytes.
		/// </summary>
		public static byte ModbusRtuToArray(_ModbusFrame frame, ref byte[] dst_data)
		{
			// comm pkg compose and Calc Crc16
			byte index = 0;

			// if dst_data null, create new one
			if (dst_data == null) dst_data = new byte[_ModbusFrame.MODBUS_FRAME_LEN_MAX];

			dst_data[index++] = frame.DeviceID;
			dst_data[index++] = frame.Cmd;

			switch (frame.Cmd)
			{
				case (byte)ModbusCmdEnum.MODBUS_CMD_READ_MULTI_REG:
					dst_data[index++] = (byte)((frame.RegAddr >> 8) & 0xFF);
					dst_data[index++] = (byte)(frame.RegAddr & 0xFF);
					dst_data[index++] = (byte)((frame.RegCnt >> 8) & 0xFF);
					dst_data[index++] = (byte)(frame.RegCnt & 0xFF);
				break;

				case (byte)ModbusCmdEnum.MODBUS_CMD_WRITE_SINGLE_COIL:
				case (byte)ModbusCmdEnum.MODBUS_CMD_WRITE_SINGLE_REG:
					dst_data[index++] = (byte)((frame.RegAddr >> 8) & 0xFF);
					dst_data[index++] = (byte)(frame.RegAddr & 0xFF);
					// The value bytes are sent in buffer order, so RegValue[0] goes out first, in
					// the high-byte position.
					dst_data[index++] = frame.RegValue[0];
					dst_data[index++] = frame.RegValue[1];
				break;

				case (byte)ModbusCmdEnum.MODBUS_CMD_WRITE_MULTI_REG:
					dst_data[index++] = (byte)((frame.RegAddr >> 8) & 0xFF);
					dst_data[index++] = (byte)(frame.RegAddr & 0xFF);
					dst_data[index++] = (byte)((frame.RegCnt >> 8) & 0xFF);
					dst_data[index++] = (byte)(frame.RegCnt & 0xFF);
					dst_data[index++] = frame.ByteCnt;

					// Each register is two bytes, so RegCnt 2 needs ByteCnt 4, giving 7 + 4 + 2
					// CRC = 13 bytes. Any mismatch zeroes index, which skips the CRC and makes the
					// method return 0.
					if (frame.ByteCnt == (frame.RegCnt << 1))
					{
						Array.Copy(frame.RegValue, 0, dst_data, index, frame.ByteCnt);
						index += frame.ByteCnt;
					}
					else
					{
						index = 0;
					}

				break;

				// The file-write form carries no address or register count: just a byte count and
				// that many bytes from RegValue.
				case (byte)ModbusCmdEnum.MODBUS_CMD_WRITE_FILE:
					dst_data[index++] = frame.ByteCnt;
					Array.Copy(frame.RegValue, 0, dst_data, index, frame.ByteCnt);
					index += frame.ByteCnt;
				break;

				default:
					index = 0;
				break;
			}

			// The CRC covers everything from the device ID to the last data byte and is stored low
			// byte first.
			if (index > 0)
			{
				ushort crc16 = Tool.CalcCRC16(dst_data, 0, index);
				dst_data[index++] = (byte)(crc16 & 0xFF);
				dst_data[index++] = (byte)((crc16 >> 8) & 0xFF);
			}

			return index;
		}

		/// <summary>
		/// Unlike the RTU encoder this does not allocate, so dst_data must be non-null and large
		/// enough; no CRC is added.
		/// </summary>
		public static byte ModbusTcpToArray(_ModbusFrame frame, ref byte[] dst_data)
		{
			// comm pkg compose
			byte index = 0;

			dst_data[index++] = (byte)((frame.TcpTransactionID >> 8) & 0xFF);
			dst_data[index++] = (byte)(frame.TcpTransactionID & 0xFF);
			dst_data[index++] = (byte)((frame.TcpProtocolId >> 8) & 0xFF);
			dst_data[index++] = (byte)(frame.TcpProtocolId & 0xFF);
			// This length is provisional; it is overwritten below once the body size is known.
			dst_data[index++] = (byte)((frame.TcpRemainLen >> 8) & 0xFF);
			dst_data[index++] = (byte)(frame.TcpRemainLen & 0xFF);

			dst_data[index++] = frame.DeviceID;
			dst_data[index++] = frame.Cmd;

			switch (frame.Cmd)
			{
				case (byte)ModbusCmdEnum.MODBUS_CMD_READ_MULTI_REG:
					dst_data[index++] = (byte)((frame.RegAddr >> 8) & 0xFF);
					dst_data[index++] = (byte)(frame.RegAddr & 0xFF);
					dst_data[index++] = (byte)((frame.RegCnt >> 8) & 0xFF);
					dst_data[index++] = (byte)(frame.RegCnt & 0xFF);
				break;

				case (byte)ModbusCmdEnum.MODBUS_CMD_WRITE_SINGLE_COIL:
				case (byte)ModbusCmdEnum.MODBUS_CMD_WRITE_SINGLE_REG:
					dst_data[index++] = (byte)((frame.RegAddr >> 8) & 0xFF);
					dst_data[index++] = (byte)(frame.RegAddr & 0xFF);
					dst_data[index++] = frame.RegValue[0];
					dst_data[index++] = frame.RegValue[1];
				break;

				case (byte)ModbusCmdEnum.MODBUS_CMD_WRITE_MULTI_REG:
					dst_data[index++] = (byte)((frame.RegAddr >> 8) & 0xFF);
					dst_data[index++] = (byte)(frame.RegAddr & 0xFF);
					dst_data[index++] = (byte)((frame.RegCnt >> 8) & 0xFF);
					dst_data[index++] = (byte)(frame.RegCnt & 0xFF);
					dst_data[index++] = frame.ByteCnt;

					if (frame.ByteCnt == (frame.RegCnt << 1))
					{
						Array.Copy(frame.RegValue, 0, dst_data, index, frame.ByteCnt);
						index += frame.ByteCnt;
					}
					else
					{
						index = 0;
					}

				break;

				case (byte)ModbusCmdEnum.MODBUS_CMD_WRITE_FILE:
					dst_data[index++] = frame.ByteCnt;
					Array.Copy(frame.RegValue, 0, dst_data, index, frame.ByteCnt);
					index += frame.ByteCnt;
				break;

				default:
					index = 0;
				break;
			}

			// The length field counts the bytes after the first six, from the unit ID onward.
			// Example: a 12-byte read request stores 6. Only the low byte carries the value and
			// the high byte is forced to 0.
			if (index > 0)
			{
				// tcp pkg remain length field update
				dst_data[_ModbusFrame.MODBUS_TCP_LEN_POS_H] = 0;
				dst_data[_ModbusFrame.MODBUS_TCP_LEN_POS_L] = (byte)(index - 6);
			}

			return index;
		}

		/// <summary>
		/// data_len is the received byte count and off is where the frame starts in sour_data. The
		/// minimum of 5 is ID, code, one data byte and two CRC bytes.
		/// </summary>
		public static _ModCmdExecErrEnum ArrayToModbusRtu(byte[] sour_data, byte off, /* include cmd local */ byte data_len, ref _ModbusFrame frame)
		{
			ushort crc16 = 0;
			byte index = off;
			
			// leave at least cmd(3) + 2(at least 2 bytes data) + crc(2)
			if (sour_data == null || sour_data.Length < data_len || data_len < 5) return _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_RECVING;

			// if frame null, create new one
			if (frame == null) frame = new _ModbusFrame();

			// Errcode and ByteCnt are reset so that values from a frame parsed earlier into the
			// same object do not carry over.
			frame.Errcode = ModbusErrEnum.MODBUS_ERR_NONE;
			frame.ByteCnt = 0;

			frame.DeviceID = sour_data[index++];
			frame.Cmd = sour_data[index++];

			switch (frame.Cmd)
			{
				case (byte)ModbusCmdEnum.MODBUS_CMD_READ_MULTI_REG:
					frame.ByteCnt = sour_data[index++];
					// ID, code, count and two CRC bytes add 5, so a count of 4 needs at least 9
					// bytes.
					if (data_len < (frame.ByteCnt + 5)) return _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_RECVING;

					Array.Copy(sour_data, index, frame.RegValue, 0, frame.ByteCnt);
					index += frame.ByteCnt;
				break;

				case (byte)ModbusCmdEnum.MODBUS_CMD_WRITE_SINGLE_REG:
					// Write replies echo the address plus either the value (single) or the
					// register count (multi): 2 + 4 + 2 CRC = 8 bytes.
					if (data_len < 8) return _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_RECVING;
					frame.RegAddr = sour_data[index++];
					frame.RegAddr = (ushort)((frame.RegAddr << 8) | sour_data[index++]);
					frame.RegValue[0] = sour_data[index++];
					frame.RegValue[1] = sour_data[index++];
				break;

				case (byte)ModbusCmdEnum.MODBUS_CMD_WRITE_MULTI_REG:
					if (data_len < 8) return _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_RECVING;
					frame.RegAddr = sour_data[index++];
					frame.RegAddr = (ushort)((frame.RegAddr << 8) | sour_data[index++]);
					frame.RegCnt = sour_data[index++];
					frame.RegCnt = (ushort)((frame.RegCnt << 8) | sour_data[index++]);
				break;

				case (byte)ModbusCmdEnum.MODBUS_CMD_WRITE_FILE:
					frame.ByteCnt = sour_data[index++];
					if (data_len < (frame.ByteCnt + 5)) return _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_RECVING;

					Array.Copy(sour_data, index, frame.RegValue, 0, frame.ByteCnt);
					index += frame.ByteCnt;
				break; 

				// These are 0x03, 0x06, 0x10 and 0x15 with bit 7 set, marking exception replies.
				// The exception byte lands in Errcode and the method can still return NONE, so
				// callers must also check Errcode.
				case 0x83:
				case 0x86:
				case 0x90:
				case 0x95:
					frame.Errcode = (ModbusErrEnum)sour_data[index++];
				break;

				// Any other code, including a single-coil echo, is reported as a frame error
				// before the CRC is checked.
				default:
				return _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_FRAME;
			}
		
			// try calc crc16
			crc16 = Tool.CalcCRC16(sour_data, off, index - off);
			// The CRC is recomputed over the bytes from off to the end of the data and compared
			// low byte first; a mismatch on either byte rejects the frame.
			if ((sour_data[index++] != (crc16 & 0xFF)) || 
				(sour_data[index++] != ((crc16 >> 8) & 0xFF)))
			{
				return _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_FRAME;
			}

			return _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_NONE;
		}

		/// <summary>
		/// Follows the RTU parser's layout after a 6-byte header, with no CRC. data_len must equal
		/// the header length field plus 6; for example, a read reply with 4 data bytes has length
		/// field 7 and data_len 13.
		/// </summary>
		public static _ModCmdExecErrEnum ArrayToModbusTcp(byte[] sour_data, byte off, /* include cmd local */ byte data_len, ref _ModbusFrame frame)
		{
			byte index = off;
			ushort _TcpProtocolId = 0; // tcp pkg protocol ID fix
			
			if (sour_data == null || sour_data.Length < data_len || data_len < 9) return _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_RECVING;

			// if frame null, create new one
			if (frame == null) frame = new _ModbusFrame();
			frame.ByteCnt = 0;

			frame.TcpTransactionID = sour_data[index++];
			frame.TcpTransactionID = (ushort)((frame.TcpTransactionID << 8) | sour_data[index++]);
			_TcpProtocolId = sour_data[index++];
			_TcpProtocolId = (ushort)((_TcpProtocolId << 8) | sour_data[index++]);
			// The received protocol ID must match the frame's fixed TcpProtocolId of 0.
			if (_TcpProtocolId != frame.TcpProtocolId) return _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_FRAME;

			frame.TcpRemainLen = sour_data[index++];
			frame.TcpRemainLen = (ushort)((frame.TcpRemainLen << 8) | sour_data[index++]);
			frame.DeviceID = sour_data[index++];
			frame.Cmd = sour_data[index++];

			// check remain len field and protoid field in recv tcp pkg
			if (data_len != (frame.TcpRemainLen + 6) || 
				frame.TcpProtocolId != 0)
			{
				return _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_FRAME;
			}

			frame.Errcode = ModbusErrEnum.MODBUS_ERR_NONE;
			switch (frame.Cmd)
			{
				case (byte)ModbusCmdEnum.MODBUS_CMD_READ_MULTI_REG:
					frame.ByteCnt = sour_data[index++];
					// Header 6, unit, code and count add 9, with no CRC after the data.
					if (data_len < (frame.ByteCnt + 9)) return _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_RECVING;

					Array.Copy(sour_data, index, frame.RegValue, 0, frame.ByteCnt);
					index += frame.ByteCnt;
				break;

				case (byte)ModbusCmdEnum.MODBUS_CMD_WRITE_SINGLE_REG:
					// 12 is the 6-byte header plus unit, code and 4 echoed bytes.
					if (data_len < 12) return _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_RECVING;
					frame.RegAddr = sour_data[index++];
					frame.RegAddr = (ushort)((frame.RegAddr << 8) | sour_data[index++]);
					frame.RegValue[0] = sour_data[index++];
					frame.RegValue[1] = sour_data[index++];
				break;

				case (byte)ModbusCmdEnum.MODBUS_CMD_WRITE_MULTI_REG:
					if (data_len < 12) return _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_RECVING;
					frame.RegAddr = sour_data[index++];
					frame.RegAddr = (ushort)((frame.RegAddr << 8) | sour_data[index++]);
					frame.RegCnt = sour_data[index++];
					frame.RegCnt = (ushort)((frame.RegCnt << 8) | sour_data[index++]);
				break;

				case (byte)ModbusCmdEnum.MODBUS_CMD_WRITE_FILE:
					frame.ByteCnt = sour_data[index++];
					if (data_len < (frame.ByteCnt + 9)) return _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_RECVING;

					Array.Copy(sour_data, index, frame.RegValue, 0, frame.ByteCnt);
					index += frame.ByteCnt;
				break; 

				case 0x83:
				case 0x86:
				case 0x90:
				case 0x95:
					frame.Errcode = (ModbusErrEnum)sour_data[index++];
				break;

				default:
				return _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_FRAME;
			}
		
			return _ModCmdExecErrEnum._MOD_CMD_EXEC_ERR_NONE;
		}

		/// <summary>
		/// The PDU here is function code plus payload. A read of n registers returns code, byte
		/// count and 2n bytes, so n = 10 gives 22. Both write echoes are 5, and any other command
		/// yields 0.
		/// </summary>
		public static int CalcRespPduLen(_ModbusFrame req)
		{
			int pduLen = 0;
			switch(req.Cmd)
			{
				case (byte)ModbusCmdEnum.MODBUS_CMD_READ_MULTI_REG:
				pduLen = 2 + (req.RegCnt << 1);
				break;

				case (byte)ModbusCmdEnum.MODBUS_CMD_WRITE_SINGLE_REG:
				pduLen = 5;
				break;

				case (byte)ModbusCmdEnum.MODBUS_CMD_WRITE_MULTI_REG:
				pduLen = 5;
				break;
			}

			return pduLen;
		}

		/// <summary>
		/// Adds the per-transport overhead to a PDU length: a PDU of 22 gives 25 for RTU and 29 for
		/// TCP. An unknown protocol gives 0.
		/// </summary>
		public static int CalcFrameLen(ModbusProtocolEnum protocol, int PduLen)
		{
			int FrameLen = 0;
			switch(protocol)
			{
				case ModbusProtocolEnum.MODBUS_PROTOCOL_RTU:
				FrameLen = PduLen + 3; // 1 byte id, 2 byte crc
				break;

				case ModbusProtocolEnum.MODBUS_PROTOCOL_TCP:
				FrameLen = PduLen + 7; // 2 byte transaction id, 2 byte protocol, 2 byte data len, 1 byte id
				break;
			}

			return FrameLen;
		}
	}
}
