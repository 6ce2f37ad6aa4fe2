/*
 * Pairs omitting values from a T with restoring them from a source.
 */
namespace Web.Util.Cloud
{
    public interface IOmitToFront<T>
    {
        T RestoreOmittedValues(T source);

        T OmitValuesToFront();
    }
}
