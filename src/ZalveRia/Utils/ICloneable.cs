/*
 * Typed Clone that hides the object-returning System.ICloneable.Clone.
 */
using System;


namespace ZalveRia.Utils
{
    interface ICloneable<T> : System.ICloneable
    {
        new T Clone();
    }
}
