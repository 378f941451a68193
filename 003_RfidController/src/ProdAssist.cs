/*
 * Reads a version string to find product details: its first five characters are matched against
 * configuration strings to get a picture name, product type, and sub-module or protocol-stack
 * membership. The fourth character gives the protocol, and the two-character prefix gives the UHF
 * antenna count. The static constructor loads one config string per product type, in ProdType
 * order.
 */
using System;
using System.Linq;
using Common;

namespace RfidController
{
    class ProdAssist
    {

        private static string[,] arrTypeStr;   
        static ProdAssist()
        {
            arrTypeStr = new string[,]{
                {"HF_VER" ,""},
                {"UHF_VER","" },
                {"P4_VER","" },
                {"P2_VER","" }};
            // Length counts all 8 cells of the 4x2 array, so shifting right by one gives the 4
            // rows.
            for (int _iloop = 0; _iloop < ((arrTypeStr.Length) >> 1); ++_iloop)
                arrTypeStr[_iloop, 1] = Config.GetCfgStr(arrTypeStr[_iloop, 0]);
        }
        public static String GetProdPic(String version)
        {
            // The length must be greater than 5, so a version of exactly five characters also
            // returns an empty string.
            if ((null != version) && (version.Length > 5))
                return Config.GetCfgStr(version.Substring(0, 5));

            return "";
        }
        public static bool CheckSubModule(String version)
        {
            return (Config.GetCfgStr("SUB_MODUEL").Contains(version.Substring(0, 5)));
        }
        public static bool CheckProtocolStack(String version)
        {
            return (Config.GetCfgStr("ProtocolStack").Contains(version.Substring(0, 5)));
        }
        public static ProdType GetProdType(String version)
        {
            if ((null != version) && (version.Length > 5))
            {
                for (int _iProdtype = 0; _iProdtype < ((byte)ProdType.TYP_MAX); ++_iProdtype)
                {
                    // The row index equals the ProdType value. A version whose five-character
                    // prefix is in no row's config string falls through to TYP_MAX.
                    if (arrTypeStr[_iProdtype, 1].Contains(version.Substring(0, 5)))
                        return (ProdType)(_iProdtype);
                }
            }

            return ProdType.TYP_MAX;
        }
        public static CommuProtocolType GetProtocolType(String version)
        {
            if ((null != version) && (version.Length > 5))
            {
                // Index 3 is read as a digit, so a version with '3' there maps to PROFINET. A
                // non-digit makes Int32.Parse throw.
                return (CommuProtocolType)(Int32.Parse(version.Substring(3, 1)));
            }

            return CommuProtocolType.UNKNOW;

        }
        public static int GetUhfAntCnt(String version)
        {
            int UhfAntCnt = 1;
            // Only an "88" prefix gives 3 antennas. Every other prefix, "86" included, keeps the
            // default of 1.
            if (version.Substring(0, 2) == "88")
            {
                UhfAntCnt = 3;
            }
            else if (version.Substring(0, 2) == "86")
            {
                UhfAntCnt = 1;
            }
            return UhfAntCnt;
        }
        public enum ProdType : byte
        {
            RFID_HF = 0,
            RFID_UHF = 1,
            CM_P4 = 2,
            CM_P2 = 3,
            TYP_MAX,
        }
        public enum CommuProtocolType : byte
        {
            
            ETHERCAT = 1,
            ETHERNET_IP = 2,
            PROFINET = 3,
            UNKNOW = 4,

        }

    }
}
