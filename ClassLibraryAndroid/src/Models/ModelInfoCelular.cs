/*
 * Shapes the device report sent by AuxiliarLib.AndroidInfo. ModelInfoCelular supplies the body
 * parameters, HeaderInfoCelular the NIU header, and RetornoInfoCelular is the type the service
 * returns.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ClassLibraryAndroid.Models
{
	public class ModelInfoCelular 
	{
		public string SistemaOperacional { get; set; }

		public string versao { get; set; }

		public string fabricante { get; set; }
		
		public string modelo { get; set; }
		
		public string versaoaparelho { get; set; }
		
		public string Push { get; set; }


		/// <summary>
		/// Keys repeat the property names exactly, case included, and null values are added as they
		/// are.
		/// </summary>
		public Dictionary<string, Object> parametros()
		{
			Dictionary<string, Object> list = new Dictionary<string, Object>();
			list.Add("SistemaOperacional", SistemaOperacional);
			list.Add("versao", versao);
			list.Add("fabricante", fabricante);
			list.Add("modelo", modelo);
			list.Add("versaoaparelho", versaoaparelho);
			list.Add("Push", Push);

			return list;
		}
	}

	public class RetornoInfoCelular
    {
		/// <summary>
		/// A public field rather than a property, starting as false.
		/// </summary>
		public bool retorno = false;
		public string errorCode { get; set; }
		public string message { get; set; }
		public int status { get; set; }
	}

	public class HeaderInfoCelular
	{
		public string NIU { get; set; }

		/// <summary>
		/// Builds a dictionary with the single key "NIU", which AndroidInfo passes as the request
		/// headers.
		/// </summary>
		public Dictionary<string, Object> headers()
		{
			Dictionary<string, Object> list = new Dictionary<string, Object>();
			list.Add("NIU", NIU);
			return list;
		}
	}

}
