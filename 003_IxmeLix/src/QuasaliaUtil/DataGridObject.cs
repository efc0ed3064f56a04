namespace QuasaliaUtil
{
    /// <summary>
    /// A row of the key grids, bound by DataPropertyName.
    /// </summary>
    public class DataGridObject
    {
        public int Id { get; set; }
        public string KeyName { get; set; }
        public string Name { get; set; }
        public string Desc { get; set; }
        public string Type { get; set; }
        public string KeyId { get; set; }
        public string Size { get; set; }
        public byte[] KeyData { get; set; }
    }
}
