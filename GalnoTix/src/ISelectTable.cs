/*
 * Declares an internal interface whose implementers return a table as an untyped object.
 */
using System;

namespace GalnoTix
{
    interface ISelectTable
    {
        Object GetTable();
    }
}
