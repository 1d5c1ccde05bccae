using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using Honeywell.TalriVan.HP3000SmartClient.Model;
using Honeywell.TalriVan.HP3000SmartClient.ViewModel;
using Xunit;

namespace QuickSetPro.Tests
{
    /// <summary>
    /// The memory map tab's two lists, without the database: the lists are set as a load leaves
    /// them. The group and OEM dialogs derive from a popup base with WPF window fields, so they
    /// cannot be built under Mono.
    /// </summary>
    public class AdminEditorTests
    {
        static GroupsAndParameter Item(int id, string name, int isParameter)
        {
            return new GroupsAndParameter { Id = id, Name = name, IsParameter = isParameter };
        }

        /// <summary>A tab as LoadConfigurationDetails leaves it: Temp is the mapped list itself.</summary>
        static MemoryMapConfigViewModel Tab(GroupsAndParameter[] mapped, GroupsAndParameter[] notMapped)
        {
            var tab = (MemoryMapConfigViewModel)FormatterServices.GetUninitializedObject(typeof(MemoryMapConfigViewModel));
            tab.FilteredMappedGroupAndParameterList = new ObservableCollection<GroupsAndParameter>(mapped);
            tab.FilteredMappedGroupAndParameterListTemp = tab.FilteredMappedGroupAndParameterList;
            tab.FilteredNotMappedGroupAndParameterList = new ObservableCollection<GroupsAndParameter>(notMapped);
            return tab;
        }

        static string Names(ObservableCollection<GroupsAndParameter> list)
        {
            return string.Join(",", list.Select(p => p.Name));
        }

        // Moves and removes made while the mapped search shows a filtered copy reach the whole
        // mapped list, so clearing the search shows them.
        [Fact]
        public void MemoryMapMovesUnderAMappedSearchSurviveTheNextSearch()
        {
            var tab = Tab(new[] { Item(1, "Alarm", 0), Item(2, "Offset", 1), Item(3, "Analog", 1) },
                new[] { Item(4, "Range", 1) });

            tab.SearchMappedGroupParametersText = "al";
            tab.SelectedParameter = tab.FilteredNotMappedGroupAndParameterList[0];
            tab.MoveToSelectedParameterCommand.Execute(null);
            tab.SelectedGroupParameter = tab.FilteredMappedGroupAndParameterList.First(p => p.Name == "Alarm");
            tab.RemoveParameterCommand.Execute(null);
            tab.SearchMappedGroupParametersText = "";

            Assert.Equal("Offset,Analog,Range", Names(tab.FilteredMappedGroupAndParameterList));
            Assert.Equal("Alarm", Names(tab.FilteredNotMappedGroupAndParameterList));
        }

        // A group and a parameter may share an id: moving or removing one leaves the other.
        [Fact]
        public void MemoryMapMovesTheSelectedKindWhenAGroupAndAParameterShareAnId()
        {
            var tab = Tab(new[] { Item(5, "Zone", 0), Item(5, "Delay", 1) },
                new[] { Item(6, "Panel", 0), Item(6, "Timer", 1) });

            tab.SelectedGroupParameter = tab.FilteredMappedGroupAndParameterList[1];
            tab.RemoveParameterCommand.Execute(null);
            tab.SelectedParameter = tab.FilteredNotMappedGroupAndParameterList[1];
            tab.MoveToSelectedParameterCommand.Execute(null);

            Assert.Equal("Zone,Timer", Names(tab.FilteredMappedGroupAndParameterList));
            Assert.Equal("Panel,Delay", Names(tab.FilteredNotMappedGroupAndParameterList));
        }

        // With nothing selected the move and remove buttons leave both lists as they are.
        [Fact]
        public void MemoryMapMoveAndRemoveWithoutASelectionDoNothing()
        {
            var tab = Tab(new[] { Item(1, "Alarm", 0) }, new[] { Item(2, "Offset", 1) });

            tab.MoveToSelectedParameterCommand.Execute(null);
            tab.RemoveParameterCommand.Execute(null);

            Assert.Equal("Alarm", Names(tab.FilteredMappedGroupAndParameterList));
            Assert.Equal("Offset", Names(tab.FilteredNotMappedGroupAndParameterList));
        }
    }
}
