/*
 * Reads the command and version bytes of a RIP message. Parses its route entries again each time
 * RouterItem is read.
 */
using System;
using System.Collections.Generic;

namespace MelbeTra
{
    public class RipPacket
    {
        public byte[] rawData { get; set; }
        public RipPacket(byte[] data)
        {
            this.rawData = data;
        }
        public RipCommandType Command
        {
            get
            {
                return (RipCommandType) this.rawData[RipFields.CommandPostion];
            }
        }
        public int Version
        {
            get
            {
                return this.rawData[RipFields.VersionPostion];
            }
        }
        public List<RipRouterItem> RouterItem
        {
            get
            {
                // Null when the data has no bytes past the 4-byte header. Data of 5 to 23 bytes
                // gives an empty list, because an entry needs 20.
                if (RipFields.RouterItemPostion < this.rawData.Length)
                {
                    return RipRouterItem.CreatRouterItem(this.rawData, RipFields.RouterItemPostion);
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
