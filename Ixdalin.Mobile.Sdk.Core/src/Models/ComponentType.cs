/*
 * Component kinds with their wire names in Description attributes, plus the attributes Component
 * uses to check subtypes. DefaultComponentSubType supplies the subtype chosen when none is set,
 * and each ValidComponentSubType lists one allowed subtype.
 */
using System.ComponentModel;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public enum ComponentType
    {
        [Description("heater")]
        [DefaultComponentSubType(ComponentSubType.Heater)]
        [ValidComponentSubType(ComponentSubType.Heater)]
        Heater,

        [Description("light")]
        [DefaultComponentSubType(ComponentSubType.Lights)]
        [ValidComponentSubType(ComponentSubType.Lights)]
        Light,

        /// <summary>
        /// A multi-sensor accepts seven subtypes and defaults to Sun; for example, Rain passes the
        /// check and FlatRoof throws.
        /// </summary>
        [Description("multi-sensor")]
        [DefaultComponentSubType(ComponentSubType.Sun)]
        [ValidComponentSubType(ComponentSubType.Humidity)]
        [ValidComponentSubType(ComponentSubType.Presence)]
        [ValidComponentSubType(ComponentSubType.MotionDetection)]
        [ValidComponentSubType(ComponentSubType.Silence)]
        [ValidComponentSubType(ComponentSubType.Sun)]
        [ValidComponentSubType(ComponentSubType.Temperature)]
        [ValidComponentSubType(ComponentSubType.Rain)]
        MultiSensor,

        [Description("roof")]
        [DefaultComponentSubType(ComponentSubType.FlatRoof)]
        [ValidComponentSubType(ComponentSubType.FlatRoof)]
        [ValidComponentSubType(ComponentSubType.SlidingRoof)]
        [ValidComponentSubType(ComponentSubType.Louvre)]
        Roof,

        [Description("screen")]
        [DefaultComponentSubType(ComponentSubType.Screen)]
        [ValidComponentSubType(ComponentSubType.Screen)]
        Screen
    }
}
