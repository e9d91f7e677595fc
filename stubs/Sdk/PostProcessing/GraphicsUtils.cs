// Stand-in for Unity's Post-processing Stack package helper (UnityEngine.PostProcessing.GraphicsUtils):
// only Destroy, which destroys an object the package made. The package's own file
// src/UnityEngine/PostProcessing/MaterialFactory.cs calls it.
namespace UnityEngine.PostProcessing
{
    public static class GraphicsUtils
    {
        public static void Destroy(Object obj)
        {
            if (obj != null) Object.Destroy(obj);
        }
    }
}
