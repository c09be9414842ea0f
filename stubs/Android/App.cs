// Stand-in for the Android host: Android.App. Dialogs, toasts and download requests are recorded in Aparelho.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	public class Activity : Context
	{
		readonly List<View> vistas = new List<View>();

		public Intent Intent { get; internal set; }
		public Window Window { get; } = new Window();
		public bool IsFinishing { get; private set; }

		/// <summary>The views of its layout, for the host.</summary>
		public IReadOnlyList<View> Vistas => vistas;

		protected virtual void OnCreate(Bundle savedInstanceState)
		{
		}

		protected virtual void OnResume()
		{
		}

		internal void Criar()
		{
			// Android runs OnStart between OnCreate and OnResume; this stub has no OnStart and
			// goes straight from one to the other.
			OnCreate(null);
			OnResume();
		}

		/// <summary>Makes a view, of the class that the element names, for each element of the layout that has an id.</summary>
		public void SetContentView(int layoutResID)
		{
			XNamespace android = "http://schemas.android.com/apk/res/android";
			string arquivo = Path.Combine(Recurso.Pasta("layout"), Recurso.Nome(this, "Layout", layoutResID) + ".xml");
			foreach (XElement elemento in XDocument.Load(arquivo).Descendants().Where(e => e.Attribute(android + "id") != null))
			{
				Type classe = typeof(View).Assembly.GetTypes().FirstOrDefault(t => t.Name == elemento.Name.LocalName && typeof(View).IsAssignableFrom(t));
				var vista = (View)Activator.CreateInstance(classe ?? typeof(View), this);
				string id = (string)elemento.Attribute(android + "id");
				vista.Nome = id.Substring(id.IndexOf('/') + 1);
				vista.Id = Recurso.Id(this, "Id", vista.Nome);
				if (vista is TextView texto)
				{
					texto.Text = (string)elemento.Attribute(android + "text") ?? "";
				}
				vistas.Add(vista);
			}
		}

		public T FindViewById<T>(int id) where T : View => vistas.OfType<T>().FirstOrDefault(v => v.Id == id);

		public void RunOnUiThread(Action acao) => Aparelho.NaInterface(acao);

		public void Finish()
		{
			// The activity leaves the stack at once and no OnPause, OnStop or OnDestroy runs,
			// whereas Android finishes it later and runs those callbacks.
			IsFinishing = true;
			Aparelho.Pilha.Remove(this);
			Aparelho.Dialogos.RemoveAll(d => d.Contexto == this);
		}

		public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
		{
		}

		/// <summary>The back key finishes the activity.</summary>
		public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e)
		{
			// The stub finishes on key down; Android finishes through OnBackPressed when the back
			// key is released.
			if (keyCode == Keycode.Back)
			{
				Finish();
				return true;
			}
			return false;
		}
	}

	public class Application
	{
		public static Context Context { get; } = new Context();
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ActivityAttribute : Attribute
	{
		public string Icon { get; set; }
		public string Theme { get; set; }
		public bool MainLauncher { get; set; }
		public bool NoHistory { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; }
	}

	public class Dialog : Java.Lang.Object
	{
		public Dialog(Context context)
		{
			Contexto = context;
		}

		public Context Contexto { get; }

		/// <summary>
		/// The view is ignored in this stub, unlike Android, which makes it the dialog's content.
		/// </summary>
		public void SetContentView(View vista)
		{
		}

		public void Show()
		{
			if (!Aparelho.Dialogos.Contains(this))
			{
				Aparelho.Dialogos.Add(this);
			}
		}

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
			// Ids run 1, 2, 3 in order of enqueueing within the run; Android takes them from its
			// download database.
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

			/// <summary>
			/// This setter and the others that only return this ignore their argument, where
			/// Android records it on the request.
			/// </summary>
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

		/// <summary>
		/// The duration is ignored, and Show records the text instead of displaying it.
		/// </summary>
		public static Toast MakeText(Context context, string texto, ToastLength duracao) => new Toast { texto = texto };

		public void Show() => Aparelho.Toasts.Add(texto);
	}
}
