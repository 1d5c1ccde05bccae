/*
 * Declares the data type handled and the removal of a given object.
 */
using System;

namespace Honeywell.TalriVan.HP3000SmartClient.DragDropBehaviour
{
    internal interface IDragable
    {
        Type DataType { get; }
        void Remove(object i);
    }
}
