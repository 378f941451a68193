/*
 * Carries one upgrade data package, a BufIndex and a 128-byte Buffer, along with package sizes and
 * index limits.
 */
using System;

namespace RfidLib
{
    public class UpgradePara
    {
        public ushort BufIndex { get; set; }

        public byte[] Buffer = new byte[UPDATE_PACKAGE_SIZE];

        public const int UPDATE_PACKAGE_SIZE = 128;
        public const int UPDATE_PACKAGE_SIZE_NETX = 76;
        public const int BUF_INDEX_START = 0;
        public const int BUF_INDEX_END = 9999;
        /// <summary>
        /// Each limit is an image size divided into 128-byte packages: 54 KiB gives 432, 64 KiB
        /// 512, 72 KiB 576 and 256 KiB 2048.
        /// </summary>
        public const int BUF_INDEX_MAX_54K = 54 * 1024 / UPDATE_PACKAGE_SIZE;
        public const int BUF_INDEX_MAX_64K = 64 * 1024 / UPDATE_PACKAGE_SIZE;
        public const int BUF_INDEX_MAX_72K = 72 * 1024 / UPDATE_PACKAGE_SIZE;
        public const int BUF_INDEX_MAX_256K = 256 * 1024 / UPDATE_PACKAGE_SIZE;
        public const int FILE_NUMBER = 1;
    }
}
