/*
 * Offers a two-choice gender selector: the constructor gives the male and female options to the
 * inner Segment and sets both its selection and this control's from that list.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Mvvm;
using TelreRen.Models;
using TelreRen.Resources.Resx;

namespace TelreRen.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GenderSwitchControl : SegmentedControl
    {
        /// <summary>
        /// Male starts with IsSelected true.
        /// </summary>
        List<TabOption> _tabOptions = new List<TabOption> {
                new TabOption{Name=GeneralMessagesResource.Male,Code="M",Param="male", IsSelected=true},
                new TabOption{Name=GeneralMessagesResource.Female,Code="F",Param="female"}
            };
        public List<TabOption> TabOptions { get => _tabOptions; 
            // A value that Object.Equals matches to the current list is ignored, so no change
            // notification is raised for it.
            set  
            { if (Object.Equals(TabOptions, value))
                    return;
                _tabOptions = value;
                OnPropertyChanged();
            } }

        public GenderSwitchControl()
        {
            InitializeComponent();

            // This needs InitializeComponent to have run first, because that call creates Segment.
            Segment.ItemsSource = TabOptions;

            Segment.ItemSelected = Segment.ItemsSource.FirstOrNull();
            this.ItemSelected = Segment.ItemsSource.FirstOrNull();
        }
    }
}
