namespace SeguridadNS {
    public enum Privilegios {
        /// <summary>
        /// Sin Privilegios es un valor que se espera que nunca ocurra.
        /// Snifica que no hay ninguno válido.
        /// </summary>
        SinPrivilegios = 0,

        /// <summary>
        /// Permiso de ver datos empresariales
        /// </summary>
        VerDatosEmpresariales = 1,

        /// <summary>
        /// Permiso de editar datos empresariales
        /// </summary>
        EditarDatosEmpresariales = 2,

        /// <summary>
        /// Permiso de ver datos personales
        /// </summary>
        VerDatosPersonales = 4,

        /// <summary>
        /// Permiso de editar datos personales
        /// </summary>
        EditarDatosPersonales = 8,

        /// <summary>
        /// Permiso de gestionar los usuarios y su seguridad
        /// </summary>
        GestionUsuarios = 16
    }
}
