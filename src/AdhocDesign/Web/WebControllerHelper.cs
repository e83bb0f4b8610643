using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using evrilix.Reporting.AdhocDesign.Web.Infrastructure;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ApplicationModels;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.Rendering;
using Newtonsoft.Json;
using Microsoft.Extensions.Primitives;


namespace evrilix.Reporting.AdhocDesign.Web
{
  /// <summary>
  /// Builds MVC results and writes response headers for the designer controllers.
  /// </summary>
  internal static class WebControllerHelper
  {
    #region Controller AJAX Responses
    /// <summary>
    /// Generates an <see cref="IActionResult"/> from the method <paramref name="content"/> string parameter which is returned by a designer method call;
    /// this result has StatusCode 200 OK, which the Ad-hoc Designer uses in the client callback via jQuery to display messages or navigate between designer elements like viewmodels.
    /// </summary>
    /// <param name="content"></param>
    /// <returns></returns>
    public static IActionResult ResultValue(string content)
    {
      return new ContentResult() { Content = content, StatusCode = (int)HttpStatusCode.OK };
    }

    /// <summary>
    /// Generates an <see cref="IActionResult"/> from the method <paramref name="content"/> string parameter which is returned by a designer method call;
    /// this result has StatusCode 200 OK and ContentType supplied via the <paramref name="mediaType"/> parameter, which is usually set to 'image/png' or 'text/xml'.
    /// </summary>
    /// <param name="content"></param>
    /// <param name="encoding"></param>
    /// <param name="mediaType"></param>
    /// <returns></returns>
    public static IActionResult ResultValue(string content, Encoding encoding, MediaTypeHeaderValue mediaType)
    {
      // Only the bare media type is copied into ContentType, for example "text/xml".
      return new ContentResult() { Content = content, ContentType = mediaType.MediaType, StatusCode = (int)HttpStatusCode.OK };
    }

    /// <summary>
    /// Generates an <see cref="IActionResult"/> from the JSON-serialized <paramref name="content"/> parameter which is returned by a designer method call;
    /// this result has StatusCode provided by the <paramref name="code"/> parameter, which the Ad-hoc Designer uses in the client callback via jQuery to display messages or navigate between designer elements like viewmodels.
    /// </summary>
    /// <param name="request"></param>
    /// <param name="content"></param>
    /// <param name="code"></param>
    /// <returns></returns>
    public static IActionResult CreateResponse<T>(HttpRequest request, T content, HttpStatusCode code)
    {
      // This uses Newtonsoft's default settings. A null content serializes to "null", and with no
      // ContentType set, MVC sends text/plain; charset=utf-8.
      return new ContentResult() { Content = JsonConvert.SerializeObject(content), StatusCode = (int)code };
    }
    
    public static IActionResult CreateResponse(HttpRequest request, object content, HttpStatusCode code)
    {
      return new ContentResult() { Content = JsonConvert.SerializeObject(content), StatusCode = (int)code };
    }

    public static IActionResult ResultValue(string content, HttpStatusCode code)
    {
      return new ContentResult() { Content = content, StatusCode = (int)code };
    }

    /// <summary>
    /// FileStreamResult disposes the stream after writing it. A FileDownloadName adds an attachment
    /// Content-Disposition header.
    /// </summary>
    public static IActionResult ResultValue(FileStream stream, MediaTypeHeaderValue contentType, string fileName = null)
    {
      if (fileName is null)
      {
        return new FileStreamResult(stream, contentType.MediaType);
      }
      else
      {
        return new FileStreamResult(stream, contentType.MediaType) { FileDownloadName = fileName };
      }
    }

    /// <summary>
    /// A ContentResult is changed in place, and a StatusCodeResult keeps its code. Any other result
    /// is replaced, and the response keeps its current status, 200 unless something changed it.
    /// </summary>
    public static IActionResult SetContent(IActionResult self, string content)
    {
      switch (self)
      {
        case ContentResult result:
          result.Content = content;
          return result;
        case StatusCodeResult result:
          return new ContentResult() { Content = content, StatusCode = result.StatusCode };
        default:
          return new ContentResult() { Content = content };
      }
    }
    #endregion

    /// <summary>
    /// Builds a new result, the same way as the stream overload of ResultValue.
    /// </summary>
    public static IActionResult SetStreamContent(IActionResult self, FileStream stream, MediaTypeHeaderValue contentType, string fileName = null)
    {
      if (fileName is null)
      {
        return new FileStreamResult(stream, contentType.MediaType);
      }
      else
      {
        return new FileStreamResult(stream, contentType.MediaType) { FileDownloadName = fileName };
      }
    }

    /// <summary>
    /// Only public, no-cache, no-store and max-age are written, in that order, joined by commas
    /// with no spaces. For example, Public plus NoCache gives "public,no-cache"; with no flags set
    /// the header value is empty.
    /// </summary>
    public static void SetCacheControl(ControllerBase controller, IActionResult self, CacheControlHeaderValue cacheControlHeaderValue)
    {
      //Add or modify Cache-Control header contents
      string newCacheControl = "";

      if (cacheControlHeaderValue.Public)
      {
        newCacheControl += "public";
      }

      if (cacheControlHeaderValue.NoCache)
      {
        if (newCacheControl != string.Empty)
        {
          newCacheControl += ",";
        }
        newCacheControl += "no-cache";
      }

      if (cacheControlHeaderValue.NoStore)
      {
        if (newCacheControl != string.Empty)
        {
          newCacheControl += ",";
        }
        newCacheControl += "no-store";
      }

      if (cacheControlHeaderValue.MaxAge.HasValue)
      {
        if (newCacheControl != string.Empty)
        {
          newCacheControl += ",";
        }

        newCacheControl += $"max-age={(int)cacheControlHeaderValue.MaxAge.Value.TotalSeconds}";
      }

      // Add throws ArgumentException if Cache-Control is already on the response, so call this
      // once per response.
      controller.Response.Headers.Add("Cache-Control", newCacheControl);
    }
    public static void SetContentType(ControllerBase controller, IActionResult self, MediaTypeHeaderValue contentType)
    {
      // ToString keeps parameters such as charset.
      controller.Response.ContentType = contentType.ToString();
    }
    public static void AddHeaders(ControllerBase controller, IActionResult self, string headerKey, string headerValue)
    {
      // Add throws ArgumentException if the key already exists on the response.
      controller.Response.Headers.Add(headerKey, headerValue);
    }

    public static IActionResult ResultValue(HttpStatusCode code)
    {
      return new StatusCodeResult((int)code);
    }

    public static IActionResult Empty()
    {
      return new EmptyResult();
    }

    /// <summary>
    /// The value is compared ordinally with "XMLHttpRequest"; a missing header or different casing
    /// counts as not AJAX.
    /// </summary>
    public static bool IsAjaxRequest(this HttpRequest request)
    {
      if (request == null)
      {
        throw new ArgumentNullException("request");
      }
      return (request.Headers != null &&
              request.Headers["X-Requested-With"] == "XMLHttpRequest");
    }
  }
}
