/*
 * Pairs a File string with a Name, both bound from JSON by property name.
 */
using Newtonsoft.Json;

namespace TelreRen.Models.Responses
{
    public class FileShareCoverage
    {
        public string File { get; set; }
        public string Name { get; set; }
    }
}
