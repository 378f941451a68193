/***实现数组位置到应用数据转换****/

using System;
namespace RfidLib
{

    /// <summary>
    /// Static helpers that turn fixed-layout byte buffers into reader info objects and back.
    /// Multi-byte numbers are big-endian, with the high byte first.
    /// </summary>
    class ReaderParaConvert
    {
        /// <summary>
        /// Reads a record at fixed offsets from index 0. It holds two 20-byte ASCII strings, a
        /// 4-byte version shown as dotted hex, and a 12-byte serial and 6-byte MAC kept both raw
        /// and as hex. Then come the port, three IPv4 addresses, the device id and the baud rate.
        /// Len is not read. Info must already hold SN_B and MAC_B arrays of at least 12 and 6
        /// bytes.
        /// </summary>
        public static void ConvertArrayToDeviceInfo(byte[] Tmp, int Len, ref DeviceInfo Info)
        {
            // Any exception, such as a buffer shorter than 80 bytes, is swallowed. Fields assigned
            // before the failure keep their new values, and later ones keep their old values.
            try
            {
                Info.VendorName = Tool.AsciiToString(Tmp, 0, 20);
                Info.ProductCode = Tool.AsciiToString(Tmp, 20, 20);
                Info.Version = Tool.ByteToHexString(Tmp, 40, 4, ".");
                Array.Copy(Tmp, 44, Info.SN_B, 0, 12);
                Info.SN = Tool.ByteToHexString(Tmp, 44, 12, "");
                Array.Copy(Tmp, 56, Info.MAC_B, 0, 6);
                Info.MAC = Tool.ByteToHexString(Tmp, 56, 6, ":");
                // Port is big-endian: bytes 0x1F then 0x90 give 0x1F90, which is 8080.
                Info.Port = Tmp[62];
                Info.Port=(Info.Port<<8)|Tmp[63];
                Info.IPAddr = Tool.ByteToIpString(Tmp, 64);
                Info.Mask = Tool.ByteToIpString(Tmp, 68);
                Info.GateWay = Tool.ByteToIpString(Tmp, 72);
                // Byte 76 is skipped, and the id is taken from byte 77.
                Info.DeviceId= Tmp[77];
                Info.Baudrate =Tmp[78];
                // Same big-endian rule as Port, from bytes 78 and 79.
                Info.Baudrate = Info.Baudrate << 8 | Tmp[79];

            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads a 4-byte dotted-hex version, then a MODULE_SN_LEN ASCII serial, starting at off. A
        /// null Info is replaced through ref, and failures are swallowed as in
        /// ConvertArrayToDeviceInfo.
        /// </summary>
        public static void ConvertArrayToModuleInfo(byte[] Tmp, int off, ref ModuleInfo Info)
        {
            try
            {
                int Offset = off;
                if (Info == null) Info = new ModuleInfo();
                Info.ModuleVer = Tool.ByteToHexString(Tmp, Offset, 4, ".");
                Offset += 4;
                Info.ModuleSn = Tool.AsciiToString(Tmp, Offset, ModuleInfo.MODULE_SN_LEN);
                Offset += ModuleInfo.MODULE_SN_LEN;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Parses four big-endian 16-bit parts joined by dots and a 16-bit station id. Then it
        /// reads a 16-bit name length followed by the name field.
        /// </summary>
        public static void ConvertArrayToStackInfo(byte[] Tmp, int off, ref ProtocolStackInfo Info)
        {
            try
            {
                int Offset = off;
                if (Info == null) Info = new ProtocolStackInfo();
                ushort Th;
                Th = Tmp[Offset++];
                Th = (ushort)((Th << 8) | Tmp[Offset++]);
                Info.StackVer = Th.ToString();
                Th = Tmp[Offset++];
                Th = (ushort)((Th << 8) | Tmp[Offset++]);
                Info.StackVer += string.Format(".{0}", Th.ToString());
                Th = Tmp[Offset++];
                Th = (ushort)((Th << 8) | Tmp[Offset++]);
                Info.StackVer += string.Format(".{0}", Th.ToString());
                Th = Tmp[Offset++];
                Th = (ushort)((Th << 8) | Tmp[Offset++]);
                Info.StackVer += string.Format(".{0}", Th.ToString());
                Info.EcsStationID = Tmp[Offset++];
                Info.EcsStationID = (ushort)((Info.EcsStationID << 8) | Tmp[Offset++]);
                int Tlen = Tmp[Offset++];
                Tlen = Tlen << 8 | Tmp[Offset++];
                // The length is clamped so the name is never read past the fixed-size name field.
                if (Tlen > ProtocolStackInfo.PNS_NAME_LEN_MAX)
                    Tlen = ProtocolStackInfo.PNS_NAME_LEN_MAX;
                Info.PnsStationName = Tool.AsciiToString(Tmp, Offset, Tlen);
                // The name field has a fixed width, so the offset moves by the maximum length, not
                // by Tlen.
                Offset += ProtocolStackInfo.PNS_NAME_LEN_MAX;
            }
            catch
            {

            }
        }

        /// <summary>
        /// The region and channel block: a zero byte, the region, the channel count and the
        /// 50-byte channel area, which is 54 bytes.
        /// </summary>
        public static int ConvertArrayToUhfFreq(byte[] Tmp, int Off, ref UhfFreq Freq)
        {
            if (Freq == null) Freq = new UhfFreq();
            int Offset = Off;
            Offset++;//0 
            Freq.Region = (UhfFreq.UHF_REGION)Tmp[Offset++];
            Freq.ChannelListCnt = Tmp[Offset++];
            Freq.ChannelListCnt = (Freq.ChannelListCnt << 8) | Tmp[Offset++];
            // A count of zero on the wire means automatic hopping with no explicit channels.
            Freq.AutoHopping = (Freq.ChannelListCnt == 0);
            // The copy count is the smallest of the wire count, the list's capacity,
            // CHANNEL_CNT_MAX and the bytes left in Tmp. For example, a wire count of 5 with room
            // for all gives 5. ChannelListCnt is overwritten with this clamped value.
            int ChCnt = Math.Min(Math.Min(Freq.ChannelListCnt, Freq.ChannelList.Length), UhfFreq.CHANNEL_CNT_MAX);
            ChCnt = Math.Min(ChCnt, Math.Max(0, Tmp.Length - Offset));
            Freq.ChannelListCnt = ChCnt;
            Array.Copy(Tmp, Offset, Freq.ChannelList, 0, ChCnt);
            // The channel area has a fixed width, so the return is 4 + CHANNEL_CNT_MAX whatever
            // the count was.
            Offset += UhfFreq.CHANNEL_CNT_MAX;
            return (Offset - Off);
        }

        /// <summary>
        /// The buffer must hold at least Offset + 54 bytes; the layout mirrors ConvertArrayToUhfFreq.
        /// </summary>
        public static int UhfFreqToConvertArray(ref byte[] Tmp, int Offset, UhfFreq Freq)
        {
            int StartPos = Offset;
            // Channel bytes past the count are left as they already were in Tmp.
            Tmp[Offset++] = 0;
            Tmp[Offset++] = (byte)(Freq.Region);
            // With hopping on, zero is sent as the count. This also changes the UhfFreq object
            // the caller passed in.
            if (Freq.AutoHopping)
                Freq.ChannelListCnt = 0;
            Tmp[Offset++] = (byte)((Freq.ChannelListCnt >> 8) & 0xff);
            Tmp[Offset++] = (byte)((Freq.ChannelListCnt) & 0xff);
            Array.Copy(Freq.ChannelList, 0, Tmp, Offset, Freq.ChannelListCnt);
            Offset += UhfFreq.CHANNEL_CNT_MAX;
            return (Offset - StartPos);
        }

        /// <summary>
        /// Reads two big-endian power values, the nested frequency block, four baseband values each
        /// after a zero byte, a 16-bit repeat time, and a single threshold byte after one more zero
        /// byte. It returns the bytes consumed. There is no try/catch here, so a short buffer
        /// throws.
        /// </summary>
        public static int ConvertArrayToUhfCfg(byte[] Tmp, int Off, ref UHFCfg Cfg)
        {
            if (Cfg == null) Cfg = new UHFCfg();
            int Offset = Off;
            Cfg.power.power_r = Tmp[Offset++];
            Cfg.power.power_r = (ushort)((Cfg.power.power_r << 8) | Tmp[Offset++]);
            Cfg.power.power_w = Tmp[Offset++];
            Cfg.power.power_w = (ushort)((Cfg.power.power_w << 8) | Tmp[Offset++]);
            // The frequency reader returns its fixed block length, so later offsets stay right
            // whatever the channel count.
            Offset += ConvertArrayToUhfFreq(Tmp, Offset, ref Cfg.freq);
            Offset++; // 0
            Cfg.BaseBand.Speed = (UHFBaseBand.UHF_SPEED)Tmp[Offset++];
            Offset++; //0
            Cfg.BaseBand.QValue = Tmp[Offset++];
            Offset++; //0
            Cfg.BaseBand.Session = (UHFBaseBand.UHF_SESSION)Tmp[Offset++];
            Offset++; //0
            Cfg.BaseBand.Flag = (UHFBaseBand.UHF_FLAG)Tmp[Offset++];
            Cfg.filter.RepeatTime = Tmp[Offset++];
            Cfg.filter.RepeatTime = (ushort)((Cfg.filter.RepeatTime << 8) | Tmp[Offset++]);
            Offset++;  // 0
            Cfg.filter.RssiThreshold = Tmp[Offset++];
            return (Offset - Off);
        }

        /// <summary>
        /// Writes fields in the same order, with the same zero padding, that ConvertArrayToUhfCfg
        /// reads. Tmp is neither grown nor checked, so it must already be large enough.
        /// </summary>
        public static int UhfCfgToConvertArray(ref byte[] Tmp, int Offset, UHFCfg Cfg)
        {
            int StartPos = Offset;
            Tmp[Offset++] = (byte)((Cfg.power.power_r >> 8) & 0xff);
            Tmp[Offset++] = (byte)(Cfg.power.power_r & 0xff);
            Tmp[Offset++] = (byte)((Cfg.power.power_w >> 8) & 0xff);
            Tmp[Offset++] = (byte)(Cfg.power.power_w & 0xff);
            // This call sets Cfg.freq.ChannelListCnt to zero when hopping is on.
            Offset += UhfFreqToConvertArray(ref Tmp, Offset, Cfg.freq);
            Tmp[Offset++] = 0;
            Tmp[Offset++] = (byte)(Cfg.BaseBand.Speed);
            Tmp[Offset++] = 0;
            Tmp[Offset++] = (byte)(Cfg.BaseBand.QValue);
            Tmp[Offset++] = 0;
            Tmp[Offset++] = (byte)(Cfg.BaseBand.Session);
            Tmp[Offset++] = 0;
            Tmp[Offset++] = (byte)(Cfg.BaseBand.Flag);
            Tmp[Offset++] = (byte)((Cfg.filter.RepeatTime >> 8) & 0xff);
            Tmp[Offset++] = (byte)((Cfg.filter.RepeatTime) & 0xff);
            // The threshold is written as two bytes, with the high byte first.
            Tmp[Offset++] = (byte)((Cfg.filter.RssiThreshold >> 8) & 0xff);
            Tmp[Offset++] = (byte)(Cfg.filter.RssiThreshold & 0xff);
            return (Offset - StartPos);
        }
    }
}
