// Stand-in for UniRx (UniRx.Unit): the value of an event that carries nothing.
namespace UniRx
{
    public struct Unit
    {
    }
}
