// Stand-in for the online licence web service that the run windows ask before an analysis.
// The real service can't be had here; this one never connects anywhere and always refuses:
// its answer has the form the callers split ("first,second,number" and one trailing
// character) and is never "Successful" with "BalanceOk".
using System.Net;

namespace processor05.wsVersatAuth_wutecgeo
{
    /// <summary>Licence service client used by frmRun_s2d (stand-in, always refuses).</summary>
    public class windowsApplication2012
    {
        public IWebProxy Proxy { get; set; }

        public string webConnection(int length, byte[] bytes)
        {
            return "Refused,NoLicenceServer,0;";
        }
    }
}

namespace processor05.wsVersatAuth_melmelor
{
    /// <summary>Licence service client used by frmRun_d2d (stand-in, always refuses).</summary>
    public class windowsApplication2012
    {
        public IWebProxy Proxy { get; set; }

        public string webConnection(int length, byte[] bytes)
        {
            return "Refused,NoLicenceServer,0;";
        }
    }
}
