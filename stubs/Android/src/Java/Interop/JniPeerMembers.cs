// Stand-in for Java.Interop's JniPeerMembers: the per-class table through which bindings reach Java constructors,
// methods and fields. No JVM exists here: calls do nothing and return default values.
using System;

namespace Java.Interop
{
    /// <summary>The Java class of a binding and the access to its members.</summary>
    public class JniPeerMembers
    {
        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            ManagedPeerType = managedPeerType;
            JniPeerType = new JniType();
            InstanceMethods = new JniInstanceMethods();
            InstanceFields = new JniInstanceFields();
            StaticMethods = new JniStaticMethods();
            StaticFields = new JniStaticFields();
        }

        public Type ManagedPeerType { get; }

        public JniType JniPeerType { get; }

        public JniInstanceMethods InstanceMethods { get; }

        public JniInstanceFields InstanceFields { get; }

        public JniStaticMethods StaticMethods { get; }

        public JniStaticFields StaticFields { get; }

        /// <summary>Constructors and instance methods; the member key is "name.signature".</summary>
        public sealed unsafe class JniInstanceMethods
        {
            public JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters) => default;

            public void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters) { }

            public void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) { }

            public bool InvokeVirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => default;

            public long InvokeVirtualInt64Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => default;

            public JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => default;

            public void InvokeAbstractVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) { }

            public int InvokeAbstractInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => default;
        }

        /// <summary>Instance fields; the member key is "name.signature".</summary>
        public sealed class JniInstanceFields
        {
            public bool GetBooleanValue(string encodedMember, IJavaPeerable self) => default;

            public long GetInt64Value(string encodedMember, IJavaPeerable self) => default;

            public double GetDoubleValue(string encodedMember, IJavaPeerable self) => default;

            public JniObjectReference GetObjectValue(string encodedMember, IJavaPeerable self) => default;

            public void SetValue(string encodedMember, IJavaPeerable self, bool value) { }

            public void SetValue(string encodedMember, IJavaPeerable self, long value) { }

            public void SetValue(string encodedMember, IJavaPeerable self, double value) { }

            public void SetValue(string encodedMember, IJavaPeerable self, JniObjectReference value) { }
        }

        /// <summary>Static methods; the member key is "name.signature".</summary>
        public sealed unsafe class JniStaticMethods
        {
            public void InvokeVoidMethod(string encodedMember, JniArgumentValue* parameters) { }

            public JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters) => default;
        }

        /// <summary>Static fields; the member key is "name.signature".</summary>
        public sealed class JniStaticFields
        {
            public JniObjectReference GetObjectValue(string encodedMember) => default;
        }
    }

    /// <summary>A Java class; there is none to load here, so its reference is null.</summary>
    public sealed class JniType
    {
        public JniObjectReference PeerReference => default;
    }
}
