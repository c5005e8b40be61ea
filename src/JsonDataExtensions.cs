namespace LitJson
{
    public static class JsonDataExtensions
    {
        /// <summary>
        /// The scripts ask JsonData.Contains(key); LitJson names it ContainsKey.
        /// </summary>
        public static bool Contains(this JsonData data, string key)
        {
            return data.IsObject && data.ContainsKey(key);
        }
    }
}
