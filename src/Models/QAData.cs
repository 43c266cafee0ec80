/*
 * Holds three security-question choices with their answers and notifies listeners through
 * INotifyPropertyChanged when a value changes. Each QuestionN property keeps a SecurityQuestion
 * object for binding and is left out of JSON. When it changes, it writes that object's Id into
 * SecurityQuestionN_QuestionId, so serialized output carries only the ids and answers. The link
 * runs one way: assigning an id string directly leaves the matching QuestionN untouched.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace TelreRen.Models
{
    /// <summary>
    /// QAData
    /// </summary>
    public class QAData : INotifyPropertyChanged
    {
        /// <summary>
        /// Written by the Question1 setter as well as directly by callers or the JSON deserializer;
        /// it is the serialized form of the first choice.
        /// </summary>
        string _SecurityQuestion1_QuestionId;
        /// <summary> 
        /// SecurityQuestion1_QuestionId
        /// </summary>
        public string SecurityQuestion1_QuestionId
        {
            get => _SecurityQuestion1_QuestionId;
            set
            {
                if (string.Equals(_SecurityQuestion1_QuestionId, value, System.StringComparison.Ordinal)) return;
                _SecurityQuestion1_QuestionId = value;
                OnPropertyChanged(nameof(SecurityQuestion1_QuestionId));
            }
        }

        string _Answer1;
        /// <summary> 
        /// Answer1
        /// </summary>
        public string Answer1
        {
            get => _Answer1;
            set
            {
                // Answers compare ordinally, so a change in letter case or whitespace alone still
                // counts and raises Answer1.
                if (string.Equals(_Answer1, value, System.StringComparison.Ordinal)) return;
                _Answer1 = value;
                OnPropertyChanged(nameof(Answer1));
            }
        }

        string _SecurityQuestion2_QuestionId;
        /// <summary> 
        /// SecurityQuestion2_QuestionId
        /// </summary>
        public string SecurityQuestion2_QuestionId
        {
            get => _SecurityQuestion2_QuestionId;
            set
            {
                if (string.Equals(_SecurityQuestion2_QuestionId, value, System.StringComparison.Ordinal)) return;
                _SecurityQuestion2_QuestionId = value;
                OnPropertyChanged(nameof(SecurityQuestion2_QuestionId));
            }
        }

        string _Answer2;
        /// <summary> 
        /// Answer2
        /// </summary>
        public string Answer2
        {
            get => _Answer2;
            set
            {
                if (string.Equals(_Answer2, value, System.StringComparison.Ordinal)) return;
                _Answer2 = value;
                OnPropertyChanged(nameof(Answer2));
            }
        }

        string _SecurityQuestion3_QuestionId;
        /// <summary> 
        /// SecurityQuestion3_QuestionId
        /// </summary>
        public string SecurityQuestion3_QuestionId
        {
            get => _SecurityQuestion3_QuestionId;
            set
            {
                if (string.Equals(_SecurityQuestion3_QuestionId, value, System.StringComparison.Ordinal)) return;
                _SecurityQuestion3_QuestionId = value;
                OnPropertyChanged(nameof(SecurityQuestion3_QuestionId));
            }
        }

        string _Answer3;
        /// <summary> 
        /// Answer3
        /// </summary>
        public string Answer3
        {
            get => _Answer3;
            set
            {
                if (string.Equals(_Answer3, value, System.StringComparison.Ordinal)) return;
                _Answer3 = value;
                OnPropertyChanged(nameof(Answer3));
            }
        }

        SecurityQuestion _question1;
        /// <summary> 
        /// Question1
        /// </summary>
        [JsonIgnore]
        public SecurityQuestion Question1
        {
            get => _question1;
            set
            {
                // object.Equals is true for the same instance, or when SecurityQuestion's own
                // Equals reports a match. In that case neither notification below is raised and
                // the id keeps its current value.
                if (Equals(_question1, value)) return;
                _question1 = value;
                OnPropertyChanged(nameof(Question1));
                // Goes through the id property's setter so that its own equality check and
                // notification apply. Listeners see Question1 first, then
                // SecurityQuestion1_QuestionId, and the second only if the id text differs.
                // Setting Question1 to null sets the id to null.
                SecurityQuestion1_QuestionId = _question1?.Id;
            }
        }

        SecurityQuestion _question2;
        /// <summary> 
        /// Question2
        /// </summary>
        [JsonIgnore]
        public SecurityQuestion Question2
        {
            get => _question2;
            set
            {
                if (Equals(_question2, value)) return;
                _question2 = value;
                OnPropertyChanged(nameof(Question2));
                // Same one-way copy for the second slot: the Question2 event comes first, then the
                // id event if the id text changed.
                SecurityQuestion2_QuestionId = _question2?.Id;
            }
        }

        SecurityQuestion _question3;
        /// <summary> 
        /// Question3
        /// </summary>
        [JsonIgnore]
        public SecurityQuestion Question3
        {
            get => _question3;
            set
            {
                if (Equals(_question3, value)) return;
                _question3 = value;
                OnPropertyChanged(nameof(Question3));
                // Third slot follows the same order; a null question leaves
                // SecurityQuestion3_QuestionId null.
                SecurityQuestion3_QuestionId = _question3?.Id;
            }
        }

        /// <summary/>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary/>
        protected void OnPropertyChanged(string propertyName)
        {
            // Raised synchronously with this instance as sender; with no subscribers the call does
            // nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
