/*
 * Provides a minimal ModelMetadata that is built from nothing but a type. It exists so that
 * InferParameterBindingInfoConventionFor can construct an InferParameterBindingInfoConvention,
 * which takes a metadata object in its constructor. Only the constructor and GetMetadataForType do
 * real work.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.ModelBinding.Metadata;

namespace evrilix.Reporting.Web
{
  /// <summary>
  /// This is a barely working implementation of ModelMetadata. It overrides most of the properties
  /// of the class with non-implemented bodies in order to satisfy the abstract requirements of
  /// the base class. DO NOT USE THIS CLASS IF YOU ACTUALLY NEED THE METADATA PROPERTIES TO BE FILLED.
  /// 
  /// There is an alternative to this solution which works, but which is not clean due to the
  /// necessity to parse the assembly to find implementing classes here:
  /// https://stackoverflow.com/questions/41997899/setup-default-model-binder-in-asp-net-core-mvc
  /// </summary>
  class BasicModelMetadata : ModelMetadata
  {
    /// <summary>
    /// ModelMetadataIdentity.ForType yields a type-kind identity with no property or parameter
    /// attached. The base class derives members such as ModelType from that identity, so those
    /// members still answer normally.
    /// </summary>
    public BasicModelMetadata(Type modelType) : base(ModelMetadataIdentity.ForType(modelType))
    {
    }

    /// <summary>
    /// This and every following property override throws NotImplementedException when read. Any
    /// code that receives an instance must therefore stay with the identity-derived base members.
    /// In InferParameterBindingInfoConventionFor the instance is built for typeof(string), and the
    /// comment there notes that this model type is not used.
    /// </summary>
    public override IReadOnlyDictionary<object, object> AdditionalValues => throw new NotImplementedException();

    public override string BinderModelName => throw new NotImplementedException();

    public override Type BinderType => throw new NotImplementedException();

    public override BindingSource BindingSource => throw new NotImplementedException();

    public override bool ConvertEmptyStringToNull => throw new NotImplementedException();

    public override string DataTypeName => throw new NotImplementedException();

    public override string Description => throw new NotImplementedException();

    public override string DisplayFormatString => throw new NotImplementedException();

    public override string DisplayName => throw new NotImplementedException();

    public override string EditFormatString => throw new NotImplementedException();

    public override ModelMetadata ElementMetadata => throw new NotImplementedException();

    public override IEnumerable<KeyValuePair<EnumGroupAndName, string>> EnumGroupedDisplayNamesAndValues => throw new NotImplementedException();

    public override IReadOnlyDictionary<string, string> EnumNamesAndValues => throw new NotImplementedException();

    public override bool HasNonDefaultEditFormat => throw new NotImplementedException();

    public override bool HideSurroundingHtml => throw new NotImplementedException();

    public override bool HtmlEncode => throw new NotImplementedException();

    public override bool IsBindingAllowed => throw new NotImplementedException();

    public override bool IsBindingRequired => throw new NotImplementedException();

    public override bool IsEnum => throw new NotImplementedException();

    public override bool IsFlagsEnum => throw new NotImplementedException();

    public override bool IsReadOnly => throw new NotImplementedException();

    public override bool IsRequired => throw new NotImplementedException();

    public override ModelBindingMessageProvider ModelBindingMessageProvider => throw new NotImplementedException();

    public override string NullDisplayText => throw new NotImplementedException();

    public override int Order => throw new NotImplementedException();

    public override string Placeholder => throw new NotImplementedException();

    public override ModelPropertyCollection Properties => throw new NotImplementedException();

    public override IPropertyFilterProvider PropertyFilterProvider => throw new NotImplementedException();

    public override Func<object, object> PropertyGetter => throw new NotImplementedException();

    public override Action<object, object> PropertySetter => throw new NotImplementedException();

    public override bool ShowForDisplay => throw new NotImplementedException();

    public override bool ShowForEdit => throw new NotImplementedException();

    public override string SimpleDisplayProperty => throw new NotImplementedException();

    public override string TemplateHint => throw new NotImplementedException();

    public override bool ValidateChildren => throw new NotImplementedException();

    public override IReadOnlyList<object> ValidatorMetadata => throw new NotImplementedException();

    /// <summary>
    /// Returns a fresh BasicModelMetadata for whatever type is asked, for example typeof(int),
    /// rather than looking up real metadata. Nested lookups therefore produce the same kind of stub
    /// as the original instance. It does not cache, so each call creates a new object.
    /// </summary>
    public override ModelMetadata GetMetadataForType(Type modelType)
    {
      return new BasicModelMetadata(modelType);
    }
  }
}
