namespace SeguridadNS {
    public enum NivelesPrivilegios {
        /// <summary>
        /// Nivel de privilegios de supervisor.
        /// Con permiso de ver datos empresariales y personales.
        /// </summary>
        NivelSupervisor = (int) Privilegios.VerDatosEmpresariales + (int) Privilegios.VerDatosPersonales,

        /// <summary>
        /// Nivel de privilegios de edicion básica.
        /// Con permiso de ver y crear datos empresariales solo.
        /// </summary>
        NivelEdicionBasica = (int) Privilegios.VerDatosEmpresariales + (int) Privilegios.EditarDatosEmpresariales,

        /// <summary>
        /// Nivel de privilegios de edicion avanzada.
        /// Con permiso de ver, editar datos empresariales y personales.
        /// </summary>
        NivelEdicionAvanzada = (int) Privilegios.VerDatosEmpresariales + (int) Privilegios.EditarDatosEmpresariales +
                               (int) Privilegios.VerDatosPersonales + (int) Privilegios.EditarDatosPersonales,

        /// <summary>
        /// Nivel de privilegios administrativo.
        /// Con todos los permisos posibles.
        /// </summary>
        NivelAdministrativo = (int) Privilegios.VerDatosEmpresariales + (int) Privilegios.EditarDatosEmpresariales +
                              (int) Privilegios.VerDatosPersonales + (int) Privilegios.EditarDatosPersonales +
                              (int) Privilegios.GestionUsuarios
    }
}
