// Stand-in for the Android host: the log, the SQLite store, permissions, Firebase and Play Services, as far as the
// app calls them.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace Android.Util
{
	public enum LogPriority
	{
		Debug = 3
	}

	/// <summary>The log lines land in Aparelho.Logcat.</summary>
	public static class Log
	{
		/// <summary>
		/// Lines are added to Aparelho.Logcat as "priority tag: message" instead of going to the
		/// system log.
		/// </summary>
		public static void WriteLine(LogPriority prioridade, string tag, string mensagem) => Aparelho.Logcat.Add($"{prioridade} {tag}: {mensagem}");

		public static void Debug(string tag, string mensagem) => WriteLine(LogPriority.Debug, tag, mensagem);
	}
}

namespace Android.Database
{
	public interface ICursor
	{
		int Count { get; }
		bool MoveToFirst();
		int GetInt(int coluna);
		string GetString(int coluna);
		void Close();
	}
}

namespace Android.Database.Sqlite
{
	using System;
	using Android.Database;

	public class SQLiteException : Exception
	{
		public SQLiteException(string mensagem) : base(mensagem)
		{
		}
	}

	public enum DatabaseOpenFlags
	{
		OpenReadwrite = 0
	}

	/// <summary>Hands on to Microsoft.Data.Sqlite; its errors become SQLiteException.</summary>
	public class SQLiteDatabase
	{
		public interface ICursorFactory
		{
		}

		readonly SqliteConnection conexao;

		SQLiteDatabase(string caminho, SqliteOpenMode modo)
		{
			conexao = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = caminho, Mode = modo, Pooling = false }.ToString());
			Executar(() => conexao.Open());
		}

		public static SQLiteDatabase OpenOrCreateDatabase(string caminho, ICursorFactory fabrica) => new SQLiteDatabase(caminho, SqliteOpenMode.ReadWriteCreate);

		public static SQLiteDatabase OpenDatabase(string caminho, ICursorFactory fabrica, DatabaseOpenFlags flags) => new SQLiteDatabase(caminho, SqliteOpenMode.ReadWrite);

		public void ExecSQL(string sql, Java.Lang.Object[] valores = null) => Executar(() => Comando(sql, valores).ExecuteNonQuery());

		public ICursor RawQuery(string sql, string[] valores) => Executar(() =>
		{
			var cursor = new Cursor();
			using (var leitor = Comando(sql, valores).ExecuteReader())
			{
				while (leitor.Read())
				{
					var linha = new object[leitor.FieldCount];
					leitor.GetValues(linha);
					cursor.linhas.Add(linha);
				}
			}
			return cursor;
		});

		/// <summary>Android binds each "?" in order; here each becomes "?n", bound by that name.</summary>
		SqliteCommand Comando(string sql, object[] valores)
		{
			int n = 0;
			var comando = conexao.CreateCommand();
			comando.CommandText = Regex.Replace(sql, @"\?", m => "?" + ++n);
			for (int i = 0; i < (valores?.Length ?? 0); i++)
			{
				// Every value is bound as its ToString text, whereas Android's ExecSQL binds
				// numbers, booleans and byte arrays by their type.
				comando.Parameters.AddWithValue("?" + (i + 1), valores[i]?.ToString());
			}
			return comando;
		}

		static T Executar<T>(Func<T> acao)
		{
			try
			{
				return acao();
			}
			catch (SqliteException e)
			{
				// Only the message carries over; the SQLite error code is dropped.
				throw new SQLiteException(e.Message);
			}
		}

		static void Executar(Action acao) => Executar(() => { acao(); return 0; });

		class Cursor : ICursor
		{
			internal readonly List<object[]> linhas = new List<object[]>();
			int posicao = -1;

			public int Count => linhas.Count;

			public bool MoveToFirst()
			{
				posicao = 0;
				return linhas.Count > 0;
			}

			public int GetInt(int coluna) => Convert.ToInt32(linhas[posicao][coluna]);

			public string GetString(int coluna) => linhas[posicao][coluna] is DBNull ? null : Convert.ToString(linhas[posicao][coluna]);

			/// <summary>
			/// Close empties the rows, so a later read on this cursor fails.
			/// </summary>
			public void Close() => linhas.Clear();
		}
	}
}

namespace Firebase.Iid
{
	public class FirebaseInstanceIdService : Java.Lang.Object
	{
		public virtual void OnTokenRefresh()
		{
		}
	}

	/// <summary>The token is made once a run; the host may hold it back (null), as a phone does until Firebase has made it.</summary>
	public class FirebaseInstanceId
	{
		public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

		/// <summary>
		/// A fresh GUID is made each run, where a device keeps its token across launches until
		/// Firebase replaces it.
		/// </summary>
		public string Token { get; set; } = System.Guid.NewGuid().ToString("N");
	}
}

namespace Firebase
{
	public class FirebaseApp : Java.Lang.Object
	{
		public static FirebaseApp InitializeApp(Android.Content.Context context) => new FirebaseApp();
	}
}

namespace Android.Gms.Common
{
	public static class ConnectionResult
	{
		public const int Success = 0;
	}

	/// <summary>Play Services are present.</summary>
	public class GoogleApiAvailability
	{
		public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

		/// <summary>
		/// The stub reports Play Services as always available, where Android checks the device.
		/// </summary>
		public int IsGooglePlayServicesAvailable(Android.Content.Context context) => ConnectionResult.Success;

		public bool IsUserResolvableError(int codigo) => false;

		public string GetErrorString(int codigo) => "SUCCESS";
	}
}

namespace Android
{
	public static class Manifest
	{
		public static class Permission
		{
			public const string PostNotifications = "android.permission.POST_NOTIFICATIONS";
			public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
			public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
			public const string ReadMediaImages = "android.permission.READ_MEDIA_IMAGES";
			public const string ReadMediaVideo = "android.permission.READ_MEDIA_VIDEO";
			public const string ReadMediaAudio = "android.permission.READ_MEDIA_AUDIO";
			public const string Camera = "android.permission.CAMERA";
		}
	}
}

namespace Android.Support.V4.Content
{
	using Android.Content;
	using Android.Content.PM;

	public static class ContextCompat
	{
		public static Permission CheckSelfPermission(Context context, string permissao) =>
			Aparelho.Concedidas.Contains(permissao) ? Permission.Granted : Permission.Denied;

		public static Android.Graphics.Drawables.Drawable GetDrawable(Context context, int id) => context.GetDrawable(id);
	}
}

namespace Android.Support.V4.App
{
	public static class ActivityCompat
	{
		public static void RequestPermissions(Android.App.Activity activity, string[] permissoes, int codigo) => Aparelho.Pedir(activity, permissoes, codigo);
	}
}
