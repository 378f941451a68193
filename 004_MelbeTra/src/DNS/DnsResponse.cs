/*
 * Parses the resource records that follow a DNS question and labels each one as answer, authority
 * or additional by its index. Converts name, type, class, TTL and data into display values.
 * DnsPacket supplies the start offset and the three header counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelbeTra.DNS
{
    public class DnsResponse
    {
        /*
         *  all types are byte arry[]
         *  name:2B pointer, or the name itself up to its 0 byte
         *  type:2B
         *  class:2B
         *  TTL:4B
         *  paylload Length:2B
         *  resource data(udp only)4B  
         */ 
        public static List<DnsResponse> CreatResponse(byte[] rawData, int postion, int answerCount, int AuthorCount, int AdditionCount)
        {
            // Reads the records back to back, each starting where the previous one ended, so one
            // wrong length shifts every later record. Counts that are all zero give an empty list.
            List<DnsResponse> responses = new List<DnsResponse>();
            int returnCount = answerCount + AuthorCount + AdditionCount;
            for (int i = 0; i < returnCount; i++)
            {
                DnsResponse response = new DnsResponse();
                if (i >= 0 && i < answerCount)
                {
                    response.AnswerType = AnswerType.Answers;
                }
                else if (i >= answerCount && i < AuthorCount + answerCount)
                {
                    response.AnswerType = AnswerType.AuthoritativeNameservers;
                }
                else
                {
                    response.AnswerType = AnswerType.AdditionalRecords;
                }
                response.Postion = postion;
                // Top bits 11 mark a two-byte compression pointer. Its low 14 bits are an offset
                // from the start of rawData, so rawData must begin at the DNS header; C0 0C reads
                // the name at 12.
                bool pointer = (rawData[postion] & 0xC0) == 0xC0;
                response.name = ByteConvert.getNameEnd(rawData, pointer ? ((rawData[postion] & 0x3F) << 8) | rawData[postion + 1] : postion);
                // A pointer takes 2 bytes. An inline name takes name.Length bytes, which
                // getNameEnd makes equal to the bytes through the zero.
                postion += pointer ? 2 : response.name.Length;
                int type = (rawData[postion++] << 8) | rawData[postion++];
                int @class = (rawData[postion++] << 8) | rawData[postion++];
                response.dnsType = (DnsType)type;
                response.dnsClass = (DnsClass)@class;
                // TTL values above 0x7FFFFFFF come out negative.
                response.TTL = ByteConvert.ToInt32(rawData.Skip(postion).Take(4).ToArray());
                postion += 4;
                response.payLength = ByteConvert.ToInt16(rawData.Skip(postion).Take(2).ToArray());
                postion += 2;
                // A records show their first four data bytes as dotted decimal. Every other type
                // shows payLength bytes as printable text.
                switch (response.dnsType)
                {
                    case DnsType.A:
                        response.rescData = ByteConvert.getIPv4Address(rawData, postion);
                        break;
                    default:
                        response.rescData = ByteConvert.ToASCIIString(rawData.Skip(postion).Take(response.payLength).ToArray());
                        break;
                }
                postion += response.payLength;
                // Total record size: a pointer name with 4 bytes of A data gives 2+2+2+4+2+4 = 16.
                response.length = postion - response.Postion;
                responses.Add(response);
            }
            return responses;
        }
        public AnswerType AnswerType { get; set; }
        public string name { get; set; }
        public DnsType dnsType { get; set; }
        public DnsClass dnsClass { get; set; }
        public int TTL { get; set; }
        public UInt16 payLength { get; set; }
        public string rescData { get; set; }
        public int Postion { get; set; }
        public int length { get; set; }
    }
}
