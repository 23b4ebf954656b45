/*
 * Lists the build platforms, Android and Ios, that objects can target.
 */
namespace Cars
{
    public enum BuildPlatform
    {
        Android,
        Ios
    }
}
