/*
 * Callback signature receiving an HTTP status code, the response as text, and an NCMBException.
 */
namespace NCMB {
	internal delegate void HttpClientCallback(int statusCode, string responseData, NCMBException e);
}
