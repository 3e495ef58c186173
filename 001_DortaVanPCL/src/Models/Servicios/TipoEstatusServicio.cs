/*
 * Service statuses valued in steps of 100. SinServicio is zero, so it is the enum default.
 */
namespace DortaVan.PCL.Models.Servicios
{
    public enum TipoEstatusServicio
    {
        SinServicio = 0,
        Estimacion = 100,
        Solicitado = 200,
        Aceptado = 300,
        ConductorArribo = 400,
        EnProceso = 500,
        Terminado = 600,
        Cancelado = 700,
        Ignorado = 800
    }
}
