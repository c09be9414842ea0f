// Stand-in for the Android host: Android.Content, its preferences and package manager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;

namespace Android.Content
{
	public class Context : Java.Lang.Object
	{
		public const string DownloadService = "download";
		public const string ClipboardService = "clipboard";
		public const string ConnectivityService = "connectivity";

		public PackageManager PackageManager { get; } = new PackageManager();

		public Java.Lang.Object GetSystemService(string nome)
		{
			switch (nome)
			{
				case DownloadService: return new DownloadManager();
				case ClipboardService: return new ClipboardManager();
				case ConnectivityService: return new ConnectivityManager();
				default: return null;
			}
		}

		public void StartActivity(Intent intent) => Aparelho.Abrir(intent);

		/// <summary>
		/// An id with no matching string makes First throw InvalidOperationException here, where
		/// Android throws Resources.NotFoundException.
		/// </summary>
		public string GetString(int resId) =>
			XDocument.Load(Path.Combine(Recurso.Pasta("values"), "strings.xml")).Root.Elements("string").First(e => (string)e.Attribute("name") == Recurso.Nome(this, "String", resId)).Value;

		public Drawable GetDrawable(int resId)
		{
			string nome = Recurso.Nome(this, "Drawable", resId);
			if (nome == null || Directory.GetFiles(Recurso.Pasta("drawable"), nome + ".*").Length == 0)
			{
				throw new Resources.NotFoundException("Drawable " + resId);
			}
			// Only the file's existence is checked; the returned Drawable holds none of the image.
			return new Drawable();
		}
	}

	/// <summary>The app's resources: their names in its Resource class, their files in the Resources folder beside it.</summary>
	static class Recurso
	{
		static Type Grupo(object dono, string grupo) => dono.GetType().Assembly.GetTypes().First(t => t.Name == "Resource" && !t.IsNested).GetNestedType(grupo);

		internal static string Nome(object dono, string grupo, int id) => Grupo(dono, grupo).GetFields().FirstOrDefault(f => (int)f.GetValue(null) == id)?.Name;

		internal static int Id(object dono, string grupo, string nome) => (int)Grupo(dono, grupo).GetField(nome).GetValue(null);

		internal static string Pasta(string pasta) => Path.Combine(AppContext.BaseDirectory, "Resources", pasta);
	}

	[Flags]
	public enum ActivityFlags
	{
		ClearTop = 0x4000000
	}

	public class ComponentName : Java.Lang.Object
	{
	}

	public class Intent : Java.Lang.Object
	{
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionDial = "android.intent.action.DIAL";

		public Intent(string action, Android.Net.Uri uri = null)
		{
			Action = action;
			Data = uri;
		}

		public Intent(Context context, System.Type classe)
		{
			// The context is ignored here; Android takes its package from it.
			Classe = classe;
		}

		/// <summary>The app's activity that the intent names.</summary>
		public System.Type Classe { get; }
		public Bundle Extras { get; internal set; }

		public Intent PutExtra(string chave, string valor) => Extra(chave, valor);

		public Intent PutExtra(string chave, Bundle valor) => Extra(chave, valor);

		Intent Extra(string chave, object valor)
		{
			Extras = Extras ?? new Bundle();
			Extras.valores[chave] = valor;
			return this;
		}

		public string GetStringExtra(string chave) => Extras?.GetString(chave);

		public Bundle GetBundleExtra(string chave) => Extras?.valores.GetValueOrDefault(chave) as Bundle;

		public string Action { get; }
		public Android.Net.Uri Data { get; private set; }
		public string Type { get; private set; }
		public string Package { get; internal set; }

		public Intent SetData(Android.Net.Uri uri)
		{
			Data = uri;
			return this;
		}

		public Intent SetDataAndType(Android.Net.Uri uri, string tipo)
		{
			Type = tipo;
			return SetData(uri);
		}

		/// <summary>
		/// The flags are ignored in this stub, unlike Android, which sets them on the intent.
		/// </summary>
		public Intent SetFlags(ActivityFlags flags) => this;

		/// <summary>The device's own apps take phone numbers, web pages and map places.</summary>
		public ComponentName ResolveActivity(PackageManager pm)
		{
			// Handlers are decided by the fixed scheme list or the installed-package set, not by
			// the intent filters that Android consults.
			bool trata = Package != null ? Aparelho.Pacotes.Contains(Package) : Array.IndexOf(new[] { "tel", "http", "https", "geo" }, Data?.Scheme) >= 0;
			return trata ? new ComponentName() : null;
		}

		public override string ToString() => $"{Action} {Data} {Type} {Package}".Trim();
	}

	public class ClipData : Java.Lang.Object
	{
		public string Texto { get; private set; }

		public static ClipData NewPlainText(string rotulo, string texto) => new ClipData { Texto = texto };
	}

	public class ClipboardManager : Java.Lang.Object
	{
		public ClipData PrimaryClip
		{
			get => Aparelho.Clipe;
			set => Aparelho.Clipe = value;
		}
	}

	public class DialogClickEventArgs : EventArgs
	{
	}

	public interface ISharedPreferences
	{
		string GetString(string chave, string padrao);
		bool GetBoolean(string chave, bool padrao);
		ISharedPreferencesEditor Edit();
	}

	public interface ISharedPreferencesEditor
	{
		ISharedPreferencesEditor PutString(string chave, string valor);
		ISharedPreferencesEditor PutBoolean(string chave, bool valor);
		bool Commit();
		void Apply();
	}
}

namespace Android.Content.PM
{
	public enum Permission
	{
		Denied = -1, Granted = 0
	}

	public enum ScreenOrientation
	{
		Portrait = 1
	}

	public class PackageManager : Java.Lang.Object
	{
		public Intent GetLaunchIntentForPackage(string pacote) =>
			Aparelho.Pacotes.Contains(pacote) ? new Intent("android.intent.action.MAIN") { Package = pacote } : null;
	}
}

namespace Android.Content.Res
{
	public class Resources
	{
		public class NotFoundException : Exception
		{
			public NotFoundException(string mensagem) : base(mensagem)
			{
			}
		}
	}
}

namespace Android.Preferences
{
	using System.Collections.Generic;
	using Android.Content;

	/// <summary>The preferences live in memory for the run.</summary>
	public class PreferenceManager : ISharedPreferences, ISharedPreferencesEditor
	{
		static readonly Dictionary<string, object> valores = Aparelho.Preferencias;

		/// <summary>
		/// Every instance shares one in-memory dictionary, so values last only for the run instead
		/// of being written to a file.
		/// </summary>
		public static ISharedPreferences GetDefaultSharedPreferences(Context context) => new PreferenceManager();

		public string GetString(string chave, string padrao) => valores.TryGetValue(chave, out var v) ? (string)v : padrao;

		public bool GetBoolean(string chave, bool padrao) => valores.TryGetValue(chave, out var v) ? (bool)v : padrao;

		public ISharedPreferencesEditor Edit() => this;

		/// <summary>
		/// Put writes at once, whereas Android's editor holds changes until Commit or Apply; Commit
		/// here always gives true and Apply does nothing.
		/// </summary>
		public ISharedPreferencesEditor PutString(string chave, string valor)
		{
			valores[chave] = valor;
			return this;
		}

		public ISharedPreferencesEditor PutBoolean(string chave, bool valor)
		{
			valores[chave] = valor;
			return this;
		}

		public bool Commit() => true;

		public void Apply()
		{
		}
	}
}
