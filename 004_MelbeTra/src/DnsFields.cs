/*
 * Defines the six 2-byte fields of the DNS header and derives their offsets: ID at 0, flags at 2,
 * then the question, answer, authority and additional counts at 4, 6, 8 and 10.
 */
using System;

namespace MelbeTra
{
    public struct DnsFields
    {
        public static readonly int ID;
        public static readonly int Flags;
        public static readonly int QuestionsCounts;
        public static readonly int AnswersCounts;
        public static readonly int AuthorityCounts;
        public static readonly int AdditionalCounts;

        public static readonly int IDPostion;
        public static readonly int FlagsPostion;
        public static readonly int QuestionsCountsPostion;
        public static readonly int AnswersCountsPostion;
        public static readonly int AuthorityCountsPostion;
        public static readonly int AdditionalCountsPostion;

        /// <summary>
        /// First byte after the 12-byte header, where the question section starts.
        /// </summary>
        public static readonly int DataPostion;

        /// <summary>
        /// Each offset is a sum of earlier values, so these assignments must stay in this order; a
        /// size read before it is set would be 0.
        /// </summary>
        static DnsFields()
        {
            ID = 2;
            Flags = 2;
            QuestionsCounts = 2;
            AnswersCounts = 2;
            AuthorityCounts = 2;
            AdditionalCounts = 2;
            IDPostion = 0;
            FlagsPostion = IDPostion + ID;
            QuestionsCountsPostion = FlagsPostion + Flags;
            AnswersCountsPostion = QuestionsCountsPostion + QuestionsCounts;
            AuthorityCountsPostion = AnswersCountsPostion + AnswersCounts;
            AdditionalCountsPostion = AuthorityCountsPostion + AuthorityCounts;
            DataPostion = AdditionalCountsPostion + AdditionalCounts;
        }
    }
}
