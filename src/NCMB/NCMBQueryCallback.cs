/*
 * Generic callback delivering a List of T results together with an NCMBException.
 */
using System.Collections.Generic;

namespace NCMB {
	public delegate void NCMBQueryCallback<T>(List<T> objects, NCMBException error);
}
