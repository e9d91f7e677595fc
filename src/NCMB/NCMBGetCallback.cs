/*
 * Generic callback delivering one object of type T together with an NCMBException.
 */
namespace NCMB {
	public delegate void NCMBGetCallback<T>(T obj, NCMBException error);
}
