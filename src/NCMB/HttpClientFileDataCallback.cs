/*
 * Same shape as the text HTTP callback, but the response body arrives as raw bytes.
 */
namespace NCMB {
	internal delegate void HttpClientFileDataCallback(int statusCode, byte[] responseData, NCMBException e);
}
