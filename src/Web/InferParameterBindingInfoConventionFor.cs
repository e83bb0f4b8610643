using Microsoft.AspNetCore.Mvc.ApplicationModels;
using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace evrilix.Reporting.Web
{
  /// <summary>
  /// Runs the framework's binding-source inference only for actions on controllers strictly derived
  /// from T; T itself is not matched.
  /// </summary>
  class InferParameterBindingInfoConventionFor<T> : IActionModelConvention /* T must be IAdhocController, but then using the type cast will not compile.. >:( */
  {
    private IActionModelConvention _convention;

    public InferParameterBindingInfoConventionFor()
    {
      // Metadata for each parameter type is requested through
      // BasicModelMetadata.GetMetadataForType.
      _convention = new InferParameterBindingInfoConvention(new BasicModelMetadata(typeof(string))); // Model type isn't used
    }

    protected virtual bool ShouldApply(ActionModel action)
    {
      return action.Controller.ControllerType.IsSubclassOf(typeof(T));
    }

    public void Apply(ActionModel action)
    {
      if (!ShouldApply(action))
      {
        return;
      }

      _convention.Apply(action);
    }
  }
}
