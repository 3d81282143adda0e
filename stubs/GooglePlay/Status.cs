// Stand-in for Google Play services: the Status type that src's Result.getStatus returns. Nothing
// calls a member of it.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }
}
