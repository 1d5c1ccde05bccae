/*
 * Holds a product id and name, marked serializable for runtime serialization.
 */
using System;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel.TreeView
{
    [Serializable]
    public class DragObject
    {
        public Guid ProductId { get; set; }
        public string Name { get; set; }

    }
}
