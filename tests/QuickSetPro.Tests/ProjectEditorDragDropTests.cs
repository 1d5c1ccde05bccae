using System;
using System.Linq;
using Honeywell.TalriVan.HP3000SmartClient.ViewModel;
using Honeywell.TalriVan.HP3000SmartClient.ViewModel.ProjectEditor;
using Honeywell.TalriVan.HP3000SmartClient.ViewModel.TreeView;
using Xunit;

namespace QuickSetPro.Tests
{
    public class ProjectEditorDragDropTests
    {
        // Job 39: the drag behaviour stores a configured product under its IDragable.DataType and
        // the drop behaviour on a floor takes data of the floor's IDropable.DataType and hands it
        // to Drop (IDragable/IDropable are internal, so they are reached by name).
        [Fact]
        public void ProductDraggedOntoAFloorBecomesAChildOfTheFloor()
        {
            var product = new ConfiguredProductViewModel { Name = "Sensor 1", ProductId = 7, ProductCategoryId = 3 };
            var floor = new FloorViewModel(new MainViewModelBase(), "Floor 1", Guid.NewGuid());
            Type dragable = typeof(ConfiguredProductViewModel).GetInterface("IDragable");
            Type dropable = typeof(FloorViewModel).GetInterface("IDropable");

            Assert.Equal(dragable.GetProperty("DataType").GetValue(product), dropable.GetProperty("DataType").GetValue(floor));
            dropable.GetMethod("Drop").Invoke(floor, new object[] { product, -1 });

            Assert.Equal("Sensor 1", floor.Children.Single().Name);
            Assert.True(floor.IsExpanded);
        }
    }
}
