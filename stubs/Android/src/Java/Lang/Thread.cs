// Stand-in for Mono.Android's Java.Lang.Thread: FenveTro.Android only names it in an alias.
namespace Java.Lang
{
    public class Thread : Object
    {
    }
}
