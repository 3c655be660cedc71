/*
 * Declares one entry of the two-key map: both keys and the value, all settable.
 */
namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    public interface IDoubleKeyPairValue<K, T, V>
    {
        K Key1 { get; set; }
        T Key2 { get; set; }
        V Value { get; set; }

        string ToString();
    }
}
