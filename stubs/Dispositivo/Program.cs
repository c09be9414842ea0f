// The start: the host's part that Android plays on a phone, and no more. It starts the stand-in device, creates the
// Personal folder where the login store lives, launches the activity marked MainLauncher, reads typed commands as a
// person's touches, and prints the screen after each.
using System;
using System.IO;
using System.Linq;
using Android;
using Android.App;
using Android.Widget;

namespace Dispositivo
{
	static class Program
	{
		static int toasts, entregues, downloads, erros;
		static string clipe;

		const string Ajuda = @"Commands:
  type FIELD [TEXT]      type into a field (the text replaces what is there)
  tap VIEW               tap a button
  done FIELD             the keyboard's Done on a field
  ok                     tap the open dialog's button
  back                   the back key
  link URL               tap a link in the web page
  fail                   the web page fails to load
  network on|off         turn the network on or off
  install PACKAGE        install another app (com.google.android.apps.docs, com.Elberio.iCondominio)
  deny PERMISSION        revoke a permission and deny it when the app next asks (e.g. WRITE_EXTERNAL_STORAGE)
  launch [COND TIP CONT] launch the app again, with data as from a tapped notification
  screen                 print the screen again
  help                   this list
  quit                   end";

		static void Main()
		{
			Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Documents"));
			Lancar(null);
			Console.WriteLine("Type help for the commands.");
			while (true)
			{
				Console.Write("> ");
				string linha = Console.ReadLine();
				if (linha == null || linha.Trim() == "quit")
				{
					return;
				}
				string[] partes = linha.Trim().Split(' ', 2);
				string argumento = partes.Length > 1 ? partes[1].Trim() : "";
				string erro = Executar(partes[0], argumento);
				if (erro != null)
				{
					Console.WriteLine(erro);
				}
				else
				{
					Tela();
				}
			}
		}

		static void Lancar(Android.OS.Bundle dados)
		{
			Aparelho.Iniciar(typeof(ObviVan.ClassActivity.SplashActivity).Assembly, dados);
			Tela();
			Aparelho.AguardarTroca();
			Tela();
		}

		/// <summary>Runs one command; gives what is wrong with it, or null.</summary>
		static string Executar(string comando, string argumento)
		{
			string primeiro = argumento.Split(' ')[0];
			if ((comando == "type" || comando == "tap" || comando == "done") && Aparelho.Vista(primeiro) == null)
			{
				return "No view named '" + primeiro + "' on this screen.";
			}
			switch (comando)
			{
				case "type":
					Aparelho.Digitar(primeiro, argumento.Substring(primeiro.Length).Trim());
					return null;
				case "tap":
					Aparelho.Tocar(primeiro);
					return null;
				case "done":
					Aparelho.Pronto(primeiro);
					return null;
				case "ok":
					if (Aparelho.Alerta == null)
					{
						return "No dialog is open.";
					}
					Aparelho.TocarDialogo();
					return null;
				case "back":
					Aparelho.Voltar();
					return null;
				case "link":
				case "fail":
					if (Aparelho.Web == null)
					{
						return "No web page on this screen.";
					}
					if (comando == "link")
					{
						Aparelho.TocarLink(argumento);
					}
					else
					{
						Aparelho.FalharCarga();
					}
					return null;
				case "network":
					Aparelho.Rede = argumento == "on";
					return null;
				case "install":
					Aparelho.Pacotes.Add(argumento);
					return null;
				case "deny":
					string permissao = argumento.Contains('.') ? argumento : "android.permission." + argumento;
					Aparelho.Concedidas.Remove(permissao);
					Aparelho.Negadas.Add(permissao);
					return null;
				case "launch":
					Android.OS.Bundle dados = null;
					string[] valores = argumento.Split(' ', StringSplitOptions.RemoveEmptyEntries);
					if (valores.Length == 3)
					{
						dados = new Android.OS.Bundle();
						dados.PutString("Cond", valores[0]);
						dados.PutString("Tip", valores[1]);
						dados.PutString("Cont", valores[2]);
					}
					Lancar(dados);
					return "";
				case "screen":
					return null;
				default:
					return Ajuda;
			}
		}

		/// <summary>The screen, and what went to the device since the last print.</summary>
		static void Tela()
		{
			Activity topo = Aparelho.Topo;
			Console.WriteLine(topo == null ? "--- the app is closed: the phone's home screen ---" : "--- " + topo.GetType().Name + " ---");
			foreach (var vista in topo?.Vistas ?? Enumerable.Empty<Android.Views.View>())
			{
				Console.WriteLine($"  {vista.Nome} ({vista.GetType().Name})" + (vista is TextView texto ? $": \"{texto.Text}\"" : ""));
			}
			if (Aparelho.Web != null)
			{
				Console.WriteLine("  web page: " + Aparelho.Web.Url);
			}
			if (Aparelho.Dialogos.Any(d => d.Contexto == topo && !(d is AlertDialog)))
			{
				Console.WriteLine("  [loading...]");
			}
			if (Aparelho.Alerta != null)
			{
				Console.WriteLine($"  dialog: {Aparelho.Alerta.Titulo} | {Aparelho.Alerta.Mensagem} [{Aparelho.Alerta.Botao}]");
			}
			Aparelho.Toasts.Skip(toasts).ToList().ForEach(t => Console.WriteLine("  toast: " + t));
			Aparelho.Entregues.Skip(entregues).ToList().ForEach(i => Console.WriteLine("  handed to another app: " + i));
			Aparelho.Downloads.Skip(downloads).ToList().ForEach(d => Console.WriteLine($"  download: {d.Titulo} from {d.Uri}"));
			Aparelho.Erros.Skip(erros).ToList().ForEach(e => Console.WriteLine("  the app stopped: " + e.Message));
			if (Aparelho.Clipe?.Texto != clipe)
			{
				clipe = Aparelho.Clipe.Texto;
				Console.WriteLine("  clipboard: " + clipe);
			}
			(toasts, entregues, downloads, erros) = (Aparelho.Toasts.Count, Aparelho.Entregues.Count, Aparelho.Downloads.Count, Aparelho.Erros.Count);
		}
	}
}
