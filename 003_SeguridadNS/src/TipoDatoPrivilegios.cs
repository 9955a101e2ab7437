namespace SeguridadNS {
    public enum TipoDatoPrivilegios {
        /// <summary>
        /// No hay ningún tipo de dato reconicido. Se espera no llegar nunca a este valor.
        /// </summary>
        SinTipoDato,

        /// <summary>
        /// Se trata de un dato de tipo DatosEmpresariales.
        /// </summary>
        DatosEmpresariales,

        /// <summary>
        /// Se trata de un dato de tipo DatosPersonales.
        /// </summary>
        DatosPersonales,

        /// <summary>
        /// Se trata de un dato de tipo Usuarios.
        /// </summary>
        Usuarios
    }
}
