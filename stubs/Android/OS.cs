// Stand-in for the Android host: Android.OS, a fixed device description and the shared storage.
using System.Collections.Generic;

namespace Android.OS
{
	public class Bundle : Java.Lang.Object
	{
		internal readonly Dictionary<string, object> valores = new Dictionary<string, object>();

		public void PutString(string chave, string valor) => valores[chave] = valor;

		public string GetString(string chave) => valores.GetValueOrDefault(chave) as string;
	}

	public enum BuildVersionCodes
	{
		M = 23, N = 24, NMr1 = 25, O = 26, OMr1 = 27, P = 28, Tiramisu = 33
	}

	/// <summary>The emulator's description: Android 13.</summary>
	public static class Build
	{
		public static readonly string Manufacturer = "Google";
		public static readonly string Brand = "google";
		public static readonly string Model = "sdk_gphone64_x86_64";

		public static class VERSION
		{
			public static readonly string Release = "13";
			public static readonly string Sdk = "33";
			public static readonly BuildVersionCodes SdkInt = BuildVersionCodes.Tiramisu;
		}
	}

	/// <summary>The shared storage lies in the temporary folder.</summary>
	public static class Environment
	{
		public static readonly string DirectoryDownloads = "Download";

		public static Java.IO.File GetExternalStoragePublicDirectory(string tipo) =>
			new Java.IO.File(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "sdcard", tipo));
	}
}
