// Stand-in for Mono.Android's Android.Hardware sensors (SensorManager, Sensor, SensorEvent, ISensorEventListener):
// the device has no motion sensors here, so listeners never hear anything.
using Android.Runtime;

namespace Android.Hardware
{
    public class SensorManager : Java.Lang.Object
    {
        public static SensorManager FromContext(Android.Content.Context context) => new SensorManager();

        /// <summary>
        /// Returns a sensor for any type, where Android returns null when the device has none.
        /// </summary>
        public Sensor GetDefaultSensor(SensorType type) => new Sensor();

        public bool RegisterListener(ISensorEventListener listener, Sensor sensor, SensorDelay samplingPeriodUs) => true;

        public void UnregisterListener(ISensorEventListener listener)
        {
        }
    }

    public class Sensor : Java.Lang.Object
    {
    }

    public class SensorEvent : Java.Lang.Object
    {
        public System.Collections.Generic.IList<float> Values { get; } = new float[3];
    }

    public interface ISensorEventListener : IJavaObject
    {
        void OnAccuracyChanged(Sensor sensor, [GeneratedEnum] SensorStatus accuracy);

        void OnSensorChanged(SensorEvent e);
    }

    public enum SensorType
    {
        LinearAcceleration = 10,
    }

    public enum SensorDelay
    {
        Normal = 3,
    }

    public enum SensorStatus
    {
        AccuracyHigh = 3,
    }
}
