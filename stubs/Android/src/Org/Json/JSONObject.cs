// Stand-in for Mono.Android's Org.Json namespace: FenveTro.Android names it in a using only, so it gets one type of the namespace.
namespace Org.Json
{
    public class JSONObject : Java.Lang.Object
    {
    }
}
