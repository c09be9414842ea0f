// Stand-in for the Android host: Android.App. Dialogs, toasts and download requests are recorded in Aparelho.
using System;
using Android.Content;

namespace Android.App
{
	public class Activity : Context
	{
		public bool IsFinishing { get; private set; }

		public void Finish() => IsFinishing = true;
	}

	public class Dialog : Java.Lang.Object
	{
		public Dialog(Context context)
		{
			Contexto = context;
		}

		public Context Contexto { get; }

		public void Show() => Aparelho.Dialogos.Add(this);

		public void Dismiss() => Aparelho.Dialogos.Remove(this);
	}

	public class AlertDialog : Dialog
	{
		AlertDialog(Context context) : base(context)
		{
		}

		public string Titulo { get; private set; }
		public string Mensagem { get; private set; }
		public string Botao { get; private set; }
		EventHandler<DialogClickEventArgs> aoTocar;

		/// <summary>What a tap on the dialog's button does.</summary>
		public void Tocar()
		{
			Dismiss();
			aoTocar?.Invoke(this, new DialogClickEventArgs());
		}

		public class Builder
		{
			readonly AlertDialog dialogo;

			public Builder(Context context)
			{
				dialogo = new AlertDialog(context);
			}

			public Builder SetTitle(string titulo)
			{
				dialogo.Titulo = titulo;
				return this;
			}

			public Builder SetMessage(string mensagem)
			{
				dialogo.Mensagem = mensagem;
				return this;
			}

			public Builder SetPositiveButton(string texto, EventHandler<DialogClickEventArgs> aoTocar)
			{
				dialogo.Botao = texto;
				dialogo.aoTocar = aoTocar;
				return this;
			}

			public AlertDialog Create() => dialogo;
		}
	}

	public enum DownloadNetwork
	{
		Mobile = 1, Wifi = 2
	}

	public enum DownloadVisibility
	{
		VisibleNotifyCompleted = 1
	}

	public class DownloadManager : Java.Lang.Object
	{
		public long Enqueue(Request request)
		{
			Aparelho.Downloads.Add(request);
			return Aparelho.Downloads.Count;
		}

		public class Request
		{
			public Request(Android.Net.Uri uri)
			{
				Uri = uri;
			}

			public Android.Net.Uri Uri { get; }
			public string Titulo { get; private set; }
			public string Destino { get; private set; }

			public Request SetAllowedNetworkTypes(DownloadNetwork redes) => this;

			public Request SetAllowedOverRoaming(bool permitido) => this;

			public Request SetTitle(string titulo)
			{
				Titulo = titulo;
				return this;
			}

			public Request SetDescription(string descricao) => this;

			public Request SetMimeType(string tipo) => this;

			public Request SetDestinationInExternalPublicDir(string pasta, string arquivo)
			{
				Destino = pasta + "/" + arquivo;
				return this;
			}

			public Request SetNotificationVisibility(DownloadVisibility visibilidade) => this;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ServiceAttribute : Attribute
	{
		public bool Exported { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute(string[] actions)
		{
		}
	}
}

namespace Android.Widget
{
	public enum ToastLength
	{
		Short, Long
	}

	public class Toast : Java.Lang.Object
	{
		string texto;

		public static Toast MakeText(Context context, string texto, ToastLength duracao) => new Toast { texto = texto };

		public void Show() => Aparelho.Toasts.Add(texto);
	}
}
