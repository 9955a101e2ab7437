/*
 * Converts configuration paths between their full form and a short form that begins with a
 * placeholder token. The Expandir methods replace a leading token with the program folder, the
 * user's documents folder, or the data and template folders from the loaded configuration. The
 * Contraer methods do the reverse by matching a prefix. A path that matches nothing comes back
 * unchanged.
 */
using System;

namespace ConfiguradorNS
{
	/// <remarks>
	/// Operaciones estáticas para trabajar con el formato simplificado de las configutraciones de rutas.
	/// </remarks>
	public class TraductorRuta
	{
		static public String ExpandirRutaConfiguracion( String ruta )
		{
			// The check only looks at the start of the path, but Replace then swaps every
			// occurrence of the token.
			if ( ruta.StartsWith("%RUTAAPLICACION%") )
			{
				String stToken = GlobalesNS.Ruta.Actual;
				return ruta.Replace("%RUTAAPLICACION%", stToken);
			}
			else if ( ruta.StartsWith("%MISDOCS%") )
			{
				String stToken = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				return ruta.Replace("%MISDOCS%", stToken);
			}
			return ruta;
		}
		
		static public String ExpandirRutaEmpresas( String ruta )
		{
			if ( ruta.StartsWith("%RUTAEMPRESAS%") )
			{
				// Reading Configurador.Configuracion loads the configuration file on first use.
				return ruta.Replace("%RUTAEMPRESAS%", Configurador.Configuracion.General.RutaEmpresas);
			}
			else if ( ruta.StartsWith("%RUTAPLANTILLAS%") )
			{
				return ruta.Replace("%RUTAPLANTILLAS%", Configurador.Configuracion.General.RutaPlantillas);
			}

			else
				return ruta;
		}


		static public String ContraerRutaConfiguracion( String ruta )
		{
			String stToken;
			
			stToken = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			// The documents folder is tried before the program folder, so a program installed
			// inside documents contracts to %MISDOCS%. For example, with documents at C:\Docs and
			// the program at C:\Docs\App, the path C:\Docs\App\Datos becomes %MISDOCS%\App\Datos.
			if ( ruta.StartsWith(stToken) == true  )
			{
				return ruta.Replace(stToken, "%MISDOCS%");
			}

			stToken = GlobalesNS.Ruta.Actual;
			if ( ruta.StartsWith(stToken) == true  )
			{
				return ruta.Replace(stToken, "%RUTAAPLICACION%");
			}

			return ruta;
		}

		static public String ContraerRutaEmpresas( String ruta )
		{
			String stToken;
			
			stToken = Configurador.Configuracion.General.RutaEmpresas;
			if ( ruta.StartsWith(stToken) == true  )
			{
				return ruta.Replace(stToken, "%RUTAEMPRESAS%");
			}

			stToken = Configurador.Configuracion.General.RutaPlantillas;
			if ( ruta.StartsWith(stToken) == true  )
			{
				return ruta.Replace(stToken, "%RUTAPLANTILLAS%");
			}

			return ruta;
		}
	}
}
