using Android.OS;

namespace ClassLibraryAndroid.ClassActivity
{
	/// <summary>
	/// The name of the device's Android version, for the device info sent to the service.
	/// </summary>
	public class AndroidVersionName
	{
		public string Name()
		{
			switch (Build.VERSION.SdkInt)
			{
				case BuildVersionCodes.M:
					return "Marshmallow";
				case BuildVersionCodes.N:
				case BuildVersionCodes.NMr1:
					return "Nougat";
				case BuildVersionCodes.O:
				case BuildVersionCodes.OMr1:
					return "Oreo";
				case BuildVersionCodes.P:
					return "Pie";
				default:
					return Build.VERSION.SdkInt.ToString();
			}
		}
	}
}
