using System;
using System.IO;
using System.Runtime.CompilerServices;
using Android;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObviVan.Tests
{
	/// <summary>Each test starts on a device of its own: a new HOME holding the Personal folder, and a clean state.</summary>
	public abstract class Teste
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
		}
	}
}
