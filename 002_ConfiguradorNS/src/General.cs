/*
 * Plain data classes that XmlSerializer writes to and reads from the configuration file.
 * Configuracion is the root element, holding a version string and one General section. General
 * holds the folder paths, the protection level, the sign-in mode and the welcome-screen flag as
 * public fields.
 */
using System;
using System.Xml.Serialization;


public class General
{
    /// <summary>
    /// XmlSerializer needs this parameterless constructor to rebuild the object when loading.
    /// </summary>
    public General()
    {
    }

    public General(string rutaEmpresas, string rutaPlantillas, string rutaBaseCarpetaAyuda, string nivelSeguridadLOPD, string autenticacion, bool mostrarSplashBienvenida)
    {
        this.RutaEmpresas = rutaEmpresas;
        this.RutaPlantillas = rutaPlantillas;
        this.RutaBaseCarpetaAyuda = rutaBaseCarpetaAyuda;
        this.NivelSeguridadLOPD = nivelSeguridadLOPD;
        this.Autenticacion = autenticacion;
        this.MostrarSplashBienvenida = mostrarSplashBienvenida;
    }

    public string RutaEmpresas;
    public string RutaPlantillas;
    public string RutaBaseCarpetaAyuda;
    public string NivelSeguridadLOPD;
    public string Autenticacion;
    public bool MostrarSplashBienvenida;
}

[XmlRoot("Configuracion", Namespace="http://www.solravik.com")]
public class Configuracion
{
    public Configuracion()
    {
    }

    public Configuracion(string rutaEmpresas, string rutaPlantillas, string rutaBaseCarpetaAyuda, string nivelSeguridadLOPD, string autenticacion, bool mostrarSplashBienvenida)
    {
        this.General = new General(rutaEmpresas, rutaPlantillas, rutaBaseCarpetaAyuda, nivelSeguridadLOPD, autenticacion, mostrarSplashBienvenida);
    }

    /// <summary>
    /// Neither constructor sets this field, so it only has a value when it is read from a file that
    /// contains one.
    /// </summary>
    public string Version;
    public General General;
}
