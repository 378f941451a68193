/*
 * Turns a payload into display entries. If the text has a header block ended by a blank CRLF line,
 * and its first line contains an HTTP keyword, each header line becomes an entry. A separator
 * entry and a shortened body entry follow. Otherwise the whole payload becomes one shortened
 * entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MelbeTra
{
    public class HttpPacket:ApplicationCommandPacket
    {
        public HttpPacket(byte[] rawData):base(rawData)
        {
        }
        public override List<CommandTypeHead> CreatHeadList()
        {
            List<CommandTypeHead> comHeadList = new List<CommandTypeHead>();
            //if it is a sipcific html package
            bool flag = false;
            string strData = Encoding.ASCII.GetString(DataArry);
            // Index of the blank line. Both 0 (empty header) and -1 (none) fall through to the
            // single-entry case.
            int comDataEnd = (strData.IndexOf("\r\n\r\n"));
            if(comDataEnd>0)
            {
                string comData = strData.Substring(0,comDataEnd);
                string[] strArr = comData.Split('\n');
                {
                    //check the head flags
                    if(strArr.Length>0)
                    {
                        foreach (string fFlags in ApplicationHeadFlags.HttpHeadFlags)
                        {
                            // Case-insensitive substring match on the first line, so any first
                            // line that contains "get" anywhere counts.
                            if (strArr[0].ToLower().Contains(fFlags.ToLower()))
                            {
                                flag = true;
                            }
                        }
                    }
                    int index = 0;
                    if(flag)
                    {
                        // Lines keep their trailing '\r'. Each Length adds 1 for the '\n', so
                        // after the loop index is comDataEnd + 1. For "GET / HTTP/1.1\r\nHost:
                        // a\r\n\r\nhi", comDataEnd is 23, the lines sit at 0 (Length 16) and 16
                        // (Length 8), and index ends at 24.
                        foreach (string s in strArr)
                        {
                            CommandTypeHead cth = new CommandTypeHead();
                            cth.Postion = index;
                            index += s.Length + 1;
                            cth.Length = s.Length + 1;
                            cth.Content = s;
                            comHeadList.Add(cth);
                        }
                        //if the Html data is not empty
                        if(strData.Length-comData.Length>4)
                        {
                            CommandTypeHead comma = new CommandTypeHead();
                            comma.Content = "\\r\\n";
                            // The separator marks the second CRLF at index + 1 (25 in the
                            // example). index + 3 (27) equals comDataEnd + 4, where the body
                            // starts.
                            comma.Postion = index+1;
                            index += 3;
                            comma.Length = 2;
                            comHeadList.Add(comma);
                            CommandTypeHead cth = new CommandTypeHead();
                            string htmlData = strData.Substring(comDataEnd + 4);
                            htmlData = htmlData.Replace('\0', '.');
                            // Content shows at most 150 characters plus "......", but Length keeps
                            // the full body length.
                            if(htmlData.Length>150)
                            {
                                cth.Content = "Data:" + htmlData.Substring(0, 150) + "......";
                            }
                            else
                            {
                                cth.Content = "Data:" + htmlData;
                            }
                            cth.Postion = index;
                            cth.Length = htmlData.Length;
                            comHeadList.Add(cth);
                        }
                    }
                    
                }
            }
            // Fallback: a single entry covering the whole payload from offset 0.
            if(!flag&&strData.Length>0)
            {
                CommandTypeHead cth = new CommandTypeHead();
                cth.Postion = 0;
                cth.Length = strData.Length;
                strData = strData.Replace('\0', '.');
                if (strData.Length > 150)
                {
                    cth.Content = "Data:" + strData.Substring(0, 150) + "......";
                }
                else
                {
                    cth.Content = "Data:" + strData;
                }
                comHeadList.Add(cth);
            }
            return comHeadList;
        }
    }
}
