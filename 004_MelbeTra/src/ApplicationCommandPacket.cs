/*
 * Wraps a non-empty payload of a line-based text protocol and splits it into line entries with
 * their offsets. Subclasses either reuse this split or override CreatHeadList with their own.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MelbeTra
{
    public class ApplicationCommandPacket
    {
        protected byte[] DataArry;
        public ApplicationCommandPacket(byte[] rawData)
        {
            // A null array throws NullReferenceException here, and an empty one throws
            // ArgumentException.
            if (rawData.Length == 0)
            {
                throw new ArgumentException("无效的参数！");
            }
            DataArry = rawData;
        }
        public int DataLength
        {
            get
            {
                if (DataArry != null)
                {
                    return DataArry.Length;
                }
                else
                {
                    return -1;
                }
            }
        }
        /// <summary>
        /// Decodes as ASCII, which gives one char per byte, so char offsets equal byte offsets.
        /// Splits on '\n' and leaves any '\r' in Content. Empty lines are skipped but still move
        /// the offset by one. Example: "AB\n\nCD" gives "AB" at 0 and "CD" at 4, each with Length
        /// 3; the last one counts a newline it does not have.
        /// </summary>
        public virtual List<CommandTypeHead> CreatHeadList()
        {
            List<CommandTypeHead> comHeadList = new List<CommandTypeHead>();
            string strData = Encoding.ASCII.GetString(DataArry);
            string[] strArr = strData.Split('\n');
            int index = 0;
            foreach (string s in strArr)
            {
                if (!string.IsNullOrEmpty(s))
                {
                    CommandTypeHead cth = new CommandTypeHead();
                    cth.Postion = index;
                    cth.Length = s.Length + 1;
                    cth.Content = s;
                    comHeadList.Add(cth);
                }
                index += s.Length + 1;
            }
            return comHeadList;
        }
    }
}
