namespace FenveTro.Android
{
    /// <summary>
    /// The app (the portable App) with the state the heart-rate screens share: the monitor paired on
    /// the custom workout's detail and its heart-rate service, which the session and its background
    /// service read.
    /// </summary>
    public class App : FenveTro.MVVM.App
    {
        public App()
        {
            Current = this;
        }

        public static App Current { get; private set; }

        public State State { get; } = new State();
    }
}
