namespace DortaVan.PCL.Helpers
{
    /// <summary>
    /// Códiogs de respuesta usados por Google Maps
    /// </summary>
    public enum ResponseGoogle
    {
        /// <summary>
        /// Member names match Google's status text, so parsing the status by name depends on this
        /// exact spelling.
        /// </summary>
        OK,
        ZERO_RESULTS,
        OVER_DAILY_LIMIT,
        OVER_QUERY_LIMIT,
        REQUEST_DENIED,
        INVALID_REQUEST,
        UNKNOWN_ERROR
    }
}
