/*
 * Design-time data service that calls the callback at once with a fixed DataItem and a null error.
 */
using System;
using Honeywell.TalriVan.HP3000SmartClient.Model;

namespace Honeywell.TalriVan.HP3000SmartClient.Design
{
    public class DesignDataService : IDataService
    {
        public void GetData(Action<DataItem, Exception> callback)
        {
            // Use this to create design time data

            var item = new DataItem("Welcome to MVVM Light [design]");
            callback(item, null);
        }
    }
}
