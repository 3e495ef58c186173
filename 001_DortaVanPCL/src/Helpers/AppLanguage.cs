namespace DortaVan.PCL.Helpers
{
    /// <summary>
    /// 1 = Es-MX 2 = En-US
    /// </summary>
    public enum AppLanguage
    {
        /// <summary>
        /// NotDefined is 0, so default(AppLanguage) and any unset field read as NotDefined.
        /// </summary>
        NotDefined,
        Spanish,
        English
    }
}
