using System.Collections.Generic;

namespace SoldeLia.Entities
{
    public class YetkiRow
    {
        public int ID { get; set; }
        public string YETKIKODU { get; set; }
        public string YETKIADI { get; set; }
    }

    public class YetkiList
    {
        public List<YetkiRow> yetkiler { get; set; }
    }

    /// <summary>
    /// The permissions that one user holds.
    /// </summary>
    public class UserYetkiList
    {
        public List<YetkiRow> yetkiler { get; set; }
    }
}
