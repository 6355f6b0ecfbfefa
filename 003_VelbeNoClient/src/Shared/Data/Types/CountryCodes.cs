namespace VelbeNo.Client.Shared.Data.Types
{
    /// <summary>
    /// Culture strings use upper case on both sides, for example DE-DE rather than de-DE, so
    /// comparisons should ignore case.
    /// </summary>
    public static class CountryCodes
    {
        /// <summary>
        /// DE-DE
        /// </summary>
        public const string de_de = "DE-DE";

        /// <summary>
        /// EN-US
        /// </summary>
        public const string en_us = "EN-US";
    }
}
