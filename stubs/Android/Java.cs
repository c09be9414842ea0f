// Stand-in for the Android host (no .NET Android workload or device here): the Java types that the app calls.
namespace Java.Lang
{
	public class Object
	{
		readonly string texto;

		public Object()
		{
		}

		Object(string texto)
		{
			this.texto = texto;
		}

		public static implicit operator Object(string texto) => new Object(texto);

		public override string ToString() => texto ?? base.ToString();
	}
}

namespace Java.IO
{
	public class File : Java.Lang.Object
	{
		readonly string caminho;

		public File(string caminho)
		{
			this.caminho = caminho;
		}

		public bool Exists() => System.IO.Directory.Exists(caminho) || System.IO.File.Exists(caminho);

		public bool Mkdirs() => System.IO.Directory.CreateDirectory(caminho).Exists;

		public override string ToString() => caminho;
	}
}
