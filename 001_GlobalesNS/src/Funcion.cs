/*
 * Extends the module catalogue with functions, read from Funciones.xml beside the assembly; each
 * function belongs to a module and can point to child functions. The static constructor
 * deserializes a flat array and then links it into a tree. It resolves CodigoModuloRaiz through
 * Modulo.PorCodigo and each entry of CodigoFuncionesHija through Funcion.PorCodigo, filling the
 * XmlIgnore reference fields. The XML holds only codes, so the object links exist only in memory
 * after loading. The static lookups hide Modulo's versions with new: Funcion.PorCodigo searches
 * functions, while Modulo.PorCodigo still searches modules.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;
using GlobalesNS;

using System.Windows.Forms;

namespace GlobalesNS
{
	/// <summary>
	/// Función en la aplicación. Una función puede estar formada por una o varias transacciónes.
	/// </summary>
	public class Funcion : Modulo
	{
		/// <summary>
		/// Módulo al que pertenece la función
		/// </summary>
		[XmlIgnore]
		public Modulo ModuloRaiz;
		/// <summary>
		/// Código del módulo al que pertenece la función
		/// </summary>
		public String CodigoModuloRaiz;
		/// <summary>
		/// Conjunto de funciones de las que depende
		/// </summary>
		[XmlIgnore]
		public Funcion[] FuncionesHija;
		/// <summary>
		/// Códigos de las funciones de las que depende
		/// </summary>
		public String[] CodigoFuncionesHija;
		/// <summary>
		/// Los módulos se organizan en forma de árbol con una raiz y funciones hijas de ella.
		/// Esta propiedad indica si la función es la raiz de todas las demás.
		/// </summary>
		public Boolean EsRaiz;
		
		/// <summary>
		/// Flat list of every function in file order; the ModuloRaiz and FuncionesHija links point
		/// into this array and into the module list. Empty when Funciones.xml could not be read.
		/// </summary>
		private static Funcion[] m_funciones = new Funcion[0];

		/// <summary>
		/// Constructor
		/// </summary>
		protected Funcion()
		{
		}
		
		/// <summary>
		/// Devuelve el nombre localizado de la función
		/// </summary>
		/// <returns>Nombre de la función</returns>
		public override String GetNombre()
		{
			String nombre;
			
			// With codigo "F1" the tag becomes "NOMBREFUNCIONF1", kept apart from the NOMBREMODULO
			// tags used by Modulo.
			nombre = Traductor.Traducir("NOMBREFUNCION" + this.codigo);
			
			return nombre;
		}
		
		/// <summary>
		/// Devuelve descripción localizada de la funcion
		/// </summary>
		/// <returns>Descripción de la función</returns>
		public override String GetTip()
		{
			String tip;
			
			tip = Traductor.Traducir("TIPFUNCION" + this.codigo);
			
			return tip;
		}

		/// <summary>
		/// Devuelve la función en formato de cadena de caracteres.
		/// </summary>
		public override string ToString()
		{
			// Code and translated name on separate lines, for example "F1\n" followed by the
			// translated name.
			return codigo + "\n" + GetNombre();
		}
				

		/// <summary>
		/// Runs cargar once, on the first use of a static Funcion member; the lookups below rely on
		/// it having filled m_funciones.
		/// </summary>
		static Funcion()
		{
			cargar();
		}
		
		/// <summary>
		/// Selects the functions whose ModuloRaiz is this very instance, compared by reference, in
		/// file order; a module with no functions gives an empty array, not null.
		/// </summary>
		public static Funcion[] Funciones(Modulo m)
		{
			List<Funcion> lista = new List<Funcion>();
			Int32 contador;
			
			for (contador=0; contador<m_funciones.Length; contador++)
			{
				if (m_funciones[contador].ModuloRaiz == m)
				{
					lista.Add(m_funciones[contador]);
				}
			}
			
			return lista.ToArray();
		}
		
		/// <summary>
		/// Número de funciones que están definidos en la aplicación.
		/// </summary>
		public new static Int32 Count
		{
			get
			{
				// Zero when Funciones.xml could not be read.
				return m_funciones.Length;
			}
		}
		/// <summary>
		/// Función con el nombre pasado como parámetro.
		/// </summary>
		/// <param name="nombre">Nombre de la función</param>
		/// <returns>Funcion que corresponde al nombre</returns>
		public static new Funcion PorNombre(String nombre)
		{
			Int32 contador;
			for (contador=0; contador<m_funciones.Length; contador++)
			{
				// Matches the translated name in the current UI culture.
				if (m_funciones[contador].GetNombre() == nombre)
				{
					return m_funciones[contador];
				}
			} 

			CuadroMensajeBasico.Mostrar("Valor para Nombre de Modulo no valido");
			
			return null;		
		}
		/// <summary>
		/// Devuelve la función que corresponde con el código pasado como parámetro.
		/// </summary>
		/// <param name="codigo">Código de la función que se está buscando</param>
		/// <returns>Funcion que corresponde al código</returns>
		public static new Funcion PorCodigo(String codigo)
		{
			Int32 contador;
			for (contador=0; contador<m_funciones.Length; contador++)
			{
				// The first function whose code is exactly equal wins; during linking, a miss
				// shows a message box and leaves a null slot in FuncionesHija.
				if (m_funciones[contador].codigo == codigo)
				{
					return m_funciones[contador];
				}
			} 

			CuadroMensajeBasico.Mostrar(codigo + " no valido para Codigo de Modulo");
			
			return null;		
		}
		/// <summary>
		/// Devuelve un array con los nombres de todas las funciones.
		/// </summary>
		/// <returns>Un array de strings con los nombres de todas las funciones.</returns>
		public static new String[] Nombres()
		{
			Int32 contador;
			String[] nombres;
			
			// Parallel to Codigos: index i of both arrays refers to the same function.
			nombres = new String[m_funciones.Length];
			
			for (contador=0; contador<m_funciones.Length; contador++)
			{
				nombres[contador] = m_funciones[contador].GetNombre();
			}
			
			return nombres;
		}
		/// <summary>
		/// Devuelve un array con los códigos de todos las funciones.
		/// </summary>
		/// <returns>Un array de strings con los códigos de todos las funciones.</returns>
		public static new String[] Codigos()
		{
			Int32 contador;
			String[] codigos;
		
			codigos = new String[m_funciones.Length];
			
			for (contador=0; contador<m_funciones.Length; contador++)
			{
				codigos[contador] = m_funciones[contador].codigo;
			}
			
			return codigos;
		}

		private static void cargar()
		{	
			try
			{
				Int32 bucle2;
				
				DeSerializar();
				
				// Linking runs only after DeSerializar has filled the whole array, so a child may
				// appear before or after its parent in the file.
				foreach (Funcion f in m_funciones)
				{
					// An unknown module code gives null here after a message box, and that
					// function then matches no module in Funciones(m).
					f.ModuloRaiz = Modulo.PorCodigo(f.CodigoModuloRaiz);
					
					// Functions without child codes keep FuncionesHija null rather than an empty
					// array.
					if (f.CodigoFuncionesHija != null)
					{
						f.FuncionesHija = new Funcion[f.CodigoFuncionesHija.Length];
						
						for (bucle2=0; bucle2<f.CodigoFuncionesHija.Length; bucle2++)
						{
							// For example, codes {"A","B"} give a two-element array holding those
							// Funcion objects in the same order.
							f.FuncionesHija[bucle2] = Funcion.PorCodigo(f.CodigoFuncionesHija[bucle2]);
						}
					}					
				}
				
				
			}
			catch (Exception e)
			{
				// Any exception is only traced; functions linked before the failure keep their
				// links.
				Trace.Write(e.Message);
			}
		}

    	private static void cargar2()
		{
			DeSerializar();
		}
		
		private static void DeSerializar()
		{
			// Crear un nuevo contenedor
			ContenedorFunciones contenedor = null;
			
			// Crear un serializador XML
			XmlSerializer serializador =
			    new XmlSerializer(typeof(ContenedorFunciones));
			
			try
			{
				String ruta;
				
				ruta = Ruta.Actual;
				
				// Opened read-only and shared for reading, in the same way as the module file.
				FileStream fs = new FileStream(ruta + "\\Funciones.xml",
					FileMode.Open, FileAccess.Read, FileShare.Read);
				
				try
				{
					contenedor =
						(ContenedorFunciones) serializador.Deserialize(fs);
				}
				finally
				{
					fs.Close();
				}
				
				// Set only on success, so a failed read leaves the array empty.
				m_funciones = contenedor.Contenido;
				
			}
			catch (Exception e)
			{
				// registra el error
				Trace.Write(e.Message);
			}
		}
		
		/// <summary>
		/// Writes the in-memory functions back to Funciones.xml through Serializar.
		/// </summary>
		private static void grabar()
		{
			Serializar();
		}

		private static void Serializar()
		{
			// Only the serializable fields are written; ModuloRaiz and FuncionesHija carry
			// XmlIgnore, so the links are rebuilt from the codes on the next load.
			ContenedorFunciones contenedor = new ContenedorFunciones();
			// Inicializar la lista del contenedor para que referencie la lista a serializar
			contenedor.Contenido = m_funciones;

			// Crear el serializador XML
			XmlSerializer serializador =
			    new XmlSerializer(typeof(ContenedorFunciones));

			try
			{
				String ruta;

				// FileMode.Create replaces any existing Funciones.xml.
				ruta = Ruta.Actual;

				// Crear un FileStream para escribir el documento XML
				FileStream writer = new FileStream(ruta + "\\Funciones.xml", FileMode.Create);

				// Serializar el objeto
				try
				{
					serializador.Serialize(writer, contenedor);
				}
				finally
				{
					writer.Close();
				}

			}
			catch (Exception e)
			{
				// registra el error y lo pasa a quien llama
				Trace.Write(e.Message);
				throw;
			}

		}
	}

	/// <summary>
	/// The root element name and namespace must match those in Funciones.xml for deserialization to
	/// succeed.
	/// </summary>
	[XmlRoot("ContenedorFunciones", Namespace = "http://www.solravik.com")]
	public class ContenedorFunciones
	{
		/// <summary>
		/// Each entry is read as a Funcion, including the codigo, imagen and pmin fields it
		/// inherits from Modulo.
		/// </summary>
		public Funcion[] Contenido;
	}

	/// <summary>
	/// Clase para serializar los módulos
	/// </summary>
	[XmlRoot("ContenedorModulos", Namespace = "http://www.solravik.com")]
	public class ContenedorModulos
	{
		/// <summary>
		/// Declared type of the entries read from Modulos.xml.
		/// </summary>
		public Modulo[] Contenido;
	}

}
