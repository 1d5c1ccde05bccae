/*
 * Reports either a DataItem or an Exception to the caller's callback.
 */
using System;

namespace Honeywell.TalriVan.HP3000SmartClient.Model
{ 
public interface IDataService
{
    void GetData(Action<DataItem, Exception> callback);
}
}
