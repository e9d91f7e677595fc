// Stand-in for the Lobi community SDK's official community screen (LobiOffcialCommunity): there is
// no community service to open, so Open shows nothing.
public static class LobiOffcialCommunity
{
    public static void Open()
    {
    }
}
