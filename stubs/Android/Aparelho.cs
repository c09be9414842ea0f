// Stand-in for the Android host: the device's state that the host sets, and what the app hands to the device.
using System.Collections.Generic;
using Android.App;
using Android.Content;

namespace Android
{
	public static class Aparelho
	{
		/// <summary>The network, on or off.</summary>
		public static bool Rede = true;

		/// <summary>The other apps installed: none at first.</summary>
		public static readonly HashSet<string> Pacotes = new HashSet<string>();

		/// <summary>The intents handed to the device's other apps.</summary>
		public static readonly List<Intent> Entregues = new List<Intent>();

		public static readonly List<string> Toasts = new List<string>();

		/// <summary>The dialogs on screen.</summary>
		public static readonly List<Dialog> Dialogos = new List<Dialog>();

		public static readonly List<DownloadManager.Request> Downloads = new List<DownloadManager.Request>();

		public static readonly List<string> Logcat = new List<string>();

		public static readonly Dictionary<string, object> Preferencias = new Dictionary<string, object>();

		public static ClipData Clipe;
	}
}
