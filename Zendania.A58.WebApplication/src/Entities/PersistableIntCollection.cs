using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace Zendania.A58.WebApplication.Entities
{
    /// <summary>
    /// A list of ints (e.g. document types) persisted as one comma-separated text column.
    /// </summary>
    [ComplexType]
    public class PersistableIntCollection : Collection<int>
    {
        public string Serialized
        {
            get => string.Join(",", this);
            set
            {
                Clear();
                foreach (var item in (value ?? string.Empty).Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
                {
                    Add(int.Parse(item));
                }
            }
        }
    }
}
