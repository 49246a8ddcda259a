/*
 * Four truncation styles numbered 0 to 3; kNone, being 0, is the default value.
 */
namespace TimeManagerEngine
{
    public enum tk2dTrancateStyle
    {
        kNone,
        kTrancateLeft,
        kTrancateCenter,
        kTrancateRight
    }

} // namespace 
