/*
 * Empty BaseContainer subclass that adds no members of its own.
 */
using Newtonsoft.Json;
using DortaVan.PCL.Helpers;

namespace DortaVan.PCL.Models.Tarifa
{
    public class TarifaContainer : BaseContainer
    {
        public TarifaContainer() { }
    }
}
