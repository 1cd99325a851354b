// Stand-in for Android.OS.CountDownTimer (Mono.Android): ticks at an interval until a time runs out. The media
// screens that use it are not part of any job here, so it never ticks.
namespace Android.OS
{
    public abstract class CountDownTimer : Java.Lang.Object
    {
        protected CountDownTimer(long millisInFuture, long countDownInterval)
        {
        }

        public abstract void OnFinish();

        public abstract void OnTick(long millisUntilFinished);

        public CountDownTimer Start() => this;

        public void Cancel()
        {
        }
    }
}
