/*
 * Incidencia keeps an audit trail of data events as fixed-width text lines in "Seg.txt" in the
 * working directory. The three-argument constructor records a live event, stamping it with the
 * current user and time. ReportarIncidencia formats the event and appends it to the file.
 * LeerIncidenciasFicheroSeguridad reads the file back. It cuts each line at the same column
 * offsets the writer used and rebuilds the events through the string constructor, which maps the
 * texts back to a type, a user and a date. The file restarts with just a header once it grows past
 * 64000 bytes.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace SeguridadNS
{
	public class Incidencia
	{
		private string codigoEmpresa;
		private TipoIncidencia tipoIncidencia;
		private Usuario usuario;
		private string nombreYApellidosUsuario;
		private DateTime fecha;
		private DateTime hora;
		private object datos;

		public DateTime GetFecha()
		{
			return fecha;
		}

		public TipoIncidencia GetTipoIncidencia() {
			return tipoIncidencia;
		}

		/// <summary>
		/// The position of each name must equal the numeric value of its TipoIncidencia, because
		/// TextoTipoIncidencia indexes by the enum cast to int. The string constructor turns a
		/// matched index back into the enum.
		/// </summary>
		private static string[] nombresIncidencias =
		{
			"Nuevo Empleado", "Modificar Empleado",
			"Eliminar Empleado", "Nueva Asignación de empleado a puesto",
			"Modificacion Asignación de empleado a puesto",
			"Eliminar Asignación de empleado a puesto",
			"Nuevo Histórico Empleado",
			"Modificación Histórico Empleado",
			"Nueva Evaluación", "Eliminar Evaluación",
			"Nueva Empresa", "Eliminar Empresa",
			"Guardar Base de datos", "Restauración de Base de datos"
		};

		public string CodigoEmpresa {
			get {
				return codigoEmpresa;
			}
		}

		public string TextoTipoIncidencia {
			get {
				return nombresIncidencias[(int)tipoIncidencia];
			}
		}

		/// <summary>
		/// Only events rebuilt from the file whose name matched no user have a null usuario. In
		/// that case the raw name read from the file is shown.
		/// </summary>
		public string NombreYApellidosUsuario {
			get {
				if (usuario == null)
				{
					return nombreYApellidosUsuario;
				}
				else
				{
					return usuario.NombreYApellidos;
				}
			}
		}
		public string TextoFecha
		{
			get {
				return fecha.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture);
			}
		}
		public string TextoHora
		{
			get {
				return hora.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
			}
		}
		public string Datos {
			get {
				// Throws NullReferenceException if the event was created with null data.
				return datos.ToString();
			}
		}

		public Incidencia(string codigoEmpresa1,
			TipoIncidencia tipoIncidencia1, object datos1)
		{
			codigoEmpresa = codigoEmpresa1;
			tipoIncidencia = tipoIncidencia1;
			usuario = RepositorioSeguridad.UsuarioActual();
			// Both fields take the current moment: only the date part of fecha and the time part
			// of hora are ever formatted.
			fecha = DateTime.Now;
			hora = DateTime.Now;
			datos = datos1;
		}

		public Incidencia(string codigoEmpresa1,
			string tipoIncidencia1, string usuario1, string fecha1,
			string hora1, string datos1)
		{
			codigoEmpresa = codigoEmpresa1;
			bool encontrado = false;
			// If no name matches, tipoIncidencia keeps its default of 0, which maps to the first
			// name.
			for (int i=0; i<nombresIncidencias.Length; i++)
			{
				// El fichero guarda los 40 primeros caracteres del nombre
				string nombre = nombresIncidencias[i].Length > 40 ? nombresIncidencias[i].Substring(0, 40) : nombresIncidencias[i];
				if (nombre.Trim() == tipoIncidencia1)
				{
					tipoIncidencia = (TipoIncidencia) i;
					encontrado = true;
					break;
				}
			}
			if (!encontrado)
			{
				Trace.TraceError("No se ha convertido a tipo de incidencia correctamente");
			}

			// A name longer than 40 characters was stored cut to 37 characters plus "...". Such a
			// name will not match, so the text is kept as it was read.
			usuario = RepositorioSeguridad.UsuarioPorNombreCompleto(usuario1);
			if (usuario == null)
			{
				nombreYApellidosUsuario = usuario1;
			}

			// An unreadable date or time falls back to the current moment, so a damaged line still
			// yields an event.
			try {
				fecha = DateTime.ParseExact(fecha1, "dd-MM-yyyy", CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				Trace.TraceError("Error al convertir a fecha");
				fecha = DateTime.Now;
			}

			try
			{
				hora = DateTime.ParseExact(hora1, "HH:mm:ss", CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				Trace.TraceError("Error al convertir a hora");
				hora = DateTime.Now;
			}

			datos = datos1;
		}

		private static string formatearLineaIncidencia(
			Incidencia inc)
		{
			return formatearLineaIncidencia(
				   inc.codigoEmpresa, inc.TextoTipoIncidencia, inc.TextoFecha,
				   inc.TextoHora, inc.NombreYApellidosUsuario,
				   inc.datos.ToString());
		}

		private static string formatearLineaIncidencia(string empresa,
			string tipoIncidencia, string fecha, string hora,
			string usuario, string datos)
		{
			string empresatxt = empresa;
			string incidenciatxt = tipoIncidencia;
			string fechatxt = fecha;
			string horatxt = hora;
			string usuariotxt = usuario;
			string datostxt = datos;
			// Columns are padded to 30, 40, 10, 8 and 40 characters, each followed by one space.
			// So they start at offsets 0, 31, 72, 83, 92 and 133, which are the offsets the reader
			// cuts at. Company and user text is shortened to 27 or 37 characters plus "..." so
			// that it fits.
			if (empresatxt.Length > 30)
			{
				empresatxt = empresatxt.Substring(0, 27) + "...";
			}
			if (incidenciatxt.Length > 40)
			{
				incidenciatxt = incidenciatxt.Substring(0, 40);
			}
			if (fechatxt.Length > 10)
			{
				fechatxt = fechatxt.Substring(0, 10);
			}
			if (horatxt.Length > 8)
			{
				horatxt = horatxt.Substring(0, 8);
			}
			if (usuariotxt.Length > 40)
			{
				usuariotxt = usuariotxt.Substring(0, 37) + "...";
			}
			return String.Format("{0,-30} {1,-40} {2,-10} {3,-8} {4,-40} {5}",
				empresatxt, incidenciatxt, fechatxt, horatxt, usuariotxt, datostxt);
		}

		/// <summary>
		/// Returns null if opening fails. Otherwise the caller owns the writer and must close it.
		/// </summary>
		private static TextWriter abrirFicheroSeguridad()
		{
			TextWriter sw = null;
			try {
				if (File.Exists("Seg.txt"))
				{
					FileInfo fi = new FileInfo("Seg.txt");
					if (fi != null)
					{
						if (fi.Length > 64000)
						{
							// Opening without append overwrites the file, so every earlier entry
							// is lost and only a new header remains.
							sw = new StreamWriter("Seg.txt");
							sw.WriteLine(formatearLineaIncidencia("EMPRESA",
								"TIPO INCIDENCIA", "FECHA", "HORA",
								"USUARIO", "DATOS"));							
							sw.Flush();
						}
						else
						{
							sw =new StreamWriter("Seg.txt", true);
						}
					}
				}
				// This branch is reached only when the file is missing. After the size check above
				// the file exists, so this is skipped.
				if (!File.Exists("Seg.txt"))
				{
					sw = new StreamWriter("Seg.txt");
					sw.WriteLine(formatearLineaIncidencia("EMPRESA",
						"TIPO INCIDENCIA", "FECHA", "HORA",
						"USUARIO", "DATOS"));							
					sw.Flush();
				}
			}
			catch (Exception)
			{
				Trace.TraceError("No se ha abrir el fichero de incidencias");
			}

			return sw;
		}
		
		/// <summary>
		/// Opens, writes and closes the file on each call. Errors are traced rather than thrown.
		/// </summary>
		public static void ReportarIncidencia(Incidencia inc)
		{
			try {
				TextWriter sw = abrirFicheroSeguridad();
				if (sw != null)
				{
					sw.WriteLine(formatearLineaIncidencia(inc));
					sw.Close();
				}				
			}
			catch (Exception)
			{
				Trace.TraceError("Error al crear reporte de incidencia");
			}
		}
		public static Incidencia[] LeerIncidenciasFicheroSeguridad()
		{
			ArrayList lista = new ArrayList();
			String[] lineas = LeerFicheroSeguridad();
			// Starts at 1 to skip the header line. Every line the writer produces is at least 133
			// characters long, so Substring(133) yields an empty string when there is no data. A
			// shorter line would throw.
			for (int i=1; i<lineas.Length; i++)
			{
				String empresa = lineas[i].Substring(0, 30).Trim();
				String tipoIncidencia = lineas[i].Substring(31, 40).Trim();
				String fecha = lineas[i].Substring(72, 10).Trim();
				String hora = lineas[i].Substring(83, 8).Trim();
				String usuario = lineas[i].Substring(92, 40).Trim();
				String datos = lineas[i].Substring(133).Trim();
				Incidencia inc = new Incidencia(empresa,
					tipoIncidencia, usuario, fecha, hora, datos);
				lista.Add(inc);
			}
			return (Incidencia[])lista.ToArray(typeof(Incidencia));
		}

		public static String[] LeerFicheroSeguridad()
		{
			ArrayList lineasFichero = new ArrayList();
			TextReader sr = null;
			if (File.Exists("Seg.txt"))
			{
				// Detects the encoding from any byte order mark. If the file is absent, an empty
				// array is returned.
				sr = new StreamReader("Seg.txt", true);
				String linea;
				while ((linea = sr.ReadLine()) != null)
				{
					lineasFichero.Add(linea);
				}
				sr.Close();
			}
			return (String[])lineasFichero.ToArray(typeof(String));
		}
	}
}
