using System;
using Android.Runtime;

namespace Com.Amazon.Whisperlink.Service.Fling.Media
{
	public partial class SimplePlayerStatusCb
	{
		/// <summary>
		/// The callback interface that SimplePlayerStatusCb.IIfaceInvoker wraps.
		/// </summary>
		[global::Android.Runtime.Register ("com/amazon/whisperlink/service/fling/media/SimplePlayerStatusCb$Iface", "", "Com.Amazon.Whisperlink.Service.Fling.Media.SimplePlayerStatusCb/IIfaceInvoker")]
		public interface IIface : IJavaObject, IDisposable
		{
		}
	}
}
