#region

using System.Xml.Serialization;

#endregion

namespace SeguridadNS {
    /// <summary>
    /// Encapsula toda la informacion de seguridad para que pueda persistirse.
    /// </summary>
    [XmlRoot("ContenedorSeguridad", Namespace = "http://www.solravik.example")]
    public class ContenedorSeguridad {
        public GrupoUsuarios[] Grupos;
        public Usuario[] Usuarios;
        public int IdUsuarioActual = 0;
        public int CaducidadContraseñas = 0;

        public ContenedorSeguridad() {
            IdUsuarioActual = 0;
            CaducidadContraseñas = 0;
        }
    }
}
