namespace SeguridadNS {
    public enum NivelesSeguridadLOPD {
        /// <summary>
        /// Nivel de seguridad baja.
        /// </summary>
        Baja = 0,

        /// <summary>
        /// Nivel de seguridad media.
        /// </summary>
        Media = 1,

        /// <summary>
        /// Nivel de seguridad alta.
        /// </summary>
        Alta = 2
    }
}
