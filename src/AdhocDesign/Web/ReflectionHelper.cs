using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace evrilix.Reporting.AdhocDesign.Web
{
  /// <summary>
  /// Only assemblies already loaded when this is called are scanned; assemblies loaded later are
  /// not seen.
  /// </summary>
  internal static class ReflectionHelper
  {
    /// <summary>
    /// Returns an enumeration of all non-abstract classes derived from <typeparamref name="T"/> that are defined in assemblies loaded into the application domain.
    /// </summary>
    internal static IEnumerable<Type> GetImplementationTypesOf<T>()
    {
      List<Type> types = new List<Type>();
      foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
      {
        try
        {
          // Nothing is cached; every call scans all types again.
          types.AddRange(assembly.GetTypes());
        }
        catch (ReflectionTypeLoadException ex)
        {
          // For example, on error loading C++/CLI classes: https://support.microsoft.com/en-us/kb/938416
          // But it might have loaded _some_ types in the assembly - so add those <g>
          // The exception prevents .GetTypes enumeration, but the Types collection is still available
          types.AddRange(ex.Types);
        }
      }
      // Types that failed to load arrive as nulls, so they are filtered out here. IsSubclassOf is
      // false for T itself.
      return types.Where(t => t != null && t.IsClass && !t.IsAbstract && t.IsSubclassOf(typeof(T)));
    }
  }
}
