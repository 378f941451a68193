/*
 * Names the GRE header versions by their numeric values, 0 and 1.
 */
namespace MelbeTra {
    public enum GREVersion {
        GREv0 = 0,
        GREv1 = 1,
    }
}
