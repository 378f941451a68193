using System;

using Common;
using RfidLib;

namespace RfidController
{
    /// <summary>
    /// Rfid测试参数
    /// </summary>
    class RfidTestPara
    {
        /// <summary>
        /// 测试次数
        /// </summary>
        public int TestCount { get; set; }

        /// <summary>
        /// 测试间隔
        /// </summary>
        public int TestInterval { get; set; }

        /// <summary>
        /// 读UID
        /// </summary>
        public bool ReadUid { get; set; }

        /// <summary>
        /// 读内存
        /// </summary>
        public bool ReadMem { get; set; }

        /// <summary>
        /// 写内存
        /// </summary>
        public bool WriteMem { get; set; }

        /// <summary>
        /// 读写数据验证
        /// </summary>
        public bool DataCheck { get; set; }

        /// <summary>
        /// 数据起始地址
        /// </summary>
        public UInt16 Address { get; set; }

        /// <summary>
        /// 数据字节数
        /// </summary>
        public UInt16 Number { get; set; }
    }

    /// <summary>
    /// Rfid测试结果统计
    /// </summary>
    class RfidTestResult
    {
        public string TestFunc { get; set; }

        public string Data { get; set; }

        public int TestCnt { get; set; }

        public int SuccCnt { get; set; }

        public int MatchedCnt { get; set; }

        /// <summary>
        /// Nothing in this class computes the rate from the counts; it stays at whatever the caller
        /// last set and drops to zero only through ResultInit.
        /// </summary>
        public float SuccRate { get; set; }

        /// <summary>
        /// Accumulated run time is kept as a long, so long repeated runs do not overflow an int.
        /// </summary>
        public long TotalTestTime { get; set; }

        public void ResultInit()
        {
            // Reset every tally and text field at once so a new test run never carries counts or
            // text over from the previous run; strings become empty rather than null.
            TestFunc = Data = "";
            TestCnt = SuccCnt = MatchedCnt = 0;
            SuccRate = 0;
            TotalTestTime = 0; 
        }
    }


}
