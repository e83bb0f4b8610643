using System;
using System.Collections.Generic;

namespace evrilix.Reporting.AdhocDesign.Utils
{
  /// <summary>
  /// The serializer shared by the designer's requests and responses.
  /// </summary>
  public class AdhocObjectJsonSerializer
  {
    private readonly HashSet<Type> _serializableTypes = new HashSet<Type>();

    /// <summary>
    /// Gets the shared instance.
    /// </summary>
    public static AdhocObjectJsonSerializer Instance { get; } = new AdhocObjectJsonSerializer();

    /// <summary>
    /// Adds the given types to the set of types that this serializer accepts.
    /// </summary>
    public void AddSerializableTypes(Type[] types)
    {
      _serializableTypes.UnionWith(types);
    }
  }
}
