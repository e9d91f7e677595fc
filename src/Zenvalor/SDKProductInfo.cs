/*
 * Plain value struct holding a product's validity flag, id, name and price.
 */
using UnityEngine;

namespace Zenvalor
{
    public struct  SDKProductInfo
    {
        // available
        public bool valid;
        public string productId;
        public string name;
        public double price;
    }
}
