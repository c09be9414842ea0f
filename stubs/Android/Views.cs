// Stand-in for the Android host: Android.Views, Android.Widget's views, Android.Webkit and Android.Runtime, as far as
// the app calls them. A view's events are raised by the host's controls in Aparelho.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Views
{
	public class View : Java.Lang.Object
	{
		public View(Context context)
		{
		}

		public int Id { get; internal set; }

		/// <summary>The view's id in the layout, for the host.</summary>
		public string Nome { get; internal set; }

		public event EventHandler Click;

		internal void Tocar() => Click?.Invoke(this, EventArgs.Empty);
	}

	public class Window
	{
		public void AddFlags(WindowManagerFlags flags)
		{
		}
	}

	[Flags]
	public enum WindowManagerFlags
	{
		DrawsSystemBarBackgrounds = int.MinValue
	}

	public enum Keycode
	{
		Back = 4
	}

	public class KeyEvent : Java.Lang.Object
	{
	}
}

namespace Android.Views.InputMethods
{
	public enum ImeAction
	{
		Done = 6
	}
}

namespace Android.Widget
{
	public class TextView : View
	{
		public TextView(Context context) : base(context)
		{
		}

		public string Text { get; set; } = "";

		public event EventHandler<EditorActionEventArgs> EditorAction;

		internal void Pronto() => EditorAction?.Invoke(this, new EditorActionEventArgs(ImeAction.Done));

		public class EditorActionEventArgs : EventArgs
		{
			public EditorActionEventArgs(ImeAction actionId)
			{
				ActionId = actionId;
			}

			public ImeAction ActionId { get; }
			public bool Handled { get; set; }
		}
	}

	public class EditText : TextView
	{
		public EditText(Context context) : base(context)
		{
		}
	}

	public class Button : TextView
	{
		public Button(Context context) : base(context)
		{
		}
	}

	public class ProgressBar : View
	{
		public ProgressBar(Context context) : base(context)
		{
		}

		public Drawable IndeterminateDrawable { get; set; }
	}
}

namespace Android.Webkit
{
	public enum ClientError
	{
		HostLookup = -2
	}

	public class WebSettings
	{
		public bool JavaScriptEnabled { get; set; }
	}

	public class WebViewClient : Java.Lang.Object
	{
		public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;

		public virtual void OnPageStarted(WebView view, string url, Bitmap favicon)
		{
		}

		public virtual void OnPageFinished(WebView view, string url)
		{
		}

		public virtual void OnReceivedError(WebView view, ClientError errorCode, string description, string failingUrl)
		{
		}
	}

	/// <summary>No page is fetched or drawn: a load goes through the client's callbacks and into the history.</summary>
	public class WebView : View
	{
		WebViewClient cliente = new WebViewClient();
		readonly List<string> historico = new List<string>();
		int cargas;
		bool parada;

		public WebView(Context context) : base(context)
		{
		}

		public WebSettings Settings { get; } = new WebSettings();

		public string Url => historico.Count > 0 ? historico[historico.Count - 1] : null;

		public void SetWebViewClient(WebViewClient cliente) => this.cliente = cliente;

		/// <summary>A load that the client stops, or that a newer load replaces, stays out of the history and finishes after the current callback.</summary>
		public void LoadUrl(string url)
		{
			int carga = ++cargas;
			parada = false;
			cliente.OnPageStarted(this, url, null);
			if (parada || carga != cargas)
			{
				Aparelho.Postar(() => cliente.OnPageFinished(this, url));
				return;
			}
			historico.Add(url);
			cliente.OnPageFinished(this, url);
		}

		public void StopLoading() => parada = true;

		public bool CanGoBack() => historico.Count > 1;

		public void GoBack()
		{
			historico.RemoveAt(historico.Count - 1);
			string anterior = Url;
			historico.RemoveAt(historico.Count - 1);
			LoadUrl(anterior);
		}

		/// <summary>A tapped link: the view loads it when the client neither takes it nor loads it itself.</summary>
		internal void TocarLink(string url)
		{
			int antes = cargas;
			if (!cliente.ShouldOverrideUrlLoading(this, url) && cargas == antes)
			{
				LoadUrl(url);
			}
		}

		internal void FalharCarga() => cliente.OnReceivedError(this, ClientError.HostLookup, "net::ERR_NAME_NOT_RESOLVED", Url);
	}
}

namespace Android.Runtime
{
	[AttributeUsage(AttributeTargets.Parameter)]
	public class GeneratedEnumAttribute : Attribute
	{
	}
}

namespace Android.Graphics
{
	public class Bitmap : Java.Lang.Object
	{
	}
}

namespace Android.Graphics.Drawables
{
	public class Drawable : Java.Lang.Object
	{
	}
}
