/*
 * Data holder for a country value with a nullable active flag, so unset stays distinct from false.
 */
namespace Galtarix.ApAgility.Model.ObjectModel
{
    public class Countries
    {
        public string Country { get; set; }
        public bool? Active { get; set; }
    }
}
