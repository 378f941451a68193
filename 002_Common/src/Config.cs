/*
 * Gives static read-only access to two named connection strings and to any appSettings value in
 * the application configuration.
 */
using System.Configuration;

namespace Common
{
   public class Config
    {

       public static string SqlConnectStr
       {
           
           get { return ConfigurationManager.ConnectionStrings["SqlConnectStr"].ConnectionString; }
       }

       public static string SqlIp
       {
           get { return ConfigurationManager.ConnectionStrings["SqlIp"].ConnectionString; }
       }

       public static string GetCfgStr(string setting)
       {
           // Returns null when the key is absent from appSettings.
           return ConfigurationManager.AppSettings[setting];
       }

    }
}
