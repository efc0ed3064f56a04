using System;
using System.Collections.Generic;

namespace CydaVan
{
    /// <summary>
    /// Used to initialize the Agent Security Message with property values.
    /// </summary>
    public class SecMsgParam
    {
        /// <summary>
        /// Only Command is set by the constructor, so the address and URL lists and Payload stay
        /// null until the caller assigns them.
        /// </summary>
        public QuasaliaMessageType Command;                      // security message type

        public List<uint> IPv4List;                         // List of DM IPv4 addresses in order
        public List<byte[]> IPv6List;                       // List of DM IPv6 addresses in order
        public List<string> UrlList;                        // List of DM URLs in order

        /// <summary>
        /// Defaults to twenty '0' characters rather than null.
        /// </summary>
        public string Esn = "00000000000000000000";         // ESN of device (added to GET_COMPUTER_NAME response)
        public uint ServerId;                               // ServerId that the Agent was previously registered
        public uint TimeStamp;                              // current time stamp
        /// <summary>
        /// Left unassigned, Uuid and ActionId are Guid.Empty.
        /// </summary>
        public Guid Uuid;                                   // Device universally unique id

        public uint UpdateIndex;                            // Master Update Index installed
        public byte Manage;                                 // Manage flag to control whether service should perform Firmware managemnent features

        public Guid ActionId;                               // ActionId for new action

        public byte[]? Payload;                             // Variable payload for Agent Message (JSON in UTF-8 format)

        public SecMsgParam(QuasaliaMessageType command) { this.Command = command; }
    }
}
