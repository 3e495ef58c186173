using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace DortaVan.PCL.Helpers
{
    /// <summary>
    /// Base of every reply container. Each derived class maps its own envelope fields.
    /// </summary>
    public class BaseContainer
    {
        [JsonProperty("Estatus")]
        public BaseModel Estatus { get; set; }

        /// <summary>
        /// A reply that was read but carries no "Estatus" of its own still arrived, so it counts
        /// as received; view models read Estatus on such replies.
        /// </summary>
        [OnDeserialized]
        internal void OnDeserialized(StreamingContext context)
        {
            if (Estatus == null)
                Estatus = new BaseModel { Success = true, ResponseCode = ResponseTypes.CodigoOk };
        }
    }

    /// <summary>
    /// Built by the services around a reply; Data is null on every failure path.
    /// </summary>
    public class BaseContainer<T> : BaseContainer
    {
        public T Data { get; set; }
    }
}
