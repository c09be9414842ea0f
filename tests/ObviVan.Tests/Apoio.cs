using System;
using System.IO;
using System.Runtime.CompilerServices;
using Android;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObviVan.Tests
{
	/// <summary>Each test starts on a device of its own: a new HOME holding the Personal folder, and a clean state.</summary>
	public abstract class Teste : IDisposable
	{
		[ModuleInitializer]
		internal static void NovaCasa()
		{
			string casa = Path.Combine(Path.GetTempPath(), "obvivan-testes-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(casa, "Documents"));
			Environment.SetEnvironmentVariable("HOME", casa);
		}

		protected Teste()
		{
			foreach (string arquivo in Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.Personal)))
			{
				File.Delete(arquivo);
			}
			Aparelho.Rede = true;
			Aparelho.Pacotes.Clear();
			Aparelho.Entregues.Clear();
			Aparelho.Toasts.Clear();
			Aparelho.Dialogos.Clear();
			Aparelho.Downloads.Clear();
			Aparelho.Logcat.Clear();
			Aparelho.Preferencias.Clear();
			Aparelho.Clipe = null;
			Aparelho.Negadas.Clear();
			Aparelho.Concedidas.Clear();
			Aparelho.Erros.Clear();
		}

		/// <summary>The data of a tapped notification.</summary>
		protected static Android.OS.Bundle Notificacao()
		{
			var dados = new Android.OS.Bundle();
			dados.PutString("Cond", "10");
			dados.PutString("Tip", "2");
			dados.PutString("Cont", "7");
			return dados;
		}

		/// <summary>No test may make the app stop.</summary>
		public void Dispose() => Assert.Empty(Aparelho.Erros);
	}
}
