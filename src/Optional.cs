namespace Elsaria.GoogleGroups.Client
{
    /// <summary> Tells a property that was set from one left null, so Write can leave it out. </summary>
    internal static class Optional
    {
        public static bool IsDefined<T>(T? value)
            where T : struct
        {
            return value.HasValue;
        }

        public static bool IsDefined(string? value)
        {
            return value != null;
        }
    }
}
