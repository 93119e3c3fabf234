namespace Shared
{
    public static class Language
    {
        /// <summary>
        /// The app's language: "Chinese" or another.
        /// </summary>
        public static string CurrentLanguage { get; set; } = "English";
    }
}
