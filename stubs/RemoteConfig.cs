// Stand-in for the remote config service (not available here): a TJCfg.Api whose answer, adOpen,
// is set in the scene and given on Start, which flushes what waits for the config.
namespace Stubs
{
    public class RemoteConfig : TJCfg.Api
    {
        public bool adOpen;

        void Start()
        {
            TJCfg.adOpen = adOpen;
            TJCfg.config = true;
            TJCfg.WaitForData(null);
        }
    }
}
