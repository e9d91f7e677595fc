/*
 * HTTP request methods available to the internal connection code: GET, POST, PUT and DELETE.
 */
namespace NCMB.Internal {
	internal enum ConnectType { GET, POST, PUT, DELETE };
}
