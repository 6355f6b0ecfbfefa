/*
 * Compares a client-type string against the ClientType enum, treating the label HbbTV as matching
 * any of five TV client types, and scales integer values per client type.
 */
using System;
using System.Linq;

namespace VelbeNo.Client.Shared.Data.Types
{
    public static class ClientTypeHelper
    {
        public static ClientType[] HbbTVClientTypes = { ClientType.LoeweMediaNet, ClientType.PhilipsNetTV, ClientType.SmartElectronics, ClientType.VideoWeb, ClientType.HDPlusReplay };

        public static string HbbTV = "HbbTV";

        public static bool ClientTypeIsEqual(string clientTypeA, ClientType clientTypeB)
        {
            // Case-sensitive match on the enum name, e.g. "SamsungTV" equals ClientType.SamsungTV
            // but "samsungtv" does not.
            if (clientTypeA == clientTypeB.ToString())
                return true;

            if (HbbTVClientTypes.Contains(clientTypeB) && clientTypeA == HbbTV)
            {
                return true;
            }

            return false;
        }

        public static int Scale(ClientType clientType, int value)
        {
            switch (clientType)
            {
                case ClientType.MediaCenterMcml:
                case ClientType.MediaCenterClient:
                    // For example 640 becomes exactly 683.
                    return Convert.ToInt32(Math.Round(value * 1.0671875));

                case ClientType.SamsungTV:
                    // Math.Round uses banker's rounding by default: 10 gives 7.5 and becomes 8,
                    // while 14 gives 10.5 and becomes 10.
                    return Convert.ToInt32(Math.Round(value * 0.75));

                case ClientType.LoeweMediaNet:
                case ClientType.PhilipsNetTV:
                case ClientType.VideoWeb:
                case ClientType.SmartElectronics:
                case ClientType.GoogleTV:
                case ClientType.Firefox:
                // Listed types and all others pass through unchanged.
                default:
                    return value;
            }
        }

    }
}
