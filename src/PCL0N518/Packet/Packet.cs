/*
 * Common contract for frames that can write themselves out as the bytes sent on the wire.
 */
using System;

namespace PCL0N518.Packet
{
    interface Packet
    {
        void ToArray(out byte[] Buffer);
    }
}
