/*
 * Upgrades the configuration file beside the program, in place, from the first format to the
 * second. Actualizar asks detectarVersionExistente which format the file is in. Only when the
 * answer is 1 does it reload the file, add a Version element holding 2 and an empty Empleados
 * element under the root in the file's namespace, and save it back. Every other answer leaves the
 * file untouched, and failures are only traced.
 */
using System;
using GlobalesNS;
using System.Diagnostics;
using System.Xml;
using System.Xml.XPath;

namespace ConfiguradorNS
{
	internal class ActualizaConfigurador
	{
		/// <summary>
		/// Returns 1 when the root has no Version child and 2 when that child reads "2". Returns 0
		/// on an XPath error. Returns -1 for any other version text, or when the file cannot be
		/// loaded, for example because it is missing.
		/// </summary>
		private static int detectarVersionExistente()
		{
			try
			{				
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.XmlResolver = null;
				xmlDocument.Load(Ruta.Actual + "\\Configuracion.xml");
			
				XmlNamespaceManager namespaceManager = new XmlNamespaceManager(xmlDocument.NameTable);
				namespaceManager.AddNamespace("df", "http://www.solravik.com");				
				XmlNode xmlNode = xmlDocument.SelectSingleNode("df:Configuracion/df:Version", namespaceManager);

				if (xmlNode == null)
					return 1;
				
				if (xmlNode.InnerText == "2")
					return 2;	
				
				return -1;
			}
			catch (XPathException xPathException)
			{
				Trace.TraceError(xPathException.Message);
				return 0;
			}
			catch (Exception exception)
			{
				Trace.TraceError(exception.Message);
				return -1;
			}
		}

		public static void Actualizar()
		{
			try
			{
				int version = detectarVersionExistente();
				
				if (version == 2)
				{
					Trace.TraceInformation("Fichero de configuración ya esta actualizado a versión 2");
					return;
				}

				if (version == 1)
				{
				
					XmlDocument xmlDocument = new XmlDocument();
					xmlDocument.XmlResolver = null;
					xmlDocument.Load(Ruta.Actual + "\\Configuracion.xml");
			
					XmlNamespaceManager namespaceManager = new XmlNamespaceManager(xmlDocument.NameTable);
					namespaceManager.AddNamespace("df", "http://www.solravik.com");				
			
					XmlNode xmlNode = xmlDocument.SelectSingleNode("df:Configuracion", namespaceManager);

					XmlElement version2 = xmlDocument.CreateElement("Version", "http://www.solravik.com");   
		
					version2.InnerText = "2";

					xmlNode.AppendChild(version2);	

					XmlElement empleados = xmlDocument.CreateElement("Empleados", "http://www.solravik.com");	

					xmlNode.AppendChild(empleados);	

					xmlDocument.Save(Ruta.Actual + "\\Configuracion.xml");
				}
			}			
			catch (Exception exception)
			{
				Trace.TraceError(exception.Message);
			}
		}
	}
}
