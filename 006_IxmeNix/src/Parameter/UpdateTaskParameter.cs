/*
 * Holds the value name under which an update task's description is stored.
 */
namespace IxmeNix.Parameter
{
    public static class UpdateTaskParameter
    {
        public static readonly string DescriptionKey = "Description";
    }
}
