/*
 * Marker attribute that the Xamarin linker looks for by name to keep types and members that are
 * only reached by reflection.
 */
using System;

namespace TelreRen.RefitInternalGenerated
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Delegate |
                    AttributeTargets.Enum | AttributeTargets.Event | AttributeTargets.Field |
                    AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property |
                    AttributeTargets.Struct)]
    internal sealed class PreserveAttribute : System.Attribute
    {
        public PreserveAttribute()
        {
        }

        /// <summary>
        /// Named-argument flags that carry no logic here.
        /// </summary>
        public bool AllMembers;
        public bool Conditional;
    }
}
