/*
 * Holds one provider record as settable properties that notify listeners through
 * INotifyPropertyChanged when a value actually changes. Every setter compares the new value with
 * the stored one before doing anything. Strings use ordinal, case-sensitive comparison, ints and
 * bools compare by value, and the two lists use object.Equals. If the values match, the setter
 * returns without raising anything; otherwise it stores the value and raises PropertyChanged. Two
 * computed properties marked JsonIgnore depend on stored fields: DisplayFullName on FirstName and
 * LastName, and AddressShow on the four PhysicalAddress parts. The setters of those fields also
 * raise an event for the computed name. Newtonsoft.Json serializes the stored properties under
 * their own names and skips the computed ones.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace TelreRen.Models
{
    /// <summary>
    /// Represents Provider
    /// </summary>
    public class Provider : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field. Like every field in this class, it starts at its type default until a
        /// setter or the JSON deserializer assigns it: null for strings and lists, 0 for ints,
        /// false for bools.
        /// </summary>
        string _PPOorEPO;
        /// <summary> 
        /// PPOorEPO
        /// </summary>
        public string PPOorEPO
        {
            get => _PPOorEPO;
            set
            {
                // Ordinal comparison treats a change in letter case alone, such as "EPO" to "epo",
                // as a real change and raises a notification. Assigning null over null returns
                // early, because string.Equals treats two nulls as equal.
                if (string.Equals(_PPOorEPO, value, StringComparison.Ordinal)) return;
                _PPOorEPO = value;
                OnPropertyChanged(nameof(PPOorEPO));
            }
        }

        /// <summary>
        /// Language and SLanguage are separate fields; no setter copies a value from one to the
        /// other or raises the other's notification.
        /// </summary>
        string _Language;
        /// <summary> 
        /// Language
        /// </summary>
        public string Language
        {
            get => _Language;
            set
            {
                if (string.Equals(_Language, value, StringComparison.Ordinal)) return;
                _Language = value;
                OnPropertyChanged(nameof(Language));
            }
        }

        string _FirstName;
        /// <summary> 
        /// FirstName
        /// </summary>
        public string FirstName
        {
            get => _FirstName;
            set
            {
                if (string.Equals(_FirstName, value, StringComparison.Ordinal)) return;
                _FirstName = value;
                // DisplayFullName reads FirstName, so it has to be announced again here. It joins
                // the first and last names with one space and trims both ends. For example,
                // FirstName "Ana" with LastName null gives "Ana " and then "Ana", and both null
                // give an empty string. Listeners get the DisplayFullName event before the
                // FirstName event.
                OnPropertyChanged(nameof(DisplayFullName));
                OnPropertyChanged(nameof(FirstName));
            }
        }

        string _LastName;
        /// <summary> 
        /// LastName
        /// </summary>
        public string LastName
        {
            get => _LastName;
            set
            {
                if (string.Equals(_LastName, value, StringComparison.Ordinal)) return;
                _LastName = value;
                // A LastName change also alters DisplayFullName, so both names are raised, the
                // computed one first. Without this, a bound full-name display would keep showing
                // the old surname.
                OnPropertyChanged(nameof(DisplayFullName));
                OnPropertyChanged(nameof(LastName));
            }
        }

        /// <summary>
        /// FullName is stored independently of FirstName and LastName. Setting it raises only its
        /// own event and never changes DisplayFullName, which is built from the other two alone.
        /// </summary>
        string _FullName;
        /// <summary> 
        /// FullName
        /// </summary>
        public string FullName
        {
            get => _FullName;
            set
            {
                if (string.Equals(_FullName, value, StringComparison.Ordinal)) return;
                _FullName = value;
                OnPropertyChanged(nameof(FullName));
            }
        }

        string _SpecialtyCode;
        /// <summary> 
        /// SpecialtyCode
        /// </summary>
        public string SpecialtyCode
        {
            get => _SpecialtyCode;
            set
            {
                if (string.Equals(_SpecialtyCode, value, StringComparison.Ordinal)) return;
                _SpecialtyCode = value;
                OnPropertyChanged(nameof(SpecialtyCode));
            }
        }

        string _Specialty;
        /// <summary> 
        /// Specialty
        /// </summary>
        public string Specialty
        {
            get => _Specialty;
            set
            {
                if (string.Equals(_Specialty, value, StringComparison.Ordinal)) return;
                _Specialty = value;
                OnPropertyChanged(nameof(Specialty));
            }
        }

        string _SpecialNetworkGroupType;
        /// <summary> 
        /// SpecialNetworkGroupType
        /// </summary>
        public string SpecialNetworkGroupType
        {
            get => _SpecialNetworkGroupType;
            set
            {
                if (string.Equals(_SpecialNetworkGroupType, value, StringComparison.Ordinal)) return;
                _SpecialNetworkGroupType = value;
                OnPropertyChanged(nameof(SpecialNetworkGroupType));
            }
        }

        /// <summary>
        /// City is separate from PhysicalAddressCity. Only PhysicalAddressCity feeds AddressShow,
        /// so this setter raises no AddressShow event.
        /// </summary>
        string _City;
        /// <summary> 
        /// City
        /// </summary>
        public string City
        {
            get => _City;
            set
            {
                if (string.Equals(_City, value, StringComparison.Ordinal)) return;
                _City = value;
                OnPropertyChanged(nameof(City));
            }
        }

        string _CompanyNumber;
        /// <summary> 
        /// CompanyNumber
        /// </summary>
        public string CompanyNumber
        {
            get => _CompanyNumber;
            set
            {
                if (string.Equals(_CompanyNumber, value, StringComparison.Ordinal)) return;
                _CompanyNumber = value;
                OnPropertyChanged(nameof(CompanyNumber));
            }
        }

        /// <summary>
        /// Integer compared by value. An untouched instance already holds 0, so assigning 0 to a
        /// fresh object raises nothing.
        /// </summary>
        int _ProviderID;
        /// <summary> 
        /// ProviderID
        /// </summary>
        public int ProviderID
        {
            get => _ProviderID;
            set
            {
                if (_ProviderID == value) return;
                _ProviderID = value;
                OnPropertyChanged(nameof(ProviderID));
            }
        }

        string _NPI;
        /// <summary> 
        /// NPI
        /// </summary>
        public string NPI
        {
            get => _NPI;
            set
            {
                if (string.Equals(_NPI, value, StringComparison.Ordinal)) return;
                _NPI = value;
                OnPropertyChanged(nameof(NPI));
            }
        }

        string _PhysicalAddressState;
        /// <summary> 
        /// PhysicalAddressState
        /// </summary>
        public string PhysicalAddressState
        {
            get => _PhysicalAddressState;
            set
            {
                if (string.Equals(_PhysicalAddressState, value, StringComparison.Ordinal)) return;
                _PhysicalAddressState = value;
                OnPropertyChanged(nameof(PhysicalAddressState));
            }
        }

        string _PhysicalAddress;
        /// <summary> 
        /// PhysicalAddress
        /// </summary>
        public string PhysicalAddress
        {
            get => _PhysicalAddress;
            set
            {
                if (string.Equals(_PhysicalAddress, value, StringComparison.Ordinal)) return;
                _PhysicalAddress = value;
                OnPropertyChanged(nameof(PhysicalAddress));
            }
        }

        /// <summary>
        /// AcepPacientes, AcceptingPatients and IsAcceptingPatient are three independent fields,
        /// two strings and one bool. Nothing in this class keeps them consistent, so code that
        /// reads one must make sure that same one was set.
        /// </summary>
        string _AcepPacientes;
        /// <summary> 
        /// AcepPacientes
        /// </summary>
        public string AcepPacientes
        {
            get => _AcepPacientes;
            set
            {
                if (string.Equals(_AcepPacientes, value, StringComparison.Ordinal)) return;
                _AcepPacientes = value;
                OnPropertyChanged(nameof(AcepPacientes));
            }
        }

        string _Phone;
        /// <summary> 
        /// Phone
        /// </summary>
        public string Phone
        {
            get => _Phone;
            set
            {
                if (string.Equals(_Phone, value, StringComparison.Ordinal)) return;
                _Phone = value;
                OnPropertyChanged(nameof(Phone));
            }
        }

        string _Municipality;
        /// <summary> 
        /// Municipality
        /// </summary>
        public string Municipality
        {
            get => _Municipality;
            set
            {
                if (string.Equals(_Municipality, value, StringComparison.Ordinal)) return;
                _Municipality = value;
                OnPropertyChanged(nameof(Municipality));
            }
        }

        string _AcceptingPatients;
        /// <summary> 
        /// AcceptingPatients
        /// </summary>
        public string AcceptingPatients
        {
            get => _AcceptingPatients;
            set
            {
                if (string.Equals(_AcceptingPatients, value, StringComparison.Ordinal)) return;
                _AcceptingPatients = value;
                OnPropertyChanged(nameof(AcceptingPatients));
            }
        }

        string _ProviderAddressID;
        /// <summary> 
        /// ProviderAddressID
        /// </summary>
        public string ProviderAddressID
        {
            get => _ProviderAddressID;
            set
            {
                if (string.Equals(_ProviderAddressID, value, StringComparison.Ordinal)) return;
                _ProviderAddressID = value;
                OnPropertyChanged(nameof(ProviderAddressID));
            }
        }

        IList<OfficeHour> _OfficeHours;
        /// <summary> 
        /// OfficeHours
        /// </summary>
        public IList<OfficeHour> OfficeHours
        {
            get => _OfficeHours;
            set
            {
                // object.Equals on lists is reference equality for List<T> and arrays. Assigning a
                // new list with identical items raises OfficeHours. Reassigning the same instance
                // after editing its contents raises nothing, and items added or removed in place
                // are never announced by this class.
                if (Equals(OfficeHours, value)) return;
                _OfficeHours = value;
                OnPropertyChanged(nameof(OfficeHours));
            }
        }

        int _Sequence;
        /// <summary> 
        /// Sequence
        /// </summary>
        public int Sequence
        {
            get => _Sequence;
            set
            {
                // Compared by value like the other ints; the class itself never assigns or
                // reorders it.
                if (_Sequence == value) return;
                _Sequence = value;
                OnPropertyChanged(nameof(Sequence));
            }
        }

        string _PhysicalAddressLine1;
        /// <summary> 
        /// PhysicalAddressLine1
        /// </summary>
        public string PhysicalAddressLine1
        {
            get => _PhysicalAddressLine1;
            set
            {
                if (string.Equals(_PhysicalAddressLine1, value, StringComparison.Ordinal)) return;
                _PhysicalAddressLine1 = value;
                // AddressShow is recomputed by StringExtension.FormatAddress from all four
                // PhysicalAddress parts each time it is read. For that reason, each of the four
                // setters raises AddressShow first and then its own name. Without that event, a
                // bound address display would keep the old text.
                OnPropertyChanged(nameof(AddressShow));
                OnPropertyChanged(nameof(PhysicalAddressLine1));
            }
        }

        string _PhysicalAddressLine2;
        /// <summary> 
        /// PhysicalAddressLine2
        /// </summary>
        public string PhysicalAddressLine2
        {
            get => _PhysicalAddressLine2;
            set
            {
                if (string.Equals(_PhysicalAddressLine2, value, StringComparison.Ordinal)) return;
                _PhysicalAddressLine2 = value;
                OnPropertyChanged(nameof(AddressShow));
                OnPropertyChanged(nameof(PhysicalAddressLine2));
            }
        }

        string _PhysicalAddressCity;
        /// <summary> 
        /// PhysicalAddressCity
        /// </summary>
        public string PhysicalAddressCity
        {
            get => _PhysicalAddressCity;
            set
            {
                if (string.Equals(_PhysicalAddressCity, value, StringComparison.Ordinal)) return;
                _PhysicalAddressCity = value;
                OnPropertyChanged(nameof(AddressShow));
                OnPropertyChanged(nameof(PhysicalAddressCity));
            }
        }

        string _PhysicalAddressZipCode;
        /// <summary> 
        /// PhysicalAddressZipCode
        /// </summary>
        public string PhysicalAddressZipCode
        {
            get => _PhysicalAddressZipCode;
            set
            {
                if (string.Equals(_PhysicalAddressZipCode, value, StringComparison.Ordinal)) return;
                _PhysicalAddressZipCode = value;
                OnPropertyChanged(nameof(AddressShow));
                OnPropertyChanged(nameof(PhysicalAddressZipCode));
            }
        }

        /// <summary>
        /// Carries no JsonIgnore, so it is serialized and deserialized along with the rest of the
        /// record.
        /// </summary>
        bool _IsFavorite;
        /// <summary> 
        /// IsFavorite
        /// </summary>
        public bool IsFavorite
        {
            get => _IsFavorite;
            set
            {
                if (_IsFavorite == value) return;
                _IsFavorite = value;
                OnPropertyChanged(nameof(IsFavorite));
            }
        }

        /// <summary>
        /// Held as text rather than DateTime, with no parsing or validation here. The ordinal check
        /// compares the exact characters, so the same date written in another format counts as a
        /// change.
        /// </summary>
        string _ActiveContractEffectiveDate;
        /// <summary> 
        /// ActiveContractEffectiveDate
        /// </summary>
        public string ActiveContractEffectiveDate
        {
            get => _ActiveContractEffectiveDate;
            set
            {
                if (string.Equals(_ActiveContractEffectiveDate, value, StringComparison.Ordinal)) return;
                _ActiveContractEffectiveDate = value;
                OnPropertyChanged(nameof(ActiveContractEffectiveDate));
            }
        }

        string _PSA_ExpirationDate;
        /// <summary> 
        /// PSA_ExpirationDate
        /// </summary>
        public string PSA_ExpirationDate
        {
            get => _PSA_ExpirationDate;
            set
            {
                if (string.Equals(_PSA_ExpirationDate, value, StringComparison.Ordinal)) return;
                _PSA_ExpirationDate = value;
                OnPropertyChanged(nameof(PSA_ExpirationDate));
            }
        }

        string _IPA;
        /// <summary> 
        /// IPA
        /// </summary>
        public string IPA
        {
            get => _IPA;
            set
            {
                if (string.Equals(_IPA, value, StringComparison.Ordinal)) return;
                _IPA = value;
                OnPropertyChanged(nameof(IPA));
            }
        }

        string _IPAName;
        /// <summary> 
        /// IPAName
        /// </summary>
        public string IPAName
        {
            get => _IPAName;
            set
            {
                if (string.Equals(_IPAName, value, StringComparison.Ordinal)) return;
                _IPAName = value;
                OnPropertyChanged(nameof(IPAName));
            }
        }

        string _SLanguage;
        /// <summary> 
        /// SLanguage
        /// </summary>
        public string SLanguage
        {
            get => _SLanguage;
            set
            {
                if (string.Equals(_SLanguage, value, StringComparison.Ordinal)) return;
                _SLanguage = value;
                OnPropertyChanged(nameof(SLanguage));
            }
        }

        /// <summary>
        /// The five ...Flag booleans are independent switches, each compared by value. None of them
        /// is derived from or synced with the Flags string list.
        /// </summary>
        bool _HomeVisitFlag;
        /// <summary> 
        /// HomeVisitFlag
        /// </summary>
        public bool HomeVisitFlag
        {
            get => _HomeVisitFlag;
            set
            {
                if (_HomeVisitFlag == value) return;
                _HomeVisitFlag = value;
                OnPropertyChanged(nameof(HomeVisitFlag));
            }
        }

        bool _BoardCertFlag;
        /// <summary> 
        /// BoardCertFlag
        /// </summary>
        public bool BoardCertFlag
        {
            get => _BoardCertFlag;
            set
            {
                if (_BoardCertFlag == value) return;
                _BoardCertFlag = value;
                OnPropertyChanged(nameof(BoardCertFlag));
            }
        }

        bool _NonPhysicianFlag;
        /// <summary> 
        /// NonPhysicianFlag
        /// </summary>
        public bool NonPhysicianFlag
        {
            get => _NonPhysicianFlag;
            set
            {
                if (_NonPhysicianFlag == value) return;
                _NonPhysicianFlag = value;
                OnPropertyChanged(nameof(NonPhysicianFlag));
            }
        }

        bool _HandicapFlag;
        /// <summary> 
        /// HandicapFlag
        /// </summary>
        public bool HandicapFlag
        {
            get => _HandicapFlag;
            set
            {
                if (_HandicapFlag == value) return;
                _HandicapFlag = value;
                OnPropertyChanged(nameof(HandicapFlag));
            }
        }

        bool _CulComTrFlag;
        /// <summary> 
        /// CulComTrFlag
        /// </summary>
        public bool CulComTrFlag
        {
            get => _CulComTrFlag;
            set
            {
                if (_CulComTrFlag == value) return;
                _CulComTrFlag = value;
                OnPropertyChanged(nameof(CulComTrFlag));
            }
        }

        IList<string> _Flags;
        /// <summary> 
        /// Flags
        /// </summary>
        public IList<string> Flags
        {
            get => _Flags;
            set
            {
                // Same reference comparison as OfficeHours: only assigning a different list
                // instance raises Flags, and edits made in place to the current list go
                // unannounced.
                if (Equals(Flags, value)) return;
                _Flags = value;
                OnPropertyChanged(nameof(Flags));
            }
        }

        string _Category;
        /// <summary> 
        /// Category
        /// </summary>
        public string Category
        {
            get => _Category;
            set
            {
                if (string.Equals(_Category, value, StringComparison.Ordinal)) return;
                _Category = value;
                OnPropertyChanged(nameof(Category));
            }
        }

        string _CategoryGroupCode;
        /// <summary> 
        /// CategoryGroupCode
        /// </summary>
        public string CategoryGroupCode
        {
            get => _CategoryGroupCode;
            set
            {
                if (string.Equals(_CategoryGroupCode, value, StringComparison.Ordinal)) return;
                _CategoryGroupCode = value;
                OnPropertyChanged(nameof(CategoryGroupCode));
            }
        }

        string _Hospitals;
        /// <summary> 
        /// Hospitals
        /// </summary>
        public string Hospitals
        {
            get => _Hospitals;
            set
            {
                if (string.Equals(_Hospitals, value, StringComparison.Ordinal)) return;
                _Hospitals = value;
                OnPropertyChanged(nameof(Hospitals));
            }
        }

        /// <summary>
        /// Bool counterpart to the two accepting-patients strings; setting it leaves AcepPacientes
        /// and AcceptingPatients unchanged.
        /// </summary>
        bool _IsAcceptingPatient;
        /// <summary> 
        /// IsAcceptingPatient
        /// </summary>
        public bool IsAcceptingPatient
        {
            get => _IsAcceptingPatient;
            set
            {
                if (_IsAcceptingPatient == value) return;
                _IsAcceptingPatient = value;
                OnPropertyChanged(nameof(IsAcceptingPatient));
            }
        }

        /// <summary> 
        /// DisplayFullName
        /// </summary>
        [JsonIgnore]
        public string DisplayFullName => $"{FirstName} {LastName}".TrimEnd().TrimStart();

        /// <summary> 
        /// AddressShow
        /// </summary>
        [JsonIgnore]
        public string AddressShow => Helpers.Extensions.StringExtension.FormatAddress(PhysicalAddressLine1, PhysicalAddressLine2, PhysicalAddressCity, PhysicalAddressZipCode);

        /// <summary/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary/>
        protected void OnPropertyChanged(string propertyName)
        {
            // The null-conditional invoke reads the handler once, so nothing happens when there
            // are no subscribers. Handlers run synchronously on the thread that called the setter,
            // before that setter returns. The sender is always this instance.
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
