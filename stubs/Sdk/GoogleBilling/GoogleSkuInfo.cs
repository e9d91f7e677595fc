// Stand-in for the Google Play billing plug-in's product description (GoogleSkuInfo); the project
// reads none of its fields.
public class GoogleSkuInfo
{
}
