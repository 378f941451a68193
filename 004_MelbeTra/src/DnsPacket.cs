/*
 * Decodes a DNS message held in rawDnsData. Header fields and flag bits come from fixed offsets in
 * DnsFields, and the question and resource records are handed to DnsQuery and DnsResponse. Every
 * property recomputes from the bytes on each read, and the record lists parse the whole message
 * again each time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelbeTra.DNS;

namespace MelbeTra
{
    public class DnsPacket
    {
        /// <summary>
        /// Copy of the two flag bytes, taken at construction and refreshed only by the Flags
        /// getter; the single-bit getters read this copy.
        /// </summary>
        private byte[] flagsArry;
        public byte[] rawDnsData { get; private set; }
        public DnsPacket(byte[] dnsData)
        {
            this.rawDnsData = dnsData;
            // Needs at least 4 bytes, or getSubByteArry throws ArgumentException from the
            // constructor.
            this.flagsArry = ByteConvert.getSubByteArry(dnsData, DnsFields.FlagsPostion, DnsFields.Flags);
        }
        public UInt16 ID
        {
            get
            {
                return ByteConvert.ToInt16(ByteConvert.getSubByteArry(this.rawDnsData,
                    DnsFields.IDPostion,DnsFields.ID));
            }
        }
        public UInt16 Flags
        {
            get
            {
                this.flagsArry = ByteConvert.getSubByteArry(this.rawDnsData, DnsFields.FlagsPostion, DnsFields.Flags);
                return ByteConvert.ToInt16(this.flagsArry);
            }
        }
        /// <summary>
        /// Byte 0 holds QR (bit 7), OpCode (bits 6 to 3), AA, TC and RD; byte 1 holds RA (bit 7)
        /// and rCode (low 4 bits). Flags 0x8180 give QR 1, OpCode 0, AA 0, TC 0, RD 1, RA 1 and
        /// rCode 0.
        /// </summary>
        public int QR
        {
            get
            {
                return (this.flagsArry[0] & 0x80) >> 7;
            }
        }
        public int OpCode
        {
            get
            {
                return (this.flagsArry[0] & 0x78) >> 3;
            }
        }
        public int AA
        {
            get
            {
                return (this.flagsArry[0] & 0x04) >> 2;
            }
        }
        public int TC
        {
            get
            {
                return (this.flagsArry[0] & 0x02) >> 1;
            }
        }
        public int RD
        {
            get
            {
                return (this.flagsArry[0] & 0x01);
            }
        }
        public int RA
        {
            get
            {
                return (this.flagsArry[1] & 0x80) >> 7;
            }
        }
        public int rCode
        {
            get
            {
                return (this.flagsArry[1] & 0x0F);
            }
        }
        public UInt16 QusetionCounts{
            get{
                return ByteConvert.ToInt16(ByteConvert.getSubByteArry(this.rawDnsData, 
                    DnsFields.QuestionsCountsPostion,DnsFields.QuestionsCounts));
            }
        }
        public UInt16 AnswerCounts
        {
            get
            {
                return ByteConvert.ToInt16(ByteConvert.getSubByteArry(this.rawDnsData,
                    DnsFields.AnswersCountsPostion,DnsFields.AnswersCounts));
            }
        }
        public UInt16 AuthorityCounts
        {
            get
            {
                return ByteConvert.ToInt16(ByteConvert.getSubByteArry(this.rawDnsData,
                    DnsFields.AuthorityCountsPostion, DnsFields.AuthorityCounts));
            }
        }
        public UInt16 AdditionalCounts
        {
            get
            {
                return ByteConvert.ToInt16(ByteConvert.getSubByteArry(this.rawDnsData,
                    DnsFields.AdditionalCountsPostion, DnsFields.AdditionalCounts));
            }
        }
        /// <summary>
        /// Parses the question only when the count is exactly 1; any other count gives null. Each
        /// call also rewrites the static DnsQuery.Postion.
        /// </summary>
        public DnsQuery Query
        {
            get{
                if (this.QusetionCounts == 1)
                {
                    return DnsQuery.CreatQuery(this.rawDnsData, DnsFields.DataPostion);
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Records start right after the question, so this needs exactly one question. Otherwise
        /// Query is null, and reading its Length throws NullReferenceException.
        /// </summary>
        public List<DnsResponse> ResponseList{
            get{
                return DnsResponse.CreatResponse(this.rawDnsData, DnsFields.DataPostion + this.Query.Length,
                    AnswerCounts,AuthorityCounts,AdditionalCounts);
            }
        }
        /// <summary>
        /// Answers, Authority and Additional each parse every record again, then slice the result
        /// by the header counts.
        /// </summary>
        public List<DnsResponse> Answers
        {
            get
            {
                return this.ResponseList.Take(this.AnswerCounts).ToList();
            }
        }
        public List<DnsResponse> Authority
        {
            get
            {
                return this.ResponseList.Skip(this.AnswerCounts).Take(this.AuthorityCounts).ToList();
            }
        }
        public List<DnsResponse> Additional
        {
            get
            {
                return this.ResponseList.Skip(this.AnswerCounts+this.AuthorityCounts).ToList();
            }
        }
        public byte[] ErrData
        {
            get
            {
                // All bytes after the 12-byte header, left unparsed.
                return this.rawDnsData.Skip(DnsFields.DataPostion).ToArray();
            }
        }
    }
}
