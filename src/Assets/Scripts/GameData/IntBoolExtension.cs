/*
 * Extension methods mapping an int to a bool (any nonzero value is true) and a bool to 1 or 0.
 */
namespace ExtraMethod
{
    public static class IntBoolExtension
    {
        //int to bool
        public static bool IntToBool(this int value)
        {
            return value != 0;
        }

        // bool to int
        public static int BoolToInt(this bool value)
        {
            return value ? 1 : 0;
        }
    }
}
