/*
 * Runs a test body in a new AppDomain under a given UI culture, so that the static caches of
 * Modulo, Funcion, Configurador and RepositorioSeguridad are loaded afresh, and removes the files
 * that the libraries write (beside GlobalesNS.dll and Seg.txt in the working folder) before and
 * after each test of a class that derives from it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using GlobalesNS;

namespace SecurityTests
{
	public abstract class Aislado : IDisposable
	{
		protected Aislado()
		{
			Limpiar();
		}

		public void Dispose()
		{
			Limpiar();
		}

		public static void Limpiar()
		{
			foreach (String fichero in new[] { "Seguridad.xml", "Seguridad_en.xml", "Seguridad_ca.xml", "Configuracion.xml" })
			{
				File.Delete(RutaFichero(fichero));
			}
			File.Delete("Seg.txt");
		}

		public static String RutaFichero(String nombre)
		{
			return Path.Combine(Ruta.Actual, nombre);
		}

		/// <summary>
		/// The datos handed to Ejecutar, read inside the new AppDomain.
		/// </summary>
		public static String[] Datos
		{
			get { return (String[]) AppDomain.CurrentDomain.GetData("datos"); }
		}

		/// <summary>
		/// Runs accion in a new AppDomain with the culture set; an exception there fails the test.
		/// </summary>
		public static void Ejecutar(String cultura, CrossAppDomainDelegate accion, params String[] datos)
		{
			AppDomain dominio = AppDomain.CreateDomain("Aislado", null, AppDomain.CurrentDomain.SetupInformation);
			try
			{
				dominio.SetData("datos", datos);
				dominio.DoCallBack(new Llamada { Cultura = cultura, Accion = accion }.Ejecutar);
				String error = (String) dominio.GetData("error");
				if (error != null)
				{
					throw new Exception(error);
				}
			}
			finally
			{
				AppDomain.Unload(dominio);
			}
		}

		[Serializable]
		private class Llamada
		{
			public String Cultura;
			public CrossAppDomainDelegate Accion;

			public void Ejecutar()
			{
				Thread.CurrentThread.CurrentCulture = new CultureInfo(Cultura);
				Thread.CurrentThread.CurrentUICulture = new CultureInfo(Cultura);
				try
				{
					Accion();
				}
				catch (Exception e)
				{
					AppDomain.CurrentDomain.SetData("error", e.ToString());
				}
			}
		}
	}
}
