/*
 * Callback delivering a token string together with an NCMBException parameter.
 */
namespace NCMB {
	public delegate void NCMBGetTokenCallback(string token, NCMBException error);
}
