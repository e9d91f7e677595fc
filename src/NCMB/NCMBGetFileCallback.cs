/*
 * Callback delivering file contents as a byte array together with an NCMBException.
 */
namespace NCMB {
	public delegate void NCMBGetFileCallback(byte[] data, NCMBException error);
}
