// Stand-ins for the SecureBlackbox units SBTSPClient, SBHTTPSClient and SBHTTPTSPClient:
// eTdsWizard only declares and creates these objects; they do nothing.
namespace SBTSPClient
{
    public class TElClientTSPInfo
    {
    }
}

namespace SBHTTPSClient
{
    public class TElHTTPSClient
    {
    }
}

namespace SBHTTPTSPClient
{
    public class TElHTTPTSPClient
    {
    }
}
