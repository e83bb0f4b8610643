/*
 * Declares the designer's JSON message types: five response classes share JsonResponseBase as
 * their common base, while the upload request has no base of its own.
 */
namespace evrilix.Reporting.AdhocDesign.Web.Infrastructure
{
  /// <summary>
  /// The base of the designer's JSON responses.
  /// </summary>
  public class JsonResponseBase
  {
  }

  public class GetProjectResponse : JsonResponseBase
  {
  }

  public class GetDataStructureResponse : JsonResponseBase
  {
  }

  public class CreatePreviewImageResponse : JsonResponseBase
  {
  }

  public class GetServerParametersResponse : JsonResponseBase
  {
  }

  public class GetTableDetailsResponse : JsonResponseBase
  {
  }

  public class UploadProjectRequest
  {
  }
}
