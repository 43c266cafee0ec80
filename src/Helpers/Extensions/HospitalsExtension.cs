using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TelreRen.Models;

namespace TelreRen.Helpers.Extensions
{
    public static class HospitalsExtension
    {
        /// <summary>
        /// Groups the hospitals by city (the municipality where the city is missing), cities and
        /// hospitals in alphabetical order.
        /// </summary>
        public static ObservableCollection<Grouping<string, Hospital>> Group(List<Hospital> hospitals)
            => new ObservableCollection<Grouping<string, Hospital>>(hospitals
                .GroupBy(hospital => string.IsNullOrWhiteSpace(hospital.City) ? hospital.Municipality : hospital.City)
                .OrderBy(group => group.Key)
                .Select(group => new Grouping<string, Hospital>(group.Key, group.OrderBy(hospital => hospital.Name))));

        /// <summary>
        /// Sets each hospital's Distance, in miles, from the given position.
        /// </summary>
        public static void AddingDistance(this List<Hospital> hospitals, double latitude, double longitude)
        {
            foreach (var hospital in hospitals)
                hospital.Distance = LocationHelper.CalculateDistance(latitude, longitude, hospital.Latitude, hospital.Longitude);
        }
    }
}
