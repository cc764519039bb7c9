// Stand-in for the overlay host's core library: the enumerations this project uses.
namespace IXVEVO.Omen.Core.Common.Enums
{
    public enum TemperatureUnit
    {
        Celsius,
        Fahrenheit
    }

    public enum TemperatureState
    {
        Normal,
        Cool,
        Warm,
        Hot
    }
}
