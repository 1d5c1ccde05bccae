/*
 * Declares the data type accepted and a drop at an index, which defaults to -1.
 */
using System;

namespace Honeywell.TalriVan.HP3000SmartClient.DragDropBehaviour
{
    internal interface IDropable
    {
        Type DataType { get; }
        void Drop(object data, int index = -1);
    }
}
