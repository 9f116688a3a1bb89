/*
 * Wraps a single value of any type, held as object.
 */
namespace GalnoTix
{
    class val
    {
        public object value { get; set; }

    }
}
