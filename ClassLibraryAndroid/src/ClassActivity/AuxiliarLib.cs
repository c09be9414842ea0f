/*
 * Wraps an Android Context to launch intents and system services for callers. It opens PDFs or
 * queues downloads, opens the browser, maps and the dialer, copies text to the clipboard, shows
 * dialogs, checks connectivity and reports device data to a remote service. Every method depends
 * on the context given to the constructor. AndroidInfo compares the current device values with
 * those kept in the default shared preferences. It calls the service only when a value changed or
 * the last attempt was flagged under "falha", and it stores the new outcome there.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Widget;
using ClassLibraryAndroid.Models;
using ClassLibraryAndroid.Services;
using Java.IO;
using System;
using System.Threading.Tasks;
using Android.Preferences;

namespace ClassLibraryAndroid.ClassActivity
{
	public class AuxiliarLib
	{
		private ConnectivityManager connectivityManager;
		private Context context;

		public AuxiliarLib(Context context)
		{
			this.context = context;
		}

		public void ChamarPDF(string url)
		{
			// The name is built from the URL. With more than one '_' part, parts from index 2
			// onward are joined without separators, so "a_b_c_d.pdf" gives "cd.pdf", and "a_b"
			// gives an empty name. With no '_', the URL must contain '&', and the text between the
			// first and second '&' becomes the name.
			string[] urlpartes = url.Split('_');

			string nomearquivo = "";

			if (urlpartes.Length > 1)
			{
				for (int i = 2; i < urlpartes.Length; i++)
				{
					nomearquivo = nomearquivo + urlpartes[i];
				}
			}
			else
			{
				urlpartes = url.Split('&');

				nomearquivo = urlpartes[1];
			}

			// Removes the "?dl=1" marker so it does not end up in the title or the saved file
			// name.
			nomearquivo = nomearquivo.Replace("?dl=1", "");

			//verificar o appgoogledrive instalado

			if (nomearquivo.Contains("pdf") || nomearquivo.Contains("PDF"))
			{
				// The view intent is tried only if the package com.google.android.apps.docs has a
				// launch intent. If StartActivity throws, control falls through to the download
				// below.
				if (context.PackageManager.GetLaunchIntentForPackage("com.google.android.apps.docs") != null)
				{

					try
					{
						Android.Net.Uri path = Android.Net.Uri.Parse(url);

						Android.Content.Intent pdfOpenintent = new Android.Content.Intent(Android.Content.Intent.ActionView);
						pdfOpenintent.SetDataAndType(path, "application/pdf");
						pdfOpenintent.SetFlags(Android.Content.ActivityFlags.ClearTop);

						context.StartActivity(pdfOpenintent);
						// Returning here skips the download once the viewer was started.
						return;
					}
					catch (System.Exception e)
					{
						System.Console.Write(e.Message);
					}
				}
			}

			try
			{
				// Mkdirs creates the directory together with any missing parents when it does not
				// exist yet.
				File f = new File(Android.OS.Environment.GetExternalStoragePublicDirectory("Download") + "/Download");
				if (!f.Exists())
				{
					f.Mkdirs();

				}


				DownloadManager myDownloadManager = (DownloadManager)context.GetSystemService(Context.DownloadService);

				// The download may use Wi-Fi, mobile data and roaming. It is saved in the public
				// Downloads folder under the derived name, and its notification stays after
				// completion. Any exception is written to the console and no toast is shown.
				DownloadManager.Request request = new DownloadManager.Request(Android.Net.Uri.Parse(url));
				request.SetAllowedNetworkTypes(DownloadNetwork.Wifi | DownloadNetwork.Mobile)
				   .SetAllowedOverRoaming(true).SetTitle(nomearquivo).SetDescription(ConstantesGlobal.FAZENDO_DOWNLOAD)
				   .SetMimeType("*/*")
				   .SetDestinationInExternalPublicDir(Android.OS.Environment.DirectoryDownloads, nomearquivo)
				   .SetNotificationVisibility(DownloadVisibility.VisibleNotifyCompleted); ;

				myDownloadManager.Enqueue(request);
				Toast.MakeText(context, ConstantesGlobal.DOWNLOAD_INICIADO, ToastLength.Long).Show();

			}
			catch (System.Exception e)
			{
				System.Console.WriteLine(e.Message);
			}
		}

		//Método para download de arquivos
		public void startDownload(string url)
		{
			try
			{
				// The name is "arquivo" plus the current Unix seconds with no extension. A value
				// of 1000 gives "arquivo1000", so two downloads started in the same second get the
				// same name.
				string novonomearquivo = "arquivo" + new DateTimeOffset(DateTime.UtcNow).ToUnixTimeSeconds().ToString();

				DownloadManager myDownloadManager = (DownloadManager)context.GetSystemService(Context.DownloadService);

				DownloadManager.Request request = new DownloadManager.Request(Android.Net.Uri.Parse(url));
				request.SetAllowedNetworkTypes(DownloadNetwork.Wifi | DownloadNetwork.Mobile)
				   .SetAllowedOverRoaming(true).SetTitle(novonomearquivo).SetDescription(ConstantesGlobal.FAZENDO_DOWNLOAD)
				   .SetMimeType("*/*")
				   .SetDestinationInExternalPublicDir(Android.OS.Environment.DirectoryDownloads, novonomearquivo)
				   .SetNotificationVisibility(DownloadVisibility.VisibleNotifyCompleted); ;

				myDownloadManager.Enqueue(request);
				Toast.MakeText(context, ConstantesGlobal.DOWNLOAD_INICIADO, ToastLength.Long).Show();
			}
			catch (System.Exception)
			{
			}
		}

		//Método para abrir a url no navegador externo
		public void ChamarNavegadorExterno(string url)
		{
			Android.Net.Uri uri = Android.Net.Uri.Parse(url);
			Intent intent = new Intent(Intent.ActionView, uri);
			context.StartActivity(intent);
		}

		//Método para chamar o maps para navegação rota
		public void ChamarMaps(string url)
		{
			// Every "3f" and "3d" substring is removed (the case-sensitive hex of an encoded '?'
			// and '='), then the text is split on '%'. "a%3fb%3dc%3fd%3de%3ff%3dg" becomes a..g,
			// so fragments 2, 4 and 6 (c, e, g) fill placeholders {0}, {1} and {2}. At least seven
			// fragments are needed.
			string[] urlFrag = url.Replace("3f", "").Replace("3d", "").Split('%');

			var coordenadaslatitude = urlFrag[6];
			var coordenadasfrag1 = urlFrag[2];
			var coordenadasfrag2 = urlFrag[4];

			Android.Net.Uri uri = Android.Net.Uri.Parse(String.Format(ConstantesGlobal.ABRIR_MAPS_PREFIX, coordenadasfrag1, coordenadasfrag2, coordenadaslatitude));
			Intent intent = new Intent(Intent.ActionView, uri);
			
			context.StartActivity(intent);
		}

		//Método para chamar o telefone
		public void ChamarTelefone(string url)
		{
			Intent callIntent = new Intent(Intent.ActionDial);

			callIntent.SetData(Android.Net.Uri.Parse(url));
			// If no app can handle the dial intent, the method does nothing.
			if (callIntent.ResolveActivity(context.PackageManager) != null)
			{
				context.StartActivity(callIntent);
			}

		}

		//Método para copiar código de barras
		public void CopiarBoletoUrl(string url)
		{

			// Each "%20%20%" becomes a space. The prefix removed then depends on whether the
			// upper-cased URL contains "HOME", so that test ignores case.
			url = url.Replace("%20%20%", " ");

			if (url.ToUpper().Contains("HOME"))
			{
				url = url.Replace(ConstantesGlobal.COPIAR_BOLETO_PREFIX_HOME, "");
			}
			else
			{
				url = url.Replace(ConstantesGlobal.COPIAR_BOLETO_PREFIX, "");
			}

			ClipboardManager clipboard = (ClipboardManager)context.GetSystemService(Context.ClipboardService);

			// The clip gets an empty label; only its text matters.
			ClipData codigodebarras = ClipData.NewPlainText("", url);

			clipboard.PrimaryClip = codigodebarras;

			Toast.MakeText(context, ConstantesGlobal.COPIADO_SUCESSO, ToastLength.Long).Show();
		}

		//Método para chamar o app iCondominio
		public void ChamarIcondominio()
		{
			// Opens the installed app if it has a launch intent, otherwise opens the store
			// address.
			var intentApp = context.PackageManager.GetLaunchIntentForPackage(ConstantesGlobal.ABRIR_APP_ICONDOMINIO);

			if (intentApp != null)
			{
				context.StartActivity(intentApp);
				return;
			}
			context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(ConstantesGlobal.ABRIR_APP_LOJA)));
		}

		//Método para mostrar o alert mensagem
		public void MostrarMensagemOk(string titulo, string mensagem)
		{
			AlertDialog.Builder alert = new AlertDialog.Builder(context);
			alert.SetTitle(titulo);
			alert.SetMessage(mensagem);
			// The handler has no work to do; the positive button dismisses the dialog by itself.
			alert.SetPositiveButton(ConstantesGlobal.OK, (senderAlert, args) =>
				{
					return;
				});
			alert.Create().Show();
		}

		public bool abrirNavegadorExterno(string url)
		{
			
			// The URL is upper-cased before the comparison, but Contains is case-sensitive, so
			// only list items written in upper case can match. A match returns false without
			// launching anything. True means the browser intent was started.
			var dominios = new MainLib(null, null).ListaDominios();

			if (dominios.ListaDominios.Count > 0)
			{
				foreach (var item in dominios.ListaDominios)
				{
					if (url.ToUpper().Contains(item))
					{
						return false;
					}
				}
			}

			context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(url)));

			return true;
		}

		public bool ValidarConexao()
		{

			// Returns true only when an active network exists and reports being connected. With no
			// active network, ActiveNetworkInfo is null, which gives false.
			connectivityManager =
					(ConnectivityManager)context.GetSystemService(Context.ConnectivityService);

			var networkInfo = connectivityManager.ActiveNetworkInfo;
			return networkInfo != null && networkInfo.IsConnected;
		}

		public async Task<bool> AndroidInfo(string niu, string servicehost, string pushid)
		{
			AndroidVersionName versaoAndroid = new AndroidVersionName();

			InfoCelularService<RetornoInfoCelular> servico = new InfoCelularService<RetornoInfoCelular>(servicehost);

			ModelInfoCelular infocelular = new ModelInfoCelular();
			HeaderInfoCelular headercelular = new HeaderInfoCelular();
			bool falha = false;
			//variaveis para comparar com sharedinfo

			ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(context);
			ISharedPreferencesEditor editor = prefs.Edit();

			// Missing keys read as "0", so on first run the values differ from the current device
			// data and a report is sent.
			string defValue = "0";

			string SO = "Android_" + versaoAndroid.Name();
			string versao = Build.VERSION.Release;
			string fabricante = Build.Manufacturer;
			// modelo holds Build.Brand and versaoaparelho holds Build.Model; they are stored and
			// sent under those names.
			string modelo = Build.Brand;
			string versaoaparelho = Build.Model;

			string varSO = prefs.GetString("SO", defValue);
			string varversao = prefs.GetString("versao", defValue);
			string varfabricante = prefs.GetString("fabricante", defValue);
			string varmodelo = prefs.GetString("modelo", defValue);
			string varversaoaparelho = prefs.GetString("versaoaparelho", defValue);
			string varpush = prefs.GetString("push", defValue);
			string varNIU = prefs.GetString("NIU", defValue);
			

			bool condfalha = prefs.GetBoolean("falha", false);

			// A report is sent when any of the seven stored values differs from the current one,
			// or when the last attempt was stored as failed.
			if (!(SO == varSO && versao == varversao && fabricante == varfabricante && modelo == varmodelo && versaoaparelho == varversaoaparelho && pushid == varpush && niu == varNIU) || condfalha)
			{

				Android.Util.Log.WriteLine(Android.Util.LogPriority.Debug, "pelvidorniu", "foi ocelot");
				editor.PutString("SO", SO);
				editor.PutString("versao", versao);
				editor.PutString("fabricante", fabricante);
				editor.PutString("modelo", modelo);
				editor.PutString("versaoaparelho", versaoaparelho);
				editor.PutString("push", pushid);
				editor.PutString("NIU",niu);
				// falha is still false here, so the stored flag reads false until the result below
				// overwrites it. Commit writes synchronously and Apply asynchronously.
				editor.PutBoolean("falha", falha);
				editor.Commit();
				editor.Apply();

				
				infocelular.SistemaOperacional = SO;
				infocelular.versao = versao;
				infocelular.fabricante = fabricante;
				infocelular.modelo = modelo;
				infocelular.versaoaparelho = versaoaparelho;
				infocelular.Push = pushid;

				headercelular.NIU = niu;
				
				// A null result counts as failure and is saved, so the next call retries even if
				// nothing changed.
				var retorno = await servico.InformacaoCel(infocelular.parametros(), headercelular.headers());
				

				if (retorno == null)
				{
					falha = true;
				}
				else
				{
					falha = false;
				}

				editor.PutBoolean("falha", falha);
				editor.Commit();
				editor.Apply();

			}
			// Returns true only when a report was sent and the service returned null. It returns
			// false when nothing changed or the send succeeded.
			return falha;
		}
	}
}
