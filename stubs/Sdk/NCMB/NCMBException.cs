// Stand-in for the NIFCLOUD mobile backend SDK's error (NCMB.NCMBException). The project's own side
// of the SDK, the callback delegates that carry it, stays in src/NCMB.
using System;

namespace NCMB
{
    public class NCMBException : Exception
    {
    }
}
