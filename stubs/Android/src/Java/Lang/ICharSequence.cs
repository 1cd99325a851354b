// Stand-in for Mono.Android's Java.Lang.ICharSequence and Java.Lang.String: Java text values.
namespace Java.Lang
{
    public interface ICharSequence : Android.Runtime.IJavaObject
    {
    }

    public sealed class String : Object, ICharSequence
    {
        readonly string value;

        public String(string value)
        {
            this.value = value ?? string.Empty;
        }

        public override string ToString() => value;
    }
}
