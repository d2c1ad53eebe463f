/*
 * Lets a view switch to a region of type T; enums such as CallLogRegion or SettingsRegion fit T.
 */
namespace Interfaces
{
    public interface IHasRegions<T>
    {
        void SelectRegion(T region);
    }
}
