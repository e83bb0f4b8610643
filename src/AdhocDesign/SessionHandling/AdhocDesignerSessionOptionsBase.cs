namespace evrilix.Reporting.AdhocDesign.SessionHandling
{
  /// <summary>
  /// The options of a designer session that do not depend on the web layer.
  /// </summary>
  public abstract class AdhocDesignerSessionOptionsBase
  {
    /// <summary>
    /// Gets/sets the virtual path of a stylesheet that the designer page links after its own.
    /// </summary>
    public string CustomCssAsset { get; set; }

    /// <summary>
    /// Validates the options; the designer page calls this before it renders.
    /// </summary>
    public void Validate()
    {
      ValidateCustomOptions();
    }

    /// <summary>
    /// The hook for the checks of a derived options class.
    /// </summary>
    protected virtual void ValidateCustomOptions()
    {
    }
  }
}
