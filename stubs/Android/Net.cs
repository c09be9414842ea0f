// Stand-in for the Android host: Android.Net; the network is on or off as the host sets it.
namespace Android.Net
{
	public class Uri : Java.Lang.Object
	{
		readonly string texto;

		Uri(string texto)
		{
			this.texto = texto;
		}

		public static Uri Parse(string texto) => new Uri(texto);

		public string Scheme => texto.Contains(':') ? texto.Substring(0, texto.IndexOf(':')) : null;

		public override string ToString() => texto;
	}

	public class NetworkInfo : Java.Lang.Object
	{
		public bool IsConnected => Aparelho.Rede;
	}

	public class ConnectivityManager : Java.Lang.Object
	{
		public NetworkInfo ActiveNetworkInfo => Aparelho.Rede ? new NetworkInfo() : null;
	}
}
