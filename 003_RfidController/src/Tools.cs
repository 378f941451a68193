/*
 * Exports a grid's headers and cell values to a UTF-8 CSV file, and inserts colons into a MAC
 * address string. The two methods share no state.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace RfidController
{
    class Tools
    {
        public static void SaveCSV(DataGridView dt, string fullPath)
        {
            FileInfo fi = new FileInfo(fullPath);
            if (!fi.Directory.Exists)
            {
                fi.Directory.Create();
            }
            // FileMode.Create replaces any existing file at this path.
            FileStream fs = new FileStream(fullPath, FileMode.Create, FileAccess.Write);
            StreamWriter sw = new StreamWriter(fs, Encoding.UTF8);
            string data = "";
            //写出列名称
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                data += dt.Columns[i].HeaderText;
                if (i < dt.Columns.Count - 1)
                {
                    data += ",";
                }
            }
            sw.WriteLine(data);
            //写出各行数据
            foreach (DataGridViewRow row in dt.Rows)
            {
                data = "";
                for (int i = 0; i < row.Cells.Count; i++)
                {
                    string str;
                    // A cell with no value makes ToString throw. The exception is caught and the
                    // cell is written as an empty field.
                    try
                    {
                        str = row.Cells[i].Value.ToString();
                    }
                    catch
                    {
                        str = "";
                    }
                    // Inner quotes are doubled and the field is wrapped in quotes, so commas or
                    // quotes in a cell stay in one field. Header names above are written unquoted.
                    str = str.Replace("\"", "\"\"");
                    str = string.Format("\"{0}\"", str);
                    data += str;
                    if (i < dt.Columns.Count - 1)
                    {
                        data += ",";
                    }
                }
                sw.WriteLine(data);
            }
            sw.Close();
            fs.Close();
        }
        public static string MacFormat(string MacAddress)
        {
            // Inserting from the right end keeps earlier positions valid: 001122334455 becomes
            // 00:11:22:33:44:55.
            for (int i = 10; i > 0; i -= 2)
            {
                MacAddress = MacAddress.Insert(i, ":");
            }
            return MacAddress;
        }
    }
}
