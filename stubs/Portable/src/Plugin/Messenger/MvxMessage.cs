// Stand-in for MvvmCross's Messenger plugin message base (MvvmCross.Plugin.Messenger.MvxMessage).
namespace MvvmCross.Plugin.Messenger
{
    public abstract class MvxMessage
    {
        protected MvxMessage(object sender)
        {
            Sender = sender;
        }

        public object Sender { get; private set; }
    }

    /// <summary>How a subscription holds its action: Weak lets it go once its token is collected.</summary>
    public enum MvxReference
    {
        Weak,
        Strong
    }
}
