/*
 * Plain data classes with public get/set properties and no logic. They describe socket
 * identifiers, join requests, driver and client notifications, vehicle position and details,
 * rating flags, and cancel and reject messages.
 */
using System.Collections.Generic;

namespace DortaVanCliente.Droid.Home
{
    public class SocketGetIdentifier
    {
        /// <summary>
        /// Property names keep their lowercase spelling; any serializer that maps by name depends
        /// on these exact spellings.
        /// </summary>
        public string sid { get; set; }
    }
    public class Join
    {
        public string socketId { get; set; }
        public int servicioId { get; set; }
        public bool isClient { get; set; }
    }

    public class JoinCliente
    {
        public string socketId { get; set; }
        public string userId { get; set; }
    }

    public class SNotificarConductor
    {
        public int servicioId { get; set; }
        public int choferId { get; set; }
        public string notificacionId { get; set; }
        /// <summary>
        /// A string here, while the similar flag isClient in Join is a bool.
        /// </summary>
        public string isConductorPreferido { get; set; }
        public string message { get; set; }
    }
    /// <summary>
    /// Wraps the list of client notifications under the property notificarCliente.
    /// </summary>
    public class Root
    {
        public List<NotificarCliente> notificarCliente { get; set; }
    }
    public class NotificarCliente
    {
        public int servicioId { get; set; }
        public string notificacionId { get; set; }
        public string message { get; set; }
        public bool isServicioQUEUE { get; set; }
    }

    public class GetCoords
    {
        public double latitude { get; set; }
        public double longitude { get; set; }
        public string marca { get; set; }
        public string modelo { get; set; }
        public string placas { get; set; }
        /// <summary>
        /// Kept as a string, not a number.
        /// </summary>
        public string estatusId { get; set; }
    }
    public class ServicioCalificar
    {
        public bool isCancelacion { get; set; }
        public bool isCancelacionChofer { get; set; }
    }

    public class CancelarServicio
    {
        public int servicioId { get; set; }
        public int choferId { get; set; }
        public string notificacionId { get; set; }
        public string message { get; set; }
    }

    public class RechazarServicio
    {
        public int servicioId { get; set; }
        public string notificacionId { get; set; }
        public string message { get; set; }
    }
}
