// Stand-in for the Google Play services Java bindings the files name (Com.Google.Android.Gms.Common.Api
// and Com.Google.Android.Gms.Games.Stats): types only, as nothing here calls into them.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }

    public class GoogleApiClient
    {
    }

    public abstract class PendingResult<T>
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject
    {
    }
}
