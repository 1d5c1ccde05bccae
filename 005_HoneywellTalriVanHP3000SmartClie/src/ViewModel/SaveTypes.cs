/*
 * Names the save targets; SameAsSource is 0, so it is the default value.
 */
namespace Honeywell.TalriVan.HP3000SmartClient.ViewModel
{
    public enum SaveTypes
    {
        SameAsSource = 0,
        Device = 1
    }
}
