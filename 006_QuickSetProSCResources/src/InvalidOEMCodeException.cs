/*
 * Thrown by GetOemInformation when a code matches no OEMCodes constant. It carries no message or
 * extra data.
 */
using System;

namespace QuickSetProSC.Resources
{
    public class InvalidOEMCodeException:ApplicationException
    {
    }
}
