namespace Localization
{
    /// <summary>
    /// A language table as stored in Resources: a list of key and text pairs.
    /// </summary>
    [System.Serializable]
    public class LocalizationData
    {
        public LocalizationItem[] items;
    }

    [System.Serializable]
    public class LocalizationItem
    {
        public string key;
        public string value;
    }
}
