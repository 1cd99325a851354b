// Stand-in for Mono.Android's Java.Net and Java.Text namespaces: FenveTro.Android names them in usings only, so each gets one
// type of the namespace.
namespace Java.Net
{
    public class URL : Java.Lang.Object
    {
    }
}

namespace Java.Text
{
    public class Format : Java.Lang.Object
    {
    }
}
