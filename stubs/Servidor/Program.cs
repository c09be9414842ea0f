// Replacement for the administrator's web services, which can't be had here. An HTTP proxy on 127.0.0.1 (the port
// by argument): plain requests for http:// URLs and CONNECT tunnels for https:// ones, with TLS under a self-signed
// certificate for the hosts below, made at start and written as PEM to the file that SSL_CERT_FILE names. The state
// lives in memory, seeded from dados.json; every answer is computed from the request and that state. Given a second
// argument, the state (NIUs, tokens, active flags, ratings) is kept in that file too, so that a login outlives a restart.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace Servidor
{
	class Usuario
	{
		public string Login, Senha, Email, Administradora, Token;
		public string NIU = Guid.NewGuid().ToString("N");
		public bool Ativo;
	}

	static class Program
	{
		static readonly string[] Servicos = { "servicoacesso.adm.example", "desenv-servicoacesso.adm.example" };
		static readonly string[] Hosts = Servicos.Concat(new[] { "servicoacesso.example", "avaliacaoapp.example" }).ToArray();
		static readonly Dictionary<string, JsonObject> avaliacoes = new Dictionary<string, JsonObject>();
		static List<Usuario> usuarios;
		static List<string> dominios;
		static X509Certificate2 certificado;
		static string arquivoEstado;

		static void Main(string[] args)
		{
			var dados = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "dados.json")));
			usuarios = dados["usuarios"].AsArray().Select(u => new Usuario
			{
				Login = (string)u["login"], Senha = (string)u["senha"], Email = (string)u["email"], Administradora = (string)u["administradora"]
			}).ToList();
			dominios = dados["dominios"].AsArray().Select(d => ((string)d).ToUpper()).ToList();
			arquivoEstado = args.Length > 1 ? args[1] : null;
			if (File.Exists(arquivoEstado))
			{
				var estado = JsonNode.Parse(File.ReadAllText(arquivoEstado));
				foreach (Usuario usuario in usuarios.Where(u => estado["usuarios"][u.Login] != null))
				{
					var sessao = estado["usuarios"][usuario.Login];
					(usuario.NIU, usuario.Token, usuario.Ativo) = ((string)sessao["NIU"], (string)sessao["Token"], (bool)sessao["Ativo"]);
				}
				foreach (var avaliacao in estado["avaliacoes"].AsObject())
				{
					avaliacoes[avaliacao.Key] = avaliacao.Value.DeepClone().AsObject();
				}
			}
			certificado = CriarCertificado();
			var ouvinte = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
			ouvinte.Start();
			Console.WriteLine("Servidor: proxy em 127.0.0.1:" + args[0]);
			while (true)
			{
				var cliente = ouvinte.AcceptTcpClient();
				Task.Run(() => Atender(cliente));
			}
		}

		static X509Certificate2 CriarCertificado()
		{
			var pedido = new CertificateRequest("CN=Servidor ObviVan", RSA.Create(2048), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
			var nomes = new SubjectAlternativeNameBuilder();
			foreach (string host in Hosts)
			{
				nomes.AddDnsName(host);
			}
			pedido.CertificateExtensions.Add(nomes.Build());
			var certificado = pedido.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
			File.WriteAllText(Environment.GetEnvironmentVariable("SSL_CERT_FILE"), certificado.ExportCertificatePem());
			return certificado;
		}

		static void Atender(TcpClient cliente)
		{
			using (cliente)
			{
				try
				{
					Stream fluxo = cliente.GetStream();
					var (metodo, alvo, cabecalhos, corpo) = Ler(fluxo);
					if (metodo == "CONNECT")
					{
						string host = alvo.Split(':')[0];
						if (!Hosts.Contains(host))
						{
							Escrever(fluxo, "HTTP/1.1 502 Bad Gateway\r\nContent-Length: 0\r\n\r\n");
							return;
						}
						Escrever(fluxo, "HTTP/1.1 200 Connection established\r\n\r\n");
						var tls = new SslStream(fluxo);
						tls.AuthenticateAsServer(certificado);
						fluxo = tls;
						(metodo, alvo, cabecalhos, corpo) = Ler(fluxo);
						alvo = "https://" + host + alvo;
					}
					int codigo;
					string resposta;
					lock (usuarios)
					{
						(codigo, resposta) = Responder(metodo, new Uri(alvo), cabecalhos, corpo);
						if (arquivoEstado != null)
						{
							File.WriteAllText(arquivoEstado, Json(new { usuarios = usuarios.ToDictionary(u => u.Login, u => new { u.NIU, u.Token, u.Ativo }), avaliacoes }));
						}
					}
					Console.WriteLine($"{metodo} {alvo} -> {codigo} {resposta}");
					byte[] bytes = Encoding.UTF8.GetBytes(resposta ?? "");
					Escrever(fluxo, $"HTTP/1.1 {codigo} {(HttpStatusCode)codigo}\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: {bytes.Length}\r\nConnection: close\r\n\r\n");
					fluxo.Write(bytes);
				}
				catch (EndOfStreamException)
				{
				}
				catch (Exception e)
				{
					Console.WriteLine("Servidor: " + e.Message);
				}
			}
		}

		static (string, string, Dictionary<string, string>, JsonNode) Ler(Stream fluxo)
		{
			var cabeca = new StringBuilder();
			while (!cabeca.ToString().EndsWith("\r\n\r\n"))
			{
				int b = fluxo.ReadByte();
				if (b < 0)
				{
					throw new EndOfStreamException();
				}
				cabeca.Append((char)b);
			}
			string[] linhas = cabeca.ToString().Split("\r\n");
			var cabecalhos = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (string linha in linhas.Skip(1).Where(l => l.Contains(':')))
			{
				cabecalhos[linha.Substring(0, linha.IndexOf(':'))] = linha.Substring(linha.IndexOf(':') + 1).Trim();
			}
			if (cabecalhos.GetValueOrDefault("Expect") == "100-continue")
			{
				Escrever(fluxo, "HTTP/1.1 100 Continue\r\n\r\n");
			}
			var corpo = new byte[int.Parse(cabecalhos.GetValueOrDefault("Content-Length", "0"))];
			fluxo.ReadExactly(corpo);
			string[] inicio = linhas[0].Split(' ');
			return (inicio[0], inicio[1], cabecalhos, corpo.Length > 0 ? JsonNode.Parse(corpo) : null);
		}

		static void Escrever(Stream fluxo, string texto) => fluxo.Write(Encoding.ASCII.GetBytes(texto));

		static string Json(object valor) => JsonSerializer.Serialize(valor);

		static (int, string) Responder(string metodo, Uri uri, Dictionary<string, string> cabecalhos, JsonNode corpo)
		{
			string caminho = uri.AbsolutePath.Trim('/');
			if (Servicos.Contains(uri.Host) && metodo == "POST" && caminho.StartsWith("Aplicativo/"))
			{
				return Aplicativo(caminho.Substring("Aplicativo/".Length), cabecalhos, corpo);
			}
			if (uri.Host == "servicoacesso.example" && metodo == "GET" && caminho == "Dominios/ListaDominios")
			{
				return (200, Json(new { ListaDominios = dominios }));
			}
			if (uri.Host == "avaliacaoapp.example" && metodo == "POST" && caminho.StartsWith("api/avaliacao/"))
			{
				return Avaliacao(caminho.Substring("api/avaliacao/".Length), corpo);
			}
			return (404, null);
		}

		static (int, string) Aplicativo(string rota, Dictionary<string, string> cabecalhos, JsonNode corpo)
		{
			Usuario dono = usuarios.FirstOrDefault(u => u.NIU == cabecalhos.GetValueOrDefault("NIU"));
			switch (rota)
			{
				case "Login":
					if (new[] { "app", "login", "senha", "administradora" }.Any(c => string.IsNullOrEmpty((string)corpo?[c])))
					{
						return (200, Json(new { errorCode = "dados_invalidos", message = "Informe o login e a senha.", status = 400 }));
					}
					Usuario usuario = usuarios.FirstOrDefault(u => u.Login == (string)corpo["login"] && u.Senha == (string)corpo["senha"] && u.Administradora == (string)corpo["administradora"]);
					if (usuario == null)
					{
						return (200, Json(new { errorCode = "usuario_invalido", message = "Login ou senha incorretos.", status = 401 }));
					}
					usuario.Token = Guid.NewGuid().ToString("N");
					usuario.Ativo = true;
					return (200, Json(new { usuario.NIU, usuario.Token, status = 200 }));
				case "Redireciona":
					if (dono == null || !dono.Ativo)
					{
						return (200, Json(new { url = "", errorCode = "niu_invalido", message = "Acesso desativado.", status = 401 }));
					}
					if (cabecalhos.GetValueOrDefault("Token") != dono.Token)
					{
						return (200, Json(new { url = "", errorCode = "token_invalido", message = "Acesso vencido.", status = 401 }));
					}
					string chave = Guid.NewGuid().ToString("N");
					string url = (string)corpo?["Id"] == "57" ? "http://app.example/Account/Autentica?template=condopro&id=" + chave : "http://app.example/Account/Autentica/" + chave;
					return (200, Json(new { url, status = 200 }));
				case "Atualizacao/v2":
					if (dono == null || !dono.Ativo)
					{
						return (404, null);
					}
					Console.WriteLine($"Aparelho de {dono.Login}: {corpo?.ToJsonString()}");
					return (200, Json(new { retorno = true, status = 200 }));
				case "inativa":
					if (dono == null)
					{
						return (404, null);
					}
					dono.Ativo = false;
					return (200, Json(new { status = 200 }));
				case "Lembrete/Senha":
					string email = (string)corpo?["email"];
					int enviados = usuarios.Count(u => u.Administradora == (string)corpo?["administradora"] && string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase));
					return (200, Json(new { enviados, contato = email }));
				default:
					return (404, null);
			}
		}

		static (int, string) Avaliacao(string rota, JsonNode corpo)
		{
			string niu = (string)corpo?["niu"] ?? "";
			switch (rota)
			{
				case "modificar":
					avaliacoes[niu] = new JsonObject
					{
						["Niu"] = niu,
						["Status"] = int.Parse(corpo["status"].ToString()),
						["ProximaDataExibicao"] = corpo["proximaDataExibicao"].ToString(),
						["Data"] = corpo["data"].ToString()
					};
					return (200, "true");
				case "obtemStatus":
					return avaliacoes.TryGetValue(niu, out var avaliacao) ? (200, avaliacao.ToJsonString()) : (404, null);
				case "confere":
					return (200, Json(avaliacoes.TryGetValue(niu, out avaliacao) && DateTime.Parse(avaliacao["ProximaDataExibicao"].ToString()).Date <= DateTime.Today));
				default:
					return (404, null);
			}
		}
	}
}
