/*
 * Declares an internal sealed attribute class that has only an empty constructor.
 */
using System;

namespace Microsoft.CodeAnalysis {
internal sealed class EmbeddedAttribute : Attribute
{
  public EmbeddedAttribute()
  {
  }
}
}
