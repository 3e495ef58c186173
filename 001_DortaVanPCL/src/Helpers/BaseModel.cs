namespace DortaVan.PCL.Helpers
{
    /// <summary>
    /// Status of a call. The services set Success and CodigoOk together on their success paths and
    /// only a failure code otherwise, so IsSuccessful needs both.
    /// </summary>
    public class BaseModel
    {
        public bool Success { get; set; }

        public string Message { get; set; }

        public ResponseTypes ResponseCode { get; set; }

        public bool IsSuccessful
        {
            get { return Success && ResponseCode == ResponseTypes.CodigoOk; }
        }
    }
}
