/*
 * Names the view modifier modes; Null is an ordinary member with value 2, not a null reference.
 */
namespace Honeywell.TalriVan.HP3000SmartClient.Views
{
    public enum ModifierType
    {
        CrosshairsCursor = 0,
        RubberBandZoom = 1,
        Null = 2,
        ZoomPan = 3,
        Rollover = 4
    }
}
