using System;

namespace Honeywell.TalriVan.HP3000SmartClient.Model
{
    /// <summary>
    /// Run-time counterpart of Design.DesignDataService: hands one item to the callback.
    /// </summary>
    public class DataService : IDataService
    {
        public void GetData(Action<DataItem, Exception> callback)
        {
            var item = new DataItem("Welcome to MVVM Light");
            callback(item, null);
        }
    }

    public class DataItem
    {
        public DataItem(string title)
        {
            Title = title;
        }

        public string Title { get; private set; }
    }
}
