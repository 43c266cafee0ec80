/*
 * Holds search criteria: a date range, a selected member and a list of claim strings. Each
 * property raises PropertyChanged only when its value changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace TelreRen.Models
{
    /// <summary>
    /// RecordSearch
    /// </summary>
    public class RecordSearch : INotifyPropertyChanged
    {
        /// <summary>
        /// Both period fields start at DateTime.Now, read separately during construction, so
        /// EndPeriod can be a few ticks later than StartPeriod. Nothing here checks that the start
        /// comes before the end.
        /// </summary>
        DateTime startPeriod = DateTime.Now;
        /// <summary> 
        /// StartPeriod
        /// </summary>
        public DateTime StartPeriod
        {
            get => startPeriod;
            set
            {
                // DateTime.Equals compares ticks only and ignores Kind, so a local and a UTC value
                // with the same ticks count as unchanged.
                if (DateTime.Equals(startPeriod, value)) return;
                startPeriod = value;
                OnPropertyChanged(nameof(StartPeriod));
            }
        }

        DateTime endPeriod = DateTime.Now;
        /// <summary> 
        /// EndPeriod
        /// </summary>
        public DateTime EndPeriod
        {
            get => endPeriod;
            set
            {
                if (DateTime.Equals(endPeriod, value)) return;
                endPeriod = value;
                OnPropertyChanged(nameof(EndPeriod));
            }
        }

        MemberCard _memberSelected;
        /// <summary> 
        /// MemberSelected
        /// </summary>
        public MemberCard MemberSelected
        {
            get => _memberSelected;
            set
            {
                // Uses object.Equals, so the result follows MemberCard's own Equals; with no
                // override, only assigning a different instance raises the event.
                if (Equals(_memberSelected, value)) return;
                _memberSelected = value;
                OnPropertyChanged(nameof(MemberSelected));
            }
        }

        List<string> _claims;
        /// <summary> 
        /// Claims
        /// </summary>
        public List<string> Claims
        {
            get => _claims;
            set
            {
                // Reference comparison for List<string>: replacing the list raises Claims, while
                // changing the current list in place does not.
                if (Equals(Claims, value)) return;
                _claims = value;
                OnPropertyChanged(nameof(Claims));
            }
        }

        /// <summary/>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary/>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
