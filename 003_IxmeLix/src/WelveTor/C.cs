namespace WelveTor
{
    /// <summary>
    /// ENCODE_BUFFER_WORDS × 2 = 516 = len_SettingsData, and ENCODE_OFFSET_OF_CHKSUM × 2 = 514.
    /// </summary>
    internal static class C
    {
        public const int ENCODE_FIRST_CONSTANT = 38289;

        public const int ENCODE_SECOND_CONSTANT = 8304;

        public const int ENCODE_OFFSET_OF_THE_KEY = 130;

        public const int ENCODE_SETTINGS_SIZE = 512;

        public const int ENCODE_CHKSUM_LENGTH = 514;

        public const int ENCODE_OFFSET_OF_CHKSUM = 257;

        public const int ENCODE_BUFFER_WORDS = 258;

        public const int SECTOR_SIZE = 512;

        public const int len_SettingsData = 516;
    }
}
