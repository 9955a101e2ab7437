using System;
using System.Collections;
using System.Globalization;
using System.Security.Cryptography;
using System.Xml.Serialization;

namespace SeguridadNS
{
	/// <summary>
	/// Usuario.
	/// </summary>
	public class Usuario
	{
		/// <summary>
		/// El identificador único del usuario.
		/// </summary>
		public int IdUsuario;
		/// <summary>
		/// El nombre, o alias, del usuario.
		/// </summary>
		private string nombre;
		/// <summary>
		/// El nombre completo del usuario.
		/// </summary>
		private string nombreYApellidos;
		/// <summary>
		/// El puesto del usuario, si existe.
		/// </summary>
		private string puesto;
		/// <summary>
		/// La clave cifrada.
		/// </summary>
		public string Clave;
		/// <summary>
		/// La fecha de generación de la clave.
		/// </summary>
		public string Fecha;
		/// <summary>
		/// El texto que contiene toda la información asociada al 
		/// usuario que no sea estructurada.
		/// </summary>
		public Linea[] Descripcion;
		/// <summary>
		/// Si el usuario está activado o no.
		/// </summary>
		private bool activo;
		/// <summary>
		/// El identificador del grupo de usuarios del que forma parte.
		/// </summary>
		public int IdGrupo;
		/// <summary>
		/// Devuelve verdadero si la contraseña está caducada.
		/// </summary>
		/// <returns>Verdadero si la contraseña está caducada.</returns>
		public bool ContraCaducada()
		{
			return FechaCaducidad < DateTime.Now;
		}
		/// <summary>
		/// Genera la clave cifrada a partir de la clave en claro introducida.
		/// </summary>
		/// <param name="claveIntro">La clave de acceso introducida.</param>
		/// <returns>La clave cifrada.</returns>
		public string generarClaveCifrada(string claveIntro)
		{
			// La clave cifrada es la concatenación de los 
			// caracteres que han servido para generarla.
			string cadenaBase = Nombre + claveIntro + IdGrupo;
			byte[] bytesCadenaBase = new byte[cadenaBase.Length];

			// Convertimos cada carácter en un byte.
			// Es el formato que nos pide el algoritmo 
			// de generación de claves.
			int i;
			for (i=0; i < cadenaBase.Length; i++)
			{
				bytesCadenaBase[i] = (byte) cadenaBase[i];
			}

			// Este es el algoritmo de generación de claves
			// HAMC-SHA1.
			// SHA1 es el algoritmo de cálculo Hash utilizado,
			// HMAC es la técnica para realizar cálculo de 
            // hash de mensajes a través de una clave.
			HMACSHA1 generador = new HMACSHA1(
				System.Text.Encoding.ASCII.GetBytes("CLAVE_HMAC_PLACEHOLDER"));

			// Le mandamos el array de bytes para que nos lo genere
		    // la clave cifrada en forma de byte.
			byte[] claveEnBytes = generador.ComputeHash(bytesCadenaBase);

			// Como el hash puede ser mucho mayor a la longitud
			// de caracteres que nos interesa que tenga, se
			// realiza una reducción a los caracteres interesantes.
			// Nos interesan 25 caracteres y el carácter inicial
			// es la A.
			int codigoinicial = 65;
			int codigorango = 25;

			char[] cars = new char[claveEnBytes.Length];
			int b;
			int codigo;
			for (b=0; b<claveEnBytes.Length; b++)
			{
				codigo = claveEnBytes[b]*codigorango/256 + codigoinicial;
				cars[b] = (char) codigo;
			}
			string clavestring = new string(cars);

			return clavestring;
		}
		/// <summary>
		/// Constructor por defecto de la clase.
		/// </summary>
		public Usuario()
		{
			Activo = true;
		}
		/// <summary>
		/// Constructor completo de la clase.
		/// </summary>
		/// <param name="idUsuario">El indentificador único del
		/// usuario.</param>
		/// <param name="nombre">El alias del usuario.</param>
		/// <param name="nombreYApellidos">El nombre completo del
		/// usuario.</param>
		/// <param name="puesto">El puesto del usuario, si existe.</param>
		/// <param name="descripcion">Una descripción adicional del usuario.</param>
		/// <param name="grupo">El grupo de usuarios al que pertenece el
		/// usuario.</param>
		public Usuario(int idUsuario, string nombre, string nombreYApellidos,
			string puesto, string descripcion, int grupo) 
		{
			IdUsuario = idUsuario;
			Nombre = nombre;
			NombreYApellidos = nombreYApellidos;
			Puesto = puesto;
			Descripcion = Linea.LineasDeTexto(descripcion);
            IdGrupo = grupo;
			Activo = true;
			Fecha = DateTime.Now.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture);
		}
		/// <summary>
		/// Propiedad del Nombre del usuario.
		/// </summary>
		public string Nombre {
			get { 
				return nombre;
			}
			set {
				nombre = value; 
			}
		}

		/// <summary>
		/// Propiedad del nombre y apellidos completos del usuario.
		/// </summary>
		public string NombreYApellidos {
			get {
				return nombreYApellidos;
			}
			set
			{
				nombreYApellidos = value;
			}
		}
		/// <summary>
		/// Propiedad del puesto del usuario.
		/// </summary>
		public string Puesto {
			get {
				return puesto;
			}
			set {
				puesto = value; 
			}
		}
		/// <summary>
		/// Devuelve toda la información de la descripción concatenada
		/// como secuencia de caracteres.
		/// </summary>
		[XmlIgnore]
		public string DescripcionCompleta {
			get {
				string texto = "";
				foreach (Linea l in Descripcion)
				{
					texto = texto + l.Contenido + "\r\n";
				}
				return texto;       
			}					
		}
		/// <summary>
		/// Devuelve si el usuario está activado o no.
		/// </summary>
		public bool Activo {
			get {
				return activo;
			}
			set {
				activo = value;
			}
		}
		/// <summary>
		/// Devuelve el código del usuario.
		/// </summary>
		[XmlIgnore]
		public string Codigo
		{
			get
			{
				return "U" + IdUsuario;
			}
		}
		/// <summary>
		/// Devuelve la fecha de expiración de la contraseña.
		/// </summary>
		[XmlIgnore]
		public DateTime FechaCaducidad
		{
			get
			{
				return getFechaGeneracionClave().AddMonths(3);
			}
		}
		private DateTime getFechaGeneracionClave()
		{
			DateTime d = DateTime.Now;
			try
			{
				d = DateTime.ParseExact(Fecha, "dd-MM-yyyy",
					CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
			}
			return d;
		}
		/// <summary>
		/// Devuelve a qué grupo de usuarios pertenece el usuario.
		/// </summary>
		/// <returns>El grupo del usuario.</returns>
		public GrupoUsuarios Grupo()
		{
			return RepositorioSeguridad.GrupoPorId(IdGrupo);
		}

		/// <summary>
		/// Asigna al usuario a un grupo de usuarios.
		/// </summary>
		/// <param name="g">El grupo al que se va a asignar.</param>
		public void AsignarAGrupo(GrupoUsuarios g)
		{
			IdGrupo = g.IdGrupo;
		}

		/// <summary>
		/// Lee el fichero de usuarios de la aplicación y genera un 
		/// listado formateado de líneas para que cada línea ocupe
		/// una línea de texto.
		/// Las líneas se corresponden con cada usuario.
		/// </summary>
		/// <returns>El array de cadenas con el listado.</returns>
		public static string[] LeerFicheroUsuarios()
		{
			ArrayList lineasListado = new ArrayList();
			lineasListado.Add(generarCabeceraListadoUsuarios());
			foreach (Usuario u in RepositorioSeguridad.Usuarios)
			{
				lineasListado.Add(formatearLineaUsuario(u));
			}
			return (string[])lineasListado.ToArray(typeof(string));
		}


		private static string generarCabeceraListadoUsuarios()
		{
			return String.Format("{0,-20} {1,-40} {2,-30} {3,-12} {4,-10}",
			"ALIAS", "NOMBRE COMPLETO", "PUESTO", "ACTIVADO", 
				"FECHA CADUCIDAD CONTRASEÑA");
		}

		private static string formatearLineaUsuario(Usuario u)
		{
			string aliastxt = u.Nombre;
			string nombretxt = u.NombreYApellidos;
			string puestotxt = u.Puesto ?? "";
			string fechatxt = u.FechaCaducidad.ToShortDateString();
			string activadotxt = "ACTIVADO";
			if (!u.Activo)
				activadotxt = "DESACTIVADO";
			if (aliastxt.Length > 20)
			{
				aliastxt = aliastxt.Substring(0, 17) + "...";
			}
			if (nombretxt.Length > 40)
			{
				nombretxt = nombretxt.Substring(0, 37) + "...";
			}
			if (puestotxt.Length > 30)
			{
				puestotxt = puestotxt.Substring(0, 27) + "...";
			}
			if (fechatxt.Length > 10)
			{
				fechatxt = fechatxt.Substring(0, 10);
			}
			if (activadotxt.Length > 12)
			{
				activadotxt = activadotxt.Substring(0, 12);
			}
			return String.Format("{0,-20} {1,-40} {2,-30} {3,-12} {4,-10}",
				aliastxt, nombretxt, puestotxt, activadotxt, fechatxt);
		}
	}
}
