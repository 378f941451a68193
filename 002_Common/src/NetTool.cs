/*
 * Provides static network helpers: one runs a batch script from the current directory and waits
 * for it, and the other sends one ICMP echo with a zero-filled payload.
 */
using System.Diagnostics;
using System.IO;
using System.Net.NetworkInformation;




namespace Common
{
    public class NetTool
    { 

         public static void ArpClear()
         {
             // Any failure, such as a missing script, is swallowed without notice.
             try
             {
                 using (Process MyProcess = new Process())
                 {
                     string path = ".//ARP_CLEAR.bat"; 
                     FileInfo TheFile = new FileInfo(path);

                     MyProcess.StartInfo.WorkingDirectory = TheFile.Directory.FullName;
                     MyProcess.StartInfo.FileName = "ARP_CLEAR.bat";
                     MyProcess.StartInfo.CreateNoWindow = false;
                     MyProcess.Start();
                     MyProcess.WaitForExit();
                 }
             }
             catch
             { }
         }

         public static PingReply  Ping(string ip, int Datalen, int  Timeout)
         {
             using (Ping pingSender = new Ping())
             {
                 PingOptions options = new PingOptions();

                 options.DontFragment = true;
                 // The payload is Datalen zero bytes; DontFragment stops oversized echoes from
                 // being fragmented.
                 byte[] buffer = new byte[Datalen];

                 return pingSender.Send(ip, Timeout, buffer, options);
             }
         }


    }

}
