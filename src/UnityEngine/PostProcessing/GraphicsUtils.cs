namespace UnityEngine.PostProcessing
{
    /// <summary>
    /// Graphics helpers of the post-processing code: Destroy frees an object made at run time.
    /// </summary>
    public static class GraphicsUtils
    {
        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                Object.Destroy(obj);
            }
        }
    }
}
