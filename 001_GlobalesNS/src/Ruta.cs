/*
 * Gives the directory that holds this library's assembly file, which is the folder where Modulo
 * and Funcion look for their XML files.
 */
using System;

using System.IO;
using System.Reflection;


namespace GlobalesNS
{
	/// <summary>
	/// Devuelve la ruta actual del ensamblado en ejecución
	/// </summary>
	/// <remarks>Esta función es valida sólo para ensamblados (*.dll) Ejecutables (*.exe)</remarks>
	public class Ruta
	{
		/// <summary>
		/// Ruta absoluta de la ubicación del módulo de ejecución
		/// </summary>
		public static string Actual
		{
			get
			{
				String ubicacion;
				FileInfo fInfo;

				// GetExecutingAssembly returns this library's assembly, so the path is where this
				// library was loaded from.
				ubicacion = Assembly.GetExecutingAssembly().Location;

				fInfo = new FileInfo(ubicacion);


				return fInfo.DirectoryName;							
			}

		}
	}
}
