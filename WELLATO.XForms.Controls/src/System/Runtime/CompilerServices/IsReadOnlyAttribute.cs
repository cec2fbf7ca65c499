/*
 * Declares an internal sealed attribute class that has only an empty constructor.
 */
using System;

namespace System.Runtime.CompilerServices {
internal sealed class IsReadOnlyAttribute : Attribute
{
  public IsReadOnlyAttribute()
  {
  }
}
}
