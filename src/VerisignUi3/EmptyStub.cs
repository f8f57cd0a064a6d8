/*
 * Declares an empty public class with a parameterless constructor.
 */
namespace VerisignUi3
{
    public class EmptyStub
    {
        public EmptyStub()
        {
        }
    }
}
