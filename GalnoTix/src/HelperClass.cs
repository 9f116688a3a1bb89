namespace GalnoTix
{
    static class HelperClass
    {
        /// <summary>
        /// True when the object's type has a public property of that name, so a caller holding a
        /// dynamic line can read the property without a binder exception.
        /// </summary>
        public static bool IsPropertyExist(object obj, string name)
        {
            return obj.GetType().GetProperty(name) != null;
        }
    }

    /// <summary>
    /// The purchase-return screen's context: the company database of the session.
    /// </summary>
    class vmPR_tran : KDEDBContext
    {
        public vmPR_tran() : base(PropGetSet.Server)
        {
        }
    }
}
