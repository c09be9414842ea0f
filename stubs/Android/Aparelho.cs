// Stand-in for the Android host: the device's state that the host sets, what the app hands to the device, the one UI
// thread, and the host's controls: a person's touches, each run on the UI thread until the app is idle again.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace Android
{
	public static class Aparelho
	{
		/// <summary>The network, on or off.</summary>
		public static bool Rede = true;

		/// <summary>The other apps installed: none at first.</summary>
		public static readonly HashSet<string> Pacotes = new HashSet<string>();

		/// <summary>The permissions that the person will deny when next asked.</summary>
		public static readonly HashSet<string> Negadas = new HashSet<string>();

		public static readonly HashSet<string> Concedidas = new HashSet<string>();

		/// <summary>The intents handed to the device's other apps.</summary>
		public static readonly List<Intent> Entregues = new List<Intent>();

		public static readonly List<string> Toasts = new List<string>();

		/// <summary>The dialogs on screen.</summary>
		public static readonly List<Dialog> Dialogos = new List<Dialog>();

		public static readonly List<DownloadManager.Request> Downloads = new List<DownloadManager.Request>();

		public static readonly List<string> Logcat = new List<string>();

		public static readonly Dictionary<string, object> Preferencias = new Dictionary<string, object>();

		public static ClipData Clipe;

		/// <summary>The app's running activities; the last is on screen.</summary>
		public static readonly List<Activity> Pilha = new List<Activity>();

		/// <summary>What made the app stop.</summary>
		public static readonly List<Exception> Erros = new List<Exception>();

		public static Activity Topo => Pilha.LastOrDefault();

		static readonly BlockingCollection<Action> fila = new BlockingCollection<Action>();
		static readonly Thread interfaceUsuario = new Thread(Laco) { IsBackground = true, Name = "UI" };
		static int pendentes;

		static Aparelho()
		{
			interfaceUsuario.Start();
		}

		/// <summary>Posted work and async void methods in flight count as pending until they end.</summary>
		class Contexto : SynchronizationContext
		{
			public override void Post(SendOrPostCallback d, object estado) => Postar(() => d(estado));

			public override void OperationStarted() => Interlocked.Increment(ref pendentes);

			public override void OperationCompleted() => Interlocked.Decrement(ref pendentes);

			public override SynchronizationContext CreateCopy() => this;
		}

		static void Laco()
		{
			SynchronizationContext.SetSynchronizationContext(new Contexto());
			foreach (Action acao in fila.GetConsumingEnumerable())
			{
				try
				{
					acao();
				}
				catch (Exception e)
				{
					Erros.Add(e);
					Console.Error.WriteLine("O app parou: " + e);
				}
				Interlocked.Decrement(ref pendentes);
			}
		}

		internal static void Postar(Action acao)
		{
			Interlocked.Increment(ref pendentes);
			fila.Add(acao);
		}

		internal static void NaInterface(Action acao)
		{
			if (Thread.CurrentThread == interfaceUsuario)
			{
				acao();
			}
			else
			{
				Postar(acao);
			}
		}

		/// <summary>An app's activity is made, given the intent, created and resumed; any other intent goes to the device's other apps.</summary>
		internal static void Abrir(Intent intent)
		{
			if (intent.Classe == null)
			{
				Entregues.Add(intent);
				return;
			}
			Postar(() =>
			{
				Activity anterior = Topo;
				var atividade = (Activity)Activator.CreateInstance(intent.Classe);
				atividade.Intent = intent;
				Pilha.Add(atividade);
				if (anterior?.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
				{
					anterior.Finish();
				}
				atividade.Criar();
			});
		}

		/// <summary>Grants what is asked but what the person denies, then tells the activity.</summary>
		internal static void Pedir(Activity atividade, string[] permissoes, int codigo)
		{
			Permission[] respostas = permissoes.Select(p => Negadas.Remove(p) ? Permission.Denied : Permission.Granted).ToArray();
			Concedidas.UnionWith(permissoes.Where((p, i) => respostas[i] == Permission.Granted));
			Postar(() => atividade.OnRequestPermissionsResult(codigo, permissoes, respostas));
		}

		/// <summary>Waits until nothing is pending on the UI thread.</summary>
		public static void AguardarOcioso()
		{
			var limite = DateTime.Now.AddMinutes(2);
			while (Volatile.Read(ref pendentes) > 0)
			{
				if (DateTime.Now > limite)
				{
					throw new TimeoutException("o app não ficou ocioso");
				}
				Thread.Sleep(10);
			}
		}

		/// <summary>Waits until another activity is on screen, then until the app is idle.</summary>
		public static void AguardarTroca(int segundos = 10)
		{
			Activity atual = Topo;
			for (int i = 0; i < segundos * 100 && Topo == atual; i++)
			{
				Thread.Sleep(10);
			}
			AguardarOcioso();
		}

		static void Executar(Action acao)
		{
			Postar(acao);
			AguardarOcioso();
		}

		/// <summary>Launches the app's launcher activity, as from its icon or, with data, from a tapped notification.</summary>
		public static void Iniciar(Assembly app, Bundle dados = null) => Executar(() =>
		{
			Pilha.ToList().ForEach(a => a.Finish());
			Type lancador = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
			Abrir(new Intent(Application.Context, lancador) { Extras = dados });
		});

		public static View Vista(string nome) => Topo?.Vistas.FirstOrDefault(v => v.Nome == nome);

		public static AlertDialog Alerta => Dialogos.OfType<AlertDialog>().LastOrDefault(d => d.Contexto == Topo);

		public static WebView Web => Topo?.Vistas.OfType<WebView>().FirstOrDefault();

		public static void Digitar(string nome, string texto) => Executar(() => ((TextView)Vista(nome)).Text = texto);

		public static void Tocar(string nome) => Executar(() => Vista(nome).Tocar());

		/// <summary>The keyboard's Done on a field.</summary>
		public static void Pronto(string nome) => Executar(() => ((TextView)Vista(nome)).Pronto());

		public static void TocarDialogo() => Executar(() => Alerta.Tocar());

		public static void Voltar() => Executar(() => Topo?.OnKeyDown(Keycode.Back, new KeyEvent()));

		public static void TocarLink(string url) => Executar(() => Web.TocarLink(url));

		public static void FalharCarga() => Executar(() => Web.FalharCarga());
	}
}
