/*
 * Offsets in a RIP header: command at 0, version at 1, two reserved bytes at 2 and 3, and route
 * entries from 4. Each offset is the previous one plus its size.
 */
using System;

namespace MelbeTra
{
    struct RipFields
    {
        public static readonly int Command;
        public static readonly int Version;
        public static readonly int bitReserved;
        public static readonly int CommandPostion;
        public static readonly int VersionPostion;
        public static readonly int BitReservedPostion;
        public static readonly int RouterItemPostion;
        static RipFields()
        {
            Command = 0x01;
            Version = 0x01;
            bitReserved = 0x02;
            CommandPostion = 0x00;
            VersionPostion = CommandPostion + Command;
            BitReservedPostion = VersionPostion + Version;
            RouterItemPostion = BitReservedPostion + bitReserved;
        }
    }
}
