// Stand-in for Java.Interop's IJavaPeerable: a managed object that is the peer of a Java object.
namespace Java.Interop
{
    /// <summary>A managed peer of a Java object.</summary>
    public interface IJavaPeerable
    {
        JniPeerMembers JniPeerMembers { get; }
    }
}
