/*
 * Looks up interface texts by tag in the TraduccionesGlobales resources of this assembly. It also
 * maps the current thread's UI culture to a file suffix and to an Idiomas value. Traducir and
 * TraducirControl share one ResourceManager, which the static constructor creates once. Sufijo and
 * IdiomaActivo read Thread.CurrentThread.CurrentUICulture on every call, so they follow whatever
 * culture the calling thread has at that moment.
 */
using System;
using System.Text;
using System.Resources;
using System.Reflection;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using GlobalesNS;

namespace GlobalesNS
{
	/// <summary>
	/// Traduce un string de un idioma a otro
	/// </summary>
	public class Traductor
	{
		/// <summary>
		/// Recursos importados de los archivos recurso
		/// </summary>
		public static ResourceManager recursos;

		static Traductor()
		{
			// Created once, before the first use of any Traductor member; every translation in the
			// application goes through this single instance.
			recursos = new ResourceManager(
				"GlobalesNS.TraduccionesGlobales",
				Assembly.GetExecutingAssembly());
		}
		
		/// <summary>
		/// Dado un tag, devuelve el texto traducido.
		/// </summary>
		/// <param name="texto">El tag del texto a traducir</param>
		/// <returns>El texto traducido</returns>
		public static string Traducir(string texto)
		{
			String traduccion;
			
			// GetString resolves against the calling thread's CurrentUICulture and falls back to
			// the neutral resources; a tag with no entry anywhere yields null.
			traduccion = recursos.GetString(texto);
			
			return traduccion;
		}
		
		/// <summary>
		/// Traduce el texto de un control, si este tiene seleccionado un TAG valido.
		/// Los controles de usuario tambien pueden tener seleccionado un tag.
		/// </summary>
        /// <param name="c">El control Windows Forms a traducir</param>
		public static void TraducirControl(System.Windows.Forms.Control c)
		{
			// An empty Text means the control carries no tag and is left unchanged; any other Text
			// is used as the lookup key and replaced by its translation, if the tag has one.
			if (c.Text == "")
			{
				return;
			}
			
			String traduccion = Traducir(c.Text);
			if (traduccion != null)
			{
				c.Text = traduccion;
			}
		}
		
		/// <summary>
		/// Sufijo que corresponde al idioma seleccionado.
		/// En espaöol el sufijo es vacio
		/// </summary>
		public static string Sufijo
		{
			get
			{
				Thread t;
				String sufijo;
				
				t = Thread.CurrentThread;
				
				CultureInfo ci;
				
				ci = t.CurrentUICulture;
				
				// Only the two-letter language code counts, so es-ES and es-MX both give an empty
				// suffix and en-US gives "_en".
				if (ci.TwoLetterISOLanguageName=="en")
				{
					sufijo = "_en";
				}
				else if (ci.TwoLetterISOLanguageName=="ca")
				{
					sufijo = "_ca";
				}
				else if (ci.TwoLetterISOLanguageName=="es")
				{
					sufijo = "";
				}
				else
				{
					// Any other language shows a message box and yields null instead of a suffix,
					// so callers must be ready for null.
					CuadroMensajeBasico.Mostrar("Idioma no soportado");					
					
					return null;
				}
				
				return sufijo;
			}
		}

		/// <summary>
		/// Devuelve el idioma usado en la aplicación
		/// </summary>
		/// <returns>Enumerado de idioma</returns>
		public static Idiomas IdiomaActivo
		{
			get
			{
				Thread t;
				Idiomas idioma;

				t = Thread.CurrentThread;

				CultureInfo ci;

				ci = t.CurrentUICulture;

				// Uses the same checks as Sufijo, so for one culture the suffix and the enum value
				// always agree.
				if (ci.TwoLetterISOLanguageName == "en")
				{
					idioma = Idiomas.INGLES;
				}
				else if (ci.TwoLetterISOLanguageName == "ca")
				{
					idioma = Idiomas.CATALAN;
				}
				else if (ci.TwoLetterISOLanguageName == "es")
				{
					idioma = Idiomas.ESPAÑOL;
				}
				else
				{
					CuadroMensajeBasico.Mostrar("Idioma no soportado");

					// An unsupported language gives SINESTABLECER after the message box, the same
					// case in which Sufijo returns null.
					return Idiomas.SINESTABLECER;
				}

				return idioma;
			}

		}
	}
}
