/*
 * Empty BaseContainer subclass; it adds no members beyond its base.
 */
using Newtonsoft.Json;

using DortaVan.PCL.Helpers;

namespace DortaVan.PCL.Models.Vehiculo
{
    public class VehiculoContainer : BaseContainer
    {
        public VehiculoContainer() { }
    }
}
