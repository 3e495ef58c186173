/*
 * Names response categories whose explicit values are spaced 1000 apart, with no connection at
 * zero.
 */
namespace DortaVan.PCL.Helpers
{
    public enum ResponseTypes
    {
        CodigoNoConexion = 0,
        CodigoExcepcion = 1000,
        CodigoOk = 2000,
        CodigoAutentificacion = 3000,
        CodigoPermisos = 4000,
        CodigoValidacion = 5000,
        CodigoOtros = 6000,
        CodigoInterno = 7000, //desde la app
    }
}
