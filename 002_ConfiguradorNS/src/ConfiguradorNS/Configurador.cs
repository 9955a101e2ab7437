/*
 * Holds the program's settings as one static Configuracion object. It is read lazily from
 * Configuracion.xml in the program folder the first time the property is read, and the file is
 * rewritten each time a new value is assigned. Saving shortens the three folder paths to tokens
 * for the file and then expands them again, and loading expands them, so code reading the property
 * sees full paths. When the file cannot be read, built-in defaults under the program folder are
 * used and CargaValoresDefecto becomes true.
 */
using System;
using System.Diagnostics;
using System.Xml;
using System.Xml.Serialization;

namespace ConfiguradorNS
{
	public class Configurador
	{
		/// <summary>
		///	 Caracteristica especial para avisar a los objetos del cambio de configuración en runtime
		/// </summary>
		public static event GlobalesNS.CambioConfiguracion eventoCambioConfiguracion;
		static private void Actualizar()
		{
			Configurador configurador = new Configurador();
			// Each notification passes a newly created Configurador as the sender, not a shared
			// instance.
			if (eventoCambioConfiguracion != null)
				eventoCambioConfiguracion(configurador, new EventArgs());
		}

		protected Configurador()
		{

		}

		static Configurador()
		{
		}

		/// <summary>
		/// Stays false until a load falls back to defaults, and a later successful load sets it
		/// back to false.
		/// </summary>
		static bool cargaValoresDefecto = false;
		public static bool CargaValoresDefecto
		{
			get
			{
				return cargaValoresDefecto;
			}
		}

		static private Configuracion m_configuracion=null;

		public static Configuracion Configuracion
		{
			get
			{
				if ( m_configuracion == null )
				{
					cargar();
				}					
				return m_configuracion;
			}
			set
			{
				// A null value is only traced and then ignored, so the cached settings and the
				// file keep their previous content.
				if ( value != null )
				{
					m_configuracion = value;
					guardar();
					Actualizar();
				}
				else
				{
					Trace.Write("Se ha intentando asignar null a la propiedad Configuracion del componente Configurador");
				}
			}
		}

		private static void guardar()
		{	
			Serializar();
		}

		private static void cargar()
		{
			ActualizaConfigurador.Actualizar();
			DeSerializar();
		}

		private static void Serializar()
		{
			System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(Configuracion));
			System.IO.FileStream fs = null;
			try
			{
				String	rutaConfiguracion = GlobalesNS.Ruta.Actual;
				// FileMode.Create overwrites any existing file from scratch.
				fs = new System.IO.FileStream (rutaConfiguracion+"\\Configuracion.xml",
					System.IO.FileMode.Create);

				// Tokens go only into the file; the expand calls after the stream is closed put
				// the full paths back into the shared object, also when the save fails, and the
				// failure then reaches the caller.
				m_configuracion.General.RutaEmpresas = TraductorRuta.ContraerRutaConfiguracion(m_configuracion.General.RutaEmpresas);
				m_configuracion.General.RutaPlantillas = TraductorRuta.ContraerRutaConfiguracion(m_configuracion.General.RutaPlantillas);
				m_configuracion.General.RutaBaseCarpetaAyuda = TraductorRuta.ContraerRutaConfiguracion(m_configuracion.General.RutaBaseCarpetaAyuda);

				ser.Serialize(fs, m_configuracion);
			}
			finally
			{
				if (fs != null)
					fs.Close ();

				m_configuracion.General.RutaEmpresas = TraductorRuta.ExpandirRutaConfiguracion(m_configuracion.General.RutaEmpresas);
				m_configuracion.General.RutaPlantillas = TraductorRuta.ExpandirRutaConfiguracion(m_configuracion.General.RutaPlantillas);
				m_configuracion.General.RutaBaseCarpetaAyuda = TraductorRuta.ExpandirRutaConfiguracion(m_configuracion.General.RutaBaseCarpetaAyuda);
			}
		}
                                       
		private static void DeSerializar()
		{
			System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(Configuracion));
			System.IO.FileStream fs = null;
			try
			{
				String	rutaConfiguracion = GlobalesNS.Ruta.Actual;
				fs = new System.IO.FileStream (rutaConfiguracion+"\\Configuracion.xml",
					System.IO.FileMode.Open,
					System.IO.FileAccess.Read,
					System.IO.FileShare.Read);

				m_configuracion = (Configuracion)ser.Deserialize (fs);

				m_configuracion.General.RutaEmpresas = TraductorRuta.ExpandirRutaConfiguracion(m_configuracion.General.RutaEmpresas);
				m_configuracion.General.RutaPlantillas = TraductorRuta.ExpandirRutaConfiguracion(m_configuracion.General.RutaPlantillas);
				m_configuracion.General.RutaBaseCarpetaAyuda = TraductorRuta.ExpandirRutaConfiguracion(m_configuracion.General.RutaBaseCarpetaAyuda);

				cargaValoresDefecto = false;
			}
			catch (System.Exception)
			{
				cargaValoresDefecto = true;

				// Every failure ends up here, including a missing or malformed file. The defaults
				// are kept in memory and are not written to disk by this method.
				m_configuracion = new Configuracion(
											TraductorRuta.ExpandirRutaConfiguracion("%RUTAAPLICACION%\\Datos GestPeople\\Empresas"),
											TraductorRuta.ExpandirRutaConfiguracion("%RUTAAPLICACION%\\Datos GestPeople\\Plantillas"),
											TraductorRuta.ExpandirRutaConfiguracion("%RUTAAPLICACION%\\Ayuda GestPeople"),
											"Media","GestPeople",true);
			}
			finally
			{
				if (fs != null)
					fs.Close ();
			}
		}
	}
}
