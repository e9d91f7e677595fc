// Stand-in for the Google Play billing plug-in's purchase record (GooglePurchase). No store is
// reached: the project's billing handlers that take these records are fed by no native event here,
// so every purchase stays unpaid.
public class GooglePurchase
{
    public string productId;
    public string signature;
    public string originalJson;
}
