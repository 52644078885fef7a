namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Specifies the gender of a user for demographic-based ad targeting.
    /// </summary>
    /// <seealso href="https://support.google.com/dfp_premium/answer/7104912"/>
    public enum Gender
    {
        /// <summary>
        /// Unknown gender.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Male gender.
        /// </summary>
        Male = 1,

        /// <summary>
        /// Female gender.
        /// </summary>
        Female = 2
    }
}
