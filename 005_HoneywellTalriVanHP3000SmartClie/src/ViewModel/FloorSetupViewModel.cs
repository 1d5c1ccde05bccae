/*
 * Builds a tree of floors under the building from three names and three counts entered in a popup.
 * On OK, it adds Level1Number floors to the building, Level2Number floors under each of those, and
 * Level3Number floors under each of those. Each node is named with its level's name plus its
 * zero-based index and gets a fresh Guid. For example, counts 2, 3 and 0 with names "A" and "B"
 * add "A 0" and "A 1", each holding "B 0" to "B 2", which makes 8 nodes. No floors are added until
 * OK, so editing the properties changes nothing in the tree by itself.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Honeywell.TalriVan.HP3000SmartClient.Common;
using Honeywell.TalriVan.HP3000SmartClient.ViewModel.TreeView;
using System;

namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    public class FloorSetupViewModel : PopupWindowViewModelBase
    {
        /// <summary>
        /// All setup is done by the base class with the shared main view model and the popup
        /// window.
        /// </summary>
        public FloorSetupViewModel(MainViewModelBase mainViewModel, MahApps.Metro.Controls.MetroWindow window) : base(mainViewModel, window)
        {
        }


        #region 
        /// <summary>
        /// Each setter below raises PropertyChanged only when the value actually changes.
        /// </summary>
        private string _level1;
        public string Level1
        {
            get
            {
                return _level1;
            }
            set
            {
                if (_level1 == value)
                    return;
                _level1 = value;
                RaisePropertyChanged("Level1");
            }
        }

        private string _level2;
        public string Level2
        {
            get
            {
                return _level2;
            }
            set
            {
                if (_level2 == value)
                    return;
                _level2 = value;
                RaisePropertyChanged("Level2");
            }
        }

        private string _level3;
        public string Level3
        {
            get
            {
                return _level3;
            }
            set
            {
                if (_level3 == value)
                    return;
                _level3 = value;
                RaisePropertyChanged("Level3");
            }
        }
        /// <summary>
        /// The counts are plain ints with no range check here; OK_Click treats zero or negative
        /// counts as "add nothing at this level or below".
        /// </summary>
        private int _level1Number;
        public int Level1Number
        {
            get
            {
                return _level1Number;
            }
            set
            {
                if (_level1Number == value)
                    return;
                _level1Number = value;
                RaisePropertyChanged("Level1Number");
            }
        }

        private int _level2Number;
        public int Level2Number
        {
            get
            {
                return _level2Number;
            }
            set
            {
                if (_level2Number == value)
                    return;
                _level2Number = value;
                RaisePropertyChanged("Level2Number");
            }
        }

        private int _level3Number;
        public int Level3Number
        {
            get
            {
                return _level3Number;
            }
            set
            {
                if (_level3Number == value)
                    return;
                _level3Number = value;
                RaisePropertyChanged("Level3Number");
            }
        }
        #endregion

        public override void OK_Click()
        {
            // When the first count is not positive, no floors are added at all, even if the deeper
            // counts are set.
            if (_level1Number > 0)
            {

                //first level
                for (int i = 0; i < _level1Number; i++)
                {
                    // Indexes start at 0, so a count of 3 yields the suffixes 0, 1 and 2.
                    FloorViewModel level1 = new FloorViewModel(_mainViewModel, _level1 + " " + i.ToString(), Guid.NewGuid());
                    _mainViewModel.BuildingViewModel.AddChild(level1);
                    // Second-level floors are attached to the floor just created, so each
                    // top-level floor receives its own full set.
                    if (_level2Number > 0)
                    {
                        for (int ii = 0; ii < _level2Number; ii++)
                        {
                            FloorViewModel level2 = new FloorViewModel(_mainViewModel, _level2 + " " + ii.ToString(), Guid.NewGuid());
                            level1.AddChild(level2);
                            if (_level3Number > 0)
                            {
                                // The total node count is n1 + n1·n2 + n1·n2·n3; for example, 2, 3
                                // and 4 give 2 + 6 + 24 = 32 new floors.
                                for (int iii = 0; iii < _level3Number; iii++)
                                {
                                    FloorViewModel level3 = new FloorViewModel(_mainViewModel, _level3 + " " + iii.ToString(), Guid.NewGuid());
                                    level2.AddChild(level3);
                                }
                            }
                        }
                    }
                }
            }
            gl.Close();
        }

    }
}
