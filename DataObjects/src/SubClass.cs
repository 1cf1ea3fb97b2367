/*
 * Pair of strings, both set once by the constructor.
 */
namespace DataObjects
{
    public class SubClass
    {
        public SubClass(string a, string b)
        {
            A = a;
            B = b;
        }

        public string A { get; }

        public string B { get; }

    }
}
