/*
 * Holds the catalogue of application modules, each with a code, an image path and a minimum
 * privilege level, read once from Modulos.xml beside the assembly. The static constructor runs
 * cargar before any static member is used and fills the shared m_modulos array. The lookup and
 * listing methods scan that array linearly. Display names and tips are not stored: they are built
 * on demand from the code and translated through Traductor, so they follow the current UI culture.
 * If loading fails, the array stays null, and the static members then return null or zero.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using GlobalesNS;
using System.Diagnostics;

namespace GlobalesNS
{
	/// <summary>
	/// Módulo dentro de la aplicación, que agrupa una serie de funciones.
	/// </summary>
	public class Modulo
	{	
		/// <summary>
		/// Código interno del módulo
		/// </summary>
		public String codigo;
		/// <summary>
		/// Ruta al fichero de imagen del módulo 
		/// </summary>
		public String imagen;
		/// <summary>
		/// Nivel de privilegios mínimo para acceder al módulo 
		/// </summary>
		public Int32 pmin;
		
		/// <summary>
		/// Shared by all callers and assigned only in DeSerializar; stays null when Modulos.xml
		/// could not be read.
		/// </summary>
		private static Modulo[] m_modulos;
		
		/// <summary>
		/// Devuelve el nombre traducido del módulo.
		/// </summary>
		/// <returns>El nombre traducido del módulo.</returns>
		public virtual String GetNombre()
		{
			String nombre;
			
			// With codigo "EMP" the resource tag is "NOMBREMODULOEMP"; Funcion overrides this
			// method with its own prefix.
			nombre = Traductor.Traducir("NOMBREMODULO" + this.codigo);
			
			return nombre;
		}
		
		/// <summary>
		/// Devuelve la descripción traducida del módulo.
		/// </summary>
		/// <returns>La descripción traducida del módulo.</returns>
		public virtual String GetTip()
		{
			String tip;
			
			tip = Traductor.Traducir("TIPMODULO" + this.codigo);
			
			return tip;
		}
		
		/// <summary>
		/// Devuelve el nivel de privilegios mínimo requerido para acceder al módulo.
		/// </summary>
		/// <returns>El nivel de privilegios mínimo requerido</returns>
		public virtual Int32 GetNivelPrivilegiosMinimo()
		{
			return pmin;
		}
						
		/// <summary>
		/// Constructor
		/// </summary>
		protected Modulo()
		{
		}

		/// <summary>
		/// Runs cargar once, the first time a static member of Modulo is touched; Funcion's linking
		/// step calls Modulo.PorCodigo, which forces this to run first.
		/// </summary>
		static Modulo()
		{
			cargar();
		}

		/// <summary>
		/// Contiene la lista de todos los Módulos que están definidos en la aplicación.
		/// </summary>
		public static Modulo[] Modulos
		{
			get
			{
				return m_modulos;
			}
		}
		/// <summary>
		/// Número de Módulos que están definidos en la aplicación.
		/// </summary>
		public static Int32 Count
		{
			get
			{
				if (m_modulos != null)
				{
					return m_modulos.Length;
				}
				else
				{
					return 0;
				}
			}
		}
		/// <summary>
		/// Módulo con el nombre pasado como parámetro.
		/// </summary>
		/// <param name="nombre">Nombre del módulo</param>
		/// <returns>Modulo que corresponde al nombre</returns>
		public static Modulo PorNombre(String nombre)
		{
			if (m_modulos == null)
			{
				return null;
			}

			Int32 contador;

			for (contador = 0; contador < m_modulos.Length; contador++)
			{
				// Compares against the translated name, so the same module is matched by different
				// strings under different UI cultures.
				if (m_modulos[contador].GetNombre() == nombre)
				{
					return m_modulos[contador];
				}
			}

			// A miss shows a message box before returning null; an empty array also ends here.
			CuadroMensajeBasico.Mostrar("Valor para Nombre de Modulo no valido");

			return null;
		}

		/// <summary>
		/// Devuelve el módulo que corresponde con el código pasado como parámetro.
		/// </summary>
		/// <param name="codigo">Código del módulo que se está buscando</param>
		/// <returns>Modulo que corresponde al código</returns>
		public static Modulo PorCodigo(String codigo)
		{
			Int32 contador;

			if (m_modulos == null)
			{
				return null;
			}

			for (contador = 0; contador < m_modulos.Length; contador++)
			{
				// Codes are compared exactly and case-sensitively; if two modules share a code,
				// the first in file order wins.
				if (m_modulos[contador].codigo == codigo)
				{
					return m_modulos[contador];
				}
			}

			CuadroMensajeBasico.Mostrar("Valor para Código de Modulo no valido");

			return null;
		}
		/// <summary>
		/// Devuelve un array con los nombres de todos los módulos.
		/// </summary>
		/// <returns>Un array de strings con los nombres de todos los módulos.</returns>
		public static String[] Nombres()
		{
			if (m_modulos == null)
			{
				return null;
			}
			
			Int32 contador;
			String[] nombres;
			
			// The result is parallel to Modulos and to Codigos: index i in each describes the same
			// module.
			nombres = new String[m_modulos.Length];
			
			for (contador=0; contador<m_modulos.Length; contador++)
			{
				nombres[contador] = m_modulos[contador].GetNombre();
			}
			
			return nombres;
		}
		/// <summary>
		/// Devuelve un array con los códigos de todos los módulos.
		/// </summary>
		/// <returns>Un array de strings con los códigos de todos los módulos.</returns>
		public static String[] Codigos()
		{
			if (m_modulos == null)
			{
				return null;
			}
			
			Int32 contador;
			String[] codigos;
			
			codigos = new String[m_modulos.Length];
			
			for (contador=0; contador<m_modulos.Length; contador++)
			{
				codigos[contador] = m_modulos[contador].codigo;
			}
			
			return codigos;
		}

    	private static void cargar()
		{
			DeSerializar();
		}
		
		private static void DeSerializar()
		{
			// Crear un nuevo contenedor
			ContenedorModulos contenedor = null;
			
			// Crear un serializador XML
			XmlSerializer serializador =
			    new XmlSerializer(typeof(ContenedorModulos));
			
			// Failures such as a missing file or malformed XML are only written to Trace, and
			// startup continues with no modules.
			try
			{
				String ruta;

				ruta = Ruta.Actual;
				
				// Opened read-only with FileShare.Read, so other readers can open the file at the
				// same time.
				FileStream fs = new FileStream(ruta + "\\Modulos.xml",
					FileMode.Open, FileAccess.Read, FileShare.Read);
				
				try
				{
					contenedor =
						(ContenedorModulos) serializador.Deserialize(fs);
				}
				finally
				{
					fs.Close();
				}
				
				// Assigned only after deserialization succeeds, so an exception leaves m_modulos
				// as it was.
				m_modulos = contenedor.Contenido;
				
			}
			catch (Exception e)
			{
				// registra el error
				Trace.Write(e.Message);
			}
		}	
	}
}
