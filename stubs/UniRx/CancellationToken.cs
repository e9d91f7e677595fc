// Stand-in for UniRx (UniRx.CancellationToken): the token a coroutine made into an observable is
// handed. The one coroutine factory that takes it ignores it, so it carries nothing here.
namespace UniRx
{
    public struct CancellationToken
    {
    }
}
