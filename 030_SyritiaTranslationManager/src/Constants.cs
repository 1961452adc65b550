/*
 * Shared numeric status codes and two fallback strings: the marker for an unknown language and the
 * placeholder shown when a translation text is missing.
 */
namespace Syritia.TranslationManager
{
    public static class Constants
    {
        public const int StatusOk = 0;
        public const int StatusFalse = 1;
        public const int ErrorFail = unchecked((int)0x80004005);
        public const int ErrorNotImplemented = unchecked((int)0x80004001);
        public const int ErrorInvalidArg = unchecked((int)0x80070057);

        public const string UndefinedLanguage = "undefined";
        public const string TextNotAvailable = "N/A";
    }
}
