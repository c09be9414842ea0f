/*
 * Carries login data. JsonProperty attributes set the serialized field names, while parametros
 * builds a separate dictionary for requests.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ClassLibraryAndroid.Models
{
	public class Login 
	{
		[JsonProperty(PropertyName = "app")]
		public string APP { get; set; }
		
		[JsonProperty(PropertyName = "email")]
		public string Email { get; set; }
		
		[JsonProperty(PropertyName = "login")]
		public string Usuario { get; set; }
		
		[JsonProperty(PropertyName= "senha")]
		public string Senha { get; set; }

		[JsonProperty(PropertyName = "administradora")]
		public string Administradora { get; set; }
		

		/// <summary>
		/// Email is not added. The four keys match the JsonProperty names of APP, Usuario, Senha
		/// and Administradora, and null values are kept.
		/// </summary>
		public Dictionary<string, Object> parametros()
		{
			Dictionary<string, Object> list = new Dictionary<string, Object>();
			list.Add("app", APP);
			list.Add("login", Usuario);
			list.Add("senha", Senha);
			list.Add("administradora", Administradora);
			return list;
		}
	}
}
